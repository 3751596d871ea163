/*
 * Update command for a relation context, with the same fields and rules as the create command.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands
{
    public class UpdateIssueRelationContextCommand : UpdateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public byte RelationType { get; set; }
        /// <summary>
        /// Rejected when null, empty, whitespace, or over 255 characters.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        [MaxLength(255, ErrorMessage = ValidationMessages.MaxLengthExceeded)]
        public string Name { get; set; }
    }
}
