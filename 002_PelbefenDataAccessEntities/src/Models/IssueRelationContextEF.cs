/*
 * Describes a kind of issue relation: an optional byte RelationType, a Name, a UserDefined flag
 * and an optional SystemCode Guid. IssueRelation starts as an empty set listing the relations that
 * use it.
 */
using System;
using System.Collections.Generic;
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueRelationContextEF : HorizonEntityBase
    {
        public IssueRelationContextEF()
        {
            IssueRelation = new HashSet<IssueRelationEF>();
        }
        public byte? RelationType { get; set; }
        public string Name { get; set; }
        public bool UserDefined { get; set; }
        public Guid? SystemCode { get; set; }

        public ICollection<IssueRelationEF> IssueRelation { get; set; }
    }
}
