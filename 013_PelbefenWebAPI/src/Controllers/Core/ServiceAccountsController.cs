/*
 * Manages service accounts. An anonymous caller from an allowed client address registers with an
 * external id, name and secret, then logs in for a five-minute bearer token. That token, rechecked
 * against the stored account, fetches the system cryptography key. Signed-in users holding the
 * admin role can list, approve and revoke accounts. Every action first refuses requests that are
 * not HTTPS, and register, login and the key fetch also require TrustedApiClientAddress to match.
 */
using System.Net;
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.Extensions.Options;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Models;
using AuthorizationOptions = Pelbefen.Web.API.Models.AuthorizationOptions;
using Pelbefen.Web.DTO.Core.Session;

namespace Pelbefen.Web.API.Controllers.Core;

[ApiController]
[Route("api/core/service-accounts")]
public class ServiceAccountsController : ControllerBase
{
	/// <summary>
	/// The same lifetime is passed to the token issuer and used for ExpiresAtUtc in the login
	/// reply. The reply time is taken after issuing, so it can run marginally later than the
	/// token's own expiry.
	/// </summary>
	private static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(5);

	private readonly AuthorizationOptions options;
	private readonly ServiceAccountService accounts;
	private readonly BearerTokenIssuer tokenIssuer;
	private readonly DAOContextFactory contextFactory;

	public ServiceAccountsController(IOptions<AuthorizationOptions> options, ServiceAccountService accounts,
		BearerTokenIssuer tokenIssuer, DAOContextFactory contextFactory)
	{
		this.options = options.Value;
		this.accounts = accounts;
		this.tokenIssuer = tokenIssuer;
		this.contextFactory = contextFactory;
	}

	/// <summary>
	/// Register and login share the "serviceAccountRegistration" rate limit policy.
	/// </summary>
	[AllowAnonymous]
	[HttpPost("register"), EnableRateLimiting("serviceAccountRegistration")]
	public async Task<IActionResult> Register([FromBody] RegisterServiceAccountDto request)
	{
		if (!Request.IsHttps)
		{
			return StatusCode(403);
		}

		// An unmatched address gets 401 here, while GetCryptographyKey answers the same case with
		// 403.
		if (!TrustedApiClientAddress.Matches(HttpContext, this.options))
		{
			return Unauthorized();
		}

		// Rules: a non-empty ExternalId; a Name of 1 to 100 characters that is not all whitespace;
		// a Secret of 40 to 200 characters. A 39-character or 201-character secret returns 400.
		if (request == null ||
		    request.ExternalId == Guid.Empty ||
		    string.IsNullOrWhiteSpace(request.Name) ||
		    request.Name.Length > 100 ||
		    string.IsNullOrWhiteSpace(request.Secret) ||
		    request.Secret.Length is < 40 or > 200)
		{
			return BadRequest();
		}

		ServiceAccount? account = await this.accounts.RegisterAsync(request.ExternalId, request.Name, request.Secret);
		if (account == null)
		{
			// A null from the service, whatever its reason, becomes 401.
			return Unauthorized();
		}

		ServiceAccountDto dto = ToDto(account);
		// An Approved account gets 200. Any other status gets 202 with the same body.
		return account.Status == ServiceAccountStatus.Approved ? Ok(dto) : Accepted(dto);
	}

	[AllowAnonymous]
	[HttpPost("login"), EnableRateLimiting("serviceAccountRegistration")]
	public async Task<IActionResult> Login([FromBody] ServiceAccountLoginDto request)
	{
		if (!Request.IsHttps)
		{
			return StatusCode(403);
		}

		if (!TrustedApiClientAddress.Matches(HttpContext, this.options))
		{
			return Unauthorized();
		}

		if (request == null ||
		    request.ExternalId == Guid.Empty ||
		    string.IsNullOrWhiteSpace(request.Secret) ||
		    request.Secret.Length is < 40 or > 200)
		{
			return BadRequest();
		}

		ServiceAccount? account = await this.accounts.AuthenticateAsync(request.ExternalId, request.Secret);
		if (account == null)
		{
			return Unauthorized();
		}

		// NameIdentifier and ServiceAccountId both carry account.Id, and Agent is "False".
		// GetCryptographyKey checks exactly this shape, so changing these claims stops key access.
		List<Claim> claims =
		[
			new(ClaimTypes.NameIdentifier, account.Id.ToString()),
			new("LoginName", account.Name),
			new("ServiceAccountId", account.Id.ToString()),
			new("Agent", "False")
		];

		string token = await this.tokenIssuer.GenerateServiceAccountTokenAsync(new ClaimsIdentity(claims, "Bearer"), TokenLifetime);
		return Ok(new ServiceAccountSessionDto
		{
			AuthenticationToken = token,
			ExpiresAtUtc = DateTime.UtcNow.Add(TokenLifetime)
		});
	}

	[Authorize(AuthenticationSchemes = "Bearer")]
	[HttpGet("cryptography-key"), ResponseCache(NoStore = true, Location = ResponseCacheLocation.None)]
	public async Task<IActionResult> GetCryptographyKey(CancellationToken cancellationToken = default)
	{
		// Address and transport failures both return 403 here.
		if (!Request.IsHttps || !TrustedApiClientAddress.Matches(HttpContext, options))
		{
			return StatusCode(403);
		}

		// A token passes only if ServiceAccountId is a non-empty Guid, NameIdentifier holds that
		// same id, Agent is "False" and no AgentId claim exists, which matches what Login issues.
		if (!Guid.TryParse(User.FindFirstValue("ServiceAccountId"), out Guid serviceAccountId) ||
		    serviceAccountId == Guid.Empty ||
		    User.FindFirstValue(ClaimTypes.NameIdentifier) != serviceAccountId.ToString() ||
		    User.FindFirstValue("Agent") != "False" ||
		    User.HasClaim(c => c.Type == "AgentId"))
		{
			return Forbid();
		}

		using SystemDAOContext context = this.contextFactory.CreateContextForSystem();

		// The status that signs in (Active) is checked again from the store, so an account revoked after login cannot fetch
		// the key even with a valid token.
		DataAccessResult<ServiceAccount> serviceAccountResult = await context.ServiceAccountRepository.GetAsync(serviceAccountId);
		// SingleOrDefault throws if the repository returns more than one row for the id.
		ServiceAccount? serviceAccount = serviceAccountResult.Data.SingleOrDefault();
		// Approved, which Register answers with 200, is not enough here; only Active passes.
		if (serviceAccount == null || serviceAccount.Status != ServiceAccountStatus.Active)
		{
			return Forbid();
		}

		string key = await context.SystemConfiguration.GetCryptographyKeyAsync(cancellationToken);
		// JsonResult sends the key as a JSON string, and the ResponseCache attribute sets no-store
		// so it is not cached.
		return new JsonResult(key);
	}

	[Authorize]
	[HttpGet]
	public async Task<IActionResult> GetAccounts()
	{
		if (!Request.IsHttps)
		{
			return StatusCode(403);
		}

		if (!await IsAdministratorAsync())
		{
			return Forbid();
		}

		IReadOnlyList<ServiceAccount> accounts = await this.accounts.GetAllAsync();
		return Ok(accounts.Select(ToDto));
	}

	[Authorize]
	[HttpPost("{externalId:guid}/approve")]
	public async Task<IActionResult> Approve(Guid externalId)
	{
		if (!Request.IsHttps)
		{
			return StatusCode(403);
		}

		if (!await IsAdministratorAsync())
		{
			return Forbid();
		}

		// SetStatusAsync returning false, such as for an unknown external id, becomes 404.
		return await this.accounts.SetStatusAsync(externalId, ServiceAccountStatus.Approved) ? NoContent() : NotFound();
	}

	[Authorize]
	[HttpPost("{externalId:guid}/revoke")]
	public async Task<IActionResult> Revoke(Guid externalId)
	{
		if (!Request.IsHttps)
		{
			return StatusCode(403);
		}

		if (!await IsAdministratorAsync())
		{
			return Forbid();
		}

		return await this.accounts.SetStatusAsync(externalId, ServiceAccountStatus.Revoked) ? NoContent() : NotFound();
	}

	/// <summary>
	/// Tokens carrying ServiceAccountId are refused outright. Otherwise the caller's identity is
	/// loaded with permissions, and true comes back only if some role has the Admin_Role system
	/// code.
	/// </summary>
	private async Task<bool> IsAdministratorAsync()
	{
		if (User.HasClaim(c => c.Type == "ServiceAccountId"))
		{
			return false;
		}

		Guid? identityId = User.GetIdentityId();
		if (identityId == null)
		{
			return false;
		}

		// The identity is loaded in the caller's draladex with English as the language.
		using var context = this.contextFactory.CreateContextForHorizon(User.GetDralaDexId(), LanguageCode.EN_US);
		DataAccessResult<Domain.Entities.Users.UserIdentity> result = await context.UserIdentityRepository.GetWithPermissionsAsync(identityId.Value);
		Domain.Entities.Users.UserIdentity? identity = result.Data.FirstOrDefault();

		// A missing identity makes the expression null, and comparing with true turns that into
		// false.
		return identity?.GetAllRoles().Any(x => x.SystemCode == SystemTypeCode.Admin_Role) == true;
	}

	/// <summary>
	/// Only external id, name, status and creation time are copied out.
	/// </summary>
	private static ServiceAccountDto ToDto(ServiceAccount account)
	{
		return new ServiceAccountDto
		{
			ExternalId = account.ExternalId,
			Name = account.Name,
			Status = account.Status,
			CreatedAtUtc = account.CreatedAtUtc
		};
	}
}
