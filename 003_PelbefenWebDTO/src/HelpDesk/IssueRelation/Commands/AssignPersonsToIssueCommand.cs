/*
 * Create command linking persons to one issue. AddAnotherAssigneePerson and RelationContextId each
 * hold one value for the whole batch.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignPersonsToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Null until assigned. An empty list satisfies Required.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> PersonIds { get; set; } = null!;
        /// <summary>
        /// Defaults to false when the client omits it.
        /// </summary>
        public bool AddAnotherAssigneePerson { get; set; }
        public Guid? RelationContextId { get; set; }
    }
}
