/*
 * Adds a required RuleId to the last-comment-content condition command above and keeps its phrase
 * and separator flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueLastCommentContentRuleConditionCommand : CreateIssueLastCommentContentConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
