/*
 * Exposes the calling user's session, identity, language, permissions and linked agent for the
 * current HTTP request. Claim-based values come through ClaimsPrincipalExtensions, and role, agent
 * and async permission checks use an authorization record fetched through
 * UserAuthorizationService, which must be active. Every member dereferences HttpContext with the
 * null-forgiving operator, so it is usable only while a request is in flight.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using Microsoft.AspNetCore.Http;
using System.Security.Claims;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;
using System.Net.Http;

namespace Pelbefen.Web.API.Helpers {
	public class CallingUserService : ICallingUserService {
		private readonly IHttpContextAccessor httpContextAccessor;
		private readonly UserAuthorizationService userAuthorizationService;

		public CallingUserService(IHttpContextAccessor httpContextAccessor, UserAuthorizationService userAuthorizationService) {
			this.httpContextAccessor = httpContextAccessor;
			this.userAuthorizationService = userAuthorizationService;
		}

		private Task<UserAuthorization?> GetUserAuthorizationAsync() {
			return userAuthorizationService.GetAsync(httpContextAccessor.HttpContext!);
		}

		/// <summary>
		/// Blocks on the async lookup so that synchronous checks can use it, and each call fetches
		/// the record again.
		/// </summary>
		private UserAuthorization? GetUserAuthorization() {
			return GetUserAuthorizationAsync().GetAwaiter().GetResult();
		}


		#region Public Methods

		public  string? SessionId {
			get {
				// Strips the "Bearer " prefix and hashes the rest with SHA-256 into an uppercase
				// hex string, so the raw token is never returned; a missing header still yields a
				// hash.
				string? token = httpContextAccessor.HttpContext!.Request.Headers["Authorization"].ToString().Replace("Bearer ", "");
				string? hashedToken = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)));
				return hashedToken;
			}
		}
		
		public Guid UserId => Helpers.ClaimsPrincipalExtensions.GetId(httpContextAccessor.HttpContext!.User);

		public Guid? IdentityId => Helpers.ClaimsPrincipalExtensions.GetIdentityId(httpContextAccessor.HttpContext!.User);

		public Guid LoginId => Helpers.ClaimsPrincipalExtensions.GetLoginId(httpContextAccessor.HttpContext!.User);

		public string? RedmineUserId => Helpers.ClaimsPrincipalExtensions.GetRedmineUserId(httpContextAccessor.HttpContext!.User);

		public Guid? AgentId => Helpers.ClaimsPrincipalExtensions.GetAgentId(httpContextAccessor.HttpContext!.User);

		public Guid? DralaDexId {
			get => Helpers.ClaimsPrincipalExtensions.GetDralaDexId(httpContextAccessor.HttpContext!.User);
		}

		public LanguageCode UserLanguage {
			get {
				// The culture name is matched by substring in the order pl, de, es, so "de-CH"
				// gives DE_DE and any unmatched culture falls back to EN_US.
				string? language = httpContextAccessor.HttpContext!.Features.Get<Microsoft.AspNetCore.Localization.IRequestCultureFeature>()!.RequestCulture.Culture.ToString().ToLower();
				return language switch {
					_ when language.Contains("pl") => LanguageCode.PL_PL,
					_ when language.Contains("de") => LanguageCode.DE_DE,
					_ when language.Contains("es") => LanguageCode.ES_ES,
					_ => LanguageCode.EN_US
				};
			}
		}

		public bool UserHasPermission(int permissionCode) {
			// The Permissions claim holds comma-separated codes, and entries must match exactly:
			// with "3,12", code 12 is true but code 1 is false.
			return httpContextAccessor.HttpContext!.User.HasClaim(c => c.Type == "Permissions" && c.Value.Split(',').Contains(permissionCode.ToString()));
		}

		public async Task<bool> UserHasPermissionAsync(int permissionCode, DAOContext context) {
			var userAuthorization = await GetUserAuthorizationAsync();
			// Unlike the claim-based check, this reads the stored authorization, so a missing or
			// inactive record denies every code.
			return userAuthorization is not null && userAuthorization.IsActive && userAuthorization.PermissionCodes.Contains(permissionCode);
		}

		public bool UserHasRole(string role) {
			var userAuthorization = GetUserAuthorization();
			// A role that does not parse as a Guid is never matched.
			return userAuthorization is not null && userAuthorization.IsActive && Guid.TryParse(role, out var roleId) && userAuthorization.RoleIds.Contains(roleId);
		}

		public bool UserIsAgent() {
			var userAuthorization = GetUserAuthorization();
			return userAuthorization is not null && userAuthorization.IsActive && userAuthorization.IsAgent;
		}

		public bool UserIsSystem() {
			return false;
		}

		/// <summary>
		/// Gets the Agent that is linked with this user.
		/// </summary>
		public async Task<Guid?> GetAgentIdAsync(DAOContext context) {
			Guid? agentId = null;

			// An AgentId claim that is present but not a Guid yields null without trying the
			// header or the address lookup.
			Claim? agentIdClaim = httpContextAccessor.HttpContext!.User?.FindFirst("AgentId");
			if(agentIdClaim != null) {
				if(Guid.TryParse(agentIdClaim.Value, out Guid parsedAgentId)) {
					agentId = parsedAgentId;
				}
			}
			else if(httpContextAccessor.HttpContext!.Request.Headers.TryGetValue("ClientId", out var clientIdHeader)) {
				// The header names the caller's agent only when that agent was last seen at the
				// caller's address, the same address the lookup below goes by.
				if(Guid.TryParse(clientIdHeader.FirstOrDefault(), out var parsedClientId)
					&& await context.AgentRepository.GetAgentLastIP(parsedClientId) is string lastIp
					&& lastIp == httpContextAccessor.HttpContext!.Connection.RemoteIpAddress?.ToString()) {
					agentId = parsedClientId;
				}
			}
			else {
				string? ipAddress = httpContextAccessor.HttpContext!.Connection.RemoteIpAddress?.ToString();
				// For an IPv6 loopback caller, the last IPv4 address of this host replaces it, so
				// the lookup uses an address an agent could have reported.
				if(ipAddress == "::1") {
					IPHostEntry host;
					host = Dns.GetHostEntry(Dns.GetHostName());
					foreach(IPAddress ip in host.AddressList) {
						if(ip.AddressFamily == AddressFamily.InterNetwork) {
							ipAddress = ip.ToString();
						}
					}
				}
				// A null or empty address skips the lookup and returns null.
				if(!String.IsNullOrEmpty(ipAddress)) {
					Guid? agent = await context.AgentRepository.GetLastSeenWindowsAgentIdByIPAddress(ipAddress);
					agentId = agent;
				}
			}

			return agentId;
		}

		#endregion
	}
}
