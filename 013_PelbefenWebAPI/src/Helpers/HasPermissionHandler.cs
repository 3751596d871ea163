/*
 * Succeeds when any Permissions claim, split on commas, contains the required code as an exact
 * string. It never calls Fail, so a mismatch leaves the requirement unmet rather than rejected.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.API.Helpers {
	public class HasPermissionHandler : AuthorizationHandler<HasPermissionRequirement> {
		protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, HasPermissionRequirement requirement) {
			if(context.User.HasClaim(c => c.Type == "Permissions" && c.Value.Split(',').Contains(requirement.RequiredPermission))) {
				context.Succeed(requirement);
			}
			return Task.CompletedTask;
		}
	}
}
