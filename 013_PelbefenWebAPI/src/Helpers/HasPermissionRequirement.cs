/*
 * Carries the permission code as a string, which HasPermissionHandler compares exactly against the
 * comma-separated entries of the Permissions claim.
 */
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.API.Helpers {
	public class HasPermissionRequirement : IAuthorizationRequirement {
		public string RequiredPermission { get; set; }
		public HasPermissionRequirement(string requiredEntitlement) {
			this.RequiredPermission = requiredEntitlement;
		}

	}
}
