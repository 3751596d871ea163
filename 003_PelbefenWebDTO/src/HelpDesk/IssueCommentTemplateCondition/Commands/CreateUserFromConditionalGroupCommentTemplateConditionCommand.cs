/*
 * Template condition data that adds required ConditionalGroupIds to the base create command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class CreateUserFromConditionalGroupCommentTemplateConditionCommand : CreateIssueCommentTemplateConditionCommand
    {
        /// <summary>
        /// This uses the default message; an empty list passes and only null fails.
        /// </summary>
        [Required]
        public List<Guid> ConditionalGroupIds { get; set; }
    }
}
