/*
 * Delete command for one cost center link, identified by IssueId and CostCenterId, with an
 * optional relation context.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class RemoveAssignmentCostCenterToIssueCommand : DeleteCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid CostCenterId { get; set; }
        /// <summary>
        /// Nullable, so a removal can be sent without any context.
        /// </summary>
        public Guid? RelationContextId { get; set; }
    }
}
