/*
 * Update variant that adds required IssueStatusIds to the base update command for template
 * conditions.
 */
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class UpdateIssueStatusCommentTemplateConditionCommand : UpdateIssueCommentTemplateConditionCommand
    {
        /// <summary>
        /// Only a null list fails; an empty list passes.
        /// </summary>
        [Required]
        public List<Guid> IssueStatusIds { get; set; }
    }
}
