using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Utilities.Others;

namespace Pelbefen.Domain.Entities.Users;

/// <summary>
/// A role assigned directly to an identity. The role id identifies the link.
/// </summary>
public class UserIdentityRole : IIdentifiable<Guid>
{
    public Guid DralaDexId { get; set; }

    public Guid RoleId { get; set; }

    public Role Role { get; set; }

    public Guid UserIdentityId { get; set; }

    public Guid Id => RoleId;
}
