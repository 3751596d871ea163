/*
 * Pulls employee records from the Eden HTTP API and classifies them against the local database and
 * Active Directory, logging who would be created or disabled in the domain. DoActionAsync runs the
 * steps in a fixed order: it validates the parameters, logs in to get a bearer token, and pages
 * through every configured view. It then closes the HTTP client and evaluates each user, with
 * released users checked for disabling and the rest for creation. The directory connection is
 * built on first need and cached in a field, so the domain controller and credential settings are
 * only read if some user reaches a directory check. The import itself issues no repository or
 * directory writes; it only counts users and logs their names.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Cryptography;
using System.Net.Http.Headers;
using System.Text;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Rule action that can run directly or be queued with its parameters serialized as JSON,
    /// returning "SUCCEED" or "FAILED" through DoActionWithResultAsync.
    /// </summary>
    public class EdenUsersSynchronizationAction : ImportUsersBaseAction, IRuleAction<string>
    {
        /// <summary>
        /// Relative path that is resolved against the BaseUrl set on the HttpClient.
        /// </summary>
        private const string LoginEndpoint = "/api/v1/auth/login";
        /// <summary>
        /// Page size for view requests; a page shorter than this ends paging for that view.
        /// </summary>
        private const int UsersLimit = 1000;

        /// <summary>
        /// Lazily created by GetDirectoryServiceAsync and reused for every later user in the same
        /// run.
        /// </summary>
        private DirectoryServiceAccountManagement? _directoryService;

        /// <summary>
        /// Each key is used verbatim as the view segment of the request URL, and its Dn is stamped
        /// onto every user fetched from that view as TargetDn.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, EdenUserViewConfig> UserViews =
            new Dictionary<string, EdenUserViewConfig>
            {
                ["wody_a"] = new()
                {
                    Name = "CENTRAL OFFICE",
                    Dn = "OU=Users,OU=KZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_b"] = new()
                {
                    Name = "REGIONAL OFFICE BIA",
                    Dn = "OU=Users,OU=BIA,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_c"] = new()
                {
                    Name = "REGIONAL OFFICE GLI",
                    Dn = "OU=Users,OU=GLI,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_g"] = new()
                {
                    Name = "REGIONAL OFFICE GDA",
                    Dn = "OU=Users,OU=GDA,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_k"] = new()
                {
                    Name = "REGIONAL OFFICE KRA",
                    Dn = "OU=Users,OU=KRA,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_l"] = new()
                {
                    Name = "REGIONAL OFFICE LBL",
                    Dn = "OU=Users,OU=LBL,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_p"] = new()
                {
                    Name = "REGIONAL OFFICE POZ",
                    Dn = "OU=Users,OU=POZ,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_r"] = new()
                {
                    Name = "REGIONAL OFFICE RZE",
                    Dn = "OU=Users,OU=RZE,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_s"] = new()
                {
                    Name = "REGIONAL OFFICE SCZ",
                    Dn = "OU=Users,OU=SCZ,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_v"] = new()
                {
                    Name = "REGIONAL OFFICE WRO",
                    Dn = "OU=Users,OU=WRO,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_w"] = new()
                {
                    Name = "REGIONAL OFFICE WAR",
                    Dn = "OU=Users,OU=WAR,OU=RZ,OU=ORG,DC=corp,DC=example"
                },
                ["wody_y"] = new()
                {
                    Name = "REGIONAL OFFICE BYD",
                    Dn = "OU=Users,OU=BYD,OU=RZ,OU=ORG,DC=corp,DC=example"
                }
            };

        /// <summary>
        /// Named like a field; the constructor assigns it through this. because the parameter has
        /// the same name.
        /// </summary>
        protected EdenUsersSynchronizationActionParams _params { get; private set; }

        public bool IsQueuable { get; set; } = true;

        /// <summary>
        /// Only stores the parameters; validation waits until DoActionAsync so that queuing can
        /// proceed with incomplete settings.
        /// </summary>
        public EdenUsersSynchronizationAction(
            EdenUsersSynchronizationActionParams _params,
            DAOContext context,
            IServiceProvider serviceProvider,
            Guid ruleActionId,
            Guid? ruleId)
            : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        /// <summary>
        /// The whole parameter object, including the still-encrypted API password, is what gets
        /// serialized into the queue entry.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return base.AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        /// <summary>
        /// Any failure (validation, HTTP, JSON, repository or directory) propagates to the caller;
        /// DoActionWithResultAsync is the wrapper that turns it into a status string.
        /// </summary>
        public async Task DoActionAsync()
        {
            logger?.LogInformation(
                "EdenUsersSynchronizationAction started. RuleActionId: {RuleActionId}, RuleId: {RuleId}",
                ruleActionId,
                ruleId);

            // Runs before any network call, so missing URL or credentials fail fast without an
            // HTTP request.
            ValidateParameters();

            List<EdenUser> users;

            // The client and its bearer header live only for the fetch phase; it is disposed
            // before the import, which needs no Eden calls.
            using (HttpClient client = CreateHttpClient())
            {
                // Login must come before GetUsersAsync, since view requests rely on the
                // Authorization header set in the next step.
                string token = await AuthenticateAsync(client);
                ConfigureBearerToken(client, token);

                users = await GetUsersAsync(client);
            }

            // Every view is fully downloaded before any user is evaluated, so an HTTP failure on a
            // later page aborts the run before any classification happens.
            await ImportUsersAsync(users);

            logger?.LogInformation(
                "EdenUsersSynchronizationAction completed successfully. RuleActionId: {RuleActionId}",
                ruleActionId);
        }

        /// <summary>
        /// Catches every exception, logs it with the rule identifiers and returns "FAILED" rather
        /// than rethrowing, so callers must check the string.
        /// </summary>
        public async Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();

                return "SUCCEED";
            }
            catch (Exception ex)
            {
                logger?.LogError(
                    ex,
                    "EdenUsersSynchronizationAction failed. RuleActionId: {RuleActionId}, RuleId: {RuleId}",
                    ruleActionId,
                    ruleId);

                return "FAILED";
            }
        }

        /// <summary>
        /// Only the Eden connection settings are checked here; DomainControllerId and
        /// CredentialWindowsId are checked later in GetDirectoryServiceAsync.
        /// </summary>
        private void ValidateParameters()
        {
            if (_params == null)
            {
                throw new ArgumentNullException(nameof(_params));
            }

            if (string.IsNullOrWhiteSpace(_params.BaseUrl))
            {
                throw new ArgumentException(
                    "Eden API BaseUrl cannot be empty.",
                    nameof(_params.BaseUrl));
            }

            if (string.IsNullOrWhiteSpace(_params.APILogin))
            {
                throw new ArgumentException(
                    "Eden API login cannot be empty.",
                    nameof(_params.APILogin));
            }

            if (string.IsNullOrWhiteSpace(_params.APIPassword))
            {
                throw new ArgumentException(
                    "Eden API password cannot be empty.",
                    nameof(_params.APIPassword));
            }
        }

        /// <summary>
        /// A BaseUrl that is non-blank but not an absolute URI makes the Uri constructor throw
        /// here, after ValidateParameters has passed.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            return new HttpClient
            {
                BaseAddress = new Uri(_params.BaseUrl)
            };
        }

        /// <summary>
        /// Posts the credentials as JSON to the login endpoint and returns the token string from
        /// the response body.
        /// </summary>
        private async Task<string> AuthenticateAsync(HttpClient client)
        {
            // APIPassword is stored encrypted and is decrypted only for this request body.
            var request = new EdenLoginRequest
            {
                Username = _params.APILogin,
                Password = SecretCryptography.Decrypt(_params.APIPassword)
            };

            string requestJson = JsonConvert.SerializeObject(request);

            using StringContent content = new(
                requestJson,
                Encoding.UTF8,
                "application/json");

            using HttpResponseMessage response = await client.PostAsync(LoginEndpoint, content);

            // The status code is logged before EnsureSuccessStatusCode throws, so the log entry
            // shows the code even though the exception carries it too.
            if (!response.IsSuccessStatusCode)
            {
                logger?.LogError(
                    "Eden authentication failed. StatusCode: {StatusCode}",
                    (int)response.StatusCode);

                response.EnsureSuccessStatusCode();
            }

            string responseJson = await response.Content.ReadAsStringAsync();

            EdenLoginResponse? loginResponse =
                JsonConvert.DeserializeObject<EdenLoginResponse>(responseJson);

            // Covers a body of "null", a missing Token property and a blank token alike.
            if (string.IsNullOrWhiteSpace(loginResponse?.Token))
            {
                throw new InvalidOperationException(
                    "Eden API did not return an authentication token.");
            }

            return loginResponse.Token;
        }

        /// <summary>
        /// Setting DefaultRequestHeaders makes every later request on this client carry the token.
        /// </summary>
        private void ConfigureBearerToken(HttpClient client, string token)
        {
            client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// Fetches each view page by page and concatenates the results; users keep their view's Dn
        /// in TargetDn because the merged list loses which view they came from.
        /// </summary>
        private async Task<List<EdenUser>> GetUsersAsync(HttpClient client)
        {
            List<EdenUser> allUsers = new();

            logger?.LogInformation(
                "Starting Eden users retrieval from {ViewsCount} views.",
                UserViews.Count);

            foreach (KeyValuePair<string, EdenUserViewConfig> view in UserViews)
            {
                // Paging state restarts for each view.
                int offset = 0;
                int viewUsersCount = 0;
                EdenUserViewConfig viewConfig = view.Value;

                while (true)
                {
                    // Example: the second page of view "wody_b" requests
                    // /api/v1/View/wody_b/v_ka_perso?limit=1000&offset=1000.
                    string endpoint =
                        $"/api/v1/View/{view.Key}/v_ka_perso" +
                        $"?limit={UsersLimit}&offset={offset}";

                    using HttpResponseMessage response = await client.GetAsync(endpoint);

                    if (!response.IsSuccessStatusCode)
                    {
                        logger?.LogError(
                            "Eden users retrieval failed. View: {View}, StatusCode: {StatusCode}, Offset: {Offset}",
                            view.Key,
                            (int)response.StatusCode,
                            offset);

                        response.EnsureSuccessStatusCode();
                    }

                    string responseJson = await response.Content.ReadAsStringAsync();

                    // A JSON body of "null" becomes an empty page, which then ends paging for this
                    // view through the short-page check.
                    List<EdenUser> users =
                        JsonConvert.DeserializeObject<List<EdenUser>>(responseJson)
                        ?? new List<EdenUser>();

                    // Done per page, before merging, so the Dn always matches the view the page
                    // came from.
                    foreach (EdenUser user in users)
                    {
                        user.TargetDn = viewConfig.Dn;
                    }

                    allUsers.AddRange(users);
                    viewUsersCount += users.Count;

                    logger?.LogInformation(
                        "Eden users page retrieved. View: {View}, ViewName: {ViewName}, Offset: {Offset}, PageCount: {PageCount}, ViewUsersCount: {ViewUsersCount}",
                        view.Key,
                        viewConfig.Name,
                        offset,
                        users.Count,
                        viewUsersCount);

                    // A full page means more may follow. With 2000 users, pages of 1000, 1000 and
                    // 0 are fetched; with 1999, pages of 1000 and 999 are fetched.
                    if (users.Count < UsersLimit)
                    {
                        break;
                    }

                    // Advances by the page size rather than the number received; this is
                    // equivalent only because this line is reached solely after a full page.
                    offset += UsersLimit;
                }

                logger?.LogInformation(
                    "Eden view retrieval completed. View: {View}, ViewName: {ViewName}, UsersCount: {UsersCount}, TargetDn: {TargetDn}",
                    view.Key,
                    viewConfig.Name,
                    viewUsersCount,
                    viewConfig.Dn);
            }

            logger?.LogInformation(
                "Eden users retrieval completed. TotalUsersCount: {TotalUsersCount}",
                allUsers.Count);

            return allUsers;
        }

        /// <summary>
        /// Sorts each user into one of three outcomes: disabled candidate, add candidate or
        /// skipped. It then logs the counts and both lists. The three counters always sum to
        /// users.Count unless an exception stops the loop.
        /// </summary>
        private async Task ImportUsersAsync(List<EdenUser> users)
        {
            logger?.LogInformation(
                "Starting Eden users import. UsersCount: {UsersCount}",
                users.Count);

            int processedCount = 0;
            int skippedCount = 0;
            int disabledCount = 0;

            List<string> usersToAdd = new List<string>();
            List<string> usersToDisable = new List<string>();

            foreach (EdenUser user in users)
            {
                try
                {
                    // Any user with a release date takes this branch and never reaches the add
                    // check, even when the date is still in the future.
                    if (user.DataZwolnienia.HasValue)
                    {
                        // Compares dates only, so a release dated today counts as released.
                        // Example: on the 10th, a date of the 10th is released and a date of the
                        // 12th is not.
                        bool isReleased =
                            user.DataZwolnienia.Value.Date <= DateTime.Today;

                        // DisableReleasedUserAsync is only awaited when isReleased is true, so
                        // future-dated users never trigger repository or directory lookups.
                        if (isReleased &&
                            await DisableReleasedUserAsync(user))
                        {
                            disabledCount++;
                            usersToDisable.Add(FormatUserForLog(user));
                            continue;
                        }

                        // Reached by released users that failed any disable check, and by all
                        // future-dated users.
                        skippedCount++;
                        continue;
                    }

                    // Only users with no release date get here.
                    bool shouldAdd =
                        await ShouldAddUserToDomainAsync(user);

                    if (!shouldAdd)
                    {
                        skippedCount++;
                        continue;
                    }

                    // Formatted for the log only; no account is created here.
                    usersToAdd.Add(FormatUserForLog(user));

                    processedCount++;
                }
                catch (Exception ex)
                {
                    // A null entry in the list makes the earlier property access throw;
                    // user?.NrPrac keeps this log call from throwing a second time.
                    logger?.LogError(
                        ex,
                        "Error while processing Eden user. NrPrac: {NrPrac}",
                        user?.NrPrac);

                    // Rethrowing means one bad user stops the whole import and none of the summary
                    // lines below are written.
                    throw;
                }
            }

            // "ToCreate" in the message is filled from processedCount.
            logger?.LogInformation(
                "Eden users import completed. Retrieved: {RetrievedCount}, ToCreate: {CreatedCount}, ToDisable: {DisabledCount}, Skipped: {SkippedCount}",
                users.Count,
                processedCount,
                disabledCount,
                skippedCount);

            logger?.LogInformation(
                "Eden users to be added to domain ({Count}):{NewLine}{Users}",
                usersToAdd.Count,
                Environment.NewLine,
                string.Join(Environment.NewLine, usersToAdd));

            logger?.LogInformation(
                "Eden users to be disabled in domain ({Count}):{NewLine}{Users}",
                usersToDisable.Count,
                Environment.NewLine,
                string.Join(Environment.NewLine, usersToDisable));
        }

        /// <summary>
        /// Only the name parts are trimmed; Login and NrPrac are printed as received.
        /// </summary>
        private static string FormatUserForLog(EdenUser user)
        {
            return
                $"{user.Imie?.Trim()} {user.Nazwisko?.Trim()}, " +
                $"Login: {user.Login}, NrPrac: {user.NrPrac}";
        }

        /// <summary>
        /// Returns true only when the trimmed login is an active local login, NrPrac matches an
        /// active person, and the directory reports the account as still enabled. Any missing link
        /// returns false, which the caller counts as skipped.
        /// </summary>
        private async Task<bool> DisableReleasedUserAsync(EdenUser user)
        {
            // Blank identifiers cannot be matched, so the user is skipped without touching the
            // database or directory.
            if (string.IsNullOrWhiteSpace(user.Login) ||
                string.IsNullOrWhiteSpace(user.NrPrac))
            {
                return false;
            }

            // The trimmed login is used for both the repository lookup and the directory check
            // below.
            string login = user.Login.Trim();

            // The cheaper database checks run first so that the directory connection is only
            // created when both of them match.
            bool userLoginExists =
                await context.UserLoginRepository
                    .ExistsActiveLogin(login);

            if (!userLoginExists)
            {
                return false;
            }

            // NrPrac is trimmed here, unlike the login lookup in ShouldAddUserToDomainAsync.
            bool personExists =
                await context.PersonDAORepository
                    .ExistsActivePersonByIdentifyNumber(
                        user.NrPrac.Trim());

            if (!personExists)
            {
                return false;
            }

            // The first user to reach this point triggers creation of the shared directory
            // connection; configuration errors surface here as exceptions.
            DirectoryServiceAccountManagement directoryService =
                await GetDirectoryServiceAsync();

            // An account that is already disabled needs no action and is reported as skipped.
            if (!directoryService.IsUserEnabled(login))
            {
                return false;
            }

            logger?.LogInformation(
                "Domain account should be disabled for released Eden user. Login: {Login}, NrPrac: {NrPrac}, DataZwolnienia: {DataZwolnienia}",
                login,
                user.NrPrac,
                user.DataZwolnienia);

            return true;
        }

        /// <summary>
        /// A user qualifies for creation only if every identifier is present, the Eden record has
        /// no UPN, and nothing matches in the local database or the directory by login, employee
        /// number or generated UPN. Checks run from cheapest to most expensive, and the first match
        /// returns false.
        /// </summary>
        private async Task<bool> ShouldAddUserToDomainAsync(EdenUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            if (string.IsNullOrWhiteSpace(user.Imie) ||
                string.IsNullOrWhiteSpace(user.Nazwisko) ||
                string.IsNullOrWhiteSpace(user.Login))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(user.NrPrac))
            {
                return false;
            }

            // A non-blank UPN in the Eden record is treated as an existing account, so the user is
            // skipped before any lookup.
            if (!string.IsNullOrWhiteSpace(user.Upn))
            {
                return false;
            }

            // Login is passed as received, without trimming.
            bool userLoginExists =
                await context.UserLoginRepository
                    .ExistsLogin(user.Login);

            if (userLoginExists)
            {
                return false;
            }

            // NrPrac is passed untrimmed here but trimmed for the employeeID directory search
            // below.
            Guid? personId =
                await context.PersonDAORepository
                    .GetPersonIdByIdentifyNumber(user.NrPrac);

            if (personId.HasValue)
            {
                return false;
            }

            DirectoryServiceAccountManagement directoryService =
                await GetDirectoryServiceAsync();

            // Used untrimmed for the sAMAccountName search.
            string login = user.Login;
            string nrPrac = user.NrPrac.Trim();

            // Wraps the directory search so the three attribute checks below read uniformly.
            var userExistsByAttribute =
                new Func<string, string, bool>(
                    (attributeName, value) =>
                        directoryService.UserExistsByAttribute(
                            attributeName,
                            value));

            // Each of the three directory checks is a separate search; the first match stops the
            // remaining ones.
            bool loginExistsInDomain =
                userExistsByAttribute(
                    "sAMAccountName",
                    login);

            if (loginExistsInDomain)
            {
                logger?.LogInformation(
                    "Skipping Eden user - login already exists in domain. Login: {Login}, NrPrac: {NrPrac}",
                    login,
                    nrPrac);

                return false;
            }

            // Catches an employee whose account exists under a different login.
            bool employeeIdExistsInDomain =
                userExistsByAttribute(
                    "employeeID",
                    nrPrac);

            if (employeeIdExistsInDomain)
            {
                logger?.LogInformation(
                    "Skipping Eden user - employeeID already exists in domain. Login: {Login}, NrPrac: {NrPrac}",
                    login,
                    nrPrac);

                return false;
            }

            // Upn is blank at this point, so the result is either Login plus the configured suffix
            // or, with no suffix, the blank Upn value.
            string? userPrincipalName =
                BuildUserPrincipalName(user);

            // With no suffix configured there is no UPN to search, and the user passes this check.
            if (!string.IsNullOrWhiteSpace(userPrincipalName) &&
                userExistsByAttribute(
                    "userPrincipalName",
                    userPrincipalName))
            {
                logger?.LogWarning(
                    "Skipping Eden user - UPN already exists in domain. NrPrac: {NrPrac}, Login: {Login}, UPN: {Upn}",
                    nrPrac,
                    login,
                    userPrincipalName);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the domain settings, looks up the domain name and the first matching
        /// credential, and caches the connection on success. A failure throws and leaves the field
        /// null, so the next call retries.
        /// </summary>
        private async Task<DirectoryServiceAccountManagement> GetDirectoryServiceAsync()
        {
            // Reuse keeps one connection for the whole import instead of one per user.
            if (_directoryService != null)
            {
                return _directoryService;
            }

            // Only required once a user reaches a directory check; a run where every user is
            // skipped earlier never checks this.
            if (!_params.DomainControllerId.HasValue)
            {
                throw new InvalidOperationException("DomainControllerId must be configured.");
            }

            if (!_params.CredentialWindowsId.HasValue)
            {
                throw new InvalidOperationException("CredentialWindowsId must be configured.");
            }

            // An empty or null domain name is treated as a missing controller.
            string domainName = await context.DomainControllerRepository.GetDomainName(_params.DomainControllerId.Value);

            if (string.IsNullOrEmpty(domainName))
            {
                throw new InvalidOperationException($"Domain controller not found. Id: {_params.DomainControllerId.Value}");
            }

            var credentialsResponse = await context.CredentialWindowsRepository.GetAsync(_params.CredentialWindowsId.Value);

            // Only the first credential returned is used.
            var credential = credentialsResponse.Data.FirstOrDefault();

            if (credential == null)
            {
                throw new InvalidOperationException($"Credentials not found. Id: {_params.CredentialWindowsId.Value}");
            }

            // The stored password is decrypted just before it is handed to the directory client.
            _directoryService = new DirectoryServiceAccountManagement(
                domainName,
                credential.Username,
                SecretCryptography.Decrypt(credential.Password));

            return _directoryService;
        }

        private string? BuildUserPrincipalName(EdenUser user)
        {
            string? upn = user.Upn?.Trim();
            string? suffix = _params.UserPrincipalNameSuffix;

            // Without a suffix, the trimmed Upn is returned, possibly null or empty.
            if (string.IsNullOrWhiteSpace(suffix))
            {
                return upn;
            }

            // The login is used untrimmed to build the name.
            if (string.IsNullOrWhiteSpace(upn))
            {
                return $"{user.Login}{suffix}";
            }

            // Guards against appending the suffix a second time.
            if (!upn.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return $"{upn}{suffix}";
            }

            return upn;
        }

        /// <summary>
        /// Static configuration of one view: Name appears only in log messages, and Dn is copied to
        /// the users fetched from that view.
        /// </summary>
        private sealed class EdenUserViewConfig
        {
            public string Name { get; set; }

            public string Dn { get; set; }
        }
    }
}
