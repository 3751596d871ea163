/*
 * Join entity that links one issue approval to one issue relation by their Guid keys; the
 * constructor gives each new link its own Id.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueApprovalRelation : BaseModel
    {
        public IssueApprovalRelation()
        {
            Id = Guid.NewGuid();
        }
        public Guid IssueApprovalId { get; set; }
        public IssueApproval IssueApproval { get; set; }

        public Guid IssueRelationId { get; set; }
        public IssueRelation IssueRelation { get; set; }
    }
}
