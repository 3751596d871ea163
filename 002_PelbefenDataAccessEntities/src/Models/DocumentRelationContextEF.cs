/*
 * Describes a kind of document relation with an optional RelationType and Name, a UserDefined flag
 * and an optional SystemCode. The constructor does nothing.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LinqToDB.Mapping;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentRelationContextEF : HorizonEntityBase
    {
        public DocumentRelationContextEF()
        {

        }

        public DocumentRelationType? RelationType { get; set; }
        public string? Name { get; set; }
        public bool UserDefined { get; set; }
        public Guid? SystemCode { get; set; }
    }
}
