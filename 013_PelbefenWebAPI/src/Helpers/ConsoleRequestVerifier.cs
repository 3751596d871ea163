/*
 * Decides whether a request is a verified service-account console call. The caller must connect
 * from a trusted API client address and send exactly one non-blank X-Pelbefen-Service-Account
 * header. That token is validated with the same parameters as the JWT bearer scheme. Only a valid
 * token with a non-empty ServiceAccountId and no AgentId claim passes.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.Web.API.Models;

namespace Pelbefen.Web.API.Helpers;

public class ConsoleRequestVerifier {
	private readonly ILogger<ConsoleRequestVerifier> logger;
	private readonly AuthorizationOptions authorizationOptions;
	private readonly IOptionsMonitor<JwtBearerOptions> jwtBearerOptions;
	/// <summary>
	/// All verifiers share one handler instance, while the validation parameters are fetched on
	/// each call from the options monitor, so the current bearer options apply.
	/// </summary>
	private static readonly JsonWebTokenHandler TokenHandler = new();

	public ConsoleRequestVerifier(ILogger<ConsoleRequestVerifier> logger, IOptions<AuthorizationOptions> authorizationOptions, IOptionsMonitor<JwtBearerOptions> jwtBearerOptions) {
		this.logger = logger;
		this.authorizationOptions = authorizationOptions.Value;
		this.jwtBearerOptions = jwtBearerOptions;
	}

	public async Task<bool> IsConsoleRequestAsync(HttpContext httpContext) {
		if(!TrustedApiClientAddress.Matches(httpContext, authorizationOptions) ||
			!httpContext.Request.Headers.TryGetValue("X-Pelbefen-Service-Account", out var tokenHeader) ||
			tokenHeader.Count != 1 ||
			string.IsNullOrWhiteSpace(tokenHeader[0])) {
			return false;
		}

		var validationParameters = jwtBearerOptions.Get(JwtBearerDefaults.AuthenticationScheme).TokenValidationParameters;
		var validationResult = await TokenHandler.ValidateTokenAsync(tokenHeader[0], validationParameters);
		if(!validationResult.IsValid) {
			logger.LogWarning("Invalid service-account token from {Address}", TrustedApiClientAddress.GetConnectionAddress(httpContext));
			return false;
		}

		// An AgentId claim disqualifies the token, so tokens that carry an agent identity never
		// count as console requests.
		return Guid.TryParse(validationResult.ClaimsIdentity.FindFirst("ServiceAccountId")?.Value, out var serviceAccountId) &&
			serviceAccountId != Guid.Empty &&
			!validationResult.ClaimsIdentity.HasClaim(x => x.Type == "AgentId");
	}

}
