/*
 * Payload that links one rule condition to another, with a RunOnTrue flag; none of its fields is
 * validated.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateConditionConditionRelationCommand : CreateCommand
    {
        public Guid RuleId { get; set; }
        public Guid ConditionFromId { get; set; }
        public Guid ConditionToId { get; set; }
        public bool RunOnTrue { get; set; }
    }
}
