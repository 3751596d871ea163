/*
 * Update variant that adds required IssueCategoryIds to the base update command for template
 * conditions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class UpdateIssueCategoryCommentTemplateConditionCommand : UpdateIssueCommentTemplateConditionCommand
    {
        /// <summary>
        /// Only a null list fails; an empty list passes.
        /// </summary>
        [Required]
        public List<Guid> IssueCategoryIds { get; set; }
    }
}
