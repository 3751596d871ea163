/*
 * Links a user identity to one role by id, with the role's view model carried alongside.
 */
using Pelbefen.Web.Console.Models.Core.Role;
using System;

namespace Pelbefen.Web.Console.Models.Core.UserIdentity;

public class UserIdentityRoleVM : ModalContentVM
{
    public Guid DralaDexId { get; set; }
    public Guid RoleId { get; set; }
    public RoleVM Role { get; set; }
    public Guid UserIdentityId { get; set; }
}
