/*
 * Sets up the web API host from configuration: the constructor reads the database provider,
 * connection string, per-tenant flag and background-service options, ConfigureServices registers
 * everything the app resolves, and Configure builds the request pipeline. The hosting runtime
 * calls them in that order, and ConfigureServices depends on the fields the constructor fills.
 * Data access, authentication, rate limiting, SignalR hubs, localization, CORS and health checks
 * are each registered in ConfigureServices and switched on by matching middleware or endpoint
 * mapping in Configure. The "AllowedOrigins" list is read in both methods, and the two reads must
 * agree: the CORS policy is only registered when that list has entries, and the middleware that
 * names it is only added under the same condition.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.AspNetCore.DataProtection.AuthenticatedEncryption;
using Microsoft.AspNetCore.DataProtection.AuthenticatedEncryption.ConfigurationModel;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.StackExchangeRedis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Core.Services.Custom;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.Core.Documents;
using Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.BusinessLogic.Tools.Firebase;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.ConfigurationTemplates;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.API.Models;
using Pelbefen.Web.API.Services;
using Pelbefen.Web.API.Services.Custom;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling;
using AuthorizationOptions = Pelbefen.Web.API.Models.AuthorizationOptions;
using DocumentAttributeValueMapper =
    Pelbefen.BusinessLogic.Services.Core.Documents.DocumentAttributeValueMapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Reflection;
using System.Threading.RateLimiting;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using DralaDex.DataAccess.Core.Helpers;
using DralaDex.Web.API.Services;
using Serilog.Context;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API
{
    using Path = System.IO.Path; // the global alias names Pelbefen.Shared.Path
    /// <summary>
    /// Klasa opisująca ustawienia serwera
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Chosen by provider name: with Provider set to "Postgres", the value is read from
        /// "connectionStrings:Postgres". It is null when either key is absent.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Konfiguracja serwera
        /// </summary>
        private readonly IConfiguration _configuration;
        
        /// <summary>
        /// Bound once in the constructor and used at registration time to decide which hosted
        /// services are added at all. This object is separate from the IOptions instance registered
        /// in ConfigureServices, so the autostart choice is fixed when the service collection is
        /// built.
        /// </summary>
        private readonly HostedServicesOptions _serviceConfiguration;

        private readonly AuthorizationOptions _authorizationConfiguration;

        /// <summary>
        /// Configuration key that selects both the connection string entry and the provider passed
        /// to the entity context factory.
        /// </summary>
        private string _dbProvider;

        /// <summary>
        /// Together with the database probe in ConfigureServices, this decides the tenancy mode.
        /// </summary>
        private bool _databasePerTenant;

        /// <summary>
        /// Inicjalizacja instancji klasy <see cref="Startup"/>.
        /// </summary>
        /// <param name="configuration">Konfiguracja serwera</param>
        public Startup(IConfiguration configuration)
        {
            _configuration = configuration;
            _serviceConfiguration = new HostedServicesOptions();
            _authorizationConfiguration = new AuthorizationOptions();
            // Bind copies matching keys onto the new instances. An absent section leaves the
            // properties at their defaults rather than throwing.
            configuration.GetSection("Services").Bind(_serviceConfiguration);
            configuration.GetSection("AuthorizationOptions").Bind(_authorizationConfiguration);

            _dbProvider = _configuration["Provider"];
            // This is an exact, case-sensitive string comparison, so "true", "TRUE" or a missing
            // key all give false.
            _databasePerTenant = _configuration["DatabasePerTenant"] == "True";
            _connectionString = _configuration[$"connectionStrings:{_dbProvider}"];
        }

        /// <summary>
        /// This method gets called by the runtime. Use this method to add services to the container.
        /// </summary>
        /// This method is executed once on application startup. The service provider is disposed when the inner started process is exited.
        /// Which means that removing a tenant from data source in runtime is not possible.
        /// <param name="services">Kolekcja serwisów</param>
        public void ConfigureServices(IServiceCollection services)
        {
            // Registers the same section as IOptions<AuthorizationOptions>, so consumers receive a
            // container-built instance rather than the field bound in the constructor.
            services.Configure<AuthorizationOptions>(_configuration.GetSection("AuthorizationOptions"));

            // PostConfigure runs after every Configure action, so whatever the section says,
            // CheckApiClientPermissions ends up true. A null or empty whitelist becomes a single
            // "localhost" entry.
            services.PostConfigure<AuthorizationOptions>(options =>
            {
                options.CheckApiClientPermissions = true;

                // Jeżeli lista jest pusta, ustawiamy domyślne dozwolone origin
                if (options.CheckApiClientPermissionsWhiteList == null || options.CheckApiClientPermissionsWhiteList.Count == 0)
                {
                    options.CheckApiClientPermissionsWhiteList = new List<string> { "localhost" };
                }
            });
            
            services.AddScoped<ServiceAccountService>();
            services.Configure<HostedServicesOptions>(_configuration.GetSection("Services"));
            // Consumers of IBackgroundServiceOptions receive the cached singleton value of the
            // options, the same object that IOptions<HostedServicesOptions> hands out.
            services.AddSingleton<IBackgroundServiceOptions>(s => s.GetService<IOptions<HostedServicesOptions>>().Value);
            services.AddLocalization(options => options.ResourcesPath = "Resources");

            // Built by hand because the model binder provider below needs a logger factory before
            // any service provider exists. The empty configure action adds no logging providers.
            var loggerFactory = LoggerFactory.Create(c =>
            {
            });
            services
                .AddMvc(options =>
                {
                    // Each custom provider is inserted at the front of the list, in this order.
                    // The first provider that returns a binder for a parameter wins, so these
                    // three are consulted before any built-in provider.
                    options.ModelBinderProviders.Insert(0, new UIViewDataFiltersModelBinderProvider());
                    options.ModelBinderProviders.Insert(1, new AbstractModelBinderProvider(loggerFactory));
                    options.ModelBinderProviders.Insert(2, new KendoDataSourceRequestModelBinderProvider());
                    // With the built-in DateTime provider removed, DateTime parameters fall
                    // through to the later providers in the list.
                    options.ModelBinderProviders.RemoveType<DateTimeModelBinderProvider>();
                    options.Filters.Add<SanitizeRequestFilter>();
                    options.MaxModelBindingCollectionSize = 4096;// binding 4096 dates takes ~150ms in ubuntu container and we dont need more for a single search request
                })
                .AddNewtonsoftJson(options =>
                {
                    // When serialization meets an object that refers back to one already being
                    // written, that property is skipped instead of the serializer throwing.
                    options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                });

            // The generic type is inferred from the field's static type, so this registers the
            // instance as IConfiguration.
            services.AddSingleton(_configuration);
            // This registration comes first, so the later AddHttpContextAccessor call, which only
            // adds a registration when none exists, leaves this transient one in place. Every
            // HttpContextAccessor instance reads the same async-local current context.
            services.AddTransient<IHttpContextAccessor, HttpContextAccessor>();

            //  Scoped services and helper methods dependent on scoped services can only be registered as singletons through a lambda that provides IServiceProvider. It has to contain code required to obtain Scoped services from the provider
            services.AddSingleton<IAuthorizationHandler, HasAccessToApiHandler>();
            services.AddSingleton<RoutePermissionService>();
            services.AddSingleton<UserAuthorizationService>();
            services.AddSingleton<ConsoleRequestVerifier>();

            // Policies are chosen by name on endpoints. A rejected request receives the
            // middleware's default status code, because none is set here.
            services.AddRateLimiter(x =>
            {
                // Each client IP gets its own one-minute window of 10 requests with no queue, so
                // an 11th request in that minute is rejected. Connections without a remote address
                // all share the "unknown" bucket.
                x.AddPolicy("serviceAccountRegistration", context =>
                {
                    return RateLimitPartition.GetFixedWindowLimiter(
                        partitionKey: context.Connection.RemoteIpAddress?.ToString() ?? "unknown",
                        factory: _ => new FixedWindowRateLimiterOptions
                        {
                            PermitLimit = 10,
                            Window = TimeSpan.FromMinutes(1),
                            QueueLimit = 0
                        });
                });

                // AddFixedWindowLimiter creates one unpartitioned limiter, so every caller of this
                // policy shares the same 10 permits per hour. Up to 2 further requests wait for
                // the next window.
                x.AddFixedWindowLimiter("anonymousIssue", y =>
                {
                    y.PermitLimit = 10;          // np. 10 zgłoszeń
                    y.Window = TimeSpan.FromHours(1);  // na godzinę
                    y.QueueLimit = 2;
                });


                // Only the login name "mobile.agent" is limited, to 10 requests in flight at once
                // with no queue, all in one shared partition. Every other caller gets a no-op
                // limiter.
                x.AddPolicy("MobileAgentDownloadLimitPolicy", context =>
                {
                    var name = context.User.GetLoginName();

                    if (name == "mobile.agent")
                        return RateLimitPartition.GetConcurrencyLimiter(
                            partitionKey: $"mobilAagentDownload",
                            factory: _ => new ConcurrencyLimiterOptions
                                { PermitLimit = 10, QueueLimit = 0 });

                    return RateLimitPartition.GetNoLimiter("no-limit");
                });

                // The rate limiter runs after authentication in Configure, so context.User already
                // holds the validated principal when this key is built.
                x.AddPolicy("ArticlePostRatePolicy", context =>
                {
                    var authHeader = context.Request.Headers.Authorization.ToString();
                    var loginId = "anonymous";
                    if (!string.IsNullOrWhiteSpace(authHeader) && authHeader.StartsWith("Bearer ")
                        && context.User.Identity?.IsAuthenticated == true)
                    {
                        loginId = context.User.FindFirst("LoginId")?.Value ?? "anonymous";
                    }
                    var routeId = context.Request.RouteValues["id"]?.ToString() ?? "";
                    // A LoginId claim of "42" posting to route id 7 gives "42_7", an anonymous
                    // caller gives "anonymous_7", and a route without an id gives "42_". Each pair
                    // has its own 10-per-minute window.
                    var key = $"{loginId}_{routeId}";

                    // With QueueLimit 0 nothing is ever queued, so QueueProcessingOrder has no
                    // effect here.
                    return RateLimitPartition.GetFixedWindowLimiter(key, _ => new FixedWindowRateLimiterOptions
                    {
                        PermitLimit = 10,
                        Window = TimeSpan.FromMinutes(1),
                        QueueLimit = 0,
                        QueueProcessingOrder = QueueProcessingOrder.OldestFirst
                    });
                });
            });

            services.AddHttpContextAccessor();
            // Npgsql reads this switch when it first handles timestamps, so it is set before the
            // tenancy probe below opens a connection.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            // A null result, when the probe cannot decide, is treated as a multitenant database.
            var isDatabaseMultitenant = HorizonDbHelper.TryGetIsDatabaseMultitenant(_connectionString, _dbProvider, _databasePerTenant) ?? true;

            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            // When the per-tenant flag is true, the mode is MultiTenant_MultiDatabase whatever the
            // probe says. Only when both values are false is the mode single-tenant.
            var tenancyMode = (isDatabaseMultitenant, _databasePerTenant) switch
            {
                (false, false) => DatabaseTenancyMode.SingleTenant_SingleDatabase,
                (false, true) => DatabaseTenancyMode.MultiTenant_MultiDatabase,
                (true, false) => DatabaseTenancyMode.MultiTenant_SingleDatabase,
                (true, true) => DatabaseTenancyMode.MultiTenant_MultiDatabase
            };

            // EF DbContextFactory, which created DbContext per request
            //      Mitigation of possible concurrency bugs - don't reuse the db context between any middlewares or services run by the asp.net pipeline
            services.AddSingleton<ReferenceDataChangeInterceptor>();
            // The lambda runs on first resolution. The runtime id, connection string, provider and
            // tenancy mode are captured then and held for the life of the singleton.
            services.AddSingleton(
                x => new EntityContextFactory(
                    Program.Options.WebhostRuntimeId, 
                    _connectionString,
                    _dbProvider, 
                    tenancyMode, 
                    x.GetRequiredService<ReferenceDataChangeInterceptor>()));

            // DAO Context encapsulating logic for database access
            //      We can connect to a Database per tenant. In the case of updating the static context after registering a new DB, we need to make sure the DAOContext is initialized per lifecycle.
            services.AddScoped(s =>
            {
                // This needs an active request: resolved outside one, HttpContext is null and
                // reading User throws. Background code therefore has to obtain contexts some other
                // way.
                var httpContext = s.GetService<IHttpContextAccessor>().HttpContext!;
                var entityFactory = s.GetService<EntityContextFactory>();
                var webhostRuntimeId = Program.Options.WebhostRuntimeId;
                // The tenant id, user id and language are taken once, when the scope first
                // resolves DAOContext, and stay fixed for that scope.
                var dralaDexId = httpContext.User.GetDralaDexId();
                var userId = httpContext.User.GetId();
                var lang = httpContext.GetRequestLanguage();
                var mapper = s.GetService<IMapper>()!;
                return new DAOContext(
                    entityFactory, webhostRuntimeId, dralaDexId, userId, lang, mapper);
            });
            services.AddTransient<DAOContextFactory>();

            services.AddScoped<AuthenticationService>();
            //  Bearer token for the client
            services.AddSingleton<BearerSigningKeyStore>();
            // Forwards to the BearerSigningKeyStore singleton, so keys registered through the
            // interface are the same ones the JWT key resolver reads.
            services.AddSingleton<IBearerSigningKeyRegistry>(provider => provider.GetRequiredService<BearerSigningKeyStore>());
            services.AddScoped<BearerTokenIssuer>();

            // The implementation is chosen on each resolution: inside a request the caller is
            // taken from the HTTP context, otherwise the system caller is used.
            services.AddTransient<ICallingUserService>(provider =>
            {
                var httpContextAccessor = provider.GetService<IHttpContextAccessor>();
                if (httpContextAccessor.HttpContext != null)
                    return new CallingUserService(httpContextAccessor, provider.GetRequiredService<UserAuthorizationService>());
                return new SystemCallingUserService();
            });

            services.AddTransient<NotificationQueueService>();

            //  Hub service
            services.AddTransient<IItemChangeHubService, ItemChangeHubService>();
            services.AddTransient<IAgentHubService, AgentHubService>();

            services.AddTransient<TranslationService>();

            services.AddTransient<DataPermissionService>();
            services.AddScoped<LdapDiscoveryContextFactory>();
            services.AddSingleton<NotificationSender>();
            
            services.AddSingleton<TaskSchedulerService>();
            services.AddSingleton<IssueSLAUpdater>();
            services.AddSingleton<IssueFromMailboxCreatorService>();
            services.AddSingleton<ScanFileDatabasePusherService>();
            services.AddSingleton<ScanHardwareDatabasePusherService>();
            services.AddSingleton<ScanSoftwareDatabasePusherService>();
            services.AddSingleton<DataSourceSynchronizationService>();
            services.AddSingleton<VELTATIAService>();
            
            services.AddSingleton<IssueAssigneePersonTimeAggregationService>();
            services.AddSingleton<IssueStatusTimeAggregationService>();
            services.AddSingleton<IssueUserAccessCalculationService>();
            services.AddSingleton<IssueCategoryUserAccessCalculationService>();
            services.AddSingleton<AgentConditionalGroupService>();
            services.AddSingleton<BackgroundServiceWorkSchedulerService>();
            
            services.AddSingleton<IUserIdProvider, AgentsAndUsersUserIdProvider>();
            services.AddSingleton<ConnectionMapper>();
            services.AddSingleton<RemoteFileTransferStore>();
            services.AddSingleton<IBackgroundWorkerSignaler, BackgroundWorkerSignaler>();

            // The host calls StartAsync on hosted services in registration order, so this
            // initializer starts before every hosted service registered after it.
            services.AddHostedService<DatabaseInitializerService>();

            services.AddHostedService<AppSettingsEncryptorService>();
            // Uses the constructor's snapshot of the "Services" section, so a service left out
            // here cannot be started later by changing configuration.
            services.AddHostedServiceIfAutostart<IssueSlaUpdaterBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<NotificationSenderBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<TaskSchedulerBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueFromMailboxBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<DataSourceSynchronizationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<KnowledgeBasePostService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ScheduledRulesInvokerBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ExecuteScheduledRulesBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueConfirmationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ScanFileDatabasePusherBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ScanHardwareDatabasePusherBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ScanSoftwareDatabasePusherBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<PersonAbsentMarkingBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<RuleActionQueueExecuteBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<OAuthTokenRefreshBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<WorkflowConditionCheckQueueBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<HttpRequestActionQueueBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<VELTATIABackgroundService>(_serviceConfiguration);
            
            services.AddHostedServiceIfAutostart<IssueAssigneePersonTimeAggregationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueStatusTimeAggregationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueUserAccessCalculationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueUserAccessQueueBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueCategoryUserAccessCalculationBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<IssueCategoryUserAccessQueueBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<AgentConditionalGroupBackgroundService>(_serviceConfiguration);
            
            services.AddHostedServiceIfAutostart<AgentTaskScheduledInvokerBackgroundService>(_serviceConfiguration);
            services.AddHostedServiceIfAutostart<ScheduledAgentTaskInvokerBackgroundService>(_serviceConfiguration);
            
            // Registered unconditionally, unlike the background services above that depend on the
            // autostart setting.
            services.AddHostedService<BackgroundServiceWorkSchedulerBackgroundService>();

            //  Domain data layer
            services.AddScoped<BusinessLogic.HelpDesk.Services.IssuePriorityMatrixService>();
            services.AddScoped<IssueAttributeValueMapper>();
            services.AddScoped<IssueHistoryService>();
            services.AddScoped<CIRelationHistoryService>();
            services.AddScoped<UserConditionalGroupService>();
            services.AddScoped<ConfigurationService>();
            services.AddSingleton<ScheduledRulesInvoker>();
            services.AddSingleton<ExecuteScheduledRulesInvoker>();
            services.AddSingleton<PersonAbsentMarkingService>();
            
            services.AddSingleton<RuleActionQueueExecuter>();
            services.AddSingleton<HttpRequestActionQueueExecuter>();
            
            services.AddSingleton<WorkflowConditionCheckQueueService>();
            
            services.AddSingleton<AgentTaskScheduledInvoker>();
            services.AddSingleton<ScheduledAgentTaskInvoker>();
            
            services.AddScoped<ConfigurationItemAttributeValueMapper>();
            services.AddScoped<AssetHistoryService>();
            services.AddScoped<PersonAbsenceService>();

            services.AddScoped<DocumentAttributeValueMapper>();
            services.AddScoped<DocumentHistoryService>();
            //  Agents
            services.AddScoped<WindowsAgentCommunicationService>();
            services.AddScoped<AndroidAgentCommunicationService>();
            services.AddScoped<ConfigurationOverrideService>();
            // GetService returns null when no localizer is registered, and that null is passed
            // straight into the factory.
            services.AddScoped<ConfigurationTemplateFactory>(x => new ConfigurationTemplateFactory(x.GetService<IStringLocalizer<BusinessLogic.Common.SharedResource>>()));

            //  Client's dashboard
            services.AddScoped<WidgetHandler, AnnouncementWidgetHandler>();
            services.AddScoped<WidgetHandler, CounterWidgetHandler>();
            services.AddScoped<WidgetHandler, ServicedeskNavigationPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, IssueCategoryQuickAccessNavigationPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, AssetManagementNavigationPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, ReportWidgetHandler>();
            services.AddScoped<WidgetHandler, NavigationButtonWidgetHandler>();
            services.AddScoped<WidgetHandler, ClientQuickAccessWidgetHandler>();
            services.AddScoped<WidgetHandler, KnowledgeBasePostsWidgetHandler>();
            services.AddScoped<WidgetHandler, IssuesListWidgetHandler>();
            services.AddScoped<WidgetHandler, ClientIssuesListWidgetHandler>();
            services.AddScoped<WidgetHandler, IssueApprovalListWidgetHandler>();
            services.AddScoped<WidgetHandler, IssueDetailsPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, CreateIssueButtonWidgetHandler>();
            services.AddScoped<WidgetHandler, MobileDeviceNavigationPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, ReservationCalendarWidgetHandler>();
            services.AddScoped<WidgetHandler, IssueGlobalSearchWidgetHandler>();
            services.AddScoped<WidgetHandler, DocumentDetailsPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, DocumentManagementNavigationPanelWidgetHandler>();
            services.AddScoped<WidgetHandler, ClientShortcutsWidgetHandler>();
            services.AddScoped<WidgetHandler, FavouriteKnowledgeBasePostsWidgetHandler>();
            services.AddScoped<WidgetHandler, PersonDutyWidgetHandler>();

            //  Scan files paths provider
            services.AddSingleton<IScanFilesPathProvider, ScanFilesPathProvider>();

            //  Autorization
            services.AddMediatR(cfg => cfg.RegisterServicesFromAssemblies(typeof(AuthenticationService).GetTypeInfo().Assembly));
            // Bearer is the default scheme for both authenticating and challenging. Negotiate is
            // only used where an endpoint or call names it explicitly.
            services
                .AddAuthentication(options =>
                {
                    options.DefaultAuthenticateScheme = "Bearer";
                    options.DefaultChallengeScheme = "Bearer";
                })
                .AddJwtBearer(options =>
                {
                    options.RequireHttpsMetadata = false;
                    options.SaveToken = true;
                })
                .AddNegotiate(); // For domain controller authentication

            // Configures the named "Bearer" options with the key store taken from the container,
            // which a plain AddJwtBearer lambda could not reach.
            services.AddOptions<JwtBearerOptions>("Bearer")
                .Configure<BearerSigningKeyStore>((options, keyStore) =>
                {
                    options.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidateIssuerSigningKey = true,
                                        IssuerSigningKeyResolver = (_, _, keyId, _) =>
                                        {
                                            // Keys are looked up per token by its key id. That id
                                            // must parse as a Guid and exist in the store, so keys
                                            // added to the store at runtime are accepted without a
                                            // restart. An unknown or malformed id returns no keys,
                                            // and validation fails.
                                            if (Guid.TryParse(keyId, out var keyIdentifier)
                                                && keyStore.TryGetSigningKey(keyIdentifier, out var signingKey))
                                            {
                                                return [signingKey];
                                            }

                                            return [];
                                        },
                        ValidateIssuer = false,         // Issuer and audience are the same server
                        ValidateAudience = false,
                    };
                });

            // Adds one policy per PermissionCode value, named with its numeric value, so the code
            // with value 5 becomes "ModulePermission.5". Endpoints must refer to the numeric form.
            services.AddAuthorization(options =>
            {
                foreach (var code in Enum.GetValues(typeof(PermissionCode)).Cast<Shared.PermissionCode>())
                {
                    var name = $"ModulePermission.{(int)code}";

                    options.AddPolicy(name, policy =>
                        policy.Requirements.Add(
                            new HasPermissionRequirement(name)));
                }
            });

            // https://wpdev.uservoice.com/forums/110705-universal-windows-platform/suggestions/12393316-programmatically-authticate
            services.AddHttpClient("defaultHttpClient", httpClient =>
             {
                // Requests from this named client default to HTTP/2 and ask for JSON or XML
                // responses.
                httpClient.DefaultRequestVersion = new Version(2, 0);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
            })
            .ConfigurePrimaryHttpMessageHandler(() =>
            {
                // The handler sends the process's default credentials. The callback accepts a
                // server certificate only when there are no SSL policy errors.
                return new HttpClientHandler()
                {
                    UseDefaultCredentials = true,
                    ClientCertificateOptions = ClientCertificateOption.Manual,
                    ServerCertificateCustomValidationCallback = (a, c, m, q) => q == SslPolicyErrors.None
                };
            });

            services.AddMemoryCache();

            services.AddSwaggerGen(c =>
            {
                // Describes the Authorization header as the Bearer scheme so the Swagger UI can
                // send a token.
                c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
                {
                    Description = "JWT Authorization header using the Bearer scheme (Example: 'Bearer 12345abcdef')",
                    Name = "Authorization",
                    In = ParameterLocation.Header,
                    Type = SecuritySchemeType.ApiKey,
                    Scheme = "Bearer"
                });
                // A document-level requirement, so the UI attaches the Bearer header to every
                // operation.
                c.AddSecurityRequirement(document => new OpenApiSecurityRequirement()
                {
                    {
                        new OpenApiSecuritySchemeReference("Bearer", document),
                        new List<string>()
                    }
                });
            });

            var signalRBuilder = services.AddSignalR(options =>
                {
                    options.EnableDetailedErrors = true;
                    options.MaximumReceiveMessageSize = null;
                });

            // The Redis backplane is added only when the "Redis" value is non-empty. Without it,
            // hub messages reach only the clients connected to this instance.
            var redisConnectionString = _configuration.GetValue<string>("Redis");

            if (redisConnectionString != null && redisConnectionString.Length > 0)
            {
                signalRBuilder.AddStackExchangeRedis(redisConnectionString, options =>
                {
                    // The channel prefix keeps this app's SignalR traffic apart from other users
                    // of the same Redis server.
                    options.Configuration.ChannelPrefix = "PelbefenSignalR";
                });
            }
            services.Configure<RequestLocalizationOptions>(options =>
            {
                // Requests may only resolve to these three cultures.
                var supportedCultures = new[] {
                    new CultureInfo("pl"),
                    new CultureInfo("en-US"), 
                    new CultureInfo("de-DE")
                };

                options.DefaultRequestCulture = new RequestCulture("pl");
                options.SupportedCultures = supportedCultures;
                options.SupportedUICultures = supportedCultures;

                // This custom provider is the only one in the list. When it returns null, or a
                // culture outside the supported list, the request falls back to "pl".
                options.RequestCultureProviders = new List<IRequestCultureProvider>
                {
                    new CustomRequestCultureProvider(async context =>
                    {
                        var lang = context.GetRequestLanguage().GetCultureString();
                        if (lang != null)
                        {
                            var seg = new Microsoft.Extensions.Primitives.StringSegment(lang);
                            return new ProviderCultureResult(seg);
                        }

                        return null;
                    })
            };
            });

            // Add AutoMapper
            services.AddAutoMapper(cfg =>
            {
                // All three profiles go into one configuration, so a map defined in any of them is
                // available to every IMapper consumer.
                cfg.AddProfile<Helpers.AutoMapProfile>();
                cfg.AddProfile<BusinessLogic.Helpers.AutoMapProfile>();
                cfg.AddProfile<DataAccess.Core.Helpers.AutoMapProfile>();
                cfg.ShouldMapMethod = m => true; // Include non-public methods in the configuration
            });


            // Sanitizing configuration keys
            services.AddDataProtection()
                .SetApplicationName($"Pelbefen.Web.API")
                .PersistKeysToFileSystem(new DirectoryInfo(Path.Combine(Program.ProjectDataDirectory, "keys")))
                .UseCryptographicAlgorithms(new AuthenticatedEncryptorConfiguration
                {
                    EncryptionAlgorithm = EncryptionAlgorithm.AES_256_CBC,
                    ValidationAlgorithm = ValidationAlgorithm.HMACSHA256
                });

            // Blank entries are dropped. A missing section, or one with only blank entries,
            // registers no CORS policy.
            var allowedOrigins = _configuration.GetSection("AllowedOrigins")?.Get<List<string>>()?
                .Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            if (allowedOrigins?.Any() == true)
            {
                services.AddCors(options =>
                {
                    options.AddPolicy("AllowConfiguredOrigins", builder =>
                    {
                        builder.AllowAnyHeader()
                               .AllowAnyMethod()
                               .AllowCredentials()
                               .SetIsOriginAllowedToAllowWildcardSubdomains();

                        if (allowedOrigins.Contains("*"))
                        {
                            builder.SetIsOriginAllowed(_ => true);
                        }
                        else
                        {
                            builder.WithOrigins(allowedOrigins.ToArray());
                        }
                    });
                });
            }

            // The "live" check reports healthy whenever the process answers, while the "ready"
            // check exercises the database. The two tags split them between the endpoints mapped
            // in Configure.
            var healthChecks = services.AddHealthChecks();
            healthChecks.AddCheck("self", () => HealthCheckResult.Healthy(), ["live"]);
            healthChecks.AddCheck<DatabaseHealthCheck>("database", tags: ["ready"]);

            // Runs once, at the end of service registration, before the pipeline is built.
            FirebaseInitializer.Initialize();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, DAOContextFactory contextFactory,
            ILogger<Startup> logger, IMapper mapper)
        {
            //  Time elapsing report
            if (env.IsEnvironment(Microsoft.Extensions.Hosting.Environments.Development))
            {
                // Registered first, so the elapsed time covers every later middleware and the
                // endpoint. It prints a line such as "0.153 - [GET] /api/items?page=2".
                app.Use(async (context, next) =>
                {
                    var watch = new Stopwatch();
                    watch.Start();
                    await next();
                    watch.Stop();
                    System.Console.WriteLine($"{watch.Elapsed.TotalSeconds:0.000} - [{context.Request.Method}] {context.Request.Path}{context.Request.QueryString}");
                });
            }


            // Development shows the detailed exception page. Other environments instead add the
            // HSTS header, which browsers honor only over HTTPS.
            if (env.IsEnvironment(Microsoft.Extensions.Hosting.Environments.Development))
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }

            if (env.IsEnvironment(Microsoft.Extensions.Hosting.Environments.Production))
            {
                // Enable middleware to serve generated swagger as a JSON endpoint
                app.UseSwagger();
                app.UseSwaggerUI(c =>
                {
                    c.SwaggerEndpoint("/swagger/v1/swagger.json", "My API V1");
                });
            }

            // Only X-Forwarded-For and X-Forwarded-Proto are honored, and only from the listed
            // proxies or networks.
            var forwardedOptions = _configuration.GetSection("ForwardedHeaders");
            var forwardedHeaderOptions = new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto
            };

            foreach (var proxy in forwardedOptions.GetSection("KnownProxies").Get<string[]>() ?? System.Array.Empty<string>())
            {
                // IPAddress.Parse throws on a malformed entry, so a bad proxy address stops the
                // app at startup.
                forwardedHeaderOptions.KnownProxies.Add(IPAddress.Parse(proxy));
            }

            //  Warning - Microsoft.AspNetCore.HttpOverrides.ForwardedHeadersOptions.KnownProxies is obsolete: 'To improve security KnownProxies is being replaced by KnownIPNetworks which also has the ability to take pre-computed IPNetwork objects rather than having to always recompute them.' 
            foreach (var network in forwardedOptions.GetSection("KnownNetworks").Get<string[]>() ?? System.Array.Empty<string>())
            {
                var split = network.Split('/');
                var ipAddress = IPAddress.Parse(split[0]);
                var prefixLength = int.Parse(split[1]);
                forwardedHeaderOptions.KnownIPNetworks.Add(new System.Net.IPNetwork(ipAddress, prefixLength));
            }

            // Placed before HTTPS redirection so the redirect sees the scheme and client address
            // reported by the proxy.
            app.UseForwardedHeaders(forwardedHeaderOptions);

            app.UseHttpsRedirection();
            // Routing must come before the rate limiter, CORS and authorization so they can see the
            // selected endpoint and its policies. CORS sits between routing and authentication.
            app.UseRouting();

            // Repeats the registration-time read. UseCors is added only when the
            // "AllowConfiguredOrigins" policy was registered.
            var allowedOrigins = _configuration.GetSection("AllowedOrigins")
                ?.Get<List<string>>()?.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            if (allowedOrigins?.Any() == true)
            {
                app.UseCors("AllowConfiguredOrigins");
            }

            // Authentication runs before authorization, and both run before the rate limiter, so
            // rate-limit partition keys can read the authenticated user.
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseRateLimiter();

            // Adds a TenantId property to every log entry written further down the pipeline. It is
            // "System" when the caller has no tenant, or "<tenant id> <login name>" when a login
            // name is present.
            app.Use(async (context, next) =>
            {
                // Resolved from the request scope, so this always takes the branch that reads the
                // caller from the HTTP context.
                var tId = context.RequestServices.GetRequiredService<ICallingUserService>().DralaDexId.ToString();
                if (string.IsNullOrWhiteSpace(tId) || tId == Guid.Empty.ToString()) 
                    tId = "System";
                var loginName = context.User.GetLoginName();
                if (!string.IsNullOrWhiteSpace(loginName))
                    tId = $"{tId} {loginName}"; 
                using (LogContext.PushProperty("TenantId", tId))
                    await next();
            });

            //  Localization
            var localizationOptions = app.ApplicationServices.GetService<IOptions<RequestLocalizationOptions>>();
            // Uses the options configured in ConfigureServices. It sits after authentication, so
            // the culture provider can read the signed-in user.
            app.UseRequestLocalization(localizationOptions.Value);


            app.UseEndpoints(endpoints =>
            {
                // The default policy for all controllers requires an authenticated user, plus the
                // API-access requirement checked by HasAccessToApiHandler.
                var policy = new AuthorizationPolicyBuilder()
                    .RequireAuthenticatedUser()
                    .AddRequirements(new HasAccessToApiRequirement())
                    .Build();
                
                // Restricted to the JWT Bearer scheme and to principals carrying a
                // ServiceAccountId claim, so only service-account tokens can open these hubs.
                var consolePolicy = new AuthorizationPolicyBuilder(JwtBearerDefaults.AuthenticationScheme)
                    .RequireAuthenticatedUser()
                    .RequireClaim("ServiceAccountId")
                    .AddRequirements(new HasAccessToApiRequirement())
                    .Build(); 
                //  Hubs for chat and managing devices
                endpoints.MapHub<WebRtcWebConsoleHub>("/webRtcWebConsoleHub", options =>
                {
                    // The connection is closed when the token it was opened with expires, so the
                    // client has to reconnect with a fresh token.
                    options.CloseOnAuthenticationExpiration = true;
                }).RequireAuthorization(consolePolicy);
                    
                // Agent hubs need both AgentId and DralaDexId claims, but they do not check the
                // API access requirement.
                var agentsPolicy = new AuthorizationPolicyBuilder(JwtBearerDefaults.AuthenticationScheme)
                    .RequireAuthenticatedUser()
                    .RequireClaim("AgentId")
                    .RequireClaim("DralaDexId")
                    .Build(); 
                
                endpoints.MapHub<AgentWebRtcHub>("/agentWebRtcHub", options =>
                {
                    options.ApplicationMaxBufferSize = 0;
                    options.TransportMaxBufferSize = 0;
                }).RequireAuthorization(agentsPolicy);
                    
                // Uses the same service-account policy and token-expiry closing as the console
                // hub.
                endpoints.MapHub<ItemChangeHub>("/itemChangeHub", options =>
                {
                    options.CloseOnAuthenticationExpiration = true;
                }).RequireAuthorization(consolePolicy);

                endpoints.MapHub<AgentHub>("/agentHub", options =>
                {
                    options.ApplicationMaxBufferSize = 0;
                    options.TransportMaxBufferSize = 0;
                }).RequireAuthorization(agentsPolicy);

                // Liveness runs only the "live"-tagged check. It skips authentication and rate
                // limiting so probes are never rejected.
                endpoints.MapHealthChecks("/health/live", new HealthCheckOptions
                {
                    Predicate = c => c.Tags.Contains("live")
                }).AllowAnonymous().DisableRateLimiting();

                // Readiness runs only the "ready"-tagged database check, so it fails while the
                // database is unreachable.
                endpoints.MapHealthChecks("/health/ready", new HealthCheckOptions
                {
                    Predicate = c => c.Tags.Contains("ready")
                }).AllowAnonymous().DisableRateLimiting();

                // With no predicate, this endpoint runs every registered check, including the
                // database one.
                endpoints.MapHealthChecks("/health").AllowAnonymous().DisableRateLimiting();

                //  Controllers for the client API
                endpoints.MapControllers().RequireAuthorization(policy);
                // Conventional routing, used for controllers without attribute routes. An empty
                // path maps to Home/Index, and the id segment is optional.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Home}/{action=Index}/{id?}");
            });
        }
    }
}
