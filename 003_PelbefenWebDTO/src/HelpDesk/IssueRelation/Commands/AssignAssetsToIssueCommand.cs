/*
 * Create command linking a batch of asset ids to one issue. Unlike most sibling assign commands,
 * it has no RelationContextId.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignAssetsToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Starts out null. Required rejects a missing list, but an empty list still passes.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> AssetIds { get; set; } = null!;
    }
}
