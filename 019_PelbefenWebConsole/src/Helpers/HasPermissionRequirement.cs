/*
 * Holds the permission as a string, which HasPermissionHandler parses as an integer, so it must
 * contain digits only.
 */
using System;
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.Console.Helpers;
public class HasPermissionRequirement : IAuthorizationRequirement
{
    public HasPermissionRequirement(string requiredEntitlement)
    {
        RequiredPermission = requiredEntitlement;
    }
    public string RequiredPermission { get; set; }
}
