/*
 * Links a document type to a form definition. Both keys are required, so each row ties exactly one
 * type to one form.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentFormDefinitionEF : HorizonEntityBase
    {
        public Guid DocumentTypeId { get; set; }
        public Guid FormDefinitionId { get; set; }
        public virtual FormDefinitionEF FormDefinition { get; set; }
        public virtual DocumentTypeEF DocumentType { get; set; }
    }
}
