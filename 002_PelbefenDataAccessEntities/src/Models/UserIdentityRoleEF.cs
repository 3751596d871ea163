/*
 * Join row linking a user identity to a role. It derives from HorizonBase and exposes RoleId as
 * its IIdentifiable Id.
 */
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Utilities.Others;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserIdentityRoleEF : HorizonBase, IIdentifiable<Guid>
{
    public Guid RoleId { get; set; }
    public RoleEF Role { get; set; }
    public Guid UserIdentityId { get; set; }
    public UserIdentityEF UserIdentity { get; set; }

    /// <summary>
    /// Because Id is RoleId, rows for different identities holding the same role report the same
    /// Id.
    /// </summary>
    public Guid Id => RoleId;
}
