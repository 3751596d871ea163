/*
 * Extends the help desk date difference condition command with the id of the rule that the new
 * relation condition belongs to.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands
{
    public class CreateCIRelationDateDifferenceRuleConditionCommand : CreateDateDifferenceConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
