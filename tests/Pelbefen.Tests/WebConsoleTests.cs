/*
 * Integration tests that run the Web.Console program on Kestrel against a running Web.API and
 * drive it through HTTP clients that act as browsers, or call its controllers directly. The
 * fixture starts the API first, records its certificate thumbprint and adds that certificate to
 * the current user's root store, then points the console's two named API clients at the API and
 * accepts only that thumbprint. Tests sign in through the real sign-in form with SignInAsync and
 * FollowAsync, which follow redirects by hand. Teardown stops the console, then the API, then
 * removes the certificate.
 */
extern alias WebConsole;

using System.Net;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Options;
using Xunit;
using ConsoleProgram = WebConsole::Pelbefen.Web.Console.Program;

namespace Pelbefen.Tests;

/// <summary>
/// Starts the real Web.API (WebApiFixture: Kestrel, a database of its own, its self-signed
/// certificate) and then the real Web.Console program against it, on Kestrel on a free loopback
/// port. Its API client and service-account client go over HTTPS to the started Web.API and trust that
/// API's own certificate only.
/// </summary>
public sealed class WebConsoleFixture : WebApplicationFactory<ConsoleProgram>, IAsyncLifetime
{
    /// <summary>
    /// Created with the fixture but started only in InitializeAsync; ConfigureWebHost reads its
    /// address and thumbprint, so the console host must not be built before InitializeAsync has
    /// finished.
    /// </summary>
    public WebApiFixture Api { get; } = new WebApiFixture();

    /// <summary>
    /// Set from the API client's base address; used both as a setting and as every named client's
    /// BaseAddress.
    /// </summary>
    private Uri apiAddress = null!;
    /// <summary>
    /// Compared by the certificate callback: a server certificate with any other thumbprint, or
    /// none, fails the handshake.
    /// </summary>
    private string apiThumbprint = null!;
    /// <summary>
    /// Kept so DisposeAsync removes exactly the certificate that was added; it stays null if
    /// initialisation fails before the store is touched, and disposal then skips the store.
    /// </summary>
    private X509Certificate2? trustedApiCertificate;

    public WebConsoleFixture()
    {
        // Kestrel, as the program runs (its Negotiate sign-in needs it), on a free loopback port.
        UseKestrel();
    }

    public async Task InitializeAsync()
    {
        // The API must be running before its client address and its configuration can be read.
        await Api.InitializeAsync();
        apiAddress = Api.Client.BaseAddress!;
        var apiConfiguration = Api.Services.GetRequiredService<IConfiguration>();
        // Path and password come from the API's own Kestrel settings, so the fixture always trusts
        // the certificate the API actually serves.
        var apiCertificate = X509CertificateLoader.LoadPkcs12FromFile(
            apiConfiguration["Kestrel:Endpoints:Https:Certificate:Path"]!,
            apiConfiguration["Kestrel:Endpoints:Https:Certificate:Password"]);
        apiThumbprint = apiCertificate.Thumbprint;
        // The console's hub passthrough connects to the API once its certificate is trusted, as the
        // README has it trusted: the tests' user trusts it while the programs run.
        trustedApiCertificate = X509CertificateLoader.LoadCertificate(apiCertificate.RawData);
        using (var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser, OpenFlags.ReadWrite))
            root.Add(trustedApiCertificate);
    }

    /// <summary>
    /// Runs when the factory first builds the host, which is after InitializeAsync has set
    /// apiAddress.
    /// </summary>
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Production");
        // The address is given both as a host setting and as in-memory configuration, so it is
        // present whichever source the program reads.
        builder.UseSetting("ApiClientBaseAddress", apiAddress.ToString());
        builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ApiClientBaseAddress"] = apiAddress.ToString(),
            ["Kestrel:Endpoints:Http:Url"] = "http://127.0.0.1:0",
        }));
        // Test services are configured after the program's own registrations, so these actions are
        // added to whatever the program set for the two named clients.
        builder.ConfigureTestServices(services =>
        {
            foreach (var client in new[] { "apiClient", "ServiceAccountClient" })
            {
                services.Configure<HttpClientFactoryOptions>(client, options =>
                {
                    options.HttpClientActions.Add(http => http.BaseAddress = apiAddress);
                    options.HttpMessageHandlerBuilderActions.Add(handlers =>
                    {
                        // Only an HttpClientHandler primary handler gets the callback; any other
                        // handler type keeps its own validation.
                        if (handlers.PrimaryHandler is HttpClientHandler handler)
                        {
                            // Chain and name errors are ignored: trust rests on thumbprint
                            // equality alone.
                            handler.ServerCertificateCustomValidationCallback = (_, certificate, _, _) => certificate?.Thumbprint == apiThumbprint;
                        }
                    });
                });
            }
        });
    }

    /// <summary>A client with its own cookies, like one browser, on the console's loopback address.</summary>
    public HttpClient CreateBrowser(CookieContainer? cookies = null) => new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true, CookieContainer = cookies ?? new CookieContainer() })
    {
        // Redirects are off so tests see each 302 and its Location; FollowAsync follows them.
        // Reading Services builds and starts the host if needed, and with only the loopback HTTP
        // endpoint configured the first address carries the assigned port.
        BaseAddress = new Uri(Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()),
    };

    /// <summary>A browser in which the seeded admin has signed in through the sign-in page.</summary>
    public async Task<HttpClient> CreateSignedInBrowserAsync()
    {
        var browser = CreateBrowser();
        // The sign-in page is fetched first because SignInAsync reads the tenant value from its
        // HTML.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        var (status, _) = await WebConsoleTests.FollowAsync(browser, await WebConsoleTests.SignInAsync(browser, page, "admin", "admin"));
        Assert.Equal(HttpStatusCode.OK, status);
        return browser;
    }

    /// <summary>
    /// Filled by the first CallAsync and reused, never refreshed, by every later call on this
    /// fixture, which all tests of the collection share.
    /// </summary>
    private ClaimsPrincipal? admin;

    /// <summary>
    /// Runs a console controller's action with the services the console's own container builds, as
    /// the signed-in admin (the principal its sign-in cookie holds). Screens of licensed modules are
    /// refused to every user while no licence is installed, so their jobs are tried behind that check.
    /// </summary>
    public async Task<TResult> CallAsync<TController, TResult>(Func<TController, Task<TResult>> action) where TController : Controller
    {
        if (admin is null)
        {
            // A container of its own, so the sign-in cookie can be read back after the redirects.
            var cookies = new CookieContainer();
            using var browser = CreateBrowser(cookies);
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
            await WebConsoleTests.FollowAsync(browser, await WebConsoleTests.SignInAsync(browser, page, "admin", "admin"));
            // The ticket is read with the same options the cookie handler uses: its cookie
            // manager, its cookie name and its data protector.
            var options = Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(CookieAuthenticationDefaults.AuthenticationScheme);
            var request = new DefaultHttpContext();
            request.Request.Headers.Cookie = cookies.GetCookieHeader(browser.BaseAddress!);
            var ticket = options.TicketDataFormat.Unprotect(options.CookieManager.GetRequestCookie(request, options.Cookie.Name!))!;
            // The cookie holds only the key of the session that the console's ticket store keeps.
            var sessionKey = ticket.Principal.FindFirst("Microsoft.AspNetCore.Authentication.Cookies-SessionId")?.Value;
            // Without a session key the ticket carries the principal itself; with one, the
            // principal is loaded from the configured session store.
            admin = sessionKey is null ? ticket.Principal : (await options.SessionStore!.RetrieveAsync(sessionKey))!.Principal;
        }
        // A fresh scope per call, so scoped services are disposed once the action has run.
        using var scope = Services.CreateScope();
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider, User = admin };
        var accessor = scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>();
        // Services that read the current request through the accessor then see this context and
        // the admin; it is cleared in finally so no later code sees a context whose scope is gone.
        accessor.HttpContext = context;
        try
        {
            // Constructor parameters are resolved from the scope, as for a routed request.
            var controller = ActivatorUtilities.CreateInstance<TController>(scope.ServiceProvider);
            // The "Controller" suffix is cut off: ReportsController gives "Reports"; a type name
            // shorter than the suffix throws here.
            var name = typeof(TController).Name[..^"Controller".Length];
            // Route data and descriptor always name Index, whichever action the delegate then
            // calls.
            var descriptor = new ControllerActionDescriptor { ControllerName = name, ActionName = "Index" };
            controller.ControllerContext = new ControllerContext(new ActionContext(context, new RouteData { Values = { ["controller"] = name, ["action"] = "Index" } }, descriptor));
            // What a routed request carries: its endpoint and its culture.
            context.SetEndpoint(new Endpoint(null, null, name));
            context.Features.Set<IRequestCultureFeature>(new RequestCultureFeature(new RequestCulture("en-US"), null));
            // Awaited inside try so the accessor is cleared only after the action has completed.
            return await action(controller);
        }
        finally
        {
            accessor.HttpContext = null;
        }
    }

    /// <summary>
    /// Hides the base DisposeAsync to fit IAsyncLifetime; the console goes first because it talks
    /// to the API, and the certificate is removed last.
    /// </summary>
    public new async Task DisposeAsync()
    {
        await base.DisposeAsync();
        await Api.DisposeAsync();
        if (trustedApiCertificate != null)
        {
            using var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser, OpenFlags.ReadWrite);
            root.Remove(trustedApiCertificate);
        }
    }
}

// Web.API starts once per process (its settings and Firebase app are static): the Web.API and
// Web.Console tests share the one started pair.
[CollectionDefinition("Web programs")]
public class WebProgramsCollection : ICollectionFixture<WebConsoleFixture>
{
}

[Collection("Web programs")]
public class WebConsoleTests
{
    private readonly WebConsoleFixture console;

    public WebConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task SeededAdmin_SignsIn_AndReachesTheHomePageWithItsTopMenu_WhileLicensedModulesStayLocked()
    {
        using var browser = console.CreateBrowser();

        // Unsigned, the home page ends, after its redirects, on the sign-in form.
        var (status, page) = await FollowAsync(browser, await browser.GetAsync("/"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("name=\"UserName\"", page);

        var (afterSignIn, home) = await FollowAsync(browser, await SignInAsync(browser, page, "admin", "admin"));

        Assert.Equal(HttpStatusCode.OK, afterSignIn);
        Assert.Contains("id=\"topmenu\"", home);
        Assert.Contains("id=\"topMenuNav\"", home);
        Assert.DoesNotContain("name=\"Password\"", home);

        // No licence exists: a module behind it is refused to the signed-in admin.
        var serviceDesk = await browser.GetAsync("/HelpDesk");
        // The refusal is a redirect to the access-denied page, read without following it.
        Assert.Equal(HttpStatusCode.Redirect, serviceDesk.StatusCode);
        Assert.Contains("/Accounts/AccessDenied", serviceDesk.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task Menu_ListsTheCatalogEntriesOfTheSignedInAdmin_WithoutLicensedModules()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        var (_, home) = await FollowAsync(browser, await browser.GetAsync("/"));

        // Singleline lets the pattern span lines and the lazy group stops at the first closing
        // nav; without a match the menu is empty and the first Contains fails.
        var menu = Regex.Match(home, "<nav id=\"mainMenu\">(.*?)</nav>", RegexOptions.Singleline).Groups[1].Value;
        Assert.Contains("href=\"/Settings\"", menu);
        Assert.Contains("href=\"/Persons\"", menu);
        Assert.DoesNotContain("href=\"/HelpDesk\"", menu);
    }

    [Fact]
    public async Task MenuLinks_OfTheProtocolReportAndCITypePages_AndThePolicyTile_CarryTheParametersTheirActionsRead()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (_, home) = await FollowAsync(browser, await browser.GetAsync("/"));
        var (_, automation) = await FollowAsync(browser, await browser.GetAsync("/AgentAutomation"));
        var links = new List<string>
        {
            Regex.Match(home, "href=\"(/ProtocolDefinitions\\?[^\"]*)\"").Groups[1].Value,
            Regex.Match(automation, "href=\"(/AgentTaskDefinition\\?[^\"]*)\"").Groups[1].Value,
        };
        // An empty entry means the page did not render that link.
        Assert.All(links, link => Assert.NotEmpty(link));
        // The licensed modules' pages stay out of the admin's menu: their links are built as the menu builds them.
        links.AddRange(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.ReportsController, string[]>(controller =>
        {
            // Links of pages outside the menu are built inside a controller call, with the same
            // catalog and navigation service the menu uses.
            var navigation = controller.HttpContext.RequestServices.GetRequiredService<WebConsole::Pelbefen.Web.Console.Services.Navigation.IPageNavigationContext>();
            return Task.FromResult(controller.HttpContext.RequestServices.GetRequiredService<WebConsole::Pelbefen.Web.Console.Services.Navigation.PageCatalog>().Pages.Values
                .Where(page => page.Route.Action == "Index" && page.Route.Controller is "ProtocolDefinitions" or "Reports" or "AssetCITypes")
                .Select(page => navigation.GetUrl(page.Route)).ToArray());
        }));

        // Every controller action of the console, used to look up which parameters each link's
        // target reads.
        var actions = console.Services.GetRequiredService<Microsoft.AspNetCore.Mvc.Infrastructure.IActionDescriptorCollectionProvider>().ActionDescriptors.Items.OfType<ControllerActionDescriptor>().ToList();
        foreach (var link in links.Select(WebUtility.HtmlDecode))
        {
            // For "/ProtocolDefinitions?a=1" the path is ["ProtocolDefinitions"] and the query
            // "a=1"; a link without "?" throws here.
            var (path, query) = (link!.Split('?')[0].Trim('/').Split('/'), link.Split('?')[1]);
            // Parameters of every overload of the action are pooled; a path with one segment means
            // Index.
            var read = actions.Where(action => action.ControllerName == path[0] && action.ActionName == (path.Length > 1 ? path[1] : "Index")).SelectMany(action => action.Parameters).Select(parameter => parameter.Name).ToList();
            // Keys are matched ignoring case, and a failure names the link and the key.
            Assert.All(Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(query).Keys, key => Assert.True(read.Contains(key, StringComparer.OrdinalIgnoreCase), $"{link}: {key}"));
        }
    }

    [Fact]
    public async Task FailingRequest_ShowsTheConsolesErrorView()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        using var request = new HttpRequestMessage(HttpMethod.Get, "/No/Such/Page");
        // The request is marked as an XMLHttpRequest call.
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");

        var response = await browser.SendAsync(request);

        // An unknown route answers 404 with the console's error view as body.
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        Assert.Contains("An error occurred while processing your request.", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PersonsGridDataAction_AnswersJson_WithTheSeededAdminsPerson()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // Paging is posted as form fields, as the grid posts it.
        var response = await browser.PostAsync("/Persons/All", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "50" }));

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var grid = Newtonsoft.Json.Linq.JObject.Parse(await response.Content.ReadAsStringAsync());
        // The answer is a JSON object whose Data array holds the rows.
        Assert.Contains(grid["Data"]!, row => (string?)row["FirstName"] == "Admin" && (string?)row["LastName"] == "Admin");
    }

    [Fact]
    public async Task WrongPassword_IsRefused_OnTheSignInPage()
    {
        using var browser = console.CreateBrowser();
        var (_, page) = await FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));

        var response = await SignInAsync(browser, page, "admin", "not-the-password");

        // A refused sign-in answers 200 with the form again instead of redirecting.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var body = await response.Content.ReadAsStringAsync();
        Assert.Contains("Wrong user or password!", body);
        Assert.Contains("name=\"Password\"", body);

        // No sign-in cookie was set, so the home page still redirects to sign-in.
        var home = await browser.GetAsync("/");
        Assert.Equal(HttpStatusCode.Redirect, home.StatusCode);
        Assert.Contains("/Accounts/Login", home.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task EveryViewUnderViews_CompilesThroughTheConsolesRazorViewEngine()
    {
        // The views are compiled at run time: a view that does not compile shows only when it is opened.
        var compiler = console.Services.GetRequiredService<Microsoft.AspNetCore.Mvc.Razor.Compilation.IViewCompilerProvider>().GetCompiler();
        var root = console.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath;
        // _ViewImports files are left out, as they are not views of their own.
        var views = Directory.GetFiles(System.IO.Path.Combine(root, "Views"), "*.cshtml", SearchOption.AllDirectories)
            .Where(path => System.IO.Path.GetFileName(path) != "_ViewImports.cshtml")
            .Select(path => "/" + System.IO.Path.GetRelativePath(root, path).Replace('\\', '/'));
        // A concurrent bag, because the views compile in parallel.
        var failures = new System.Collections.Concurrent.ConcurrentBag<string>();

        await Parallel.ForEachAsync(views, async (view, _) =>
        {
            try { await compiler.CompileAsync(view); }
            catch (Exception e) { failures.Add($"{view}: {e.Message}"); }
        });

        // The message lists every view that failed, with its error.
        Assert.True(failures.IsEmpty, string.Join("\n", failures));
    }

    [Fact]
    public async Task SignInPage_OpenedWithAutomaticSignInTurnedOff_AsAfterA401_ShowsTheSignInFormOfTheDefaultTenant()
    {
        using var browser = console.CreateBrowser();

        var (status, page) = await FollowAsync(browser, await browser.GetAsync("/Accounts/Login?disableAutomaticLogin=true"));

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("name=\"UserName\"", page);
        // Even with automatic sign-in off, the form carries the tenant field SignInAsync reads.
        Assert.Contains("name=\"DralaDexId\"", page);
    }

    internal static Task<HttpResponseMessage> SignInAsync(HttpClient browser, string loginPage, string userName, string password)
    {
        // Either attribute order matches: group 1 when name comes before value, group 2 otherwise;
        // with no match both are empty and an empty tenant is posted.
        var tenant = Regex.Match(loginPage, "name=\"DralaDexId\"[^>]*value=\"([^\"]*)\"|value=\"([^\"]*)\"[^>]*name=\"DralaDexId\"");
        return browser.PostAsync("/Accounts/Login", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["DralaDexId"] = tenant.Groups[1].Success ? tenant.Groups[1].Value : tenant.Groups[2].Value,
            ["UserName"] = userName,
            ["Password"] = password,
        }));
    }

    /// <summary>Follows the redirects of a response as a browser does, with the client's cookies.</summary>
    internal static async Task<(HttpStatusCode Status, string Body)> FollowAsync(HttpClient browser, HttpResponseMessage response)
    {
        // At most ten hops; it stops at the first answer that is not 3xx or has no Location. Each
        // hop is a GET, as browsers do after a 302, and a relative Location resolves against
        // BaseAddress.
        for (var hops = 0; hops < 10 && response.Headers.Location != null && (int)response.StatusCode is >= 300 and < 400; hops++)
        {
            response = await browser.GetAsync(response.Headers.Location);
        }
        // Only the last response's status and body are returned.
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
