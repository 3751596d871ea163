/*
 * Reads typed values from a ClaimsPrincipal's claims and from request headers. Missing claims are
 * handled differently per method: some methods return null, some return Guid.Empty, and some
 * assume the claim exists and throw otherwise. Callers must know which form they get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace Pelbefen.Web.API.Helpers {
	public static class ClaimsPrincipalExtensions {

		public static List<String> Roles(this ClaimsPrincipal principal) {
			// Uses the standard role claim type URI, which is the same value as ClaimTypes.Role.
			return principal.Claims.Where(c => c.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/role").Select(c => c.Value).ToList();
		}
		public static Guid? GetAgentId(this ClaimsPrincipal principal) {
			var agentId = principal.Claims.FirstOrDefault(c => c.Type == "AgentId")?.Value;
			if(!Guid.TryParse(agentId, out Guid parsedAgentId)) {
				return null;
			}
			return parsedAgentId;
		}

		public static Guid GetLoginId(this ClaimsPrincipal principal) {
			// Requires a LoginId claim that holds a GUID; otherwise an exception is thrown.
			var loginId = principal.Claims.FirstOrDefault(c => c.Type == "LoginId").Value;
			return new Guid(loginId);
		}

		public static string? GetLoginName(this ClaimsPrincipal principal) {
			var loginId = principal.Claims.FirstOrDefault(c => c.Type == "LoginName")?.Value;
			return loginId;
		}

		public static Guid GetDralaDexId(this ClaimsPrincipal principal) {
			var dralaDexId = principal.Claims.FirstOrDefault(c => c.Type == "DralaDexId");
			// Returns Guid.Empty when the claim is absent, but throws FormatException when the
			// claim is present and is not a GUID.
			return dralaDexId == null ? Guid.Empty : new Guid(dralaDexId.Value);
		}

		public static Guid GetId(this ClaimsPrincipal principal) {
			var idValue = principal.Claims.FirstOrDefault(c => c.Type == ClaimTypes.NameIdentifier)?.Value;
			if(Guid.TryParse(idValue, out var guid)) {
				return guid;
			}
			return Guid.Empty;
		}

		public static Guid? GetIdentityId(this ClaimsPrincipal principal) {
			var idValue = principal.Claims.FirstOrDefault(c => c.Type == "IdentityId")?.Value;
			if(Guid.TryParse(idValue, out var guid)) {
				return guid;
			}
			return null;
		}

		public static string? GetRedmineUserId(this ClaimsPrincipal principal) {
			return principal.Claims.FirstOrDefault(c => c.Type == "RedmineUserId")?.Value;
		}

		public static string? GetRequestCulture(this HttpRequest request) {
			// Reads a request header whose name equals the culture cookie's default name and
			// returns its first value.
			if(request.Headers.TryGetValue(Microsoft.AspNetCore.Localization.CookieRequestCultureProvider.DefaultCookieName, out StringValues culture)) {
				return culture.FirstOrDefault();
			}
			return null;
		}

		public static bool HasPermission(this ClaimsPrincipal principal, int permission) {
			return principal.HasClaim(c => c.Type == "Permissions" && c.Value.Split(',').Contains(permission.ToString()));
		}

		public static List<Guid> GetRoleIds(this ClaimsPrincipal principal) {
			// Expects one RoleIds claim of comma-separated GUIDs, so two entries yield two ids;
			// any malformed entry makes Guid.Parse throw.
			return principal.FindFirstValue("RoleIds").Split(",").Select(Guid.Parse).ToList();
		}

	}
}
