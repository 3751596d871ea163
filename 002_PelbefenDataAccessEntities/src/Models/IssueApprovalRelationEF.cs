
/*
 * Joins one issue approval to one issue relation. Both Ids are non-nullable, so every row needs
 * both ends.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueApprovalRelationEF : HorizonEntityBase
    {
        public System.Guid IssueRelationId { get; set; }
        public IssueRelationEF IssueRelation { get; set; }
        public System.Guid IssueApprovalId { get; set; }
        public IssueApprovalEF IssueApproval { get; set; }
    }
}
