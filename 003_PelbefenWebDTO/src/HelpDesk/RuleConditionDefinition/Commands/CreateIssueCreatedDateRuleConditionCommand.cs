/*
 * Adds a RuleId to the inherited created-date condition create command. Here RuleId carries no
 * Required attribute.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueCreatedDateRuleConditionCommand : CreateIssueCreatedDateConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
