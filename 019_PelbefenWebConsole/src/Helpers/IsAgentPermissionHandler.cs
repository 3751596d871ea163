/*
 * Authorization handler that succeeds the requirement when the user's agent status equals the
 * requirement's IsAgent flag.
 */
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.Console.Helpers;

public class IsAgentPermissionHandler : AuthorizationHandler<IsAgentPermissionRequirement>
{
    protected override Task HandleRequirementAsync(AuthorizationHandlerContext context,
                                                   IsAgentPermissionRequirement requirement)
    {
        // On a mismatch it neither succeeds nor fails the context.
        if (context.User.IsAgent() == requirement.IsAgent)
        {
            // Custom requirement satisfied, succeed context.
            context.Succeed(requirement);
        }

        return Task.CompletedTask;
    }
}
