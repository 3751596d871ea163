/*
 * Authorizes authenticated API calls against per-route permission codes. Service-account
 * principals pass only from a trusted client address. For other users, the UserAuthorization
 * record must not be inactive, and a verified console request then passes outright. Otherwise, the
 * route pattern and HTTP method form a key, and the permission looked up for that key under the
 * user's DralaDexId must be among the user's codes. Unmapped routes, and resources that are not an
 * HTTP context with a route endpoint, are allowed.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.API.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Helpers;
using System.Threading.Channels;
using System;
using Microsoft.Extensions.Options;
using Pelbefen.Web.API.Models;
using AuthorizationOptions = Pelbefen.Web.API.Models.AuthorizationOptions;

namespace Pelbefen.Web.API.Helpers {
	public class HasAccessToApiHandler : AuthorizationHandler<HasAccessToApiRequirement> {
		private readonly ILogger<HasAccessToApiHandler> logger;
		private readonly RoutePermissionService routePermissionService;
		private readonly UserAuthorizationService userAuthorizationService;
		private readonly AuthorizationOptions authorizationOptions;
		private readonly ConsoleRequestVerifier consoleRequestVerifier;

		public HasAccessToApiHandler(ILogger<HasAccessToApiHandler> logger, RoutePermissionService routePermissionService, IOptions<AuthorizationOptions> authorizationOptions, UserAuthorizationService userAuthorizationService, ConsoleRequestVerifier consoleRequestVerifier) {
			this.logger = logger;
			this.routePermissionService = routePermissionService;
			this.userAuthorizationService = userAuthorizationService;
			this.authorizationOptions = authorizationOptions.Value;
			this.consoleRequestVerifier = consoleRequestVerifier;
		}

		protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context, HasAccessToApiRequirement requirement) {
			// Unauthenticated principals get neither Succeed nor Fail, so the requirement stays
			// unmet.
			if(context.User.Identity!.IsAuthenticated) {
				if(context.User.HasClaim(x => x.Type == "ServiceAccountId")) {
					if(context.Resource is HttpContext serviceHttpContext && TrustedApiClientAddress.Matches(serviceHttpContext, authorizationOptions)) {
						context.Succeed(requirement);
					}
					else {
						context.Fail(new AuthorizationFailureReason(this, "Service account requests are allowed only from a trusted IP address."));
					}
					return;
				}

				HttpContext? httpContext = context.Resource as HttpContext;

				// Uses the HttpContext-based lookup when the resource is a request; otherwise the
				// lookup works from the principal alone.
				UserAuthorization? userAuthorization = httpContext is not null
					? await userAuthorizationService.GetAsync(httpContext)
					: await userAuthorizationService.GetAsync(context.User);

				// A missing record is not rejected here; it fails only later, if the route
				// requires a permission.
				if(userAuthorization is not null && !userAuthorization.IsActive) {
					context.Fail(new AuthorizationFailureReason(this, "The user login is disabled or the identity no longer exists."));
					return;
				}

				object? resource = context.Resource;
				if(resource is DefaultHttpContext defaultHttpContext) {
					Endpoint? endpoint = defaultHttpContext.GetEndpoint();
					if(endpoint is RouteEndpoint route) {
						bool isVerifiedConsoleRequest = await consoleRequestVerifier.IsConsoleRequestAsync(defaultHttpContext);
						if(isVerifiedConsoleRequest) {
							context.Succeed(requirement);
							return;
						}

						// Builds the key from the raw route template and the verb; e.g.
						// 'api/agents/{id}' with GET gives 'api/agents/{id}/GET'.
						string permissionRoute = route.RoutePattern.RawText + "/" + defaultHttpContext.Request.Method;
						int? requiredPermission = await this.routePermissionService.GetRequiredPermission(context.User.GetDralaDexId(), permissionRoute);
						if(requiredPermission.HasValue) {
							// A null authorization record counts as lacking the permission.
							if(userAuthorization?.PermissionCodes.Contains(requiredPermission.Value) ?? false) {
								context.Succeed(requirement);
								return;
							}
							context.Fail(new AuthorizationFailureReason(this, $"Permission: {requiredPermission.Value} is required to access route: {permissionRoute}"));
							logger.LogInformation($"Access to route {route.RoutePattern.RawText} denied for API user {context.User.GetLoginName()} ({TrustedApiClientAddress.GetConnectionAddress(defaultHttpContext)})");
							return;
						}
					}
				}
				// Reached when no permission is mapped for the route or when no route endpoint is
				// available.
				context.Succeed(requirement);
			}
		}
	}
}
