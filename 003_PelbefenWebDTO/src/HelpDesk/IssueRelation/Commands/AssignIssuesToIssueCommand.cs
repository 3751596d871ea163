/*
 * Create command linking other issues to IssueId. One context and one AddAsParent flag apply to
 * every id in ChildIsssueIds.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignIssuesToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Null until assigned. An empty list satisfies Required.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> ChildIsssueIds { get; set; } = null!;
        public Guid? RelationContextId { get; set; }
        /// <summary>
        /// Defaults to false when omitted, and holds a single value for the whole list.
        /// </summary>
        public bool AddAsParent { get; set; }
    }
}
