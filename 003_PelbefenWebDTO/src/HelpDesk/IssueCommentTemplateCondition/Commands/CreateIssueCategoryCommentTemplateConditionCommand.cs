/*
 * Template condition data that adds required IssueCategoryIds to the base create command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class CreateIssueCategoryCommentTemplateConditionCommand : CreateIssueCommentTemplateConditionCommand
    {
        /// <summary>
        /// This uses the default message, and only a null list fails.
        /// </summary>
        [Required]
        public List<Guid> IssueCategoryIds { get; set; }
    }
}
