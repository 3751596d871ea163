/*
 * Positional record holding a login role's id and name.
 */
using System;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public record UserLoginRoleVM(Guid Id, string Name);
