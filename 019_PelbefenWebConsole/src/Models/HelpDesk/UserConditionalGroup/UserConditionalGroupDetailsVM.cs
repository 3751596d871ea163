/*
 * Bundles a conditional group with a grid of its condition definitions for a details view; the
 * group constructor builds the grid from the group's Id, while the parameterless one leaves both
 * properties null.
 */
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup
{
    public class UserConditionalGroupDetailsVM
    {
        public UserConditionalGroupDetailsVM()
        {
        }

        public UserConditionalGroupDetailsVM(UserConditionalGroupVM conditionalGroup)
        {
            ConditionalGroup = conditionalGroup;
            UserConditionDefinitionGrid = new UserConditionDefinitionGridVM(conditionalGroup.Id);
        }

        public UserConditionalGroupVM ConditionalGroup { get; private set; }
        public UserConditionDefinitionGridVM UserConditionDefinitionGrid { get; private set; }
    }
}
