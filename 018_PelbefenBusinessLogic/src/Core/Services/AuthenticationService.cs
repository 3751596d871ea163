/*
 * Signs users into a tenant's data context by several routes: a posted SAML response, a Google or
 * Microsoft authorization code, an OpenID Connect authorization code, an agent token, a username
 * with a password (checked against LDAP, an Oracle login or a stored local password, with optional
 * TOTP), or a fixed anonymous portal account. Each public method opens its own per-tenant context
 * with a using declaration, resolves exactly one identity (an email, claim or username), and looks
 * it up through UserLoginRepository together with its DomainController and DefaultUserIdentity. It
 * then loads the linked person through PersonDAORepository and returns a
 * SuccessAuthenticationResultBO carrying the login and the person's preferred language, or a
 * FailedAuthenticationResultBO with a reason. Private helpers do the OIDC token exchange and
 * validation, the failed-attempt throttle, the LDAP bind and the TOTP check.
 */
using Google.Apis.Auth.OAuth2;
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Http;
using ITfoxtec.Identity.Saml2.Schemas;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Oracle.ManagedDataAccess.Client;
using OtpNet;
using System.Net.Http;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.BusinessLogic.Services.Core._FileResource;
using Pelbefen.Shared.Credentials;
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.ExternalCommunication.OAuth;
using Saml2Configuration = ITfoxtec.Identity.Saml2.Saml2Configuration;
using Pelbefen.DataAccess.Core.Repositories;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.Users;

public class AuthenticationService
{
    /// <summary>
    /// Source of every data context used here; public methods pair each context with a using
    /// declaration, so none outlives the call that opened it.
    /// </summary>
    private readonly DAOContextFactory contextFactory;
    private readonly IHttpClientFactory httpClientFactory;
    /// <summary>
    /// Builds the LDAP discovery context that AuthorizeDomainAsync uses to test a bind against a
    /// DomainController.
    /// </summary>
    private readonly LdapDiscoveryContextFactory ldapDiscoveryContextFactory;
    private readonly ILogger<AuthenticationService> logger;
    /// <summary>
    /// Application configuration, read only for the
    /// AuthorizationOptions:Disable2FactorAuthenticationUsers switch; tenant-level settings come
    /// from context.Configuration instead.
    /// </summary>
    private readonly IConfiguration configuration;
    /// <summary>
    /// Resolves the username tied to an agent id and token pair for
    /// AuthenticateUserWithPelbefenAgentTokenAsync.
    /// </summary>
    private readonly IAgentHubService agentHubService;

    public AuthenticationService(
        DAOContextFactory contextFactory,
        IHttpClientFactory httpClientFactory,
        LdapDiscoveryContextFactory ldapDiscoveryContextFactory,
        ILogger<AuthenticationService> logger,
        IConfiguration configuration,
        IAgentHubService agentHubService
        )
    {
        this.contextFactory = contextFactory;
        this.httpClientFactory = httpClientFactory;
        this.ldapDiscoveryContextFactory = ldapDiscoveryContextFactory;
        this.logger = logger;
        this.configuration = configuration;
        this.agentHubService = agentHubService;
    }



    /// <summary>
    /// Accepts a posted SAML response and signs in the single enabled login whose mail equals the
    /// identity name in the assertion. Settings come from the credential whose id is stored under
    /// SamlAccountAuthorizationCredentialId, and only the first data entry of that credential is
    /// used. No catch surrounds the body, so exceptions from Guid.Parse, Uri construction,
    /// certificate loading or Unbind reach the caller.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateUserWithSamlResponse(Web.DTO.Core.Session.SamlResponseDto samlResponse)
    {
        // A missing tenant is reported as WrongUsernameOrPassword rather than a server error,
        // because no tenant context can be opened without it.
        if (samlResponse.TenantId == null)
        {
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
        }

        using var context = contextFactory.CreateContextForHorizon((Guid)samlResponse.TenantId);

        try
        {
            // Get the configured SAML Credential ID
            var configIdValue = await context.Configuration.GetValueByKey(ConfigurationKey.SamlAccountAuthorizationCredentialId);
            // A tenant with no SAML credential configured, or with a value that is not a Guid, is
            // a setup problem, so both cases return InternalServerError instead of a credential
            // failure.
            if (configIdValue is null)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }
            if (!Guid.TryParse(configIdValue, out Guid credentialId))
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }


            // Load Credential
            var credential = await context.CredentialRepository.GetAsync(credentialId);
            // Data and FirstOrDefault both propagate null, so a missing credential, an empty data
            // list or data of another shape all end in the InternalServerError below.
            var defaultCredentialData = credential.Data?.FirstOrDefault()?.GetCredentialData<SamlCredentialData>();

            if (defaultCredentialData == null)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }

            // AllowedAudienceUris uses collection-initializer syntax, which adds the single stored
            // audience value to the existing collection instead of replacing it.
            var samlConfig = new Saml2Configuration
            {
                Issuer = defaultCredentialData.Issuer,
                SingleSignOnDestination = new Uri(defaultCredentialData.SingleSignOnDestination),
                AllowedAudienceUris = { defaultCredentialData.AllowedAudienceUris },
                CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.None
            };

            // The signing certificate is optional. When a file id is stored, Guid.Parse throws on
            // a malformed id, and a missing file record or file content is skipped without adding
            // a certificate.
            if (!String.IsNullOrWhiteSpace(defaultCredentialData.SignatureValidationCertificateFileId))
            {
                var signatureValidationCertificateFile = context
                    .FileResourceRepository
                    .Get(Guid.Parse(defaultCredentialData.SignatureValidationCertificateFileId));
                if (signatureValidationCertificateFile is not null)
                {

                    // The file's repository type picks the storage strategy that reads the
                    // certificate bytes, so certificates can come from any configured file store.
                    var certificate = await (new FileRepositoryStrategyFactory(logger, context))
                        .GetRepository(signatureValidationCertificateFile.FileRepository.Type)
                        .GetAsync(signatureValidationCertificateFile);
                    if (certificate is not null)
                    {
                        // The stored bytes are read as a certificate container, opened with the
                        // password kept alongside the file id in the credential data.
                        var validationCertificate = new X509Certificate2(
                                                        certificate.Content,
                                                        defaultCredentialData.SignatureValidationCertificatePassword
                                                        );

                        samlConfig.SignatureValidationCertificates.Add(validationCertificate);
                    }
                }
            }

            var saml2AuthnResponse = new Saml2AuthnResponse(samlConfig);

            // Wraps the DTO fields in the library's own request type as a form POST, which is the
            // shape Saml2PostBinding expects when it reads the SAMLResponse and RelayState fields.
            var httpRequest = new HttpRequest
            {
                Form = new System.Collections.Specialized.NameValueCollection
                {
                    { "SAMLResponse", samlResponse.SAMLResponse },
                    { "RelayState", samlResponse.RelayState }
                },
                Method = "POST"
            }; 

            var binding = new Saml2PostBinding();

            // Unbind decodes the posted response into saml2AuthnResponse and checks it against
            // samlConfig. Any exception it raises is not caught in this method.
            binding.Unbind(httpRequest, saml2AuthnResponse);

            // An identity provider that answers with any status other than Success gives
            // InternalServerError rather than a credential failure.
            if (saml2AuthnResponse.Status != Saml2StatusCodes.Success)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }

            var claims = saml2AuthnResponse.ClaimsIdentity.Claims;

            // The identity's Name is used as the mail address for the lookup, so the identity
            // provider must put the user's email in the name claim.
            var userEmailAddress = saml2AuthnResponse.ClaimsIdentity.Name;

            var dataQuery = new DataQuery()
                .AddWith("DomainController")
                .AddWith("DefaultUserIdentity");

            // Disabled logins are removed before counting, so a disabled duplicate does not block
            // an otherwise unique enabled login.
            var foundLogins = (await context.UserLoginRepository.GetAllByMailAsync(userEmailAddress, dataQuery)).Data.Where(x => !x.Disabled).ToList();

            // Exactly one enabled login must match. For example, two enabled logins sharing one
            // mail address give WrongUsernameOrPassword, the same as no match.
            if (foundLogins.Count != 1)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
            }

            var foundLogin = foundLogins[0];

            var personId = await context.PersonDAORepository.GetPersonIdByIdentity(foundLogin.DefaultUserIdentityId.GetValueOrDefault());

            var user = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

            // Only a person whose Disabled flag is exactly false gets through. A disabled person
            // gets the same reason as a wrong password.
            if(user!.Disabled != false)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
            }

            // The person's language, or EN_US when it is absent, is sent back so the session can
            // start in the user's language.
            var preferences = new UserPreferencesBO
            {
                PreferedLanguage = user?.Language ?? LanguageCode.EN_US
            };

            return new SuccessAuthenticationResultBO(foundLogin, preferences);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Exchanges a Google or Microsoft authorization code for the user's email, then applies the
    /// same single-login and enabled-person rules as the SAML method. The code type chooses both
    /// the configuration key and the credential data shape. Exceptions from the token exchange are
    /// not caught here.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateUserWithPelbefenAuthorizationCode(Web.DTO.Core.Session.PelbefenAuthorizationCodeDto authorizationCode)
    {
        if (authorizationCode.TenantId == null)
        {
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
        }

        using var context = contextFactory.CreateContextForHorizon((Guid)authorizationCode.TenantId);

        try
        {
            // Set by exactly one of the two provider branches below. The switch has already
            // rejected every other code type, so by the lookup it holds a non-null address.
            string? userMail = null;

            // Get the configured Credential ID
            var configIdValue = authorizationCode.CodeType switch
            {
                CredentialType.Google => await context.Configuration.GetValueByKey(ConfigurationKey.GoogleAccountAuthorizationCredentialId),
                CredentialType.Microsoft => await context.Configuration.GetValueByKey(ConfigurationKey.MicrosoftAccountAuthorizationCredentialId),
                _ => throw new NotSupportedException()
            };

            if (configIdValue is null)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }
            if (!Guid.TryParse(configIdValue, out Guid credentialId))
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }


            // Load Credential
            var credential = await context.CredentialRepository.GetAsync(credentialId);


            // Authenticate User with Code to the correct mail and find it in the user database 
            if (authorizationCode.CodeType == CredentialType.Google)
            {
                // Only the first data entry of the credential is used. A credential of another
                // shape yields null and ends in InternalServerError.
                var defaultCredentialData = credential.Data?.FirstOrDefault()?.GetCredentialData<GoogleOAuthCredentialData>();

                if (defaultCredentialData == null)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
                }

                var httpClient = httpClientFactory.CreateClient();

                // Exchanges the code for tokens with the openid, email and profile scopes. The
                // redirect URL must match the one used when the code was issued, or the provider
                // refuses the exchange.
                var response = await GoogleService.LoginAsync(
                    authorizationCode.Code,
                    "openid email profile",
                    defaultCredentialData.ClientId,
                    defaultCredentialData.ClientSecret,
                    defaultCredentialData.RedirectUrl,
                    httpClient);

                // A second GoogleService is built around the just-issued token, serialized into
                // AuthToken, with the same client settings, and is used only to read the account's
                // email address.
                userMail = await (new GoogleService(
                    new GoogleOAuthCredentialData
                    {
                        AuthScopes = "openid email profile",
                        AuthToken = JsonConvert.SerializeObject(response.Token),
                        RedirectUrl = defaultCredentialData.RedirectUrl,
                        ClientSecret = defaultCredentialData.ClientSecret,
                        ClientId = defaultCredentialData.ClientId,
                    })).GetUserEmailAsync();

                // A token that yields no email cannot be matched to a login, so it counts as a
                // credential failure.
                if (userMail == null)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }
            }
            else if (authorizationCode.CodeType == CredentialType.Microsoft)
            {
                // Microsoft settings carry their own TenantId, which selects the directory the
                // code is redeemed against.
                var defaultCredentialData = credential.Data?.FirstOrDefault()?.GetCredentialData<MicrosoftOAuthCredentialData>();

                if (defaultCredentialData == null)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
                }

                var httpClient = httpClientFactory.CreateClient();

                var responseContext = new MicrosoftAuthorizationContext(
                    defaultCredentialData.TenantId,
                    defaultCredentialData.ClientId,
                    defaultCredentialData.ClientSecret,
                    "openid email profile",
                    defaultCredentialData.RedirectUrl);
                
                var oauth = new MicrosoftOAuth(responseContext);

                // Redeems the code at the configured Microsoft tenant. The response's IdToken
                // supplies the user's claims below.
                var response = await oauth.RequestAccessTokenFromTenant(authorizationCode.Code);

                var handler = new JwtSecurityTokenHandler();
                // ReadJwtToken parses the id token into a JwtSecurityToken so that its claims can
                // be read.
                var token = handler.ReadJwtToken(response.IdToken);

                // Prefers the email claim and falls back to preferred_username, which for work
                // accounts is often the sign-in address when no email claim is issued.
                userMail = token.Claims.FirstOrDefault(c => c.Type == "email")?.Value 
                    ?? token.Claims.FirstOrDefault(c => c.Type == "preferred_username")?.Value;

                if (userMail == null)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }
            }

            var dataQuery = new DataQuery()
                .AddWith("DomainController")
                .AddWith("DefaultUserIdentity");

            // From here on the flow matches the SAML method: disabled logins are dropped first,
            // then exactly one enabled login must share the mail address.
            var foundLogins = (await context.UserLoginRepository.GetAllByMailAsync(userMail, dataQuery)).Data.Where(x => !x.Disabled).ToList();

            if (foundLogins.Count != 1)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
            }

            // Found one user -> Success

            var foundLogin = foundLogins[0];

            var personId = await context.PersonDAORepository.GetPersonIdByIdentity(foundLogin.DefaultUserIdentityId.GetValueOrDefault());

            var user = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

            // A person record whose Disabled flag is anything but false rejects the sign-in with
            // the generic credential reason.
            if(user!.Disabled != false)
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
            }

            var preferences = new UserPreferencesBO
            {
                PreferedLanguage = user?.Language ?? LanguageCode.EN_US
            };

            return new SuccessAuthenticationResultBO(foundLogin, preferences);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Runs the OpenID Connect authorization-code flow against the authority stored in the tenant's
    /// credential: it fetches discovery metadata, redeems the code, validates the id token, derives
    /// a username and looks it up by mail. Configuration and credential loading happen outside the
    /// inner try, so their exceptions propagate. Everything after that point is logged and turned
    /// into InternalServerError.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateUserWithOpenIdConnectAuthorizationCode(Web.DTO.Core.Session.OpenIdConnectAuthorizationCodeDto authorizationCode)
    {
        if (authorizationCode.TenantId == null)
        {
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
        }

        using var context = contextFactory.CreateContextForHorizon((Guid)authorizationCode.TenantId);

        try
        {
            var configIdValue = await context.Configuration.GetValueByKey(ConfigurationKey.OpenIdConnectAccountAuthorizationCredentialId);

            // Short-circuit keeps TryParse from running on null, so missing and malformed ids
            // share one InternalServerError result.
            if (configIdValue is null || !Guid.TryParse(configIdValue, out Guid credentialId))
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }

            var credential = await context.CredentialRepository.GetAsync(credentialId);
            var defaultCredentialData = credential.Data?.FirstOrDefault()?.GetCredentialData<OpenIdConnectCredentialData>();

            // Authority, client id, client secret and redirect URL are all needed for discovery
            // and the token request, so a blank value fails early instead of causing an HTTP error
            // later.
            if (defaultCredentialData == null ||
                string.IsNullOrWhiteSpace(defaultCredentialData.Authority) ||
                string.IsNullOrWhiteSpace(defaultCredentialData.ClientId) ||
                string.IsNullOrWhiteSpace(defaultCredentialData.ClientSecret) ||
                string.IsNullOrWhiteSpace(defaultCredentialData.RedirectUrl))
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }

            // Discovery, token, validation and lookup failures all land in the catch below, so the
            // caller always gets a result rather than an exception from this part.
            try
            {
                // TrimEnd prevents a doubled slash: an authority of "X/" becomes
                // "X/.well-known/openid-configuration". A new ConfigurationManager is made on
                // every call, so metadata and signing keys are fetched again for each sign-in.
                var oidcConfiguration = await new ConfigurationManager<OpenIdConnectConfiguration>(
                        $"{defaultCredentialData.Authority.TrimEnd('/')}/.well-known/openid-configuration",
                        new OpenIdConnectConfigurationRetriever())
                    .GetConfigurationAsync();

                // The token endpoint comes from the discovery document, not from the stored
                // credential, so only the authority has to be configured.
                var tokenResponse = await RequestOpenIdConnectToken(
                    defaultCredentialData,
                    oidcConfiguration.TokenEndpoint,
                    authorizationCode.Code);

                // A token response with no id_token carries no identity, so it counts as a
                // credential failure rather than a server error.
                var idToken = tokenResponse["id_token"]?.Value<string>();
                if (string.IsNullOrWhiteSpace(idToken))
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }

                // ValidateToken throws on a bad signature, issuer, audience or lifetime. That
                // exception goes to the catch and gives InternalServerError, not
                // WrongUsernameOrPassword.
                var principal = ValidateOpenIdConnectIdToken(defaultCredentialData, oidcConfiguration, idToken);
                var userName = GetOpenIdConnectUserName(principal, defaultCredentialData.UserNameClaimType);
                if (string.IsNullOrWhiteSpace(userName))
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }

                var dataQuery = new DataQuery()
                    .AddWith("DomainController")
                    .AddWith("DefaultUserIdentity");

                // The chosen claim value is looked up as a mail address even when it came from upn
                // or unique_name, so those claims must hold the login's mail for a match.
                var foundLogins = (await context.UserLoginRepository.GetAllByMailAsync(userName, dataQuery)).Data.Where(x => !x.Disabled).ToList();
                if (foundLogins.Count != 1)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }

                var foundLogin = foundLogins[0];

                var personId = await context.PersonDAORepository.GetPersonIdByIdentity(foundLogin.DefaultUserIdentityId.GetValueOrDefault());

                var user = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

                // A Disabled flag that is not exactly false on the linked person rejects the
                // sign-in with the generic credential reason.
                if (user!.Disabled != false)
                {
                    return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                }

                var preferences = new UserPreferencesBO
                {
                    PreferedLanguage = user?.Language ?? LanguageCode.EN_US
                };

                return new SuccessAuthenticationResultBO(foundLogin, preferences);
            }
            catch (Exception ex)
            {
                // Logs the exception only on the server; the caller sees just InternalServerError.
                logger.LogError(ex, "OpenID Connect authorization code authentication error");
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.InternalServerError);
            }
        }
        finally
        {
        }
    }

    /// <summary>
    /// Redeems an authorization code at the token endpoint, sending the client id and secret in the
    /// form body. A non-success status throws InvalidOperationException with the status code and
    /// body, and a body that is not JSON makes JObject.Parse throw. The caller catches both.
    /// </summary>
    private async Task<JObject> RequestOpenIdConnectToken(
        OpenIdConnectCredentialData credentialData,
        string tokenEndpoint,
        string code)
    {
        var httpClient = httpClientFactory.CreateClient();

        // FormUrlEncodedContent encodes the pairs as application/x-www-form-urlencoded, the format
        // token endpoints expect for an authorization_code grant.
        using var content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code",
            ["code"] = code,
            ["redirect_uri"] = credentialData.RedirectUrl,
            ["client_id"] = credentialData.ClientId,
            ["client_secret"] = credentialData.ClientSecret
        });

        using var response = await httpClient.PostAsync(tokenEndpoint, content);
        var responseBody = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            throw new InvalidOperationException($"OpenID Connect token endpoint returned {(int)response.StatusCode}: {responseBody}");
        }

        // The caller reads id_token from the parsed object. Other fields, such as access_token,
        // are not used.
        return JObject.Parse(responseBody);
    }

    /// <summary>
    /// Checks the id token against the discovery metadata: the issuer must equal the metadata
    /// issuer, the audience must equal the configured ClientId, the signature must verify with one
    /// of the published signing keys, and the lifetime must hold within a five-minute skew. For
    /// example, a token that expired three minutes ago still passes, and one that expired six
    /// minutes ago fails. Any failure throws instead of returning null.
    /// </summary>
    private ClaimsPrincipal ValidateOpenIdConnectIdToken(
        OpenIdConnectCredentialData credentialData,
        OpenIdConnectConfiguration oidcConfiguration,
        string idToken)
    {
        var validationParameters = new TokenValidationParameters
        {
            ValidateIssuer = true,
            ValidIssuer = oidcConfiguration.Issuer,
            ValidateAudience = true,
            ValidAudience = credentialData.ClientId,
            ValidateIssuerSigningKey = true,
            IssuerSigningKeys = oidcConfiguration.SigningKeys,
            ValidateLifetime = true,
            ClockSkew = TimeSpan.FromMinutes(5)
        };

        var handler = new JwtSecurityTokenHandler();
        // The validated token object is discarded. Only the principal built from its claims is
        // returned.
        return handler.ValidateToken(idToken, validationParameters, out _);
    }

    /// <summary>
    /// Chooses the claim value used as the login's mail. A configured claim type wins when present
    /// and non-blank; otherwise the first present claim among email, ClaimTypes.Email,
    /// preferred_username, upn and unique_name is used. The fallback chain checks for presence
    /// only, so an empty email claim is returned as is, and the caller's whitespace check then
    /// rejects it.
    /// </summary>
    private static string? GetOpenIdConnectUserName(ClaimsPrincipal principal, string? configuredClaimType)
    {
        if (!string.IsNullOrWhiteSpace(configuredClaimType))
        {
            var configuredClaim = principal.Claims.FirstOrDefault(x => x.Type == configuredClaimType)?.Value;
            if (!string.IsNullOrWhiteSpace(configuredClaim))
            {
                return configuredClaim;
            }
        }

        // JwtSecurityTokenHandler's default inbound mapping can rename short JWT claim names to
        // ClaimTypes URIs, so both the short email name and ClaimTypes.Email are checked.
        return principal.Claims.FirstOrDefault(x => x.Type == "email")?.Value
            ?? principal.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Email)?.Value
            ?? principal.Claims.FirstOrDefault(x => x.Type == "preferred_username")?.Value
            ?? principal.Claims.FirstOrDefault(x => x.Type == "upn")?.Value
            ?? principal.Claims.FirstOrDefault(x => x.Type == "unique_name")?.Value;
    }

    /// <summary>
    /// Signs in the user an agent reports as authenticated, with no password or two-factor check,
    /// because the identity comes from agentHubService. Enabled logins are tried in the order
    /// returned, and the first one whose domain fits and whose person is not disabled wins.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateUserWithPelbefenAgentTokenAsync(Guid agentId, string token, Guid? dralaDexId)
    {
        // With no tenant given, the system context lists all DralaDex entries and the Id of the
        // last one returned is used.
        if(dralaDexId is null)
        {
            using var systemContext = contextFactory.CreateContextForSystem();
            
            var hortizons = await systemContext.DralaDexRepository.GetAllAsync();

            dralaDexId = hortizons.Data.Last().Id;
        }

        using var context = contextFactory.CreateContextForHorizon((Guid)dralaDexId);

        try
        {
            var authenticateTo2FactorUsers = configuration.GetValue<bool>("AuthorizationOptions:Disable2FactorAuthenticationUsers", true);

            var domainName = "";

            // The agent hub must vouch for the agent id and token pair. A blank answer means the
            // agent is unknown or the token does not match.
            var username = await agentHubService.GetAuthenticatedUsername(agentId, token);

            if (String.IsNullOrWhiteSpace(username))
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
            }

            if (username.Contains(@"\"))
            {
                var splitted = username.Split(@"\");
                username = splitted.LastOrDefault();
                domainName = splitted.FirstOrDefault();
            }

            var foundLogins = new List<UserLogin>();

            var dataQuery = new DataQuery()
                .AddWith("DomainController")
                .AddWith("DefaultUserIdentity");
            
            // A name containing @ is treated as a mail address and looked up by mail. Otherwise it
            // is looked up by login username.
            if(username!.Contains("@"))
            {
                foundLogins = (await context.UserLoginRepository.GetAllByMailAsync(username, dataQuery)).Data;
            }
            else 
            {
                foundLogins = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController(username, dataQuery)).Data;
            }

            foreach (var login in foundLogins.Where(x => !x.Disabled))
            {
                // Domain names are compared case-insensitively through ToLower. A name without a
                // domain part matches any domain controller.
                var domainValidOrEmpty = string.IsNullOrWhiteSpace(domainName) || login.DomainController?.Name.ToLower() == domainName?.ToLower();

                // Check if Local/AD User -> User has a domain controller and it operates under the specified domain name
                if (login.DomainController != null && domainValidOrEmpty)
                {
                    var personId = await context.PersonDAORepository.GetPersonIdByIdentity(login.DefaultUserIdentityId.GetValueOrDefault());

                    var person = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

                    // A missing person record counts as not disabled, because null != true. This
                    // is looser than the SAML and OAuth methods, which reject anything but an
                    // explicit false.
                    if (person?.Disabled != true)
                    {
                        var preferences = new UserPreferencesBO
                        {
                            PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                        };

                        return new SuccessAuthenticationResultBO(login, preferences);
                    }
                }
                else if (login.DomainController == null)
                {
                    var personId = await context.PersonDAORepository.GetPersonIdByIdentity(login.DefaultUserIdentityId.GetValueOrDefault());
                    var person = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

                    if (person?.Disabled != true)
                    {
                        var preferences = new UserPreferencesBO
                        {
                            PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                        };

                        return new SuccessAuthenticationResultBO(login, preferences);
                    }
                }
            }

            // Reached when no login was found or every candidate was disabled, belonged to another
            // domain or had a disabled person.
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
        }
        finally
        {
        }
    }


    /// <summary>
    /// Authenticate a User with supplied credentials.
    /// The search for the user in the database is based on the username.
    /// If the user has a domain controller type, then the login will be LDC type
    ///     else if the login is local and has a password the login will be local type authentication.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateUserAsync(string username, string? password, string? passwordHash, string? twoFactorCode, Guid? dralaDexId)
    {
        // Without a tenant id, the last DralaDex entry from the system context is used, the same
        // as in the agent-token method.
        if (dralaDexId is null)
        {
            using var systemContext = contextFactory.CreateContextForSystem();

            var hortizons = await systemContext.DralaDexRepository.GetAllAsync();

            dralaDexId = hortizons.Data.Last().Id;
        }


        using var context = contextFactory.CreateContextForHorizon((Guid)dralaDexId);

        try
        {
            // The throttle is checked before any lookup and is keyed by the username exactly as
            // typed, including any DOMAIN\ prefix. The windows.agent and mobile.agent accounts,
            // compared in lowercase, are never blocked.
            if (await IsTooManyLoginAttemptsAsync(context, username)
                && username.ToLower() != "windows.agent"
                && username.ToLower() != "mobile.agent")
            {
                return new FailedAuthenticationResultBO(FailedAuthenticationReason.ToManyAttempts);
            }

            // Defaults to true, so two-factor checks run only when this setting is explicitly
            // false. Even then, the tenant flag Enable2FactorAuthenticationUsers and the login's
            // own Enable2FAuth must both be on.
            var disable2FactorAuthentication = configuration.GetValue<bool>("AuthorizationOptions:Disable2FactorAuthenticationUsers", true);

            var domainName = "";

            if (username.Contains(@"\"))
            {
                var splitted = username.Split(@"\");
                username = splitted.LastOrDefault();
                domainName = splitted.FirstOrDefault();
            }

            var foundLogins = new List<UserLogin>();

            var dataQuery = new DataQuery()
                .AddWith("DomainController")
                .AddWith("DefaultUserIdentity");
            
            if(username!.Contains("@"))
            {
                foundLogins = (await context.UserLoginRepository.GetAllByMailAsync(username, dataQuery)).Data;
            }
            else 
            {
                foundLogins = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController(username, dataQuery)).Data;
            }

            // Candidates are tried in order. A failed password for one login moves on to the next,
            // while a failed two-factor code or Oracle connection returns at once.
            foreach (var login in foundLogins.Where(x => !x.Disabled))
            {

                var passwordEmpty = string.IsNullOrWhiteSpace(password);
                var domainValidOrEmpty = string.IsNullOrWhiteSpace(domainName) || login.DomainController?.Name.ToLower() == domainName?.ToLower();

                var personId = await context.PersonDAORepository.GetPersonIdByIdentity(login.DefaultUserIdentityId.GetValueOrDefault());

                var person = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

                // Only a person explicitly marked disabled is skipped; a missing person record
                // lets the login be tried.
                if (person?.Disabled == true)
                {
                    continue;
                }

                // Check if Local/AD User -> User has a domain controller and it operates under the specified domain name
                if (login.DomainController != null && domainValidOrEmpty && !passwordEmpty
                    && await AuthorizeDomainAsync(login.DomainController, login.DirectoryServiceDn, password!))
                {
                    // Authorized in Domain Controller / LDC -> check 2 Factor
                    if (!disable2FactorAuthentication)
                    {
                        var enable2FactorAuthenticationUsers = await context.Configuration.GetBoolValue("Enable2FactorAuthenticationUsers");

                        // A wrong or missing code returns at once instead of trying the next
                        // login, even though the directory password was right.
                        if (enable2FactorAuthenticationUsers && login.Enable2FAuth
                        && !VerifyTwoFactorCode(login.GetSecretKey(), twoFactorCode))
                        {
                            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongTwoFactorCode);
                        }
                    }

                    var preferences = new UserPreferencesBO
                    {
                        PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                    };
                    return new SuccessAuthenticationResultBO(login, preferences);
                }
                // Check if DB User -> User has a database connection setting.
                else if (login.DatabaseConnectionId != null && !passwordEmpty && login.ProviderName == "Oracle")
                {

                    var databaseConnection = (await context.DatabaseConnectionRepository.GetAsync(login.DatabaseConnectionId.Value)).Data?.FirstOrDefault();

                    var connectionToOracleDatabase = new ConnectionToOracleDatabase();

                    OracleConnection? connection = null;
                    try
                    {
                        // The user's own database username and the supplied password open a real
                        // Oracle session. Success of Open is the proof of the password. No
                        // two-factor check is made in this branch.
                        connection = await connectionToOracleDatabase.ConnectionToOracleDb(
                            databaseConnection!.Server,
                            databaseConnection.ServiceName,
                            login.Username,
                            password!);
                        connection.Open();
                    }
                    catch (Exception)
                    {
                        // Any connection failure ends the whole sign-in with
                        // WrongUsernameOrPassword; later logins in the list are not tried.
                        return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);
                    }

                    var preferences = new UserPreferencesBO
                    {
                        PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                    };

                    
                    // The session was opened only to prove the password, so it is closed before
                    // the result is returned.
                    connection.Close();
                    connection.Dispose();

                    return new SuccessAuthenticationResultBO(login, preferences);

                }
                else
                {
                    // A missing setting defaults to the string form of false. The value is then
                    // compared case-insensitively with "true", so "True" and "TRUE" both turn on
                    // MD5 hash checking.
                    var store_md5_pass_setting = await context.Configuration.GetValueByKey(ConfigurationKey.StoreUserPasswordAsMd5, false.ToString());

                    var usesMD5 = store_md5_pass_setting.ToLower() == true.ToString().ToLower();

                    // Check if Local User -> Local / WebApp User for Portal usage
                    if (login.DomainController == null && (login.ValidatePassword(password) || (usesMD5 && login.ValidatePasswordHash(passwordHash))))
                    {
                        if (!disable2FactorAuthentication)
                        {
                            var enable2FactorAuthenticationUsers = await context.Configuration.GetBoolValue("Enable2FactorAuthenticationUsers");

                            if (enable2FactorAuthenticationUsers &&  login.Enable2FAuth
                                    && !VerifyTwoFactorCode(login.GetSecretKey(), twoFactorCode))
                            {
                                return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongTwoFactorCode);
                            }
                        }

                        var preferences = new UserPreferencesBO
                        {
                            PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                        };

                        return new SuccessAuthenticationResultBO(login, preferences);
                    }
                }
                // Invalid Auth - Check next login in list
            }

            // Reached when every enabled candidate was skipped or rejected. The caller gets no
            // hint as to which check failed.
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);

        }
        finally
        {
        }
    }

    /// <summary>
    /// Counts failed logons for this username over the last 5 minutes, 60 minutes and 24 hours,
    /// each measured back from local DateTime.Now. All thresholds are strict: 6 failures in 5
    /// minutes blocks, and 5 does not. Likewise 31 in an hour or 101 in a day blocks.
    /// </summary>
    private async Task<bool> IsTooManyLoginAttemptsAsync(DAOContext context, string username)
    {
        var last5MinutesFailedLoginAttempts = await context.AuditLogonRepository.GetLastFailedLoginAttemptsCount(
            username, DateTime.Now.AddMinutes(-5));

        var last60MinutesFailedLoginAttempts = await context.AuditLogonRepository.GetLastFailedLoginAttemptsCount(
            username, DateTime.Now.AddMinutes(-60));


        var last24HoursFailedLoginAttempts = await context.AuditLogonRepository.GetLastFailedLoginAttemptsCount(
            username, DateTime.Now.AddDays(-1));

        if (last5MinutesFailedLoginAttempts > 5
            || last60MinutesFailedLoginAttempts > 30
            || last24HoursFailedLoginAttempts > 100)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Signs in the fixed anonymousportal.user account with no secret. A null dralaDexId is not
    /// replaced by a default here: the cast of a null Guid? throws InvalidOperationException.
    /// </summary>
    public async Task<AuthenticationResultBO> AuthenticateAnonymousPortalUserAsync(Guid? dralaDexId)
    {   
        using var context = contextFactory.CreateContextForHorizon((Guid)dralaDexId!);

        try
        {
            var dataQuery = new DataQuery()
                .AddWith("DomainController")
                .AddWith("DefaultUserIdentity");

            var foundLogins = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("anonymousportal.user", dataQuery)).Data;

            // The first enabled login whose person is not explicitly disabled wins, the same rule
            // as the agent-token method.
            foreach (var login in foundLogins.Where(x => !x.Disabled))
            {
                var personId = await context.PersonDAORepository.GetPersonIdByIdentity(login.DefaultUserIdentityId.GetValueOrDefault());

                var person = (await context.PersonDAORepository.GetAsync(personId.GetValueOrDefault())).Data?.FirstOrDefault();

                if (person?.Disabled != true)
                {
                    var preferences = new UserPreferencesBO
                    {
                        PreferedLanguage = person?.Language ?? LanguageCode.EN_US
                    };

                    return new SuccessAuthenticationResultBO(login, preferences);
                }
            }

            // Reached when the fixed account does not exist, is disabled, or all its persons are
            // disabled.
            return new FailedAuthenticationResultBO(FailedAuthenticationReason.WrongUsernameOrPassword);

        }
        finally
        {

        }
    }

    /// <summary>
    /// Tries to connect to the Active Directory with the given user data
    /// </summary>
    /// <returns>true if successful, otherwise false</returns>
    private async Task<bool> AuthorizeDomainAsync(DomainController domain, string dn, string password)
    {
        // Creating the context and testing the bind share one try, so an unreachable server, a bad
        // certificate or a refused bind all log an error and return false. The caller then reports
        // WrongUsernameOrPassword.
        try
        {
            using IDomainDiscoveryContext context = await ldapDiscoveryContextFactory.CreateAsync(domain);

            // Binds with the login's stored DirectoryServiceDn rather than the typed username. The
            // last argument is the negation of ValidateRemoteCertificate, so the callee receives
            // true when validation is turned off.
            return context.TastLdapConnection(domain.DralaDexId, domain.DomainControllerAddress, domain.Port, dn, password, domain.SSL, !domain.ValidateRemoteCertificate);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "LDAP authorization error");
            return false;
        }
    }

    /// <summary>
    /// Compare Given 2FA code with compiled code from user secret key
    /// </summary>
    /// <param name="twoFactorCode">6 digits given code by the user</param>
    /// <returns>True for successfully validate the given code.</returns>
    private bool VerifyTwoFactorCode(string secretKey2FA, string twoFactorCode)
    {
        // A missing code fails at once, without decoding the secret, so a user with two-factor
        // enabled who leaves the field empty gets WrongTwoFactorCode.
        if (string.IsNullOrEmpty(twoFactorCode))
        {
            return false;
        }

        // The stored secret is Base32 text, decoded to raw key bytes. OtpNet's Totp defaults to
        // 30-second steps, 6 digits and SHA-1, and VerifyTotp compares the given code with the
        // value computed for the current time.
        var totp = new Totp(Base32Encoding.ToBytes(secretKey2FA));
        var isValid = totp.VerifyTotp(twoFactorCode, out long outValue);

        return isValid;
    }

   
}
