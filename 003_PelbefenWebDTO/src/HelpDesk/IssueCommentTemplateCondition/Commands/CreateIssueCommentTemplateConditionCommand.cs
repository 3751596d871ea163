/*
 * Base create command for comment template conditions, holding the template id, Name and Operator.
 * The category, status and conditional-group variants inherit from it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class CreateIssueCommentTemplateConditionCommand
        : CreateCommand
    {
        /// <summary>
        /// There is no attribute here, so a missing id stays Guid.Empty.
        /// </summary>
        public Guid IssueCommentTemplateId { get; set; }

        /// <summary>
        /// Null, empty or whitespace text fails, and MaxLength allows at most 255 characters.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        /// <summary>
        /// The same checks apply to Operator: 255 characters pass, while 256 fail.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Operator { get; set; }
    }
}
