/*
 * Create command for a relation context: a type code plus a display name.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands
{
    public class CreateIssueRelationContextCommand : CreateCommand
    {
        /// <summary>
        /// A byte, so an omitted value binds as 0.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public byte RelationType { get; set; }
        /// <summary>
        /// Fails validation when null, empty, whitespace, or longer than 255 characters.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        [MaxLength(255, ErrorMessage = ValidationMessages.MaxLengthExceeded)]
        public string Name { get; set; }
    }
}
