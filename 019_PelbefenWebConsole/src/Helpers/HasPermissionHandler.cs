/*
 * Succeeds when the user holds the permission number parsed from the requirement's string; a
 * non-numeric string makes int.Parse throw a FormatException.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.Console.Helpers;
public class HasPermissionHandler : AuthorizationHandler<HasPermissionRequirement>
{
    protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, HasPermissionRequirement requirement)
    {
        if (context.User.HasPermission(int.Parse(requirement.RequiredPermission)))
            context.Succeed(requirement);

        return Task.CompletedTask;
    }
}
