using Pelbefen.Releases;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Claims;
using AutoMapper;
using Flurl;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Serialization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Hubs;
using DNTCaptcha.Core;
using FastReport.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.ResponseCompression;
using Pelbefen.Web.Console.Helpers.Websockify;
using Pelbefen.Web.Console.Services;
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions.ResourceDownloader;
using Microsoft.AspNetCore.Http.Features;
using Pelbefen.Web.Console.Middlewares;
using System.Net.Http;
using Microsoft.Extensions.Caching.StackExchangeRedis;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Primitives;
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc.Razor.RuntimeCompilation;
using Microsoft.Extensions.Configuration.UserSecrets;
using Pelbefen.Web.Console.Models;
using System.IO;
using System.Globalization;

namespace Pelbefen.Web.Console
{
    public class Startup
    {
        RoutingOptions routingOptions = new RoutingOptions();

        public Startup(IConfiguration configuration, IWebHostEnvironment env)
        {
            Configuration = configuration;
            Environment = env;
            configuration.GetSection("Routing").Bind(routingOptions);
        }

        public IConfiguration Configuration { get; }
        public IWebHostEnvironment Environment { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddDNTCaptcha(
                opt =>
                {
                    opt.WithEncryptionKey(Guid.NewGuid().ToString())
                    .UseCustomFont(System.IO.Path.Combine(Program.FontDirectory, "Switzer-Regular.ttf"))
                    .WithNoise(0.015f, 0.015f, 1, 0f);
                    opt.UseCookieStorageProvider(SameSiteMode.None);
                    opt.ShowExceptions = true;
                });


            services.AddMemoryCache();
            string? redisConnection = this.Configuration.GetConnectionString("Redis");
            if (!string.IsNullOrWhiteSpace(redisConnection))
            {
                // These are just normal IDistributedCache entities.
                services.AddStackExchangeRedisCache(options =>
                {
                    options.Configuration = redisConnection;
                    options.InstanceName = "PelbefenInstance";
                });
            }

            services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
                .AddCookie(
                options =>
                {
                    options.Cookie.Name = ".Pelbefen.Auth.Cookie.v3";
                    if (this.Configuration.GetValue<bool>("CookieOptions:SlidingExpiration", false))
                    {
                        int minutes = this.Configuration.GetValue("CookieOptions:SlidingExpirationMinutes", (int)TimeSpan.FromHours(8).TotalMinutes);
                        options.SlidingExpiration = true;
                        options.ExpireTimeSpan = TimeSpan.FromMinutes(minutes);
                    }
                    else
                    {
                        options.SlidingExpiration = false;
                    }

                    options.LoginPath = "/Accounts/Login/";
                    options.AccessDeniedPath = "/Accounts/AccessDenied/";
                    options.Events.OnValidatePrincipal = async context =>
                    {
                        ILoginSessionValidator validator = context.HttpContext.RequestServices.GetRequiredService<ILoginSessionValidator>();
                        SessionValidationResult result = await validator.ValidateAsync(context.Principal, context.HttpContext.RequestAborted);
                        if (result.Active == false)
                        {
                            context.RejectPrincipal();
                            await context.HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
                        }
                        else
                        {
                            ClaimsPrincipal? updatedPrincipal = LoginSessionValidator.ApplyAuthorization(context.Principal, result.Authorization);
                            if (updatedPrincipal != null)
                            {
                                context.ReplacePrincipal(updatedPrincipal);
                            }
                        }
                    };
                })

                .Services
                .AddSingleton<ITicketStore>(sp => sp.GetRequiredService<IUserSessionTicketStore>())
                .AddOptions<CookieAuthenticationOptions>(CookieAuthenticationDefaults.AuthenticationScheme)
                .PostConfigure<ITicketStore>(
                       (o, ticketStore) => o.SessionStore = ticketStore);

            services.AddRemoteAuthentication();

            services.AddLocalization(options => options.ResourcesPath = "Resources");

            services.AddRequestLocalization(options =>
            {
                DateTimeFormatInfo dtfi = new DateTimeFormatInfo()
                {
                    ShortDatePattern = "dd.MM.yyyy",
                    LongDatePattern = "dddd, d MMMM yyyy",
                    ShortTimePattern = "HH:mm",
                    LongTimePattern = "HH:mm:ss"
                };
                var supportedCultures = new[]
                {
                    new CultureInfo("pl-PL", false) { DateTimeFormat = dtfi },
                    new CultureInfo("pl", false) { DateTimeFormat = dtfi },
                    new CultureInfo("en-US"),
                    new CultureInfo("de-DE"),
                    new CultureInfo("de"),
                    new CultureInfo("en"),
                    new CultureInfo("es"),
                    new CultureInfo("es-ES"),
                    new CultureInfo("fr"),
                    new CultureInfo("fr-FR"),
                    new CultureInfo("vi"),
                    new CultureInfo("vi-VN"),
                    new CultureInfo("nl"),
                    new CultureInfo("nl-NL"),
                };

                options.DefaultRequestCulture = new Microsoft.AspNetCore.Localization.RequestCulture("en-US");
                options.SupportedCultures = supportedCultures;
                options.SupportedUICultures = supportedCultures;

                options.RequestCultureProviders =
                [
                    new Microsoft.AspNetCore.Localization.QueryStringRequestCultureProvider(),
                    new Microsoft.AspNetCore.Localization.CookieRequestCultureProvider(),
                    new Microsoft.AspNetCore.Localization.AcceptLanguageHeaderRequestCultureProvider()
                ];
            }
            );

            IMvcBuilder? mvcBuilder = services.AddControllersWithViews(
                options =>
                {
                    options.ModelBinderProviders.Insert(0, new UIViewDataFiltersModelBinderProvider());
                    options.ModelBinderProviders.Insert(1, new AbstractModelBinderProvider(services.BuildServiceProvider().GetService<ILoggerFactory>()));
                    options.ModelBinderProviders.RemoveType<DateTimeModelBinderProvider>();
                    options.MaxModelValidationErrors = 2048;
                    options.MaxModelBindingCollectionSize = 4096;
                    options.ModelMetadataDetailsProviders.Add(new CustomValidationMetadataProvider());
                    var AuthorizationPolicy = new AuthorizationPolicyBuilder()
                        .RequireAuthenticatedUser().Build();
                    options.Filters.Add(new AuthorizeFilter(AuthorizationPolicy));
                });

#if DEBUG
            mvcBuilder.AddRazorRuntimeCompilation();
#endif
            mvcBuilder.AddNewtonsoftJson(options =>
            {
                // Maintain property names during serialization. See:
                // https://github.com/aspnet/Announcements/issues/194
                options.SerializerSettings.ContractResolver = new DefaultContractResolver();
            });

            services.Configure<MvcOptions>(options =>
            {
                options.ModelBinderProviders.RemoveType<DateTimeModelBinderProvider>();
                if (this.Configuration.GetValue<bool>("AutoValidateAntiforgeryToken", false))
                {
                    options.Filters.Add<AutoValidateAntiforgeryTokenAttribute>();
                }
                options.MaxModelBindingCollectionSize = 8192;
            });

            services.AddResponseCompression(options =>
            {
                options.EnableForHttps = true;
            });

            services.AddHttpsRedirection(options =>
            {
                string? httpsUrl = this.Configuration.GetValue<string>("Kestrel:Endpoints:Https:Url");
                if (Uri.TryCreate(httpsUrl?.Replace("*", "localhost"), UriKind.Absolute, out Uri? httpsUri))
                {
                    options.HttpsPort = httpsUri.Port;
                }
            });

            services.AddAuthorization(options =>
            {
                foreach (PermissionCode code in Enum.GetValues<PermissionCode>())
                {
                    string permissionCode = ((int)code).ToString();
                    options.AddPolicy(permissionCode, policy =>
                        policy.Requirements.Add(new HasPermissionRequirement(permissionCode)));
                }

                foreach (ModulePermission moduleCode in Enum.GetValues<ModulePermission>())
                {
                    string permissionCode = $"{nameof(ModulePermission)}.{(int)moduleCode}";
                    options.AddPolicy(permissionCode, policy =>
                        policy.Requirements.Add(new HasLicenseForModuleRequirement(moduleCode)));
                }

                options.AddPolicy("IsAgent", policy =>
                    policy.Requirements.Add(new IsAgentPermissionRequirement(true)));
                options.AddPolicy("IsClient", policy =>
                    policy.Requirements.Add(new IsAgentPermissionRequirement(false)));

                options.AddPolicy("MarkedAsSecured", policy =>
                    policy.RequireAssertion(x => true));
                options.AddPolicy("MarkedAsNotSecured", policy =>
                    policy.RequireAssertion(x => true));
            });

            services.AddSingleton<ServiceAccountIdentity>(a => new ServiceAccountIdentity(Program.ProjectDataDirectory));
            services.AddSingleton<IServiceAccountTokenProvider>(sp => sp.GetRequiredService<ServiceAccountSessionService>());
            services.AddSingleton<ServiceAccountSessionService>();
            services.AddHostedService(sp => sp.GetRequiredService<ServiceAccountSessionService>());
            services.AddSingleton<ItemChangeHubPassthroughHostedService>();
            services.AddHostedService(sp => sp.GetRequiredService<ItemChangeHubPassthroughHostedService>());
            services.AddAutoMapper(cfg =>
                {
                    cfg.AddProfile<AutoMapProfile>();
                }
            );

            // Kestrel Configuration - Increase RequestLineLimit for OAuth/OIDC callbacks with long JWT tokens
            services.Configure<Microsoft.AspNetCore.Server.Kestrel.Core.KestrelServerOptions>(options =>
            {
                options.Limits.MaxRequestLineSize = 16384; // 16KB to accommodate long OAuth/OIDC tokens
            });

            services.AddSignalR();

            services.AddHttpClient("RelayClient", c =>
            {
                c.Timeout = TimeSpan.FromSeconds(5); // Adjust as needed
            })
            .ConfigurePrimaryHttpMessageHandler(() =>
            {
                return new HttpClientHandler
                {
                    // Relaxed certificate checks only for local development
                    ServerCertificateCustomValidationCallback = Environment.IsDevelopment()
                        ? HttpClientHandler.DangerousAcceptAnyServerCertificateValidator
                        : null
                };
            });

            services.AddSingleton<AbstractControlsFactory>();
            services.AddSingleton<AbstractModelBinderProvider>();
            services.AddSingleton<ApiService>();
            services.AddSingleton<LanguageProviderService>();
            services.AddSingleton<ExcelExportService>();
            services.AddSingleton<IReportGeneratorService, ReportGeneratorService>();
            services.AddSingleton<ICacheService, CacheService>();
            services.AddSingleton<ErrorService>();
            services.AddSingleton<LayoutService>();
            services.AddSingleton<ILoginSessionValidator, LoginSessionValidator>();
            services.AddSingleton<ILoginSessionRevocationStore, InMemoryLoginSessionRevocationStore>();
            services.AddSingleton<ExcelService>();
            services.AddSingleton<MessageSenderService>();
            services.AddScoped<ToolBarBuilder>(); // the toolbar configuration a view collects (@inject ToolBarBuilder), one per request
            services.AddSingleton<WebApiImageProvider>();
            services.AddSingleton<AzureStorageAccountService>();
            services.AddSingleton<AzureVaultService>();
            services.AddSingleton<CoreStorageService>();
            services.AddScoped<LogoDownloaderService>();
            services.AddScoped<ISidebarService, SidebarService>();
            services.AddScoped<IUsersOnlineService, UsersOnlineService>();

            // What the controllers, views, view components and handlers inject or resolve and nothing
            // above registers: the signed-in user's request (ApiContext reads the user's token from it),
            // view localizers, the per-request API-backed services, page navigation, the session
            // ticket store (shared cache when Redis is configured) and the authorization handlers of
            // the permission, licence and agent policies.
            services.AddHttpContextAccessor();
            mvcBuilder.AddViewLocalization();
            services.AddSingleton<NotificationService>();
            services.AddScoped<TranslationService>();
            services.AddScoped<GetLazyLoadAPIParametersService>();
            services.AddSingleton<Pelbefen.Web.Console.Services.Navigation.PageCatalog>();
            services.AddScoped<Pelbefen.Web.Console.Services.Navigation.IPageNavigationContext, Pelbefen.Web.Console.Services.Navigation.HttpPageNavigationContext>();
            services.AddScoped<Pelbefen.Web.Console.Services.Navigation.PageNavigationService>();
            if (!string.IsNullOrWhiteSpace(redisConnection))
            {
                services.AddSingleton<IUserSessionTicketStore, DistributedCacheTicketStore>();
            }
            else
            {
                services.AddSingleton<IUserSessionTicketStore, MemoryCacheTicketStore>();
            }
            services.AddScoped<IAuthorizationHandler, HasPermissionHandler>();
            services.AddScoped<IAuthorizationHandler, HasLicenseForModuleHandler>();
            services.AddScoped<IAuthorizationHandler, IsAgentPermissionHandler>();

            services.AddHealthChecks().AddCheck("s3_health_check",
                () => HealthCheckResult.Healthy());
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, ILogger<Startup> logger)
        {
            DependencyResolver.Initialize(app.ApplicationServices);
            app.MapWhen(x => x.Request.Path == "/websockify", appBuilder =>
            {
                appBuilder.UseAuthentication(); // Set Auth Middleware
                appBuilder.UseWebSockets(); // Enable WebSockets for this request pipeline
                appBuilder.UseMiddleware<WebsockifyMiddleware>("127.0.0.1", 5900); // Invoke my custom middleware
            });

            //When you use the UseHealthChecks extension method, you can both specify the endpoint and multiple options to filter the health checks, such as using the Predicate property from HealthCheckOptions to filter the checks.
            app.UseHealthChecks("/health/live", new HealthCheckOptions
            {
                Predicate = c => c.Tags.Contains("live")
            });
            // for use with Kubernetes
            app.UseHealthChecks("/health/ready", new HealthCheckOptions
            {
                Predicate = c => c.Tags.Contains("ready") /*check only health check tagged with ready tag*/
            });
            if (env.IsEnvironment("Development"))
            {
                app.Use(async (context, next) =>
                {
                    // Server side timing of how long the backend took to respond.
                    var watch = new System.Diagnostics.Stopwatch();
                    watch.Start();

                    context.Response.Headers.TryAdd("X-Robots-Tag", "noindex");

                    var endpoint = context.GetEndpoint();

                    string? secFetchDest = context.Request.Headers["Sec-Fetch-Dest"];
                    string? acceptHeader = context.Request.Headers["Accept"].ToString();

                    // Standard Check: Navigation requests usually have Accept: text/html
                    bool isHtma = secFetchDest == "document" || acceptHeader.Contains("text/html");

                    if (isHtma)
                    {
                        context.Response.Headers.TryAdd("Cache-Control", "no-store, no-cache, must-revalidate");
                        context.Response.Headers.TryAdd("Pragma", "no-cache");
                        context.Response.Headers.TryAdd("Expires", "0");
                    }

                    await next.Invoke();

                    watch.Stop();

                    // Calculate the total difference in seconds using TotalSeconds: 
                    // This is a floating-point value that represents the entire duration in seconds, including fractions of a second.
                    // For example, if the duration is 1 minute and 30.5 seconds, totalSeconds would be 90.5.
                    System.Console.WriteLine($"{watch.Elapsed.TotalSeconds:0.000} - [{context.Request.Method}] {context.Request.Path}{context.Request.QueryString}");
                });
            }
            else
            {
                // Security
                app.Use(async (context, next) =>
                {
                    context.Response.Headers.TryAdd("X-Robots-Tag", "noindex");

                    // We check if the request expects an HTML page (Navigation)

                    string? secFetchDest = context.Request.Headers["Sec-Fetch-Dest"].ToString();
                    string? acceptHeader = context.Request.Headers["Accept"].ToString();

                    // Standard Check: Navigation requests usually have Accept: text/html
                    bool isHtma = secFetchDest == "document" || acceptHeader.Contains("text/html");

                    if (isHtma)
                    {
                        context.Response.Headers.TryAdd("Cache-Control", "no-store, no-cache, must-revalidate");
                        context.Response.Headers.TryAdd("Pragma", "no-cache");
                        context.Response.Headers.TryAdd("Expires", "0");
                    }
                    await next.Invoke();
                });
            }

            app.UseFastReport();

            app.UseResponseCompression();

            if (env.IsEnvironment("Development"))
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Home/Error");
            }

            app.Use(async (ctx, next) =>
            {
                await next();
                if (ctx.Response.StatusCode == 404 && !ctx.Response.HasStarted && !ctx.Request.IsAjaxRequest())
                {
                    //Redirect so the user gets the not found page
                    ctx.Response.Redirect($"/Home/NotFound");
                    return;
                }
            });

            app.UseHsts();
            app.UseHttpsRedirection();

            app.UseMissingResourceDownloader(env, opt =>
            {
                opt.CacheLocation = "images/cache";
                opt.MissingResourceProviderFactory = () =>
                    app.ApplicationServices.GetService<WebApiImageProvider>();
            }, logger);

            // ImageSharp.Web middleware dropped: SixLabors.ImageSharp.Web is not to be used (nuget.tsv); images are served as static files.
            app.UseStaticFiles(new StaticFileOptions
            {
                ServeUnknownFileTypes = true // serve unknown file types
                
            });

            // Handle & Forward the headers correctly
            var fwdSection = Configuration.GetSection("ForwardedHeaders");
            var fwdOpts = new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto
            };
            var knownProxies = fwdSection.GetSection("KnownProxies").Get<string[]>() ?? [];
            var knownNetworks = fwdSection.GetSection("KnownNetworks").Get<string[]>() ?? [];
            foreach (var proxy in knownProxies)
                fwdOpts.KnownProxies.Add(IPAddress.Parse(proxy));
            foreach (var net in knownNetworks)
            {
                var p = net.Split('/');
                fwdOpts.KnownIPNetworks.Add(new System.Net.IPNetwork(IPAddress.Parse(p[0]), int.Parse(p[1])));
            }
            app.UseForwardedHeaders(fwdOpts);

            app.UseStatusCodePages(async context => //got 401
            {
                if (context.HttpContext.Response.StatusCode == 401)
                {
                    context.HttpContext.Response.ContentType = "text/html";
                    context.HttpContext.Request.Query.TryGetValue("agentId", out var agentId);
                    context.HttpContext.Request.Query.TryGetValue("tenantId", out var tenantId);
                    context.HttpContext.Request.Query.TryGetValue("returnUrl", out var returnUrl);
                    var url = (Url)"/Accounts/Login";
                    if (agentId.Any())
                        url = url.SetQueryParam("agentId", agentId.FirstOrDefault(), false, NullValueHandling.Ignore);
                    if (tenantId.Any())
                        url = url.SetQueryParam("tenantId", tenantId.FirstOrDefault(), false, NullValueHandling.Ignore);
                    if (returnUrl.Any())
                        url = url.SetQueryParam("returnUrl", returnUrl.FirstOrDefault(), false, NullValueHandling.Ignore);
                        
                    url = url.SetQueryParam("disableAutomaticLogin", true, NullValueHandling.Ignore);
                    await context.HttpContext.Response.WriteAsync($"<script>window.location='{url}';</script> ");
                }
            });

            var opt = app.ApplicationServices.GetService<IOptions<RequestLocalizationOptions>>();
            app.UseRequestLocalization(new RequestLocalizationOptions()
            {
                DefaultRequestCulture = opt.Value.DefaultRequestCulture,
                SupportedCultures = opt.Value.SupportedCultures,
                SupportedUICultures = opt.Value.SupportedCultures,
                RequestCultureProviders = opt.Value.RequestCultureProviders
            });

            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                var policy = new AuthorizationPolicyBuilder("Cookies")
                .RequireAuthenticatedUser().Build();
                endpoints
                .MapHub<NotifficationHub>("/notifficationHub")
                .RequireAuthorization(policy);

                endpoints
                .MapHub<ItemChangeHub>("/itemChangeHub")
                .RequireAuthorization(policy);

                endpoints
                .MapHub<WebRtcHub>("/signalHub")
                .RequireAuthorization(policy);

                int customRouteCounter = 0;
                foreach (var route in routingOptions.CustomRoutes)
                {
                    endpoints.MapControllerRoute(
                        name: $"customRoute{customRouteCounter}",
                        route.Key,
                        defaults: new { controller = route.Value.Controller, action = route.Value.Action }
                    );
                    customRouteCounter += 1;
                }
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Home}/{action=Index}/{id?}");
            });
        }
    }
}
