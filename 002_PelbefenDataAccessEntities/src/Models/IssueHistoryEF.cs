/*
 * Records one change to an issue: HistoryType is a plain int code, the changed attribute
 * definition is optional, and each side of the change can be held as text, as a Guid reference, or
 * both. Created, removed and modified dates pair with user ids backed by UserIdentityEF
 * navigations.
 */
using System;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueHistoryEF : HorizonEntityBase, IHistoryModel
    {
        public int HistoryType { get; set; }
        public Guid IssueId { get; set; }
        public Guid? AttributeDefinitionId { get; set; }
        public string OldValueText { get; set; }
        public string NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }

        /// <summary>
        /// The rule definition is kept as an optional id plus its name as its own text column, so
        /// the name is read from this row rather than through a navigation.
        /// </summary>
        public Guid? RuleDefinitionId { get; set; }
        public string RuleDefinitionName { get; set; }

        public IssueEF Issue { get; set; }
        public AttributeDefinitionEF AttributeDefinition { get; set; }
        public UserIdentityEF CreatedBy { get; set; }
        public UserIdentityEF RemovedBy { get; set; }
        public UserIdentityEF ModifiedBy { get; set; }
    }
}
