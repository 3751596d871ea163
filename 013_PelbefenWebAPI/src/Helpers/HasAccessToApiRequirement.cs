/*
 * Marker requirement with no data; HasAccessToApiHandler performs all of its checks.
 */
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.API.Helpers {
	public class HasAccessToApiRequirement : IAuthorizationRequirement { }
}
