/*
 * Issues signed JWT bearer tokens from a claims identity. User tokens are signed with a key that
 * the key store picks by the identity's DralaDexId claim, and service-account tokens use the
 * store's separate service-account key. Both paths end in the private overload, which builds the
 * descriptor and serializes the token with HMAC-SHA256.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Pelbefen.Web.API.Models;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Http;

using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using Microsoft.AspNetCore.DataProtection;

namespace Pelbefen.Web.API.Helpers {
	public class BearerTokenIssuer {
		private readonly AuthorizationOptions authorizationOptions;
		private readonly BearerSigningKeyStore keyStore;

		public BearerTokenIssuer(IOptions<AuthorizationOptions> authorizationOptions, BearerSigningKeyStore keyStore) {
			this.authorizationOptions = authorizationOptions.Value;
			this.keyStore = keyStore;
		}
		/// <summary>
		/// Throws InvalidOperationException before any key lookup when the DralaDexId claim is
		/// missing or is not a GUID, so every user token is signed with one tenant's key.
		/// </summary>
		public Task<string> GenerateTokenAsync(ClaimsIdentity claimsIdentity, TimeSpan? lifetime = null) {
			string? dralaDexIdClaim = claimsIdentity.FindFirst("DralaDexId")?.Value;
			if(!Guid.TryParse(dralaDexIdClaim, out Guid dralaDexId)) {
				throw new InvalidOperationException("A valid DralaDexId claim is required to issue a bearer token.");
			}

			return GenerateTokenAsync(claimsIdentity, keyStore.GetSigningKey(dralaDexId), lifetime);
		}

		public Task<string> GenerateServiceAccountTokenAsync(ClaimsIdentity claimsIdentity, TimeSpan lifetime) {
			return GenerateTokenAsync(claimsIdentity, keyStore.GetServiceAccountSigningKey(), lifetime);
		}

		private Task<string> GenerateTokenAsync(ClaimsIdentity claimsIdentity, SecurityKey signingKey, TimeSpan? lifetime) {
			JwtSecurityTokenHandler tokenHandler = new();
			// Expiry order is: an explicit lifetime, then the configured TokenLifetimeMinutes,
			// else 365 days, all from UtcNow; e.g. no lifetime and 60 configured minutes gives now
			// plus one hour.
			SecurityTokenDescriptor tokenDescriptor = new() {
				Subject = claimsIdentity,
				Expires = (lifetime.HasValue ? DateTime.UtcNow.Add(lifetime.Value) : (!authorizationOptions.TokenLifetimeMinutes.HasValue ? DateTime.UtcNow.AddDays(365d) : DateTime.UtcNow.AddMinutes(authorizationOptions.TokenLifetimeMinutes.Value))),
				SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256Signature)
			};
			SecurityToken token = tokenHandler.CreateToken(tokenDescriptor);
			string stringToken = tokenHandler.WriteToken(token);

			// The work is synchronous, and the Task only wraps the finished string to fit the
			// async signature.
			return Task.FromResult(stringToken);
		}
	}
}
