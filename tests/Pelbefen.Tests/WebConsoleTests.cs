extern alias WebConsole;

using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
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
    public WebApiFixture Api { get; } = new WebApiFixture();

    private Uri apiAddress = null!;
    private string apiThumbprint = null!;

    public WebConsoleFixture()
    {
        // Kestrel, as the program runs (its Negotiate sign-in needs it), on a free loopback port.
        UseKestrel();
    }

    public async Task InitializeAsync()
    {
        await Api.InitializeAsync();
        apiAddress = Api.Client.BaseAddress!;
        var apiConfiguration = Api.Services.GetRequiredService<IConfiguration>();
        apiThumbprint = X509CertificateLoader.LoadPkcs12FromFile(
            apiConfiguration["Kestrel:Endpoints:Https:Certificate:Path"]!,
            apiConfiguration["Kestrel:Endpoints:Https:Certificate:Password"]).Thumbprint;

        // Program.cs reads the user secrets as not optional: an empty store is made when there is none.
        var secrets = Microsoft.Extensions.Configuration.UserSecrets.PathHelper.GetSecretsPathFromSecretsId("pelbefen-web-console");
        if (!File.Exists(secrets))
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(secrets)!);
            await File.WriteAllTextAsync(secrets, "{}");
        }
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Production");
        builder.UseSetting("ApiClientBaseAddress", apiAddress.ToString());
        builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ApiClientBaseAddress"] = apiAddress.ToString(),
            ["Kestrel:Endpoints:Http:Url"] = "http://127.0.0.1:0",
        }));
        builder.ConfigureTestServices(services =>
        {
            foreach (var client in new[] { "apiClient", "ServiceAccountClient" })
            {
                services.Configure<HttpClientFactoryOptions>(client, options =>
                {
                    options.HttpClientActions.Add(http => http.BaseAddress = apiAddress);
                    options.HttpMessageHandlerBuilderActions.Add(handlers =>
                    {
                        if (handlers.PrimaryHandler is HttpClientHandler handler)
                        {
                            handler.ServerCertificateCustomValidationCallback = (_, certificate, _, _) => certificate?.Thumbprint == apiThumbprint;
                        }
                    });
                });
            }
        });
    }

    /// <summary>A client with its own cookies, like one browser, on the console's loopback address.</summary>
    public HttpClient CreateBrowser() => new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true, CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()),
    };

    public new async Task DisposeAsync()
    {
        await base.DisposeAsync();
        await Api.DisposeAsync();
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
        Assert.Equal(HttpStatusCode.Redirect, serviceDesk.StatusCode);
        Assert.Contains("/Accounts/AccessDenied", serviceDesk.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task WrongPassword_IsRefused_OnTheSignInPage()
    {
        using var browser = console.CreateBrowser();
        var (_, page) = await FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));

        var response = await SignInAsync(browser, page, "admin", "not-the-password");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var body = await response.Content.ReadAsStringAsync();
        Assert.Contains("Wrong user or password!", body);
        Assert.Contains("name=\"Password\"", body);

        var home = await browser.GetAsync("/");
        Assert.Equal(HttpStatusCode.Redirect, home.StatusCode);
        Assert.Contains("/Accounts/Login", home.Headers.Location!.OriginalString);
    }

    private static Task<HttpResponseMessage> SignInAsync(HttpClient browser, string loginPage, string userName, string password)
    {
        var tenant = Regex.Match(loginPage, "name=\"DralaDexId\"[^>]*value=\"([^\"]*)\"|value=\"([^\"]*)\"[^>]*name=\"DralaDexId\"");
        return browser.PostAsync("/Accounts/Login", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["DralaDexId"] = tenant.Groups[1].Success ? tenant.Groups[1].Value : tenant.Groups[2].Value,
            ["UserName"] = userName,
            ["Password"] = password,
        }));
    }

    /// <summary>Follows the redirects of a response as a browser does, with the client's cookies.</summary>
    private static async Task<(HttpStatusCode Status, string Body)> FollowAsync(HttpClient browser, HttpResponseMessage response)
    {
        for (var hops = 0; hops < 10 && response.Headers.Location != null && (int)response.StatusCode is >= 300 and < 400; hops++)
        {
            response = await browser.GetAsync(response.Headers.Location);
        }
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
