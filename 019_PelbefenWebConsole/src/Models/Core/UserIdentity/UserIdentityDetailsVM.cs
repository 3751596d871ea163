/*
 * Details page model pairing one user identity with its list of roles.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.Role;

namespace Pelbefen.Web.Console.Models.Core.UserIdentity;

public class UserIdentityDetailsVM
{
    public UserIdentityVM UserIdentity { get; set; }
    [Display(Name = "Roles")]
    public List<RoleVM> Roles { get; set; }
}
