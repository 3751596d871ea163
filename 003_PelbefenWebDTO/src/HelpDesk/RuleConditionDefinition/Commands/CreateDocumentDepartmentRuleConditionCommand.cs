/*
 * Rule-bound form of the department condition; its RuleId carries no validation attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateDocumentDepartmentRuleConditionCommand : CreateDocumentDepartmentConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
