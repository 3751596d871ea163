/*
 * Base update command for comment template conditions, adding Name, Operator and the template id
 * to UpdateCommand. Three update variants extend it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class UpdateIssueCommentTemplateConditionCommand
        : UpdateCommand
    {
        /// <summary>
        /// Required rejects blank text, and MaxLength caps the value at 255 characters, so a
        /// 256-character Name fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        /// <summary>
        /// Operator follows the same checks: it must be non-blank and no longer than 255
        /// characters.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Operator { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid IssueCommentTemplateId { get; set; }
    }
}
