/*
 * Signs users in to the console and manages their account. It does this by sending browsers to
 * external identity providers, turning their answers or a posted form into an authentication
 * result from the API, and issuing a cookie sign-in built from claims. Every successful sign-in
 * path (Active Directory, form post and anonymous) runs the same order: set the returned token on
 * four API clients, load the login, its identities, theme and flags, build claims with GetClaims,
 * refine them with UpdateClaimsWithIdentity, write the language cookie, then call LoginUserAsync.
 * The memory cache is the only state shared between requests: it carries Google client settings
 * from LoginGoogle to LoginGoogleRedirect under a random state key. The remaining actions change
 * passwords and two-factor settings, register accounts and reset passwords, all through the API
 * client held by the base controller.
 */
#nullable enable

using System.Security.Claims;
using System.Security.Principal;
using AutoMapper;
using Flurl;
using Google.Apis.Auth.OAuth2;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.Negotiate;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.ExternalCommunication.OAuth;
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Account;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Account.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.Session;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;
using Pelbefen.Web.DTO.Core.UserIdentity.Queries;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using static Pelbefen.Web.Console.Helpers.AccountClaims;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Task = System.Threading.Tasks.Task;
using ApiResponse = Pelbefen.Web.ApiClient.Client.ApiResponse;
using Pelbefen.Web.Console.Models.Settings.Credentials;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class AccountsController : BaseHorizonController
    {
        /// <summary>
        /// Source of user-facing error and notification texts; the keys passed in are the English
        /// messages themselves.
        /// </summary>
        private readonly IStringLocalizer<AccountsController> _localizer;
        /// <summary>
        /// Used only when RegisterAccount reports errors for form attributes.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        private readonly ILogger<AccountsController> logger;
        /// <summary>
        /// Holds the Google client id, secret and redirect URL for 30 minutes under the state value
        /// created in LoginGoogle, so LoginGoogleRedirect can read them back.
        /// </summary>
        private readonly IMemoryCache memoryCache;
        /// <summary>
        /// Used only to translate the registration form model in the RegisterAccount GET action.
        /// </summary>
        private TranslationService translationService;

        /// <summary>
        /// The API context, notification service and mapper go to the base controller, whose
        /// apiContext and mapper fields the actions below use for every API call and view-model
        /// mapping.
        /// </summary>
        public AccountsController(IStringLocalizer<AccountsController> localizer,
            IHtmlLocalizer<SharedResource> sharedLocalizer,
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper,
            ILogger<AccountsController> logger,
            IMemoryCache memoryCache,
            TranslationService translationService)
            : base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
            _sharedLocalizer = sharedLocalizer;
            this.logger = logger;
            this.memoryCache = memoryCache;
            this.translationService = translationService;
        }

        /// <summary>
        /// Asks the API session client for the tenant's default SAML authorization URL and sends
        /// the browser there.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> LoginSaml(Guid tenantId, string? returnUrl = null)
        {
            string url;
            
            url = await this.apiContext.Sessions.GetDefaultSamlAuthorizationUrl(tenantId);

            return Redirect(url);
        }

        /// <summary>
        /// Same as the SAML entry point, but fetches the tenant's default OpenID Connect
        /// authorization URL.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> LoginOpenIdConnectDefault(Guid tenantId)
        {
            string url;

            url = await this.apiContext.Sessions.GetDefaultOpenIdConnectAuthorizationUrl(tenantId);

            return Redirect(url);
        }

        /// <summary>
        /// Callback for the OpenID Connect provider. An error parameter wins over any code. For
        /// error "access_denied" with description "cancelled" the message becomes "access_denied:
        /// cancelled", and with no description it is just "access_denied". Otherwise the code is
        /// wrapped by FromAuthorizationCode and shown in Login2.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> LoginOpenIdConnectRedirect(string code, string error = null, string error_description = null)
        {
            if (!string.IsNullOrWhiteSpace(error))
            {
                return View("Login2", new OAuthLoginResultVM
                {
                    IsSuccessful = false,
                    ErrorMsg = string.IsNullOrWhiteSpace(error_description) ? error : $"{error}: {error_description}"
                });
            }

            return View("Login2", OAuthLoginResultVM.FromAuthorizationCode(code));
        }

        /// <summary>
        /// Fixed route that receives the SAML form post. It passes SAMLResponse and RelayState
        /// unchanged to the SamlLoginResult view. The response reaches the API only when Login POST
        /// forwards model.SamlResponse to AuthenticateWithSamlResponseAsync.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("/accounts/acs")]
        public async Task<IActionResult> Acs([FromForm] SamlRequestVM request)
        {
            return View("SamlLoginResult", new SamlLoginResultVM()
            {
                IsSuccessful = true,
                SAMLResponse = request.SAMLResponse,
                RelayState = request.RelayState,
            });
        }

        /// <summary>
        /// Fetches the tenant's default Google authorization URL from the API and redirects the
        /// browser to it.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> LoginGoogleDefault(Guid tenantId)
        {
            string url;

            url = await this.apiContext.Sessions.GetDefaultGoogleAuthorizationUrl(tenantId);

            return Redirect(url);
        }

        /// <summary>
        /// Fetches the tenant's default Microsoft authorization URL from the API and redirects the
        /// browser to it.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> LoginMicrosoftDefault(Guid tenantId)
        {
            string url;

            url = await this.apiContext.Sessions.GetDefaultMicrosoftAuthorizationUrl(tenantId);

            return Redirect(url);
        }

        [AllowAnonymous]
        public async Task<IActionResult> LoginGoogle(string clientId, string clientSecret, string authScopes, string redirectUrl)
        {
            // A fresh GUID serves both as the OAuth state sent to Google and as the cache key for
            // this attempt's client settings.
            var state = Guid.NewGuid().ToString();
            var url = GoogleService.GetLoginUrl(redirectUrl, clientId, authScopes, state);
            // Called only for its side effect of storing the tuple; its return value is ignored.
            // Because the key is a new GUID, the factory runs and the entry expires 30 minutes
            // after creation.
            memoryCache.GetOrCreate(state, entry =>
            {
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(30);
                return (clientId, clientSecret, redirectUrl);
            });

            return Redirect(url);
        }

        [AllowAnonymous]
        public async Task<IActionResult> LoginGoogleRedirect(string code, string scope, string state, string redirectUrl, [FromServices] IHttpClientFactory httpClientFactory)
        {
            (string clientId, string clientSecret, string redirectUri) digest;
            // When the state is unknown or expired, digest keeps its default value with null
            // strings. LoginAsync then receives nulls, and the resulting exception lands in the
            // catch below.
            memoryCache.TryGetValue(state, out digest);

            UserCredential request = null;
            // The literal state "UseDefaultCredential" skips the cached settings and the token
            // exchange, and hands the raw code to Login2 instead.
            if (state == "UseDefaultCredential")
            {
                return View("Login2", OAuthLoginResultVM.FromAuthorizationCode(code));
            }

            var client = httpClientFactory.CreateClient();

            try
            {
                // Exchanges the code for a token with the cached client id, secret and redirect
                // URI. The token is carried into the success view model.
                request = await GoogleService.LoginAsync(code, scope, digest.clientId, digest.clientSecret, digest.redirectUri, client);
                return View("Login2", new OAuthLoginResultVM(request.Token)
                {
                    IsSuccessful = true
                });
            }
            catch (Exception ex)
            {
                // Any failure in the exchange produces a failed Login2 model carrying the
                // exception text.
                return View("Login2", new OAuthLoginResultVM()
                {
                    ErrorMsg = ex.ToString(),
                    IsSuccessful = false
                });
            }



        }

        [MarkedAsSecured("This action is secured internally.")]
        [Authorize]
        public IActionResult Index()
        {
            // The account root has no page of its own and always forwards to Profile.
            return RedirectToAction("Profile");
        }



        /// <summary>
        /// The Negotiate scheme makes User a WindowsIdentity for domain users. That identity is
        /// needed below to call the API as that user. tenantId is forwarded to the API only when
        /// present, and agentId ends up in the claims.
        /// </summary>
        [Authorize(AuthenticationSchemes = NegotiateDefaults.AuthenticationScheme)]
        [MarkedAsSecured("This action is secured internally.")]
        [HttpGet]
        /// <summary>
        /// Handles AD login with Windows Integrated authentication, creates an SSO session through the API, sets the user claims and redirects to the return URL, home or SelectIdentity if no identity.
        /// </summary>
        /// <param name="httpClientFactory">
        /// The HTTP client factory used to create HTTP clients for API calls.
        /// </param>
        /// <returns>
        /// An <c>IActionResult</c> that redirects to <c>Login</c> when authentication fails, to <c>SelectIdentity</c> when no default identity is set,
        /// or otherwise to the return URL or <c>Home</c>.
        /// </returns>
        public async Task<IActionResult> LoginActiveDirectory([FromServices] IHttpClientFactory httpClientFactory, Guid? tenantId = null, int? agentId = null, string? returnUrl = null)
        {
            var request = this.Request;
            var user = this.User;
            // Stays null when the caller is not a WindowsIdentity, which makes authResult null and
            // leads to the failed-login redirect.
            HttpResponseMessage response = null;
            // UseDefaultCredentials makes this handler authenticate with the current Windows
            // credentials. Inside RunImpersonated those are the signed-in user's.
            using (var client = new HttpClient(new HttpClientHandler()
            {
                UseDefaultCredentials = true
            }))
            {
                if (user.Identity is WindowsIdentity windowsIdentity)
                {
                    // Impersonation must wrap SendAsync, because the handler picks up the
                    // credentials of the thread identity at request time.
                    await WindowsIdentity.RunImpersonated(windowsIdentity.AccessToken, async () =>
                    {
                        // The named "apiClient" client is used only for its BaseAddress; the
                        // request itself goes through the credential-bearing client above.
                        var httpClient = httpClientFactory.CreateClient("apiClient");
                        // NullValueHandling.Remove drops the parameter when tenantId is null, so
                        // the URL is the base address plus "api/core/sessions/CreateSSOSession"
                        // with "?tenantId=…" appended only for a given tenant.
                        var uriBuilder = $"{httpClient.BaseAddress}api/core/sessions/CreateSSOSession".SetQueryParams(new { tenantId }, Flurl.NullValueHandling.Remove);
                        var message = new HttpRequestMessage(HttpMethod.Post, uriBuilder);

                        // Request version and JSON Accept header are set on the shared client
                        // before each send; Clear keeps the Accept list from growing.
                        client.DefaultRequestVersion = new Version(2, 0);
                        client.DefaultRequestHeaders.Accept.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                        response = await client.SendAsync(message);
                    });
                }
            }

            // Reads the body as JSON into an authentication result; a missing response yields
            // null.
            var authResult = response == null ? null : JsonConvert.DeserializeObject<AuthenticationResultDto>(await response.Content.ReadAsStringAsync());

            // Null or unsuccessful results go back to Login with adLoginFailed set. Login GET
            // shows the error for that flag and also skips its automatic Active Directory
            // redirect, so a failed attempt cannot loop.
            if (authResult?.IsSuccess != true)
            {
                ModelState.AddModelError("", _localizer["Wrong user or password!"]);
                return RedirectToAction("Login", new { tenantId, adLoginFailed = true, agentId, returnUrl = returnUrl });
            }

            // The token must be set on these four clients before the calls below. They read the
            // login, identities, theme and flags, and UpdateClaimsWithIdentity uses the identity
            // and user-group clients with the same token.
            apiContext.UserLogins.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.UserIdentities.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.UserGroupClient.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.Configuration.SetAuthenticationToken(authResult.AuthenticationToken);
            var login = await apiContext.UserLogins.GetAsync(authResult.LoginId);
            var identities = await apiContext.UserIdentities.WithOrganizationPersonOrganization().GetAllForLoginAsync(authResult.LoginId);
            var theme = await apiContext.Configuration.GetTheme(authResult.DralaDexId);
            var hideNotiffications = await apiContext.Configuration.GetHideNotifficationsForClient();
            var login2FA = await apiContext.Configuration.GetEnable2FactorAuthenticationUsers();
            // The last argument reports a Windows sign-in. LoginUserAsync looks for an
            // "IsWindowsIdentity" claim with value "true" to give the cookie a one-month expiry.
            var claims = GetClaims(authResult, login, identities, theme, hideNotiffications, login2FA, agentId, this.User.Identity is WindowsIdentity);
            // When the login has a default identity, its person, permissions, roles and agent flag
            // replace the corresponding claims; otherwise the claims pass through unchanged.
            claims = await UpdateClaimsWithIdentity(claims, login.DefaultUserIdentityId, apiContext);
            this.Response.Cookies.AppendPreferedLanguage(authResult.PersonalPreferences.PreferedLanguage);

            // rememberMe is false here, so the cookie gets an expiry only through the Windows
            // identity claim.
            await LoginUserAsync(HttpContext, claims, false);

            // A login without a default identity must pick one before reaching the application.
            if (login.DefaultUserIdentityId == null)
            {
                return RedirectToAction("SelectIdentity");
            }

            if(!string.IsNullOrWhiteSpace(returnUrl))
            {
                return PelbefenRedirect(returnUrl);
            }
            return Redirect("/Home");
        }


        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        [AllowAnonymous]
        public async Task<IActionResult> LoginOAuthUser(string? code = null, string? clientId = null, string? clientSecret = null, string? tenantId = null, string? requestedScopes = null, string? redirectUrl = null)
        {
            if (code != null)
            {
                return View("Login2", new OAuthLoginResultVM()
                {
                    IsSuccessful = true,
                    Code = code
                });
            }

            var ctx = new MicrosoftAuthorizationContext(tenantId, clientId, clientSecret, requestedScopes, redirectUrl);
            var auth = new MicrosoftOAuth(ctx);
            try
            {
                var responseUri = await auth.RequestAuthorizationCodeEndpointUrl();
                return Redirect(responseUri);
            }
            catch (Exception ex)
            {
                var answ = new OAuthLoginResultVM()
                {
                    IsSuccessful = false,
                    ErrorMsg = ex.Message,
                    Code = code
                };

                // Appends the inner exception's message and full text on separate lines, so a
                // failing authorization request shows its underlying cause.
                if (ex.InnerException != null)
                {
                    answ.ErrorMsg += Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.ToString();
                }
                return View("Login2", answ);
            }
        }

        /// <summary>
        /// Exchanges an authorization code for an access token using the tenant, client id, secret,
        /// scopes and redirect URL given in the query. Success and failure both render Login2.
        /// </summary>
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> LoginOAuthApp(string? code = null, string? clientId = null, string? clientSecret = null, string? tenantId = null, string? requestedScopes = null, string? redirectUrl = null)
        {
            var ctx = new MicrosoftAuthorizationContext(tenantId, clientId, clientSecret, requestedScopes, redirectUrl);
            var auth = new MicrosoftOAuth(ctx);

            try
            {
                var accessToken = await auth.RequestAccessTokenFromTenant(code);

                var login = new OAuthLoginResultVM(accessToken);
                login.IsSuccessful = true;
                return View("Login2", login);
            }
            catch (Exception ex)
            {
                return View("Login2", new OAuthLoginResultVM()
                {
                    ErrorMsg = ex.ToString(),
                    IsSuccessful = false
                });
            }
        }



        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> Login(Guid? tenantId, string returnUrl, int? agentId = null, string? userName = null, string? userPasswordHash = null, bool adLoginFailed = false, bool disableAutomaticLogin = false, bool inactivityTimeout = false, bool justLoggedOut = false, bool passwordChanged = false, [FromHeader(Name = "tenantId")] Guid? tenantIdFromHeader = null)
        {
            if (adLoginFailed)
            {
                ModelState.AddModelError("", _localizer["Wrong user or password!"]);
            }

            if (inactivityTimeout)
            {
                ModelState.AddModelError("", _localizer["You have been logged out due to inactivity"]);
            }

            
            // A "tenantId" request header overrides the tenantId query value.
            if (tenantIdFromHeader != null && tenantIdFromHeader.HasValue)
            {
                tenantId = tenantIdFromHeader;
            }

            try
            {
                // The default tenant is fetched first, because it both fills a missing tenantId
                // and decides whether automatic login is possible.
                var getDefaultTenantById = await apiContext.DralaDexs.GetDefault();
                // Automatic login is tried only when no tenant was requested, a default tenant
                // exists, no Active Directory attempt just failed and the caller did not disable
                // it. The two configuration calls below still receive a null tenantId.
                if(!tenantId.HasValue && getDefaultTenantById is not null && !adLoginFailed && !disableAutomaticLogin)
                {
                    var activeDirectorySSOOn = await apiContext.Configuration.GetDomainAccountsSSOOn(tenantId);
                    var autoLoginType = await apiContext.Configuration.GetAutomaticAuthenticationType(tenantId);

                    // Example: no tenantId, domain SSO on, automatic type ActiveDirectory and no
                    // inactivity timeout redirects to LoginActiveDirectory for the default tenant.
                    // If that fails, it returns with adLoginFailed=true and this branch is
                    // skipped.
                    var automaticDomainAuthentication = activeDirectorySSOOn && autoLoginType == AutomaticAuthenticationType.ActiveDirectory;
                    if (automaticDomainAuthentication && !inactivityTimeout)
                    {
                        return RedirectToAction("LoginActiveDirectory", new { tenantId = getDefaultTenantById.Id, returnUrl  = returnUrl, agentId });
                    }
                    tenantId = getDefaultTenantById.Id;
                }
                // Covers the cases the block above skips (adLoginFailed or disableAutomaticLogin
                // set), so a default tenant is still used when one exists.
                if (!tenantId.HasValue && getDefaultTenantById is not null)
                {
                    tenantId = getDefaultTenantById.Id;
                }
                
                ViewBag.TenantId = tenantId;

                // Only a request with no tenant and no default tenant is rejected here. From this
                // point on tenantId always has a value.
                if (!tenantId.HasValue && getDefaultTenantById is null)
                    return base.BadRequest(_localizer["Parameter tenantId is required"].Value);

                // An unknown tenant returns null, or a different id, and is rejected, so
                // getTenantById is non-null when the view model reads its Name.
                var getTenantById = await apiContext.DralaDexs.GetAsync(tenantId.GetValueOrDefault());
                if (tenantId.HasValue && getTenantById?.Id != tenantId)
                    return base.BadRequest(_localizer["Wrong tenantId"].Value);

                // Logo, theme and the four external-provider switches are read per tenant, so the
                // login page shows that tenant's branding and sign-in buttons.
                ViewBag.Logo = await apiContext.Configuration.GetLogo(tenantId);

                var theme = await apiContext.Configuration.GetTheme(tenantId);
                ViewBag.Theme = theme?.ThemeName;
                ViewBag.MainMenuColor = theme?.MainMenuColor;

                var googleAuthorizationEnabled = await apiContext.Configuration.GetGoogleAccountAuthorizationOn(tenantId);
                var microsoftAuthorizationEnabled = await apiContext.Configuration.GetMicrosoftAccountAuthorizationOn(tenantId);
                var samlAuthorizationEnabled = await apiContext.Configuration.GetSamlAccountAuthorizationOn(tenantId);
                var openIdConnectAuthorizationEnabled = await apiContext.Configuration.GetOpenIdConnectAccountAuthorizationOn(tenantId);
                LoginVM model = new LoginVM
                {
                    DralaDexId = tenantId,
                    DralaDexName = getTenantById.Name,
                    AgentId = agentId,
                    JustLoggedOut = justLoggedOut,
                    GoogleAuthorizationEnabled = googleAuthorizationEnabled,
                    MicrosoftAuthorizationEnabled = microsoftAuthorizationEnabled,
                    SamlAuthorizationEnabled = samlAuthorizationEnabled,
                    OpenIdConnectAuthorizationEnabled = openIdConnectAuthorizationEnabled,
                    AnonymousUserPortalButtonText = await apiContext.Translations.GetFirstTranslationText("LoginView_AnonymousUserPortal_Button_Text"),
                    MyAnonymousIssuesButtonText = await apiContext.Translations.GetFirstTranslationText("LoginView_MyAnonymousIssues_Button_Text"),
                    CreateAnonymousIssueButtonText = await apiContext.Translations.GetFirstTranslationText("LoginView_CreateAnonymousIssue_Button_Text"),
                    PasswordChanged = passwordChanged,
                    ReturnUrl = returnUrl
                };

                // Prefills the user name, for instance from the redirect after a first-time
                // password change, and a password hash when one was passed in.
                if (!String.IsNullOrWhiteSpace(userName))
                {
                    model.UserName = userName;
                }
                if (!String.IsNullOrWhiteSpace(userPasswordHash))
                {
                    model.PasswordHash = userPasswordHash;
                }

                return View(model);
            }
            catch (Exception ex)
            {
                // Any failure while building the page, such as an unreachable API, is logged and
                // the user is sent to WaitingForConnection for the same tenant.
                logger.LogError(ex, "Problem loading Login page");
                return RedirectToAction("WaitingForConnection", new { tenantId });
            }
        }


        [HttpPost]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<IActionResult> Login(LoginVM model)
        {
            try
            {
                /// begin of authentication with code
                AuthenticationResultDto authResult;
                // The sign-in method is chosen by priority: a SAML response, then an authorization
                // code, then the agent token fields, then user name and password.
                if (!string.IsNullOrWhiteSpace(model.SamlResponse))
                {
                    var resultVM = await apiContext.Sessions.AuthenticateWithSamlResponseAsync(new SamlResponseDto()
                    {
                        SAMLResponse = model.SamlResponse,
                        TenantId = model.DralaDexId
                    });
                    authResult = resultVM;
                }
                else if (!string.IsNullOrWhiteSpace(model.AuthorizationCode))
                {
                    // Codes are Google codes unless prefixed. "[MS]abc" becomes Microsoft code
                    // "abc"; Replace strips every occurrence of the marker, not only the leading
                    // one.
                    var codeType = CredentialType.Google;

                    if (model.AuthorizationCode.StartsWith("[MS]"))
                    {
                        codeType = CredentialType.Microsoft;
                        model.AuthorizationCode = model.AuthorizationCode.Replace("[MS]", "");
                    }
                    // An "[OIDC]" prefix sends the code to the OpenID Connect endpoint instead, so
                    // codeType has no effect there. For example "[OIDC]xyz" is sent as "xyz".
                    if (model.AuthorizationCode.StartsWith("[OIDC]"))
                    {
                        model.AuthorizationCode = model.AuthorizationCode.Replace("[OIDC]", "");

                        var resultVM = await apiContext.Sessions.AuthenticateWithOpenIdConnectAuthorizationCodeAsync(new OpenIdConnectAuthorizationCodeDto()
                        {
                            Code = model.AuthorizationCode,
                            TenantId = model.DralaDexId
                        });

                        authResult = resultVM;
                    }
                    else
                    {
                        var resultVM = await apiContext.Sessions.AuthenticateWithAuthorizationCodeAsync(new PelbefenAuthorizationCodeDto()
                        {
                            Code = model.AuthorizationCode,
                            CodeType = codeType,
                            TenantId = model.DralaDexId
                        });

                        authResult = resultVM;
                    }
                }
                else if (model.PelbefenAgentId != null && !model.LoginFailed)
                {
                    var resultVM = await apiContext.Sessions.AuthenticateWithPelbefenAgentTokenAsync(new PelbefenAgentTokenDto()
                    {
                        Username = model.PelbefenAgentUser,
                        DralaDexId = model.DralaDexId,
                        PelbefenAgentId = model.PelbefenAgentId,
                        PelbefenAgentToken = model.PelbefenAgentToken
                    });

                    authResult = resultVM;
                }

                /// end of authentication with code (from google)
                else
                {
                    // The password, password hash and 2FA code travel together; Code2FA may be
                    // empty on a first attempt.
                    var resultVM = await apiContext.Sessions.AuthenticateAsync(new UserNamePasswordDto()
                    {
                        Username = model.UserName,
                        Password = model.Password,
                        PasswordHash = model.PasswordHash,
                        Code2FA = model.Code2FA,
                        DralaDexId = model.DralaDexId
                    });

                    authResult = resultVM;
                }

                if (authResult?.IsSuccess != true)
                {
                    // Sets Enable2FA from the result so the view can show the code field. Messages
                    // have a fixed precedence: too many attempts, then a wrong 2FA code (only when
                    // a code was entered, so the first prompt shows no error), then wrong
                    // credentials.
                    model.Enable2FA = authResult.Need2FACode;
                    if (authResult.TooManyAttempts)
                    {
                        ModelState.AddModelError("", _localizer["Too many login attempts, please try again later"]);
                    }
                    else if (authResult.Need2FACode)
                    {
                        if (!string.IsNullOrEmpty(model.Code2FA))
                        {
                            ModelState.AddModelError("", _localizer["Wrong code!"]);
                        }
                    }
                    else
                    {
                        ModelState.AddModelError("", _localizer["Wrong user or password!"]);
                    }

                    // The theme is loaded again because this path re-renders the view directly and
                    // skips the GET action that normally fills ViewBag.
                    var failedLoginTheme = await apiContext.Configuration.GetTheme(model.DralaDexId);
                    ViewBag.Theme = failedLoginTheme?.ThemeName;
                    ViewBag.MainMenuColor = failedLoginTheme?.MainMenuColor;

                    // Clears one-shot values so the re-rendered form does not resubmit them. The
                    // matching ModelState entries are removed because MVC form helpers render
                    // posted ModelState values over model values.
                    model.LoginFailed = true;
                    model.PasswordHash = null;
                    model.AuthorizationCode = null;
                    model.SamlResponse = null;
                    ModelState.Remove("LoginFailed");
                    ModelState.Remove("PasswordHash");
                    ModelState.Remove("AuthorizationCode");
                    ModelState.Remove("SamlResponse");
                    // After a failed agent sign-in, the agent fields and the user name and
                    // password entries are cleared, so the form renders empty and the next post
                    // takes the password path.
                    if (model.PelbefenAgentId != null)
                    {
                        model.PelbefenAgentId = null;
                        model.PelbefenAgentToken = null;
                        model.PelbefenAgentUser = null;
                        ModelState.Remove("UserName");
                        ModelState.Remove("Password");
                        ModelState.Remove("PelbefenAgentId");
                        ModelState.Remove("PelbefenAgentToken");
                        ModelState.Remove("PelbefenAgentUser");
                    }
                    return View(model);
                }

                // A login that must change its password is not signed in. Only the configuration
                // client gets the token, to read the "user_login_password_policy" section, and the
                // old password is carried into the change form.
                if (authResult.RequirePasswordChange)
                {
                    apiContext.Configuration.SetAuthenticationToken(authResult.AuthenticationToken);
                    var passwordPolicy = await apiContext.Configuration.GetSection<UserLoginPasswordPolicyConfigurationDto>("user_login_password_policy");
                    var mappedPasswordPolicy = mapper.Map<UserLoginPasswordPolicyConfigurationVM>(passwordPolicy);

                    return View("ChangePasswordFirstTime", new ChangePasswordFirstTimeVM()
                    {
                        DralaDexId = authResult.DralaDexId,
                        UserLogin = model.UserName,
                        UserLoginId = authResult.LoginId,
                        OldPassword = model.Password,
                        Policy = mappedPasswordPolicy
                    });
                }

                // Same token, data-loading and claim-building sequence as LoginActiveDirectory;
                // here the remember-me choice and return URL go into the cookie properties.
                apiContext.UserLogins.SetAuthenticationToken(authResult.AuthenticationToken);
                apiContext.UserIdentities.SetAuthenticationToken(authResult.AuthenticationToken);
                apiContext.UserGroupClient.SetAuthenticationToken(authResult.AuthenticationToken);
                apiContext.Configuration.SetAuthenticationToken(authResult.AuthenticationToken);
                var login = await apiContext.UserLogins.GetAsync(authResult.LoginId);
                var identities = await apiContext.UserIdentities.WithOrganizationPersonOrganization().GetAllForLoginAsync(authResult.LoginId);
                var theme = await apiContext.Configuration.GetTheme(authResult.DralaDexId);
                var hideNotiffications = await apiContext.Configuration.GetHideNotifficationsForClient();
                var login2FA = await apiContext.Configuration.GetEnable2FactorAuthenticationUsers();
                var claims = GetClaims(authResult, login, identities, theme, hideNotiffications, login2FA, model.AgentId, this.User.Identity is WindowsIdentity);
                claims = await UpdateClaimsWithIdentity(claims, login.DefaultUserIdentityId, apiContext);
                this.Response.Cookies.AppendPreferedLanguage(authResult.PersonalPreferences.PreferedLanguage);

                await LoginUserAsync(HttpContext, claims, model.RememberMe, returnUrl: model.ReturnUrl);

                if (login.DefaultUserIdentityId == null)
                {
                    // A login without a default identity must choose one first; RememberMe is
                    // passed along as a route value.
                    return RedirectToAction("SelectIdentity", new { model.RememberMe });
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the standard exception handling still runs.
                logger.LogError(ex, "Error when logging in");
                throw;
            }

            return PelbefenRedirect(model.ReturnUrl);
        }

        [IgnoreAntiforgeryToken]
        [MarkedAsSecured("Action is done in the context of user, doesn't change app state")]
        public async Task<IActionResult> Logout()
        {
            // Signs out of the default scheme. User still holds the old principal during this
            // request, so its tenant id can pick the login page to return to.
            await HttpContext.SignOutAsync();
            
            return RedirectToAction("Login", new { tenantId = this.User.GetDralaDexId(), justLoggedOut = true });
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> AnonymousLogin(Guid? tenantId, int? agentId, string? returnUrl)
        {
            // Only carries tenant, agent and return URL into the anonymous login form.
            return View(new AnonymousLoginVM() { TenantId = tenantId, AgentId = agentId, ReturnUrl = returnUrl });
        }

        [HttpPost]
        [AllowAnonymous]
        [IgnoreAntiforgeryToken]
        public async Task<IActionResult> AnonymousLogin(AnonymousLoginVM model)
        {
            // The tenant's anonymous portal must be enabled; otherwise the response is 401 with
            // the tenant id in the body.
            var config = await apiContext.Configuration.GetAnonymousPortalConfiguration(model.TenantId);

            if (!config.PortalEnabled)
            {
                return Unauthorized(new { tenantId = model.TenantId });
            }

            var resultVM = await apiContext.Sessions.AuthenticateAnonymousAsync(model.TenantId.GetValueOrDefault());

            // The API result is treated as an authentication result. A null or unsuccessful one
            // sends the user to the normal login page for the tenant.
            var authResult = (AuthenticationResultDto)resultVM;
            if (authResult?.IsSuccess != true)
            {
                return RedirectToAction("Login", new { tenantId = model.TenantId });
            }
            apiContext.UserLogins.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.UserIdentities.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.UserGroupClient.SetAuthenticationToken(authResult.AuthenticationToken);
            apiContext.Configuration.SetAuthenticationToken(authResult.AuthenticationToken);
            var login = await apiContext.UserLogins.GetAsync(authResult.LoginId);
            var identities = await apiContext.UserIdentities.WithOrganizationPersonOrganization().GetAllForLoginAsync(authResult.LoginId);
            var theme = await apiContext.Configuration.GetTheme(authResult.DralaDexId);
            var hideNotiffications = await apiContext.Configuration.GetHideNotifficationsForClient();
            var login2FA = await apiContext.Configuration.GetEnable2FactorAuthenticationUsers();
            var claims = GetClaims(authResult, login, identities, theme, hideNotiffications, login2FA, model.AgentId, this.User.Identity is WindowsIdentity);
            claims = await UpdateClaimsWithIdentity(claims, login.DefaultUserIdentityId, apiContext); this.Response.Cookies.AppendPreferedLanguage(authResult.PersonalPreferences.PreferedLanguage);

            // Anonymous sessions always pass rememberMe true, so they get a persistent cookie
            // expiring in one year.
            await LoginUserAsync(HttpContext, claims, true, returnUrl: model.ReturnUrl);
            return PelbefenRedirect(model.ReturnUrl);
        }


        [HttpGet]
        [Authorize]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SwitchPortal(string? returnUrl = null)
        {
            // Only agents, or users holding the agent-portal ticket claim, may switch.
            if (!this.User.IsAgent() && !this.User.HastTicketToAgentPortal())
            {
                return Unauthorized();
            }

            List<Claim> claims = this.User.Claims.ToList();

            // Flips the ForceAgentPortal claim as text: missing or "False" becomes "True", and
            // "True" becomes "False". The ticket claim is emptied at the same time.
            var forceAgentPortal = claims.FirstOrDefault(x => x.Type == nameof(UserClaim.ForceAgentPortal))?.Value ?? "False";

            forceAgentPortal = forceAgentPortal == "True" ? "False" : "True";
            claims.UpdateClaim(nameof(UserClaim.ForceAgentPortal), forceAgentPortal);
            claims.UpdateClaim(nameof(UserClaim.TicketToAgentPortal), "");
            // Claims in the cookie change only by signing in again with the edited list, so the
            // same request reissues the cookie.
            await LoginUserAsync(HttpContext, claims, false);

            if (returnUrl != null)
            {
                // LocalRedirect refuses URLs outside this site, so returnUrl cannot send the user
                // elsewhere.
                return LocalRedirect(returnUrl);
            }
            return LocalRedirect("/Home");

        }


        [HttpGet]
        [Authorize]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Profile()
        {
            // Shows the person from the first identity of the signed-in login; First() requires
            // the login to have at least one identity.
            var identities = await apiContext.UserIdentities.WithPerson().GetAllForLoginAsync(this.User.GetLoginId());
            var model = new ProfileVM
            {
                PersonVM = mapper.Map<PersonVM>(identities.First().Person)
            };
            return View(model);
        }

        [HttpGet]
        [AllowAnonymous]
        [MarkedAsSecured("Username and old password is authorization data")]
        public IActionResult ChangePasswordFirstTime()
        {
            // The first-time change form is reached only as the result of Login POST, so a direct
            // GET goes back to Login.
            return RedirectToAction("Login");
        }

        [HttpPost]
        [AllowAnonymous]
        [MarkedAsSecured("Username and old password is authorization data")]
        public async Task<IActionResult> ChangePasswordFirstTime(ChangePasswordFirstTimeVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            var cmd = mapper.Map<ChangeUserLoginPasswordFirstTimeCommand>(model);
            var response = await apiContext.UserLogins.ChangePasswordFirstTimeAsync(cmd);

            // Copies API validation messages into ModelState before the status check, so a failed
            // call re-renders the form with them.
            ApplyModelErrors(response);

            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                // Status 200 or 204 counts as success. The redirect carries passwordChanged, the
                // user name and tenant, which Login GET uses to prefill the name and show the
                // notice.
                return RedirectToAction("Login", new { passwordChanged = true, userName = model.UserLogin, tenantId = model.DralaDexId });
            }

            return View(model);
        }

        [HttpGet]
        [Authorize]
        [MarkedAsSecured("It works in the context of caller to change personalized settings")]
        public IActionResult ChangePassword()
        {
            return View();
        }


        [HttpPost]
        [Authorize]
        [MarkedAsSecured("It works in the context of caller to change personalized settings")]
        public async Task<IActionResult> ChangePassword(PasswordChangeVM model, [FromServices] IUserSessionTicketStore ticketStore)
        {
            if (!ModelState.IsValid)
            {
                return View();
            }

            var cmd = mapper.Map<ChangeUserLoginPasswordCommand>(model);
            // The password is changed for the login in the current cookie, not for any id in the
            // form.
            var response = await apiContext.UserLogins.ChangePasswordAsync(this.User.GetLoginId(), cmd);

            ApplyModelErrors(response);

            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                // On success, the stored session tickets for the person id in the claims are
                // removed, then the user is sent to Login.
                await ticketStore.RemoveByUserId(this.User.GetPersonId().GetValueOrDefault());

                await Notify(_localizer["Changed the password."].Value, ResultMessageLevel.Success);
                return RedirectToAction("Login");
            }

            await Notify(_localizer["Unable to change password. Try again."].Value, ResultMessageLevel.Error);

            return View(model);
        }

        /// <summary>
        /// Builds the 2FA view model from the first login of the person. A null person id or a
        /// person without logins yields a model with default values.
        /// </summary>
        private async Task<Settings2FAVM> PrepareModelSettings2FAVM(Guid? personId)
        {
            var model = new Settings2FAVM();
            if (personId != null)
            {
                var logins = await apiContext.UserLogins.GetAllForPersonAsync(personId.Value);
                if (logins.Any())
                {
                    model.Enable2FA = logins.First().Enable2FAuth;
                    model.QrCode2FAUri = logins.First().QrCode2FAUri;
                    model.Key2FA = logins.First().Key2FA;
                }
            }

            return model;
        }

        [HttpGet]
        [Authorize]
        [MarkedAsSecured("It works in the context of caller to change personalized settings")]
        public async Task<IActionResult> Settings2FAAsync()
        {
            var model = await PrepareModelSettings2FAVM(this.User.GetPersonId());
            return View(model);
        }

        [HttpPost]
        [Authorize]
        [MarkedAsSecured("It works in the context of caller to change personalized settings")]
        public async Task<IActionResult> Settings2FA(Settings2FAVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // GenerateNewCode asks the API for a new key alongside the enable flag and the current
            // key.
            var cmd = new ChangeSettings2FACommand
            {
                Enable2FA = model.Enable2FA,
                Key2FA = model.Key2FA,
                GenerateNewCode = model.GenerateNewCode
            };
            var response = await apiContext.UserLogins.ChangeSettings2FAAsync(this.User.GetLoginId(), cmd);

            ApplyModelErrors(response);

            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                await Notify(_localizer["Changed the settings 2FA."].Value, ResultMessageLevel.Success);
            }
            else
            {
                await Notify(_localizer["Unable to change settings 2FA. Try again."].Value, ResultMessageLevel.Error);
            }

            // The model is rebuilt from the API after the change, so the view shows the stored
            // state, including any newly generated key and QR code URI, rather than the posted
            // values.
            model = await PrepareModelSettings2FAVM(this.User.GetPersonId()); ;
            return View(model);
        }


        [HttpGet]
        [AllowAnonymous]
        public IActionResult AccessDenied(string? returnUrl = null)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<string> GetLogo(Guid? tenantId)
        {
            // Returns the configured logo string for the tenant as the raw response body.
            return await apiContext.Configuration.GetLogo(tenantId);
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<bool> GetDomainAccountsSSOOn(Guid? tenantId)
        {
            // Lets pages ask whether domain-account SSO is on for a tenant.
            return await apiContext.Configuration.GetDomainAccountsSSOOn(tenantId);
        }

        #region Helpers

        /// <summary>
        /// Builds a cookie principal and signs it in. The "Cookies" authentication type makes the
        /// identity authenticated. Remember-me gives a persistent cookie that can refresh and
        /// expires in one year; without it, properties are null and defaults apply. A Windows
        /// sign-in overrides the expiry with one month in both cases.
        /// </summary>
        static Task LoginUserAsync(HttpContext context, List<Claim> claims, bool rememberMe, bool disableSlidingExpiration = false, string? returnUrl = null)
        {
            var identity = new ClaimsIdentity(claims, "Cookies");
            var userPrincipal = new ClaimsPrincipal(identity);

            var authProperties = rememberMe ? new AuthenticationProperties
            {
                IsPersistent = true,
                RedirectUri = returnUrl,
                AllowRefresh = true,
                ExpiresUtc = DateTime.Now.AddYears(1)
            } : null; ;

            // The claim value is compared in lower case, so "True" and "true" both mark a Windows
            // sign-in.
            bool windowsIdentityLogin = claims.Any(x => x.Type == "IsWindowsIdentity" && x.Value?.ToLower() == "true");
            if (windowsIdentityLogin)
            {
                authProperties ??= new AuthenticationProperties();
                authProperties.ExpiresUtc = DateTime.Now.AddMonths(1);
            }

            return context.SignInAsync(userPrincipal, authProperties);
        }

        /// <summary>
        /// Adds identity-specific claims to the list in place and returns the same list; a null
        /// identity id returns it unchanged. Roles and permissions combine the identity's own with
        /// those of its person's user groups.
        /// </summary>
        private static async Task<List<Claim>> UpdateClaimsWithIdentity(List<Claim> currentClaims, Guid? identityId, ApiContext apiContext)
        {
            if (identityId == null)
            {
                return currentClaims;
            }

            var identity = await apiContext.UserIdentities.WithRolePermissions().GetAsync(identityId.Value);
            var userGroups = await apiContext.UserGroupClient.WithDefaultRolePermissions().GetAllForUserAsync(identity.Person.Id);


            List<RoleDto> allRoles = identity.GetAllRoles(userGroups);
            List<PermissionDto> allPermissions = identity.GetAllPermissions(userGroups);
            var permissions = identity.GetPermissionCodes(userGroups);

            // Prefers the person's photo and falls back to the identity's logo; an empty string is
            // stored when neither exists.
            Guid? logoFileResourceId = identity?.Person?.PhotoFileResourceId;

            if (logoFileResourceId == null)
            {
                logoFileResourceId = identity?.LogoFileResourceId;
            }

            currentClaims.UpdateClaim(nameof(UserClaim.IdentityId), identityId.ToString());
            // The user id the console hands on (User.GetId) is the identity's person.
            currentClaims.UpdateClaim(System.Security.Claims.ClaimTypes.NameIdentifier, identity.Person.Id.ToString());
            currentClaims.UpdateClaim(nameof(UserClaim.PersonId), identity.Person.Id.ToString());
            currentClaims.UpdateClaim(nameof(UserClaim.LogoFileResourceId), logoFileResourceId?.ToString() ?? "");
            // Permission codes and role names are stored as comma-joined lists. Example: roles "A"
            // and "B" give Roles "A,B", and Agent is "True" when any role has IsAgentServiceDesk,
            // otherwise "False".
            currentClaims.UpdateClaim(nameof(UserClaim.Permissions), String.Join(',', permissions));
            currentClaims.UpdateClaim(nameof(UserClaim.Roles), String.Join(',', allRoles.Select(r => r.Name)));
            currentClaims.UpdateClaim(nameof(UserClaim.Agent), allRoles.Any(r => r.IsAgentServiceDesk).ToString());
            return currentClaims;
        }

        #endregion

        [AllowAnonymous]
        public async Task<IActionResult> RegisterAccount(Guid? tenantId, Guid? organizationId)
        {
            // Registration needs both a tenant and an organization; without either the page
            // answers 404.
            if (tenantId == null || organizationId == null)
            {
                return NotFound();
            }
            // The form is built from the tenant's registration form attributes, with an empty list
            // of dictionary definitions, and then translated for that tenant.
            var formAttributes = await apiContext.FormAttributeClient.GetRegisterAccountFormAttributes(tenantId.GetValueOrDefault());

            var attributeDefinitions = new List<DictionaryDefinitionVM>();

            var model = new RegisterAccountVM(formAttributes, attributeDefinitions, mapper);
            model.TenantId = tenantId.Value;
            model.OrganizationId = organizationId.Value;

            await model.Translate(translationService, tenantId.GetValueOrDefault());
            return View(model);
        }

        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> RegisterAccount(RegisterAccountVM model)
        {
            // Attribute errors are applied first, so invalid attributes stop the request before
            // the password and user name checks.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // Password mismatch and a user name that is not an email address are collected
            // together, so the form reports both at once.
            if (string.Compare(model.Password, model.RepeatedPassword) != 0)
            {
                ModelState.AddModelError(nameof(model.RepeatedPassword), _localizer["Given passwords are different!"].Value);
            }

            if (!Pelbefen.Utilities.Extensions.StringExtensions.IsValidEmailAddress(model.UserName))
            {
                ModelState.AddModelError(nameof(model.UserName), _localizer["Given username is not valid!"].Value);
            }

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            var cmd = new RegisterAccountCommand();
            cmd.TenantId = model.TenantId;
            cmd.OrganizationId = model.OrganizationId;
            cmd.UserName = model.UserName;
            cmd.Password = model.Password;
            cmd.AttributeValueList = model.MappAttributes(mapper);

            try
            {
                var response = await apiContext.Accounts.RegisterAccount(cmd);

                // Only 201 Created counts as success. For other statuses, each error-level message
                // from the API is added to ModelState under its field with its localized text.
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {

                    if (response.Metadata?.Messages != null)
                    {
                        foreach (var error in response.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error))
                        {
                            ModelState.AddModelError(error.Field, _localizer[error.Message].Value);
                        }
                    }
                }

            }
            catch
            {
                // An exception from the API call adds a generic form-level error instead of
                // failing the request.
                ModelState.AddModelError("", _localizer["There was a problem creating a new account!"].Value);
            }

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            return RedirectToAction("Login");
        }

        [AllowAnonymous]
        public async Task<IActionResult> ResetPassword(Guid? tenantId)
        {
            // The reset-password page is shown only when the feature is on for the tenant;
            // otherwise the response is 401.
            var resetPasswordIsOn = await apiContext.Configuration.GetIsResetPasswordOn(tenantId);
            if (!resetPasswordIsOn)
            {
                return Unauthorized();
            }
            return View(new ResetPasswordVM()
            {
                TenantId = tenantId
            });

        }


        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> ResetPassword(ResetPasswordVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // The switch is checked again on POST, since the form can be posted without first
            // loading the page.
            var resetPasswordIsOn = await apiContext.Configuration.GetIsResetPasswordOn(model.TenantId);
            if (!resetPasswordIsOn)
            {
                return Unauthorized();
            }

            if (string.Compare(model.NewPassword, model.RepeatedNewPassword) != 0)
            {
                ModelState.AddModelError(nameof(model.RepeatedNewPassword), _localizer["Given passwords are different!"].Value);
            }

            if (!Pelbefen.Utilities.Extensions.StringExtensions.IsValidEmailAddress(model.UserName))
            {
                ModelState.AddModelError(nameof(model.UserName), _localizer["Given username is not valid!"].Value);
            }

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            var cmd = new ResetPasswordCommand();
            cmd.UserName = model.UserName;
            cmd.NewPassword = model.NewPassword;

            try
            {
                var response = await apiContext.Accounts.ResetPassword(cmd);

                // As in registration, 201 Created means success, and error-level API messages
                // become field errors.
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    if (response.Metadata?.Messages != null)
                    {
                        foreach (var error in response.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error))
                        {
                            ModelState.AddModelError(error.Field, _localizer[error.Message].Value);
                        }
                    }
                }

            }
            catch
            {
                ModelState.AddModelError("", _localizer["There was a problem with reset password!"].Value);
            }

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // Answers with plain text, replacing "{0}" in the localized message with the user
            // name.
            return Content(_localizer["Password reset confirmation link has been sent to {0}."].Value.Replace("{0}", model.UserName));
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> ConfirmResetPassword(String token)
        {
            var cmd = new ConfirmResetPasswordCommand();
            cmd.Token = token;

            // Collects localized error messages from a non-Created API response. Any collected
            // message is returned as text joined by spaces. A non-Created status without messages
            // still redirects to Login.
            List<String> result = new List<string>();
            try
            {
                var response = await apiContext.Accounts.ConfirmResetPassword(cmd);

                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    if (response.Metadata?.Messages != null)
                    {
                        foreach (var error in response.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error))
                        {
                            result.Add(_localizer[error.Message].Value);
                        }
                    }
                }

            }
            catch
            {
                // A failed API call answers with a fixed localized message instead of the login
                // page.
                return Content(_localizer["There was a problem with confirm reset password!"].Value);
            }
            if (result.Count > 0)
            {
                return Content(string.Join(" ", result.ToArray()));
            }
            return RedirectToAction("Login");
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> UserLoggedIn()
        {
            // Reports as JSON whether the current request carries an authenticated user.
            return Json(new { loggedIn = this.User.Identity.IsAuthenticated });
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> WaitingForConnection(Guid? tenantId)
        {
            // The waiting page gets a login model that carries only the tenant id, so it can lead
            // back to that tenant's login.
            return View(model: new LoginVM() { DralaDexId = tenantId });
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<bool> GetIsResetPasswordOn(Guid? tenantId)
        {
            // Lets the login page ask whether password reset is available for a tenant.
            return await apiContext.Configuration.GetIsResetPasswordOn(tenantId);
        }
    }
}
