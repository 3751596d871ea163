/*
 * Update command for a template's name and description only. Unlike create, it has no IssueId.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands
{
    public class UpdateIssueTemplateCommand : UpdateCommand
    {
        /// <summary>
        /// Same rules as on create: required, at most 255 characters.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        [MaxLength(255, ErrorMessage = ValidationMessages.MaxLengthExceeded)]
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
    }
}
