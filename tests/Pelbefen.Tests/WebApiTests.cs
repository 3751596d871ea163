using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Npgsql;
using Pelbefen.Web.API;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Models;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Starts the real Web.API program (Program.CreateHostBuilder and its Startup) in memory against
/// the PostgreSQL that .ci/run starts, on a database of its own that the program creates, migrates
/// and seeds itself; the database is dropped afterwards.
/// </summary>
public sealed class WebApiFixture : WebApplicationFactory<Program>, IAsyncLifetime
{
    private const string ServerConnectionString = "Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen";

    public string DatabaseName { get; } = "pelbefen_test_" + Guid.NewGuid().ToString("N");

    public HttpClient Client { get; private set; } = null!;

    private readonly string certificatePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pelbefen_test_" + Guid.NewGuid().ToString("N") + ".pfx");
    private readonly string certificatePassword;

    public WebApiFixture()
    {
        // Main is not run here; it is what makes the data directory with its settings, sets the
        // webhost ids and makes the TLS certificate.
        Program.CopyConfigurationToDataDirectory();
        Program.Options ??= new WebHostOptions();
        certificatePassword = TlsCertificateGenerator.Create(certificatePath);
        // Kestrel, as the program runs (its Negotiate sign-in needs it), on free loopback ports.
        UseKestrel();
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.ConfigureAppConfiguration((_, configuration) =>
        {
            var settings = new Dictionary<string, string?>
            {
                ["Provider"] = "PostgreSQL",
                ["DatabasePerTenant"] = "False",
                ["connectionStrings:PostgreSQL"] = $"{ServerConnectionString};Database={DatabaseName}",
                ["Kestrel:Endpoints:Http:Url"] = "http://127.0.0.1:0",
                ["Kestrel:Endpoints:Https:Url"] = "https://127.0.0.1:0",
                ["Kestrel:Endpoints:Https:Certificate:Path"] = certificatePath,
                ["Kestrel:Endpoints:Https:Certificate:Password"] = certificatePassword,
            };
            // Only the database initializer (always on) runs; no background service is started.
            foreach (var service in new HostedServicesOptions().Autostart.Keys)
            {
                settings[$"Services:Autostart:{service}"] = "false";
            }
            configuration.AddInMemoryCollection(settings);
        });
    }

    public Task InitializeAsync()
    {
        // Building the server runs the hosted services' start, so the schema and seed data exist
        // once the client is made.
        CreateClient().Dispose();
        // The program's own self-signed certificate is the one trusted.
        var thumbprint = System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadPkcs12FromFile(certificatePath, certificatePassword).Thumbprint;
        Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, ServerCertificateCustomValidationCallback = (_, certificate, _, _) => certificate?.Thumbprint == thumbprint })
        {
            BaseAddress = new Uri(Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First(x => x.StartsWith("https")))
        };
        return Task.CompletedTask;
    }

    public new async Task DisposeAsync()
    {
        Client.Dispose();
        await base.DisposeAsync();
        File.Delete(certificatePath);
        NpgsqlConnection.ClearAllPools();
        await using var connection = new NpgsqlConnection(ServerConnectionString + ";Database=postgres");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{DatabaseName}\" WITH (FORCE)", connection);
        await command.ExecuteNonQueryAsync();
    }

    public async Task<Guid> GetDefaultTenantIdAsync()
    {
        var tenant = JObject.Parse(await Client.GetStringAsync("/api/Core/DralaDexs/Default"));
        return Guid.Parse(tenant.Value<string>("id")!);
    }

    public Task<HttpResponseMessage> SignInAsync(Guid tenantId, string username, string password)
        => Client.PostAsJsonAsync("/api/core/sessions", new { dralaDexId = tenantId, username, password });
}

[Collection("Web programs")]
public class WebApiTests
{
    private readonly WebApiFixture api;

    public WebApiTests(WebConsoleFixture programs)
    {
        api = programs.Api;
    }

    [Fact]
    public async Task SeededAdmin_SignsIn_AndReadsItsAuthorization_WhichNeedsTheToken()
    {
        var tenantId = await api.GetDefaultTenantIdAsync();

        var signIn = await api.SignInAsync(tenantId, "admin", "admin");
        Assert.Equal(HttpStatusCode.OK, signIn.StatusCode);
        var session = JObject.Parse(await signIn.Content.ReadAsStringAsync());
        Assert.True(session.Value<bool>("isSuccess"));
        var token = session.Value<string>("authenticationToken");
        Assert.False(string.IsNullOrEmpty(token));

        using var anonymous = new HttpRequestMessage(HttpMethod.Get, "/api/core/sessions/current-authorization");
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.Client.SendAsync(anonymous)).StatusCode);

        // The seeded Administrator role and its permissions, read back with the token.
        using var authorized = new HttpRequestMessage(HttpMethod.Get, "/api/core/sessions/current-authorization");
        authorized.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        var authorization = await api.Client.SendAsync(authorized);
        Assert.Equal(HttpStatusCode.OK, authorization.StatusCode);
        var body = JObject.Parse(await authorization.Content.ReadAsStringAsync());
        Assert.Contains("Administrator", body["roleNames"]!.Values<string>());
        Assert.NotEmpty(body["permissionCodes"]!);
    }

    [Fact]
    public async Task WrongPassword_IsRefused_WithoutAToken()
    {
        var tenantId = await api.GetDefaultTenantIdAsync();

        var signIn = await api.SignInAsync(tenantId, "admin", "not-the-password");

        Assert.Equal(HttpStatusCode.BadRequest, signIn.StatusCode);
        Assert.DoesNotContain("authenticationToken", await signIn.Content.ReadAsStringAsync(), StringComparison.OrdinalIgnoreCase);
    }
}
