/*
 * Positional record pairing a role's id and name with a list of group names.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public record UserLoginGroupRoleVM(Guid RoleId, string RoleName, List<string> GroupNames);
