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
    private readonly WebConsoleFixture programs;

    public WebApiTests(WebConsoleFixture programs)
    {
        api = programs.Api;
        this.programs = programs;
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
    public async Task ApiClient_WithApiPermissions_ReadsTheRoutesWhoseQueriesHadNoHandler_AndServerInfoGivesItsDescription()
    {
        // A role holding every permission its dialog offers (the API ones too), given to a new login.
        using var admin = await programs.CreateSignedInBrowserAsync();
        var role = await UsersAccessConsoleTests.CreateRoleAsync(admin, "API reader role");
        var offered = System.Text.RegularExpressions.Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\"");
        var grant = offered.Select(x => ("grantedPermissions", x.Groups[1].Value)).Prepend(("roleId", role)).ToArray();
        Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", UsersAccessConsoleTests.Form(grant))).StatusCode);
        await UsersAccessConsoleTests.CreateLoginAsync(admin, "api.reader", role);
        var tenantId = await api.GetDefaultTenantIdAsync();
        var token = JObject.Parse(await (await api.SignInAsync(tenantId, "api.reader", UsersAccessConsoleTests.Password)).Content.ReadAsStringAsync()).Value<string>("authenticationToken");
        async Task<(HttpStatusCode Status, JObject Body)> GetAsync(string route)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, route);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = await api.Client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            return (response.StatusCode, text.StartsWith("{") ? JObject.Parse(text) : new JObject { ["text"] = text });
        }

        var info = await GetAsync("/api/serverinfo");
        Assert.Equal("dev", (string?)info.Body["description"]?["environment"]);
        Assert.Equal(JTokenType.Date, info.Body["description"]!["timestamp"]!.Type);

        // A contract and a stored Jira project (list rows with no parent to make first), and an issue-type link of a form.
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        Guid contract = Guid.NewGuid(), link = Guid.NewGuid();
        await using (var insert = new NpgsqlCommand(
            "INSERT INTO \"IssueFormDefinition\" (\"Id\", \"IssueTypeId\", \"IssueCageoryId\", \"FormDefinitionId\", \"Agent\", \"User\", \"DralaDexId\") SELECT @link, (SELECT min(\"Id\"::text)::uuid FROM \"IssueType\"), @link, (SELECT min(\"Id\"::text)::uuid FROM \"FormDefinition\"), true, false, @tenant RETURNING \"FormDefinitionId\";" +
            "INSERT INTO \"CRUContract\" (\"Id\", \"Number\", \"DateOfConclusion\", \"SubjectValue\", \"IsFinancedFromFunds\", \"Status\", \"OxStatus\", \"PeriodType\", \"DralaDexId\") VALUES (@contract, 'CRU/87', current_date, 10, false, 0, 0, 0, @tenant);" +
            "INSERT INTO \"JiraProject\" (\"Id\", \"Name\", \"Key\", \"Disabled\", \"JiraId\", \"DralaDexId\") VALUES (@link, 'Project 87', 'P87', false, '10087', @tenant)", db))
        {
            insert.Parameters.AddWithValue("contract", contract);
            insert.Parameters.AddWithValue("link", link);
            insert.Parameters.AddWithValue("tenant", tenantId);
            var form = (Guid)(await insert.ExecuteScalarAsync())!;

            var links = await GetAsync($"/api/core/FormDefinitions/GetIssueFormByFormDefinition?FormDefinitionId={form}");
            Assert.Equal(HttpStatusCode.OK, links.Status);
            Assert.True((bool)Assert.Single(links.Body["_data"]!, x => (string?)x["id"] == link.ToString())["agent"]!);
            Assert.Empty((await GetAsync($"/api/core/FormDefinitions/GetIssueFormByFormDefinition?FormDefinitionId={Guid.NewGuid()}")).Body["_data"]!);
        }

        // Each list answers the rows its table holds.
        foreach (var (route, table) in new[] { ("AgentsInventory/AgentTaskScheduled", "AgentTaskScheduled"), ("AgentsInventory/AgentTaskScheduledLog", "AgentTaskScheduledLog"),
            ("cmdb/assetciTypeFormAttributes", "AssetCITypeFormAttribute"), ("CMDB/ConfigurationItemHistory", "ConfigurationItemHistory"), ("CMDB/ConfigurationItemNotes", "ConfigurationItemNotes"),
            ("core/CRUContracts", "CRUContract"), ("HelpDesk/IssueHttpRequestHistory", "IssueHttpRequestHistory"), ("HelpDesk/IssuePreview", "IssuePreview"),
            ("AgentsInventory/ScanARP/GetScanArpVulnerabilities", "ScanARPRelation"), ("HelpDesk/JiraProjects", "JiraProject") })
        {
            var (status, body) = await GetAsync("/api/" + route);
            Assert.True(status == HttpStatusCode.OK, route + ": " + body);
            await using var count = new NpgsqlCommand($"SELECT count(*) FROM \"{table}\"", db);
            Assert.Equal(Convert.ToInt32(await count.ExecuteScalarAsync()), body["_data"]!.Count());
        }
        Assert.Contains((await GetAsync("/api/core/CRUContracts")).Body["_data"]!, x => (string?)x["number"] == "CRU/87");
        Assert.Contains((await GetAsync("/api/HelpDesk/JiraProjects")).Body["_data"]!, x => (string?)x["key"] == "P87");

        // The service-category lookups answer a one-item list, null where nothing matches.
        Assert.Equal(JTokenType.Null, Assert.Single((await GetAsync($"/api/HelpDesk/ServiceCategories/GetServiceCategoryCodeByCategoryId?ServiceCategoryId={Guid.NewGuid()}")).Body["_data"]!).Type);
        Assert.Equal(JTokenType.Null, Assert.Single((await GetAsync("/api/HelpDesk/ServiceCategories/GetServiceCategoryIdByFullPath?FullPath=none")).Body["_data"]!).Type);
    }

    [Fact]
    public async Task Login_FoundByItsExternalKey_GetsThePasswordGiven_ThroughTheApi()
    {
        // A login holding every API permission its role's dialog offers, keyed as a users import keys it.
        using var admin = await programs.CreateSignedInBrowserAsync();
        var role = await UsersAccessConsoleTests.CreateRoleAsync(admin, "API external key role");
        var offered = System.Text.RegularExpressions.Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\"");
        Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", UsersAccessConsoleTests.Form(offered.Select(x => ("grantedPermissions", x.Groups[1].Value)).Prepend(("roleId", role)).ToArray()))).StatusCode);
        var login = await UsersAccessConsoleTests.CreateLoginAsync(admin, "api.keyed", role);
        await using (var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}"))
        {
            await db.OpenAsync();
            await using var update = new NpgsqlCommand("UPDATE \"UserLogin\" SET \"ExternalKey\" = 'FK-KEY-1' WHERE \"Id\" = @login", db);
            update.Parameters.AddWithValue("login", login);
            await update.ExecuteNonQueryAsync();
        }
        var tenantId = await api.GetDefaultTenantIdAsync();
        var token = JObject.Parse(await (await api.SignInAsync(tenantId, "api.keyed", UsersAccessConsoleTests.Password)).Content.ReadAsStringAsync()).Value<string>("authenticationToken");
        async Task<HttpResponseMessage> SetAsync(string key)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, "/api/Core/Accounts/SetPasswordByLoginExternalKey") { Content = JsonContent.Create(new { accountIdentifier = key, password = "Keyed789!Keyed789!" }) };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await api.Client.SendAsync(request);
        }

        var unknown = await SetAsync("FK-KEY-NONE");
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        Assert.Contains("Account with the given identifier was not found!", await unknown.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.OK, (await SetAsync("FK-KEY-1")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await api.SignInAsync(tenantId, "api.keyed", "Keyed789!Keyed789!")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await api.SignInAsync(tenantId, "api.keyed", UsersAccessConsoleTests.Password)).StatusCode);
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
