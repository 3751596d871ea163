/*
 * Template condition data that adds required IssueStatusIds to the base create command.
 */
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class CreateIssueStatusCommentTemplateConditionCommand : CreateIssueCommentTemplateConditionCommand
    {
        /// <summary>
        /// This uses the default message, and only a null list fails.
        /// </summary>
        [Required]
        public List<Guid> IssueStatusIds { get; set; }
    }
}
