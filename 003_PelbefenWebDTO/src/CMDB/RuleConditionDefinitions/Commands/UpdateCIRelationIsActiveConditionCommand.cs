/*
 * Updates a relation is-active condition, sending only the new IsActive value on top of the base
 * command.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands
{
    public class UpdateCIRelationIsActiveConditionCommand : UpdateConditionCommand
    {
        public bool IsActive { get; set; }
    }
}
