/*
 * Create command linking configuration items to one issue. An optional relation context is shared
 * by every id in the batch.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignConfigurationItemsToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Starts null. Required catches a missing list, but an empty list still passes.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> ConfigurationItemIds { get; set; } = null!;
        /// <summary>
        /// One context applies to all items listed. Null sends none.
        /// </summary>
        public Guid? RelationContextId { get; set; }
    }
}
