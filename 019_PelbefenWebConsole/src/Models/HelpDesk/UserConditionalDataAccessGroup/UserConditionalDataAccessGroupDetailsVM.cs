/*
 * Pairs one conditional data access group with the grid of its access levels. The parameterized
 * constructor chains to the parameterless one, then stores the group and builds the grid from the
 * group's Id. The parameterless form leaves both unset.
 */
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;

public class UserConditionalDataAccessGroupDetailsVM()
{
    public UserConditionalDataAccessGroupDetailsVM(UserConditionalDataAccessGroupVM conditionalDataAccessGroup) : this()
    {
        ConditionalDataAccessGroup = conditionalDataAccessGroup;
        // The grid is keyed by this group's Id, so its AJAX request names only this group.
        UserConditionalDataAccessLevelGrid = new(conditionalDataAccessGroup.Id);
    }

    public UserConditionalDataAccessGroupVM ConditionalDataAccessGroup { get; private set; }

    public UserConditionalDataAccessLevelGridVM UserConditionalDataAccessLevelGrid { get; set; } = default!;
}
