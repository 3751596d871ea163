/*
 * Extends the login edit model with conditional groups and roles, and builds a per-role summary of
 * which enabled user groups grant each default role.
 */
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public class UserLoginWithConditionalGroupsVM : UserLoginVM
{
    public List<UserConditionalGroupVM> ConditionalGroups { get; set; } = new();
    public List<UserLoginGroupRoleVM> GroupRoles { get; set; } = new();
    public List<UserLoginRoleVM> AssignedRoles { get; set; } = new();

    public UserLoginWithConditionalGroupsVM() : base()
    {
        UserIdentitiesIds = new List<Guid>();
    }

    /// <summary>
    /// Null input gives an empty list. Example: enabled groups "B" and "A" with the same default
    /// role Admin yield one Admin entry listing A then B.
    /// </summary>
    public static List<UserLoginGroupRoleVM> BuildGroupRoles(IEnumerable<UserGroupVM>? userGroups)
    {
        return (userGroups ?? Enumerable.Empty<UserGroupVM>())
            .Where(x => x.Disabled == false && x.DefaultRole is not null && !string.IsNullOrEmpty(x.DefaultRole.Name))
            .GroupBy(x => new { x.DefaultRole.Id, x.DefaultRole.Name })
            .OrderBy(x => x.Key.Name)
            .Select(x => new UserLoginGroupRoleVM(x.Key.Id, x.Key.Name, x.Select(g => g.DisplayName ?? g.Name).OrderBy(n => n).ToList()))
            .ToList();
    }
}
