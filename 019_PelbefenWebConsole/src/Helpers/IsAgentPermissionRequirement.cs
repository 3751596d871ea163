/*
 * Authorization requirement holding whether the user must be an agent, which defaults to true.
 */
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.Console.Helpers;

public class IsAgentPermissionRequirement : IAuthorizationRequirement
{

    public bool IsAgent { get; set; }


    public IsAgentPermissionRequirement(bool isAgent = true)
    {
        IsAgent = isAgent;
    }
}
