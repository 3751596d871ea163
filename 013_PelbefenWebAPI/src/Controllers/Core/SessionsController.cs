/*
 * Serves the session endpoints: handing out sign-in URLs for each tenant's external identity
 * providers, and turning a verified login into a bearer token. Each login path has the
 * authentication service check the credential, then opens a tenant context from the factory. In
 * that context it loads the user identity with permissions and requires at least one role. It then
 * issues the token and rebuilds the cached conditional-group rows for the user and for every
 * manager the user deputises for. Last, it writes and commits an audit row before updating the
 * last-login data, because that update receives the audit.
 */
using Flurl;
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.MvcCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.ExternalCommunication.OAuth;
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.Credentials;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Session;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.UserLogin;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// Every action needs a tenant id, taken from the query, the body or the authenticated login,
    /// and opens its own tenant context with it. Contexts made by the factory are disposed by the
    /// using blocks here. The injected context is only used where no tenant context is open yet.
    /// </summary>
    [Route("api/core/sessions")]
    [ApiController]
    public class SessionsController : ControllerBase
    {
        /// <summary>
        /// Checks a credential of any kind and answers with either a FailedAuthenticationResultBO
        /// carrying a FailReason or a SuccessAuthenticationResultBO carrying the login, tenant id
        /// and preferences; every session action branches on that type.
        /// </summary>
        private readonly AuthenticationService _authenticationService;
        /// <summary>
        /// Turns the claims built in GenerateTokenAsync into the token string sent back as
        /// AuthenticationToken.
        /// </summary>
        private readonly BearerTokenIssuer _tokenIssuer;
        /// <summary>
        /// Context supplied by dependency injection rather than the factory; it is read for the
        /// tenant lookup on a failed password login and in the anonymous path.
        /// </summary>
        private readonly DataAccess.Core.Context.DAOContext context;
        /// <summary>
        /// Makes system-wide contexts and per-tenant contexts keyed by a tenant id; the contexts it
        /// returns are owned and disposed by the calling action.
        /// </summary>
        private readonly DataAccess.Core.Context.DAOContextFactory contextFactory;
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly ILogger<SessionsController> logger;
        private readonly AutoMapper.IMapper mapper;

        /// <summary>
        /// Only stores the injected services; no work happens until an action runs.
        /// </summary>
        public SessionsController(AuthenticationService authenticationService, BearerTokenIssuer bearerTokenIssuer, DataAccess.Core.Context.DAOContext context, DataAccess.Core.Context.DAOContextFactory contextFactory, UserConditionalGroupService conditionalGroupService, ILogger<SessionsController> logger, AutoMapper.IMapper mapper)
        {
            _authenticationService = authenticationService;
            _tokenIssuer = bearerTokenIssuer;
            this.context = context;
            this.contextFactory = contextFactory;
            this.conditionalGroupService = conditionalGroupService;
            this.logger = logger;
            this.mapper = mapper;
        }

        /// <summary>
        /// Reads the caller's authorization from the request context and reports it to the client,
        /// so the client can decide what to show without decoding the token.
        /// </summary>
        [HttpGet("current-authorization")]
        public async Task<IActionResult> CurrentAuthorization([FromServices] UserAuthorizationService userAuthorizationService)
        {
            var authorization = await userAuthorizationService.GetAsync(HttpContext);

            // A missing authorization and one marked inactive both give 401 with no body, so the
            // client cannot tell the two apart.
            if (authorization is null || !authorization.IsActive)
            {
                return Unauthorized();
            }

            // Permission codes are sorted ordinally by default string order so repeated calls give
            // the same list; role names keep the order the service returned.
            return Ok(new CurrentUserAuthorizationDto
            {
                PermissionCodes = authorization.PermissionCodes.OrderBy(x => x).ToList(),
                RoleNames = authorization.RoleNames.ToList(),
                IsAgent = authorization.IsAgent
            });
        }

        /// <summary>
        /// Builds the Google sign-in URL for a tenant from the credential that tenant's
        /// configuration points to; anonymous because it runs before the user has a session. Every
        /// configuration problem ends in Problem(), which is a 500 ProblemDetails response, while
        /// only a missing tenant id is a 400.
        /// </summary>
        [HttpGet("GetDefaultGoogleAuthorizationUrl")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDefaultGoogleAuthorizationUrl(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest("tenantId is required");
            }
            // The tenant context lives only for this request and is disposed when the using block
            // ends, including on every early return.
            using (var tenantContext = contextFactory.CreateContextForHorizon(tenantId.Value))
            {
                // The configuration value is the id of a stored credential as text, not the
                // credential itself, so it must be parsed and then looked up.
                var credentialIdString = await tenantContext.Configuration.GetValueByKey(ConfigurationKey.GoogleAccountAuthorizationCredentialId);
                if (credentialIdString is null)
                {
                    return Problem("Google credential for authentication not speciffied");
                }
                // A value that is present but not a Guid is reported with the same message as a
                // missing one.
                if (!Guid.TryParse(credentialIdString, out Guid credentialId))
                {
                    return Problem("Google credential for authentication not speciffied");
                }

                var configResult = await tenantContext.CredentialRepository.GetAsync(credentialId);

                // If no credential row has that id, FirstOrDefault yields null and the
                // null-conditional call keeps credentialData null, so the check below covers both
                // a missing row and data that cannot be read as GoogleOAuthCredentialData.
                var credential = configResult.Data.FirstOrDefault();
                var credentialData = credential?.GetCredentialData<GoogleOAuthCredentialData>();
                if (credentialData is null)
                {
                    return Problem("Google credential for authentication not speciffied or invalid");
                }

                // Both the id and the secret must be non-blank, even though only the client id and
                // redirect URL go into the URL built here.
                if (string.IsNullOrWhiteSpace(credentialData.ClientSecret) || string.IsNullOrWhiteSpace(credentialData.ClientId))
                {
                    return Problem("Invalid Google credentials for authentication");
                }

                // Fixed scope set for this provider; the OpenID Connect endpoint below allows it
                // to be overridden per credential.
                var scopes = "openid email profile";

                // The last argument is a fixed marker passed to the login URL builder in place of
                // a per-request value.
                var url = ExternalCommunication.GoogleApi.GoogleService.GetLoginUrl(credentialData.RedirectUrl, credentialData.ClientId, scopes, "UseDefaultCredential");
                // JsonResult serialises the string, so the body is a quoted JSON string rather
                // than plain text.
                return new JsonResult(url);
            }
        }

        /// <summary>
        /// Same sequence as the Google endpoint, with the Microsoft credential key and data type;
        /// the URL comes from the OAuth helper and not from a static builder. The credential's own
        /// TenantId is the identity provider's directory value and is separate from the tenantId
        /// query parameter used to pick the database.
        /// </summary>
        [HttpGet("GetDefaultMicrosoftAuthorizationUrl")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDefaultMicrosoftAuthorizationUrl(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest("tenantId is required");
            }
            using (var tenantContext = contextFactory.CreateContextForHorizon(tenantId.Value))
            {
                var credentialIdString = await tenantContext.Configuration.GetValueByKey(ConfigurationKey.MicrosoftAccountAuthorizationCredentialId);
                if (credentialIdString is null)
                {
                    return Problem("Microsoft credential for authentication not speciffied");
                }
                if (!Guid.TryParse(credentialIdString, out Guid credentialId))
                {
                    return Problem("Microsoft credential for authentication not speciffied");
                }

                var configResult = await tenantContext.CredentialRepository.GetAsync(credentialId);

                var credential = configResult.Data.FirstOrDefault();
                var credentialData = credential?.GetCredentialData<MicrosoftOAuthCredentialData>();
                if (credentialData is null)
                {
                    return Problem("Microsoft credential for authentication not speciffied or invalid");
                }

                if (string.IsNullOrWhiteSpace(credentialData.ClientSecret) || string.IsNullOrWhiteSpace(credentialData.ClientId))
                {
                    return Problem("Invalid Microsoft credentials for authentication");
                }
                var scopes = "openid email profile";

                // The client secret is passed into the context as well, so the helper holds
                // everything the later code exchange would need.
                var authorizationContext = new MicrosoftAuthorizationContext(credentialData.TenantId, credentialData.ClientId, credentialData.ClientSecret, scopes, credentialData.RedirectUrl);

                var microsoftOAuth = new MicrosoftOAuth(authorizationContext);
                // Awaited because the helper produces the endpoint URL asynchronously; its result
                // is returned unchanged.
                var url = await microsoftOAuth.RequestAuthorizationCodeEndpointUrl();

                return new JsonResult(url);
            }
        }

        /// <summary>
        /// Builds a SAML AuthnRequest for the tenant's configured identity provider and returns the
        /// URL the browser must be sent to. All four SAML settings must be non-blank before any Uri
        /// is built from them.
        /// </summary>
        [HttpGet("GetDefaultSamlAuthorizationUrl")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDefaultSamlAuthorizationUrl(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest("tenantId is required");
            }
            using (var tenantContext = contextFactory.CreateContextForHorizon(tenantId.Value))
            {
                var credentialIdString = await tenantContext.Configuration.GetValueByKey(ConfigurationKey.SamlAccountAuthorizationCredentialId);
                if (credentialIdString is null)
                {
                    return Problem("Saml credential for authentication not speciffied");
                }
                if (!Guid.TryParse(credentialIdString, out Guid credentialId))
                {
                    return Problem("Saml credential for authentication not speciffied");
                }

                var configResult = await tenantContext.CredentialRepository.GetAsync(credentialId);

                var credential = configResult.Data.FirstOrDefault();
                var credentialData = credential?.GetCredentialData<SamlCredentialData>();
                if (credentialData is null)
                {
                    return Problem("Saml credential for authentication not speciffied or invalid");
                }
                if (string.IsNullOrWhiteSpace(credentialData.Issuer) || string.IsNullOrWhiteSpace(credentialData.SingleSignOnDestination) || string.IsNullOrWhiteSpace(credentialData.AllowedAudienceUris) || string.IsNullOrWhiteSpace(credentialData.AssertionConsumerServiceUrl))
                {
                    return Problem("Invalid Saml credentials for authentication");
                }
                // The collection initialiser adds the whole AllowedAudienceUris string as one
                // audience entry; it is not split.
                var config = new ITfoxtec.Identity.Saml2.Saml2Configuration()
                {
                    Issuer = credentialData.Issuer,
                    SingleSignOnDestination = new Uri(credentialData.SingleSignOnDestination),
                    AllowedAudienceUris = { credentialData.AllowedAudienceUris }
                };

                // The redirect binding carries the serialised request in the query string of a
                // redirect, which is why the URL can be taken out of the action result instead of
                // redirecting the caller.
                var binding = new ITfoxtec.Identity.Saml2.Saml2RedirectBinding();
                var bind = binding.Bind(new ITfoxtec.Identity.Saml2.Saml2AuthnRequest(config)
                {
                    AssertionConsumerServiceUrl = new Uri(credentialData.AssertionConsumerServiceUrl)
                });
                // If ToActionResult gives anything but a RedirectResult, the as cast yields null
                // and the response body is JSON null.
                var redirectUrl = (bind.ToActionResult() as RedirectResult)?.Url;

                return new JsonResult(redirectUrl);
            }
        }

        /// <summary>
        /// Builds an authorization-code URL for a generic OpenID Connect provider whose endpoint is
        /// read from the provider's discovery document instead of being stored. Authority, client
        /// id, secret and redirect URL must all be non-blank.
        /// </summary>
        [HttpGet("GetDefaultOpenIdConnectAuthorizationUrl")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDefaultOpenIdConnectAuthorizationUrl(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest("tenantId is required");
            }
            using (var tenantContext = contextFactory.CreateContextForHorizon(tenantId.Value))
            {
                var credentialIdString = await tenantContext.Configuration.GetValueByKey(ConfigurationKey.OpenIdConnectAccountAuthorizationCredentialId);
                // Null and unparsable values are joined into one condition here; credentialId is
                // only used after the check has passed.
                if (credentialIdString is null || !Guid.TryParse(credentialIdString, out Guid credentialId))
                {
                    return Problem("OpenID Connect credential for authentication not speciffied");
                }

                var configResult = await tenantContext.CredentialRepository.GetAsync(credentialId);
                var credential = configResult.Data.FirstOrDefault();
                var credentialData = credential?.GetCredentialData<OpenIdConnectCredentialData>();
                if (credentialData is null)
                {
                    return Problem("OpenID Connect credential for authentication not speciffied or invalid");
                }

                if (string.IsNullOrWhiteSpace(credentialData.Authority) || string.IsNullOrWhiteSpace(credentialData.ClientId) || string.IsNullOrWhiteSpace(credentialData.ClientSecret) || string.IsNullOrWhiteSpace(credentialData.RedirectUrl))
                {
                    return Problem("Invalid OpenID Connect credentials for authentication");
                }

                // Trailing slashes are trimmed so the path appended below does not produce a
                // double slash when the authority is stored ending in '/'.
                var authority = credentialData.Authority.TrimEnd('/');
                var configurationManager = new Microsoft.IdentityModel.Protocols.ConfigurationManager<Microsoft.IdentityModel.Protocols.OpenIdConnect.OpenIdConnectConfiguration>(
                    authority + "/.well-known/openid-configuration",
                    new Microsoft.IdentityModel.Protocols.OpenIdConnect.OpenIdConnectConfigurationRetriever());
                // Fetches the discovery document over the network on every call, because a new
                // ConfigurationManager is created each time; a provider that cannot be reached
                // throws out of the action.
                var discovery = await configurationManager.GetConfigurationAsync();

                // A blank AuthScopes falls back to the same three scopes the other providers use;
                // a non-blank value is sent exactly as stored.
                var scopes = string.IsNullOrWhiteSpace(credentialData.AuthScopes) ? "openid email profile" : credentialData.AuthScopes;
                // SetQueryParams turns each property of the anonymous object into a query key of
                // the same name and URL-encodes the values. response_mode=query asks the provider
                // to return the code in the redirect URL's query string.
                var url = discovery.AuthorizationEndpoint.SetQueryParams(new
                {
                    client_id = credentialData.ClientId,
                    response_type = "code",
                    redirect_uri = credentialData.RedirectUrl,
                    scope = scopes,
                    response_mode = "query"
                });

                return new JsonResult(url.ToString());
            }
        }

        /// <summary>
        /// Windows integrated sign-in: the Negotiate scheme has already authenticated the caller,
        /// so this action only maps the Windows account to a login in the given tenant and issues a
        /// token. Unlike the other login paths, no password or token is checked here.
        /// </summary>
        [HttpPost("CreateSSOSession")]
        [Authorize(AuthenticationSchemes = "Negotiate")]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSSOSession(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest("tenantId is required");
            }
            logger.LogInformation("SSO authentication attempt started.");

            if (User.Identity == null || User.Identity.Name.Split('\\').Length < 2)
            {
                logger.LogError($"Wrong username structure for {User?.Identity?.Name ?? "???"}.");
                return BadRequest(ModelState);
            }


            var domain = User.Identity.Name.Split('\\').First(); //domain x_x'
            var username = User.Identity.Name.Split('\\').Last(); //username o_0''

            // The connection address is the default; when an X-Forwarded-For header exists its
            // whole value replaces it, so a chain of proxies is stored as the full comma-separated
            // list.
            string remoteIpAddress = Request.HttpContext.Connection?.RemoteIpAddress?.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }

            logger.LogInformation($"SSO authentication attempt for {domain}/{username}");
            using (var systemContext = contextFactory.CreateContextForSystem())
            using (var tenantContext = contextFactory.CreateContextForHorizon(tenantId.Value))
            {

                // Loads every login with this username along with its domain controller and linked
                // identities, because the same username can exist under several domains.
                var loginResult = await tenantContext.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController(username, new DataQuery().AddWith("DomainController").AddWith("UserIdentityLogin"));
                // Domain names are compared after lowering both sides, so DOMAIN and domain match;
                // a login with no domain controller never matches.
                var login = loginResult?.Data?.FirstOrDefault(x => x.DomainController?.Name?.ToLower() == domain.ToLower());

                logger.LogInformation($"Loaded logins for {domain}/{username}");

                // The failed audit records the domain/user text, the address and the tenant id,
                // and is committed at once so it is kept even though the request ends in 400.
                if (login is null)
                {
                    logger.LogError($"Login not found for {domain}/{username}");
                    ModelState.AddModelError("", $"Wrong username or password");
                    if (tenantId != null)
                    {
                        await tenantContext.AuditLogonRepository.AddAsync(AuditLogon.CreateFailedAttempt($"{domain}/{username}", remoteIpAddress, "", tenantId.Value));
                        await tenantContext.CommitAsync();
                    }

                    return BadRequest(ModelState);
                }

                // The login's default identity wins; otherwise the first linked identity is used.
                var userIdentityId = login.DefaultUserIdentityId ?? login.UserIdentity?.FirstOrDefault()?.Id;
                // Data[0] expects the repository to return the identity; the roles it carries
                // decide whether sign-in may go on.
                var identityResult = await tenantContext.UserIdentityRepository.GetWithPermissionsAsync(userIdentityId.Value);
                var userIdentity = identityResult.Data[0];

                logger.LogInformation($"Loaded user identity with roles for {domain}/{username}");

                // A user with no roles at all is turned away with 400 and a failed audit, even
                // though the login itself was found.
                if (!userIdentity.GetAllRoles().Any())
                {
                    logger.LogError($"cco {domain}/{username}");
                    ModelState.AddModelError("", "Insufficient permissions");
                    await tenantContext.AuditLogonRepository.AddAsync(
                        AuditLogon.CreateFailedAttempt($"{domain}/{username}", remoteIpAddress, ""));
                    await tenantContext.CommitAsync();
                    return BadRequest(ModelState);
                }

                // The token is built from the identity's roles and permissions as loaded above,
                // before any cached group rows are rebuilt.
                var authorizationToken = await GenerateTokenAsync(login, userIdentity);
                await CacheUserConditionalGroups(login, userIdentity, tenantContext);
                logger.LogInformation($"Cached conditional groups for {domain}/{username}");

                // Load deputy manager conditional groups for agent injection
                var personId = await tenantContext.PersonDAORepository.GetPersonIdByIdentity(userIdentityId.Value);
                // GetValueOrDefault turns a missing person id into Guid.Empty, so the lookup still
                // runs and person can come out null.
                var person = (await tenantContext.PersonDAORepository.GetAsync(personId.GetValueOrDefault()))?.Data?.FirstOrDefault();
                logger.LogInformation($"Loaded person for {domain}/{username}");

                // Finds the records in which this person is a deputy, with the manager included;
                // each record's ManagerId is the person whose cached groups are refreshed next.
                var deputyManagerResult = await tenantContext.DeputyManagerRepository.GetAllWithDeputy(personId.GetValueOrDefault(), new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;
                logger.LogInformation($"Loaded deputed users for user {domain}/{username}");
                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await tenantContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery().AddWith(nameof(UserIdentity.Person)));

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        // A blank UserLogin stands in for the manager's login, since only the
                        // identity matters for the group conditions. A failure here is not caught,
                        // so it aborts this sign-in.
                        await CacheUserConditionalGroups(new UserLogin(), managedUser, tenantContext);
                    }
                }
                logger.LogInformation($"Cached deputed user conditional groups for user {domain}/{username}");
                logger.LogInformation($"Authentication success for {domain}/{username}");
                // Unlike the lookup above, personId.Value is read directly and needs the person id
                // to have been found.
                var audit = AuditLogon.CreateSuccesfullAttempt(
                       personId.Value,
                       $"{domain}/{username}", remoteIpAddress!, "");
                await tenantContext.AuditLogonRepository.AddAsync(audit);
                // The success audit is committed first, because the last-login update is handed
                // that audit.
                await tenantContext.CommitAsync();

                await new PersonLastLoginUpdateService(tenantContext)
                    .Update(audit, username, domain);

                // The preferred language comes from the person record loaded in this request,
                // whereas the other paths take it from the authentication result.
                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = login.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = person.Language,
                    }
                };
            }
        }

        /// <summary>
        /// Signs in with an authorization code already obtained by the client; the authentication
        /// service does the exchange and lookup. On success the steps match the SSO path, except
        /// that the person is found by login id and each deputy's refresh is guarded by try/catch.
        /// </summary>
        [HttpPost("CreateSessionWithAuthorizationCode")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSession([FromBody] PelbefenAuthorizationCodeDto agentToken)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            logger.LogInformation($"Authentication for authorization code");

            // RemoteIpAddress is read without a null check here, unlike the SSO path.
            string remoteIpAddress = Request.HttpContext.Connection.RemoteIpAddress.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }
            var authenticationResult = await _authenticationService.AuthenticateUserWithPelbefenAuthorizationCode(agentToken);

            if (authenticationResult is FailedAuthenticationResultBO)
            {
                // Every failure writes a failed audit in the tenant named in the request, under a
                // fixed label, because no username is known for a rejected code.
                using (var tenantContext = contextFactory.CreateContextForHorizon(agentToken.TenantId.Value))
                {
                    var audit = AuditLogon.CreateFailedAttempt(
                           "[Google authorization token]",
                           remoteIpAddress,
                           "",
                           agentToken.TenantId);
                    await tenantContext.AuditLogonRepository.AddAsync(audit);
                    await tenantContext.CommitAsync();
                    // Only WrongUsernameOrPassword yields 400 with a model error; every other
                    // reason returns 200 with IsSuccess false, so clients must read the flag as
                    // well as the status code.
                    if ((authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongUsernameOrPassword)
                    {
                        ModelState.AddModelError("", $"Wrong username or password");
                    }
                    else
                    {
                        return new AuthenticationResultDto
                        {
                            IsSuccess = false,
                            Need2FACode = false,
                        };
                    }

                    return BadRequest(ModelState);
                }
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            // From here the tenant comes from the authenticated login, not from the request body.
            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                // DefaultUserIdentityId.Value requires the login to have a default identity;
                // Data[0] takes the first returned row.
                var userIdentity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value)).Data[0];

                if (!userIdentity.GetAllRoles().Any())
                {
                    await horizonContext.AuditLogonRepository.AddAsync(
                        AuditLogon.CreateFailedAttempt(userIdentity.Name ?? "", remoteIpAddress, ""));
                    await horizonContext.CommitAsync();
                    logger.LogError($"No roles assigned to " + login?.Username);
                    ModelState.AddModelError("", "Insufficient permissions");
                    return BadRequest(ModelState);
                }
                var authorizationToken = await GenerateTokenAsync(login, userIdentity);
                await CacheUserConditionalGroups(login, userIdentity, horizonContext);

                // Load deputy manager conditional groups for agent injection
                var personId = await horizonContext.PersonDAORepository.GetPersonIdByLoginId(login.Id);
                var deputyManagerResult = await horizonContext.DeputyManagerRepository.GetAllWithDeputy(personId.Value, new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;

                // Each manager is handled on its own; the try/catch logs a failure and moves on,
                // so one broken manager record cannot stop the sign-in.
                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await horizonContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery());

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        try
                        {
                            // The identity is loaded again with permissions because
                            // GetAllForPersonAsync was called without includes, and the
                            // conditional-group evaluation needs the full identity.
                            var identity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(managedUser.Id)).Data.FirstOrDefault();
                            await CacheUserConditionalGroups(new UserLogin(), identity, horizonContext);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Error loading deputy manager conditional groups");
                        }
                    }
                }
                // The audit and last-login update use the identity's name, because this path has
                // no username from the client.
                var audit = AuditLogon.CreateSuccesfullAttempt(personId.Value, userIdentity.Name ?? "", remoteIpAddress, "");
                await horizonContext.AuditLogonRepository.AddAsync(audit);
                await horizonContext.CommitAsync();

                await new PersonLastLoginUpdateService(horizonContext)
                    .Update(audit, userIdentity.Name, "");
                logger.LogInformation($"Authentication successed for " + userIdentity.Name);
                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }

        /// <summary>
        /// Signs in an installed agent with its id and token. The failure audit and the tenant are
        /// taken from the request, and the agent's reported username labels the audit and log
        /// entries.
        /// </summary>
        [HttpPost("CreateSessionWithPelbefenAgentToken")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSession([FromBody] PelbefenAgentTokenDto agentToken)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            logger.LogInformation($"Authentication attempt for token " + agentToken.Username);

            string remoteIpAddress = Request.HttpContext.Connection.RemoteIpAddress.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }
            // PelbefenAgentId.Value expects model validation to have guaranteed an agent id;
            // DralaDexId is passed as given and may be null.
            var authenticationResult = await _authenticationService.AuthenticateUserWithPelbefenAgentTokenAsync(agentToken.PelbefenAgentId.Value, agentToken.PelbefenAgentToken, agentToken.DralaDexId);

            if (authenticationResult is FailedAuthenticationResultBO)
            {
                // Without a tenant id there is no database to write to, so the failure is not
                // audited at all.
                if (agentToken.DralaDexId != null)
                {
                    using (var tenantContext = contextFactory.CreateContextForHorizon(agentToken.DralaDexId.Value))
                    {
                        var audit = AuditLogon.CreateFailedAttempt(
                           agentToken.Username ?? "",
                           remoteIpAddress,
                           "",
                           agentToken.DralaDexId);
                        await tenantContext.AuditLogonRepository.AddAsync(audit);
                        await tenantContext.CommitAsync();
                    }
                }
                if ((authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongUsernameOrPassword)
                {
                    ModelState.AddModelError("", $"Wrong username or password");
                }
                else
                {
                    return new AuthenticationResultDto
                    {
                        IsSuccess = false,
                        Need2FACode = false,
                    };
                }

                return BadRequest(ModelState);
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                var userIdentity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value)).Data[0];

                // The roles check writes a failed audit under the username the agent reported, not
                // the name of the login that matched.
                if (!userIdentity.GetAllRoles().Any())
                {
                    await horizonContext.AuditLogonRepository.AddAsync(
                        AuditLogon.CreateFailedAttempt(agentToken.Username ?? "", remoteIpAddress, ""));
                    await horizonContext.CommitAsync();
                    logger.LogError($"No roles assigned to " + login?.Username);
                    ModelState.AddModelError("", "Insufficient permissions");
                    return BadRequest(ModelState);
                }
                var authorizationToken = await GenerateTokenAsync(login, userIdentity);
                await CacheUserConditionalGroups(login, userIdentity, horizonContext);

                // Load deputy manager conditional groups for agent injection
                var personId = await horizonContext.PersonDAORepository.GetPersonIdByLoginId(login.Id);
                var deputyManagerResult = await horizonContext.DeputyManagerRepository.GetAllWithDeputy(personId.Value, new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;

                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await horizonContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery());

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        try
                        {
                            var identity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(managedUser.Id)).Data.FirstOrDefault();
                            await CacheUserConditionalGroups(new UserLogin(), identity, horizonContext);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Error loading deputy manager conditional groups");
                        }
                    }
                }
                // The username in the audit and last-login update is the one sent by the agent;
                // null becomes an empty string for the audit.
                var audit = AuditLogon.CreateSuccesfullAttempt(personId.Value, agentToken.Username ?? "", remoteIpAddress, "");
                await horizonContext.AuditLogonRepository.AddAsync(audit);
                await horizonContext.CommitAsync();

                await new PersonLastLoginUpdateService(horizonContext)
                    .Update(audit, agentToken.Username, "");

                logger.LogInformation($"Authentication successed for " + agentToken.Username);

                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }

        /// <summary>
        /// Signs in with a SAML response posted back by the client; the authentication service
        /// validates it and finds the login. On failure nothing is audited, because the failure
        /// branch opens no context.
        /// </summary>
        [HttpPost("CreateSessionWithSamlResponse")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSession([FromBody] SamlResponseDto samlResponse)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            logger.LogInformation($"Authentication attempt for saml response for tenant: {samlResponse.TenantId}");

            string remoteIpAddress = Request.HttpContext.Connection.RemoteIpAddress.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }

            var authenticationResult = await _authenticationService.AuthenticateUserWithSamlResponse(samlResponse);

            if (authenticationResult is FailedAuthenticationResultBO fail)
            {
                // The same split as the other paths: wrong credentials give 400, any other reason
                // gives 200 with IsSuccess false.
                if ((authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongUsernameOrPassword)
                {
                    ModelState.AddModelError("", $"Wrong username or password");
                }
                else
                {
                    return new AuthenticationResultDto
                    {
                        IsSuccess = false,
                        Need2FACode = false,
                    };
                }

                return BadRequest(ModelState);
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                var userIdentity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value)).Data[0];

                // The token is issued right after the identity is loaded; this path goes straight
                // on to caching groups.
                var authorizationToken = await GenerateTokenAsync(login, userIdentity);

                await CacheUserConditionalGroups(login, userIdentity, horizonContext);

                // Load deputy manager conditional groups for agent injection
                var personId = await horizonContext.PersonDAORepository.GetPersonIdByLoginId(login.Id);
                var deputyManagerResult = await horizonContext.DeputyManagerRepository.GetAllWithDeputy(personId.Value, new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;

                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await horizonContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery());

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        try
                        {
                            var identity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(managedUser.Id)).Data.FirstOrDefault();
                            await CacheUserConditionalGroups(new UserLogin(), identity, horizonContext);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Error loading deputy manager conditional groups");
                        }
                    }
                }
                // The login's stored username labels the audit, since a SAML response has no
                // username field of its own here.
                var audit = AuditLogon.CreateSuccesfullAttempt(personId.Value, login.Username ?? "", remoteIpAddress, "");
                await horizonContext.AuditLogonRepository.AddAsync(audit);
                await horizonContext.CommitAsync();

                await new PersonLastLoginUpdateService(horizonContext)
                    .Update(audit, login.Username, "");

                logger.LogInformation($"Authentication successed for " + login.Username);

                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }

        /// <summary>
        /// Signs in with an authorization code from a generic OpenID Connect provider; the steps
        /// after authentication match the SAML path, including no failed-login audit and going
        /// straight from identity to token.
        /// </summary>
        [HttpPost("CreateSessionWithOpenIdConnectAuthorizationCode")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSession([FromBody] OpenIdConnectAuthorizationCodeDto authorizationCode)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            logger.LogInformation($"Authentication attempt for OpenID Connect authorization code for tenant: {authorizationCode.TenantId}");

            string remoteIpAddress = Request.HttpContext.Connection.RemoteIpAddress.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }

            // The service does the code exchange with the provider; this action only reacts to the
            // result type it gets back.
            var authenticationResult = await _authenticationService.AuthenticateUserWithOpenIdConnectAuthorizationCode(authorizationCode);

            if (authenticationResult is FailedAuthenticationResultBO)
            {
                if ((authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongUsernameOrPassword)
                {
                    ModelState.AddModelError("", $"Wrong username or password");
                }
                else
                {
                    return new AuthenticationResultDto
                    {
                        IsSuccess = false,
                        Need2FACode = false,
                    };
                }

                return BadRequest(ModelState);
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                var userIdentity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value)).Data[0];

                var authorizationToken = await GenerateTokenAsync(login, userIdentity);

                await CacheUserConditionalGroups(login, userIdentity, horizonContext);

                // Load deputy manager conditional groups for agent injection
                var personId = await horizonContext.PersonDAORepository.GetPersonIdByLoginId(login.Id);
                var deputyManagerResult = await horizonContext.DeputyManagerRepository.GetAllWithDeputy(personId.Value, new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;

                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await horizonContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery());

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        try
                        {
                            var identity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(managedUser.Id)).Data.FirstOrDefault();
                            await CacheUserConditionalGroups(new UserLogin(), identity, horizonContext);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Error loading deputy manager conditional groups");
                        }
                    }
                }
                var audit = AuditLogon.CreateSuccesfullAttempt(personId.Value, login.Username ?? "", remoteIpAddress, "");
                await horizonContext.AuditLogonRepository.AddAsync(audit);
                await horizonContext.CommitAsync();

                await new PersonLastLoginUpdateService(horizonContext)
                    .Update(audit, login.Username, "");

                logger.LogInformation($"OpenID Connect authentication successed for " + login.Username);

                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }

        /// <summary>
        /// Username and password sign-in, with an optional hashed password and 2FA code. The tenant
        /// must exist before anything else. The built-in windows.agent account can be locked out of
        /// password sign-in per tenant.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateSession([FromBody] UserNamePasswordDto usernamePassword)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            using (var systemContext = contextFactory.CreateContextForSystem())
            {
                // A missing DralaDexId becomes Guid.Empty through GetValueOrDefault and fails the
                // existence check, so the .Value calls below always have a value.
                var tenantExists = await systemContext.DralaDexRepository.Exists(usernamePassword.DralaDexId.GetValueOrDefault());
                if (!tenantExists)
                {
                    return BadRequest("Wrong tenant id");
                }
            }

            // The check ignores case, so WINDOWS.AGENT is treated the same; every other username
            // skips it.
            if (string.Equals(usernamePassword.Username, "windows.agent", StringComparison.OrdinalIgnoreCase))
            {
                using var legacyAuthContext = contextFactory.CreateContextForHorizon(usernamePassword.DralaDexId.Value);
                // If the tenant has no such key the default true applies, so legacy password
                // sign-in stays allowed until it is turned off explicitly.
                var allowLegacyWindowsAgentPasswordAuth = await legacyAuthContext.Configuration.GetBoolValue(
                    "AgentDesktopAllowLegacyPasswordAuthentication",
                    true);
                if (!allowLegacyWindowsAgentPasswordAuth)
                {
                    return Unauthorized("Legacy Windows agent password authentication is disabled.");
                }
            }

            logger.LogInformation($"Authentication attempt for {usernamePassword.Username}");

            string remoteIpAddress = Request.HttpContext.Connection.RemoteIpAddress.ToString();
            if (Request.Headers.TryGetValue("X-Forwarded-For", out var forwarded))
            {
                remoteIpAddress = forwarded.ToString();
            }
            // The service receives both Password and PasswordHash, plus Code2FA, and decides which
            // one to check.
            var authenticationResult = await _authenticationService.AuthenticateUserAsync(
                usernamePassword.Username, usernamePassword.Password, usernamePassword.PasswordHash, usernamePassword.Code2FA, usernamePassword.DralaDexId);

            if (authenticationResult is FailedAuthenticationResultBO)
            {
                if (usernamePassword.DralaDexId.HasValue)
                {
                    // The tenant is looked up again through the injected context, and the failure
                    // is audited only if it is found.
                    var dralaDex = await context.DralaDexRepository.GetAsync(usernamePassword.DralaDexId.Value);
                    if (dralaDex != null)
                    {
                        using (var tenantContext = contextFactory.CreateContextForHorizon(usernamePassword.DralaDexId.Value))
                        {
                            var audit = AuditLogon.CreateFailedAttempt(
                                   usernamePassword.Username ?? "",
                                   remoteIpAddress,
                                   "",
                                   usernamePassword.DralaDexId);
                            await tenantContext.AuditLogonRepository.AddAsync(audit);
                            await tenantContext.CommitAsync();
                        }
                    }
                }
                if ((authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongUsernameOrPassword)
                {
                    ModelState.AddModelError("", $"Wrong username or password");
                }
                else
                {
                    // The flags tell the client why sign-in failed without an error status: a
                    // missing or wrong 2FA code sets Need2FACode, and the attempt limit sets
                    // TooManyAttempts.
                    return new AuthenticationResultDto
                    {
                        IsSuccess = false,
                        Need2FACode = (authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.WrongTwoFactorCode,
                        TooManyAttempts = (authenticationResult as FailedAuthenticationResultBO).FailReason == FailedAuthenticationReason.ToManyAttempts
                    };
                }

                return BadRequest(ModelState);
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                var userIdentityResult = await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value);
                // Unlike the other paths, a missing identity is handled here with a failed audit
                // and 400 instead of reading Data[0].
                var userIdentity = userIdentityResult.Data.FirstOrDefault();
                if (userIdentity is null)
                {
                    var audit = AuditLogon.CreateFailedAttempt(
                        usernamePassword.Username ?? "",
                        remoteIpAddress,
                        "");
                    await horizonContext.AuditLogonRepository.AddAsync(audit);
                    await horizonContext.CommitAsync();

                    logger.LogError($"No identity assigned to " + login?.Username);
                    ModelState.AddModelError("", "No identity assigned");
                    return BadRequest(ModelState);
                }

                if (!userIdentity.GetAllRoles().Any())
                {
                    var audit = AuditLogon.CreateFailedAttempt(
                        usernamePassword.Username ?? "",
                        remoteIpAddress,
                        "");
                    await horizonContext.AuditLogonRepository.AddAsync(audit);
                    await horizonContext.CommitAsync();
                    logger.LogError($"No roles assigned to " + login?.Username);
                    ModelState.AddModelError("", "Insufficient permissions");
                    return BadRequest(ModelState);
                }
                // AgentId from the request is passed on so the token carries an AgentId claim when
                // the client sent one.
                var authorizationToken = await GenerateTokenAsync(login, userIdentity, usernamePassword.AgentId);

                // For windows.agent and mobile.agent, a successful sign-in under the same name
                // less than one minute ago skips the group rebuild. For example, a last success 30
                // seconds ago gives a gap under 1 minute, so the flag is true and the cached rows
                // are reused. With no earlier success, GetValueOrDefault gives DateTime.MinValue,
                // the gap is huge, and the rows are rebuilt.
                var shouldValidateIconsent = false;
                var normalizedUsername = usernamePassword.Username.ToLower();
                if (normalizedUsername == "windows.agent" || normalizedUsername == "mobile.agent")
                {
                    var lastLoginDate = await horizonContext.AuditLogonRepository.GetLastSuccessfullLoginDate(usernamePassword.Username);
                    // DateTime.Now is local time, so the stored login date is compared as local
                    // time too.
                    shouldValidateIconsent = (DateTime.Now - lastLoginDate.GetValueOrDefault()) < TimeSpan.FromMinutes(1);
                }

                if (!shouldValidateIconsent)
                {
                    // All other users, and the two agent accounts outside the one-minute window,
                    // get their cached rows rebuilt on every sign-in.
                    await CacheUserConditionalGroups(login, userIdentity, horizonContext);
                }

                // Load deputy manager conditional groups for agent injection
                var personId = await horizonContext.PersonDAORepository.GetPersonIdByLoginId(login.Id);
                var deputyManagerResult = await horizonContext.DeputyManagerRepository.GetAllWithDeputy(personId.Value, new DataQuery()
                    .AddWith(nameof(DeputyManager.Manager)));

                var deputyManagers = deputyManagerResult.Data;

                foreach (var deputyManager in deputyManagers)
                {
                    // Load the managed user's identity with conditional groups
                    var managedUserResult = await horizonContext.UserIdentityRepository.GetAllForPersonAsync(
                        deputyManager.ManagerId,
                        new DataQuery());

                    var managedUser = managedUserResult.Data?.FirstOrDefault();

                    if (managedUser is not null)
                    {
                        try
                        {
                            var identity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(managedUser.Id)).Data.FirstOrDefault();
                            await CacheUserConditionalGroups(new UserLogin(), identity, horizonContext);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, "Error loading deputy manager conditional groups");
                        }
                    }
                }

                // The success audit is committed before the password policy is checked, so a login
                // that must change its password is still audited as a success.
                var successAudit = AuditLogon.CreateSuccesfullAttempt(
                    personId.Value,
                    usernamePassword.Username ?? "",
                    remoteIpAddress,
                    "");
                await horizonContext.AuditLogonRepository.AddAsync(successAudit);
                await horizonContext.CommitAsync();

                var requirePasswordChange = false;
                // A forced change is only considered on a first sign-in (LastLoginDate null) and
                // only for persons without a SystemCode; the tenant setting defaults to false when
                // absent.
                if (login.LastLoginDate == null && userIdentity.Person?.SystemCode == null)
                {
                    requirePasswordChange = await horizonContext.Configuration.GetBoolValue(
                        ConfigurationKey.UserLogin_PasswordPolicy_ForcePasswordChangeOnFirstLogin,
                        false);
                }

                // The last-login update is skipped while a password change is required, so
                // LastLoginDate stays null and the next sign-in runs the same first-login check
                // again.
                if (!requirePasswordChange)
                {
                    await new PersonLastLoginUpdateService(horizonContext)
                       .Update(successAudit, usernamePassword.Username, "");

                    logger.LogInformation($"Authentication succeed for {usernamePassword.Username}");
                }
                else
                {
                    logger.LogInformation($"Authentication succeed, user {usernamePassword.Username} is required to change password due to password policy");
                }


                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    RequirePasswordChange = requirePasswordChange,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = authorizationToken,
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }


        /// <summary>
        /// Signs in a registered agent with its own registration password instead of a user
        /// password. The token is issued for the tenant's windows.agent login, with the agent's id
        /// added as a claim. Every rejection is a bare 401, so the caller cannot tell which check
        /// failed.
        /// </summary>
        [HttpPost("CreateAgentSession")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateAgentSession([FromBody] AgentPasswordAuthenticationDto authentication)
        {
            // Guid.Empty tenant or agent ids are rejected along with invalid models, since the
            // type system allows them even where model validation does not catch them.
            if (!ModelState.IsValid || authentication.DralaDexId == Guid.Empty || authentication.AgentId == Guid.Empty)
            {
                return BadRequest(ModelState);
            }

            using (var tenantContext = contextFactory.CreateContextForHorizon(authentication.DralaDexId))
            {
                var agent = (await tenantContext.AgentRepository.GetAsync(authentication.AgentId, new DataQuery())).Data.FirstOrDefault();
                // The agent must exist, be in a registration status that allows sign-in, and match
                // the stored password hash; the checks short-circuit in that order.
                if (agent is null ||
                    !agent.RegistrationStatus.CanAuthenticate() ||
                    !AgentRegistrationCredentialService.VerifyPassword(authentication.Password, agent.RegistrationPasswordHash))
                {
                    return Unauthorized();
                }

                // Every agent session is issued under this one shared login; if it is missing, or
                // has no default identity, every agent is refused.
                var systemUsers = await tenantContext.UserLoginRepository.GetUserLoginsByUsername("windows.agent");
                var user = systemUsers.FirstOrDefault();
                if (user?.DefaultUserIdentityId == null)
                {
                    return Unauthorized();
                }

                var identity = (await tenantContext.UserIdentityRepository.GetWithPermissionsAsync(user.DefaultUserIdentityId.Value)).Data.FirstOrDefault();
                // The shared identity must load and must have at least one role, the same role
                // rule the user login paths apply.
                if (identity is null || identity.GetAllRoles().Any() != true)
                {
                    return Unauthorized();
                }

                // The first successful sign-in of an agent still waiting for approval approves it
                // and commits that change before the token is returned.
                if (agent.RegistrationStatus == AgentRegistrationStatus.PendingApproval)
                {
                    agent.RegistrationStatus = AgentRegistrationStatus.Approved;
                    await tenantContext.AgentRepository.EditAsync(agent);
                    await tenantContext.CommitAsync();
                }

                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = authentication.DralaDexId,
                    AuthenticationToken = await GenerateTokenAsync(user, identity, authentication.AgentId),
                    LoginId = user.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = identity.Person?.Language ?? LanguageCode.PL_PL
                    }
                };
            }
        }

        /// <summary>
        /// Issues a session for the tenant's anonymous portal user. Any failure from the service is
        /// reported as wrong username or password, since the caller sent no credentials.
        /// </summary>
        [HttpPost("CreateAnonymous")]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<ActionResult<AuthenticationResultDto>> CreateAnonymousSession(Guid? tenantId)
        {
            if (!tenantId.HasValue)
            {
                return BadRequest();
            }
            var authenticationResult = await _authenticationService.AuthenticateAnonymousPortalUserAsync(tenantId);

            if (authenticationResult is FailedAuthenticationResultBO)
            {
                ModelState.AddModelError("", $"Wrong username or password");
                return BadRequest(ModelState);
            }

            var successAuthenticationResult = authenticationResult as SuccessAuthenticationResultBO;

            var login = successAuthenticationResult.AuthenticatedUser;

            using (var horizonContext = contextFactory.CreateContextForHorizon(login.DralaDexId))
            {

                var userIdentity = (await horizonContext.UserIdentityRepository.GetWithPermissionsAsync(successAuthenticationResult.AuthenticatedUser.DefaultUserIdentityId.Value)).Data[0];

                // Group rows are rebuilt on every anonymous session, in the same way as for named
                // users.
                await CacheUserConditionalGroups(login, userIdentity, horizonContext);

                var personId = await context.PersonDAORepository.GetPersonIdByLoginId(login.Id);

                return new AuthenticationResultDto
                {
                    IsSuccess = true,
                    DralaDexId = successAuthenticationResult.DralaDexId,
                    AuthenticationToken = await GenerateTokenAsync(login, userIdentity),
                    LoginId = login.Id,
                    PersonalPreferences = new PersonalPreferencesDto
                    {
                        PreferedLanguage = successAuthenticationResult.UserPreferences.PreferedLanguage,
                    }
                };
            }
        }

        /// <summary>
        /// Builds the claims carried in every bearer token this controller issues and has the token
        /// issuer sign them. The nameidentifier claim reads Person.Id directly, so the identity
        /// passed in must have its Person loaded.
        /// </summary>
        async Task<string> GenerateTokenAsync(UserLogin user, UserIdentity userIdentity, Guid? agentId = null)
        {

            var roles = userIdentity.GetAllRoles();
            var permissions = userIdentity.GetAllPermissions();

            var identityReq = new List<Claim>()
            {
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", userIdentity.Person.Id.ToString()),
                new Claim("LoginName", user.Username),
                new Claim("LoginId", user.Id.ToString()),
                new Claim("IdentityId", userIdentity.Id.ToString()),
                new Claim("DralaDexId", user.DralaDexId.ToString())
            };

            // Roles go into one comma-joined claim; roles named Admin and Agent give the value
            // Admin,Agent, so a role name containing a comma cannot be told apart once joined.
            identityReq.Add(new Claim("Roles", string.Join(',', roles.Select(r => r.Name))));

            // Role ids are joined in the same order as the names, so position n in both claims
            // describes the same role.
            identityReq.Add(new Claim("RoleIds", string.Join(',', roles.Select(r => r.Id.ToString()))));

            // bool.ToString gives True or False; the claim is True if at least one role is an
            // agent service desk role.
            identityReq.Add(new Claim("Agent", roles.Any(x => x.IsAgentServiceDesk).ToString()));
            // An empty string stands in for a missing value, since a Claim cannot hold a null
            // value.
            identityReq.Add(new Claim("RedmineUserId", userIdentity?.Person.RedmineUserId ?? ""));
            // The culture string of the person's language is used, with PL_PL as the fallback when
            // the identity or person is missing.
            identityReq.Add(new Claim("LanguageCode", userIdentity?.Person?.Language.GetCultureString() ?? LanguageCode.PL_PL.GetCultureString()));

            // The AgentId claim is only added when an agent id was given, so its absence means a
            // session not tied to an agent.
            if (agentId != null)
            {
                identityReq.Add(new Claim("AgentId", agentId.ToString()));
            }

            // The authentication type Bearer is set on the ClaimsIdentity passed to the issuer.
            return await _tokenIssuer.GenerateTokenAsync(new ClaimsIdentity(identityReq, "Bearer"));
        }

        /// <summary>
        /// Rebuilds the stored copy of which conditional groups, data access groups and access
        /// levels apply to one identity. It first deletes every cached row for the identity and
        /// commits, then adds fresh rows for each group whose conditions the identity meets now. If
        /// the add phase fails, the deletions are already committed and the identity is left with
        /// no cached rows. The context parameter shadows the field, so all work happens in the
        /// tenant context the caller passes.
        /// </summary>
        private async Task CacheUserConditionalGroups(UserLogin login, UserIdentity userIdentity, DataAccess.Core.Context.DAOContext context)
        {
            // Conditions are checked as if the given login and identity were the calling user; a
            // blank login works as long as the identity is set.
            var callingUserService = new ImpersonationCallingUserService(login, userIdentity);
            var conditionalGroupService = new UserConditionalGroupService(callingUserService, null, context);

            // Group membership is computed before any cached row is removed, so the check cannot
            // see the rows this method is about to delete.
            var meetConditions = await conditionalGroupService.GetMetUserConditionalGroups(callingUserService);
            // All three cached sets are read up front and then removed one row at a time by id.
            var cachedAccessLevels = (await context.UserConcreteDataAccessLevelRepository
                .GetAllByUserIdentityAsync(userIdentity.Id))
                .Data;
            var cachedUserGroups = (await context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(userIdentity.Id)).Data;
            var cachedDataAccessGroups = (await context.UserConcreteDataAccessGroupRepository.GetAllByUserIdentityAsync(userIdentity.Id)).Data;

            foreach (var userConcreteGroup in cachedUserGroups)
            {
                await context.UserConcreteGroupRepository.RemoveAsync(userConcreteGroup.Id);
            }

            foreach (var userConcreteDataAccessGroup in cachedDataAccessGroups)
            {
                await context.UserConcreteDataAccessGroupRepository.RemoveAsync(userConcreteDataAccessGroup.Id);
            }

            foreach (var accessLevel in cachedAccessLevels)
            {
                await context.UserConcreteDataAccessLevelRepository.RemoveAsync(accessLevel.Id);
            }

            // This commit finishes the removals before new rows are added, so the fresh rows never
            // sit beside the old ones.
            await context.CommitAsync();

            // Each group the identity now meets gives one UserConcreteGroup row. For example, 2
            // met groups each holding 3 data access groups of 4 levels give 2 + 6 + 24 = 32 new
            // rows.
            foreach (var meetCondition in meetConditions)
            {
                var cond = new UserConcreteGroup()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = userIdentity.DralaDexId,
                    UserConditionalGroupId = meetCondition.Id,
                    UserIdentityId = userIdentity.Id
                };

                await context.UserConcreteGroupRepository.AddAsync(cond);

                // Data access groups of the met conditional group are loaded with their
                // DataAccessLevels included, since the loop below copies every level.
                var accessGroups = (await context.UserConditionalDataAccessGroupRepository.GetAllWithDataAccessGroup(
                    new DataQuery()
                        .AddWith(nameof(UserConditionalDataAccessGroup.DataAccessLevels)),
                    meetCondition.Id
                )).Data;
                foreach (var accessGroup in accessGroups)
                {
                    var concreteAccessGroup = new UserConcreteDataAccessGroup()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = userIdentity.DralaDexId,
                        UserIdentityId = userIdentity.Id,
                        UserConditionalDataAccessGroupId = accessGroup.Id
                    };

                    await context.UserConcreteDataAccessGroupRepository.AddAsync(concreteAccessGroup);

                    // Each level's grant, deny, object, module and type are copied as they are.
                    // The conditional group id comes from the concrete group row, and the
                    // AccessLevel value comes from the data access group, not from the level.
                    foreach (var accessLevel in accessGroup.DataAccessLevels)
                    {
                        var cfg = new UserConcreteDataAccessLevel()
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = userIdentity.DralaDexId,
                            AccessDenied = accessLevel.AccessDenied,
                            AccessGranted = accessLevel.AccessGranted,
                            BusinessObject = accessLevel.BusinessObject,
                            SubObject = accessLevel.SubObject,
                            AccessLevelType = accessLevel.AccessLevelType,
                            Module = accessLevel.Module,
                            UserIdentityId = userIdentity.Id,
                            UserConditionalGroupId = cond.UserConditionalGroupId,
                            UserConditionalDataAccessGroupId = accessLevel.UserConditionalDataAccessGroupId,
                            AccessLevel = accessGroup.AccessLevel
                        };
                        await context.UserConcreteDataAccessLevelRepository.AddAsync(cfg);
                    }
                }
            }

            // One commit writes all new rows at once, so a failure part way through adds none of
            // them.
            await context.CommitAsync();
        }
    }
}
