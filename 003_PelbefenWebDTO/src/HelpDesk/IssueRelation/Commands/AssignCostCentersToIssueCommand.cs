/*
 * Create command linking cost centers to one issue. A single optional RelationContextId applies to
 * every id listed.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignCostCentersToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Null until assigned. An empty list still passes Required.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> CostCenterIds { get; set; } = null!;
        public Guid? RelationContextId { get; set; }
    }
}
