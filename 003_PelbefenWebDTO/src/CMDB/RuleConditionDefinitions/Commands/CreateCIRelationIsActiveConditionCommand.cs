/*
 * Creates a condition on a rule, given by its id, that tests whether a relation is active or
 * inactive, as set by IsActive.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands
{
    public class CreateCIRelationIsActiveConditionCommand : CreateConditionCommand
    {
        public Guid RuleId { get; set; }

        public bool IsActive { get; set; }
    }
}
