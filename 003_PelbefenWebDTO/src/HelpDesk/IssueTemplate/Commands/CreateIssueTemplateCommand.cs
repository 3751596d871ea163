/*
 * Create command saving an issue as a named template, with an optional description.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands
{
    public class CreateIssueTemplateCommand : CreateCommand
    {
        /// <summary>
        /// Rejected when null, empty, whitespace, or longer than 255 characters.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        [MaxLength(255, ErrorMessage = ValidationMessages.MaxLengthExceeded)]
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
        /// <summary>
        /// A non-nullable Guid, so an omitted value binds as Guid.Empty.
        /// </summary>
        public Guid IssueId { get; set; }
    }
}
