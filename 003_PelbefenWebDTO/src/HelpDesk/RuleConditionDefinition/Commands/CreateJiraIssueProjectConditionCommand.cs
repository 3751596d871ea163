/*
 * Condition create command holding a list of Jira project ids, with no validation attribute.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateJiraIssueProjectConditionCommand : CreateConditionCommand
    {
        public List<Guid> JiraProjectIds { get; set; }
    }
}
