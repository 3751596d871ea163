/*
 * Authorization summary for the current user: an agent flag, permission codes and role names. Both
 * lists start empty, not null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserLogin;


public class CurrentUserAuthorizationDto
{
    public bool IsAgent { get; set; }
    public List<int> PermissionCodes { get; set; } = new();
    public List<string> RoleNames { get; set; } = new();
}
