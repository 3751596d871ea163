/*
 * Runs the Web API program in memory on real HTTPS ports against a PostgreSQL database of its own,
 * and drives it as an HTTP client. WebApiFixture adds settings that point the program at a
 * uniquely named database and switch off every autostarted background service. After the server is
 * built, it makes a client that trusts only the certificate it generated, and on disposal it drops
 * that database. WebApiTests reaches the fixture through the shared collection fixture and signs
 * in logins made through the console, each holding a role granted every offered permission. It
 * seeds rows by SQL where no route makes them, and checks status codes and the `_data` arrays of
 * the JSON answers; several tests first delete a login's data-access levels to check refusals.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using DralaDex.Web.API.Services;
using Newtonsoft.Json.Linq;
using Npgsql;
using Pelbefen.Web.API;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Models;
using Pelbefen.Web.API.Services;
using Pelbefen.Shared.WorkSchedules;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Starts the real Web.API program (Program.CreateHostBuilder and its Startup) in memory against
/// the PostgreSQL that .ci/run starts, on a database of its own that the program creates, migrates
/// and seeds itself; the database is dropped afterwards.
/// </summary>
public sealed class WebApiFixture : WebApplicationFactory<Program>, IAsyncLifetime
{
    /// <summary>
    /// A server-level connection string with no database: the fixture's database name is appended
    /// for the program, and postgres is appended for dropping it, since PostgreSQL cannot drop the
    /// database a connection is using.
    /// </summary>
    private const string ServerConnectionString = "Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen";

    /// <summary>
    /// New for each fixture instance, so separate runs never share or collide on a database; the N
    /// format has no hyphens, which keeps the name plain inside the connection string and the DROP
    /// statement.
    /// </summary>
    public string DatabaseName { get; } = "pelbefen_test_" + Guid.NewGuid().ToString("N");

    /// <summary>
    /// Assigned only in InitializeAsync and null! until then, so it must not be used before xUnit
    /// has initialized the fixture.
    /// </summary>
    public HttpClient Client { get; private set; } = null!;

    /// <summary>
    /// A temporary .pfx path unique to this instance; the constructor writes the file there and
    /// DisposeAsync deletes it.
    /// </summary>
    private readonly string certificatePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pelbefen_test_" + Guid.NewGuid().ToString("N") + ".pfx");
    /// <summary>
    /// The password the generator returns; Kestrel's HTTPS endpoint needs it, and so does
    /// InitializeAsync when it loads the file again for its thumbprint.
    /// </summary>
    private readonly string certificatePassword;

    /// <summary>
    /// Runs before InitializeAsync; the data directory, options and certificate must all exist
    /// before the host is built on first use.
    /// </summary>
    public WebApiFixture()
    {
        // Main is not run here; it is what makes the data directory with its settings, sets the
        // webhost ids and makes the TLS certificate.
        Program.CopyConfigurationToDataDirectory();
        // Leaves options already set in this process in place and assigns defaults only when none
        // exist.
        Program.Options ??= new WebHostOptions();
        // Writes the certificate to certificatePath and returns its password; it must run before
        // the host is built, because the Kestrel settings below point at that file.
        certificatePassword = TlsCertificateGenerator.Create(certificatePath);
        // Kestrel, as the program runs (its Negotiate sign-in needs it), on free loopback ports.
        UseKestrel();
    }

    /// <summary>
    /// The sources added here come after the program's own configuration, so for equal keys these
    /// values win over the data directory's settings.
    /// </summary>
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.ConfigureAppConfiguration((_, configuration) =>
        {
            // Port 0 on both endpoints lets the operating system choose free ports, and
            // InitializeAsync reads the real ones back; the connection string puts the fixture's
            // own database name after the server part.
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
                // Every key of the default Autostart map is switched off, so a service later added
                // to that map is off here too without any change to this loop.
                settings[$"Services:Autostart:{service}"] = "false";
            }
            configuration.AddInMemoryCollection(settings);
        });
    }

    /// <summary>
    /// Runs once before the tests that share the fixture; all its work is synchronous, hence the
    /// completed task.
    /// </summary>
    public Task InitializeAsync()
    {
        // Building the server runs the hosted services' start, so the schema and seed data exist
        // once the client is made.
        CreateClient().Dispose();
        // The program's own self-signed certificate is the one trusted.
        var thumbprint = System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadPkcs12FromFile(certificatePath, certificatePassword).Thumbprint;
        // Redirects are not followed, so a test sees a 3xx answer itself rather than the page it
        // leads to. The callback accepts a server certificate only when its thumbprint equals that
        // of the generated file, and a null certificate compares unequal.
        Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, ServerCertificateCustomValidationCallback = (_, certificate, _, _) => certificate?.Thumbprint == thumbprint })
        {
            // Once Kestrel has started, the addresses feature holds the ports actually bound in
            // place of 0; the https prefix picks the TLS endpoint, and First throws if none was
            // bound.
            BaseAddress = new Uri(Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First(x => x.StartsWith("https")))
        };
        return Task.CompletedTask;
    }

    /// <summary>
    /// new hides the factory's own DisposeAsync so that xUnit's IAsyncLifetime call runs this one.
    /// The order matters: the client and host go first so the program closes its connections, then
    /// the certificate file is removed. Clearing the pools then ensures that no idle pooled
    /// connection keeps the database open when it is dropped.
    /// </summary>
    public new async Task DisposeAsync()
    {
        Client.Dispose();
        await base.DisposeAsync();
        File.Delete(certificatePath);
        NpgsqlConnection.ClearAllPools();
        // Connects to the postgres maintenance database, since a database cannot be dropped from a
        // connection to itself.
        await using var connection = new NpgsqlConnection(ServerConnectionString + ";Database=postgres");
        await connection.OpenAsync();
        // The name holds only the fixed prefix and hex digits. IF EXISTS keeps disposal from
        // throwing when startup never created the database, and WITH (FORCE) ends any session
        // still attached.
        await using var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{DatabaseName}\" WITH (FORCE)", connection);
        await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Reads the default tenant through the route with no token and parses its id; it throws if the
    /// body lacks a parseable id, and tests call it again rather than caching it.
    /// </summary>
    public async Task<Guid> GetDefaultTenantIdAsync()
    {
        var tenant = JObject.Parse(await Client.GetStringAsync("/api/Core/DralaDexs/Default"));
        return Guid.Parse(tenant.Value<string>("id")!);
    }

    /// <summary>
    /// The anonymous object's property names become the JSON field names, with dralaDexId carrying
    /// the tenant. The response is returned unchecked so that callers can assert both success and
    /// refusal.
    /// </summary>
    public Task<HttpResponseMessage> SignInAsync(Guid tenantId, string username, string password)
        => Client.PostAsJsonAsync("/api/core/sessions", new { dralaDexId = tenantId, username, password });
}

/// <summary>
/// The collection shares one WebConsoleFixture, and the API fixture is reached through its Api
/// property, so every test here runs against one program and one database rather than one per test.
/// </summary>
[Collection("Web programs")]
public class WebApiTests
{
    private readonly WebApiFixture api;
    /// <summary>
    /// Kept for the helpers that act through the console programs: creating roles and logins, and
    /// registering or adding agents.
    /// </summary>
    private readonly WebConsoleFixture programs;

    public WebApiTests(WebConsoleFixture programs)
    {
        api = programs.Api;
        this.programs = programs;
    }

    /// <summary>
    /// Checks the bearer flow end to end: the seeded admin login signs in, the authorization route
    /// answers 401 without a header, and with the token it lists the Administrator role and a
    /// non-empty set of permission codes.
    /// </summary>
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

        // This request carries no Authorization header; its 401 shows that the 200 below comes
        // from the token and not from an open route.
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

    /// <summary>
    /// Signs in with every offered permission and checks the server-info description. It then seeds
    /// a form link, a contract and a project by SQL, and compares each list route's row count with
    /// a direct count of its table.
    /// </summary>
    [Fact]
    public async Task ApiClient_WithApiPermissions_ReadsTheRoutesWhoseQueriesHadNoHandler_AndServerInfoGivesItsDescription()
    {
        // Each test uses its own login name, because the helper creates a new role and login under
        // it in the shared database.
        var call = await SignInWithApiPermissionsAsync("api.reader");
        var tenantId = await api.GetDefaultTenantIdAsync();
        // Shorthand for GETs without a body, returning the helper's status and parsed body.
        Task<(HttpStatusCode Status, JObject Body)> GetAsync(string route) => call(HttpMethod.Get, route, null);

        var info = await GetAsync("/api/serverinfo");
        Assert.Equal("dev", (string?)info.Body["description"]?["environment"]);
        // Newtonsoft's parser turns ISO date strings into Date tokens by default, so the Date type
        // shows the timestamp came as a date and not as free text.
        Assert.Equal(JTokenType.Date, info.Body["description"]!["timestamp"]!.Type);

        // A contract and a stored Jira project (list rows with no parent to make first), and an issue-type link of a form.
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        Guid contract = Guid.NewGuid(), link = Guid.NewGuid();
        // Three statements in one command. The first links the lowest existing issue type and form
        // definition ids (min over their text form is a fixed pick) and returns the form id, which
        // ExecuteScalar takes from that first result set. The same link guid is used as the link's
        // id, its category column and the project's id.
        await using (var insert = new NpgsqlCommand(
            "INSERT INTO \"IssueFormDefinition\" (\"Id\", \"IssueTypeId\", \"IssueCageoryId\", \"FormDefinitionId\", \"Agent\", \"User\", \"DralaDexId\") SELECT @link, (SELECT min(\"Id\"::text)::uuid FROM \"IssueType\"), @link, (SELECT min(\"Id\"::text)::uuid FROM \"FormDefinition\"), true, false, @tenant RETURNING \"FormDefinitionId\";" +
            "INSERT INTO \"CRUContract\" (\"Id\", \"Number\", \"DateOfConclusion\", \"SubjectValue\", \"IsFinancedFromFunds\", \"Status\", \"OxStatus\", \"PeriodType\", \"DralaDexId\") VALUES (@contract, 'CRU/87', current_date, 10, false, 0, 0, 0, @tenant);" +
            "INSERT INTO \"JiraProject\" (\"Id\", \"Name\", \"Key\", \"Disabled\", \"JiraId\", \"DralaDexId\") VALUES (@link, 'Project 87', 'P87', false, '10087', @tenant)", db))
        {
            insert.Parameters.AddWithValue("contract", contract);
            insert.Parameters.AddWithValue("link", link);
            insert.Parameters.AddWithValue("tenant", tenantId);
            // The form id comes from the RETURNING row of the first statement; the remaining
            // statements still run before the scalar is returned.
            var form = (Guid)(await insert.ExecuteScalarAsync())!;

            var links = await GetAsync($"/api/core/FormDefinitions/GetIssueFormByFormDefinition?FormDefinitionId={form}");
            Assert.Equal(HttpStatusCode.OK, links.Status);
            // The predicate picks the one link whose id is the inserted guid, so other links of
            // the same form do not matter; its agent flag must be the true that was inserted.
            Assert.True((bool)Assert.Single(links.Body["_data"]!, x => (string?)x["id"] == link.ToString())["agent"]!);
            // A random form id has no links, so the answer must be an empty list rather than an
            // error.
            Assert.Empty((await GetAsync($"/api/core/FormDefinitions/GetIssueFormByFormDefinition?FormDefinitionId={Guid.NewGuid()}")).Body["_data"]!);
        }

        // Each list answers the rows its table holds.
        foreach (var (route, table) in new[] { ("AgentsInventory/AgentTaskScheduled", "AgentTaskScheduled"), ("AgentsInventory/AgentTaskScheduledLog", "AgentTaskScheduledLog"),
            ("cmdb/assetciTypeFormAttributes", "AssetCITypeFormAttribute"), ("CMDB/ConfigurationItemHistory", "ConfigurationItemHistory"), ("CMDB/ConfigurationItemNotes", "ConfigurationItemNotes"),
            ("core/CRUContracts", "CRUContract"), ("HelpDesk/IssueHttpRequestHistory", "IssueHttpRequestHistory"), ("HelpDesk/IssuePreview", "IssuePreview"),
            ("AgentsInventory/ScanARP/GetScanArpVulnerabilities", "ScanARPRelation"), ("HelpDesk/JiraProjects", "JiraProject") })
        {
            // Whole counts are compared, so each route must return every row of its table; paging
            // or a filter that drops rows would fail here. The route and body go into the message,
            // so a failure names the route.
            var (status, body) = await GetAsync("/api/" + route);
            Assert.True(status == HttpStatusCode.OK, route + ": " + body);
            await using var count = new NpgsqlCommand($"SELECT count(*) FROM \"{table}\"", db);
            Assert.Equal(Convert.ToInt32(await count.ExecuteScalarAsync()), body["_data"]!.Count());
        }
        // Beyond the counts, the rows inserted above must appear in their lists, matched by their
        // number and key.
        Assert.Contains((await GetAsync("/api/core/CRUContracts")).Body["_data"]!, x => (string?)x["number"] == "CRU/87");
        Assert.Contains((await GetAsync("/api/HelpDesk/JiraProjects")).Body["_data"]!, x => (string?)x["key"] == "P87");

        // The service-category lookups answer a one-item list, null where nothing matches.
        Assert.Equal(JTokenType.Null, Assert.Single((await GetAsync($"/api/HelpDesk/ServiceCategories/GetServiceCategoryCodeByCategoryId?ServiceCategoryId={Guid.NewGuid()}")).Body["_data"]!).Type);
        // Both lookups wrap their answer in a one-element array whose element is JSON null when
        // nothing matches: here a random category id and the path none.
        Assert.Equal(JTokenType.Null, Assert.Single((await GetAsync("/api/HelpDesk/ServiceCategories/GetServiceCategoryIdByFullPath?FullPath=none")).Body["_data"]!).Type);
    }

    /// <summary>
    /// Reads single rows by id on routes whose rows only agent scans and the task scheduler create.
    /// An agent is registered and pushes scans, the pushers are run by hand, and a task is
    /// scheduled for the agent before the reads.
    /// </summary>
    [Fact]
    public async Task ApiClient_WithApiPermissions_ReadsByIdTheRowsOfTheRoutesWhoseReadsHadNoHandler_AMissingIdAnswers404_AndTheScannedNames()
    {
        var call = await SignInWithApiPermissionsAsync("api.byid");
        Task<(HttpStatusCode Status, JObject Body)> GetAsync(string route) => call(HttpMethod.Get, route, null);

        // An agent pushes a software and a hardware scan, which the API's pushers (started here, as
        // Services:Autostart starts them) store, and a task for it is scheduled.
        var agents = new AgentsConsoleTests(programs);
        // An eight-hex-digit suffix makes the tag, and every name built from it, unique in the
        // shared database, so later lookups by name find only this test's rows.
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        var (agentId, agentToken) = await agents.RegisterAndSignInAgentAsync(tag);
        await agents.AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/SendWindowsHardwareScan", agentToken, new { agentId = -1, pelbefenAgentId = agentId, processors = new[] { new { name = "CPU " + tag, numberOfLogicalProcessors = 2 } } });
        await agents.AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/SendWindowsSoftwareScan", agentToken, new { agent_id = -1, pelbefenAgentId = agentId, arp = new[] { new { name = "Editor " + tag, version = "2.0" } } });
        // The fixture switches off background services, so these two are built from the host's
        // container and run here only for the wait below.
        HostedService[] pushers =
        [
            ActivatorUtilities.CreateInstance<ScanHardwareDatabasePusherBackgroundService>(api.Services),
            ActivatorUtilities.CreateInstance<ScanSoftwareDatabasePusherBackgroundService>(api.Services),
        ];
        foreach (var pusher in pushers)
        {
            await pusher.StartAsync(CancellationToken.None);
            // The signal is sent after StartAsync, so the pusher is already running when the work
            // for its worker type is signaled.
            api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(pusher.WorkerType);
        }
        JToken? software = null, processor = null;
        // Polls once a second for at most 30 tries and stops as soon as both rows are listed; a
        // row that never appears stays null, and the by-id loop below then gets a null id for it.
        for (var i = 0; i < 30 && (software == null || processor == null); i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            software = (await GetAsync($"/api/AgentsInventory/ScanSoftware?AgentId={agentId}")).Body["_data"]?.FirstOrDefault();
            processor = (await GetAsync($"/api/AgentsInventory/ScanWindowsProcessor?AgentId={agentId}")).Body["_data"]?.FirstOrDefault();
        }
        // Stopped before going on, so the pushers do not keep running in the shared host after
        // this test.
        foreach (var pusher in pushers)
            await pusher.StopAsync(CancellationToken.None);
        // Create routes answer a _data array whose first item holds the new id under a capitalized
        // Id, unlike the camel-case id of the read routes.
        var path = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskPath", new { name = "Path " + tag, description = "d" })).Body["_data"]![0]!["Id"];
        // The scheduled row is found by its definition id below; Single fails if scheduling made
        // no row for this definition or more than one.
        var definition = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskDefinition", new { type = 0, agentTaskPathId = path, agentIds = new[] { agentId }, scheduledExecutionDate = DateTime.Now })).Body["_data"]![0]!["Id"];
        var scheduled = (await GetAsync("/api/AgentsInventory/AgentTaskScheduled")).Body["_data"]!.Single(x => (string?)x["agentTaskDefinitionId"] == definition);

        // A Jira priority, which only a Jira synchronization stores, by SQL; the pushed application's unique id.
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        var priority = Guid.NewGuid();
        // Two statements: the insert yields no result set, so ExecuteScalar returns the select's
        // value, which is the unique application id the software pusher stored under the pushed
        // name.
        await using var sql = new NpgsqlCommand("INSERT INTO \"JiraIssuePriority\" (\"Id\", \"JiraId\", \"DralaDexId\") VALUES (@id, '134', @tenant); SELECT \"Id\" FROM \"UniqueARP\" WHERE \"ARPName\" = @name", db);
        sql.Parameters.AddWithValue("id", priority);
        sql.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        sql.Parameters.AddWithValue("name", "Editor " + tag);
        // The cast throws if the pusher never stored that name, because the select then returns no
        // row and the scalar is null.
        var application = (Guid)(await sql.ExecuteScalarAsync())!;

        // Each route reads its row by id (a seeded CI type form attribute among them) and answers 404 for an id that is none.
        foreach (var (route, id) in new[] { ("AgentsInventory/ScanSoftware", software?["id"]), ("AgentsInventory/ScanWindowsProcessor", processor?["id"]), ("AgentsInventory/AgentTaskScheduled", scheduled["id"]),
            ("cmdb/assetciTypeFormAttributes", (await GetAsync("/api/cmdb/assetciTypeFormAttributes")).Body["_data"]!.First()["id"]), ("HelpDesk/JiraIssuePriorities", priority.ToString()) })
        {
            // Needing no row of its own, the CI type form attribute takes its id from the first
            // seeded row of its list. A new random Guid is an id that no row has, so it must give
            // 404.
            var (status, body) = await GetAsync($"/api/{route}/{id}");
            Assert.True(status == HttpStatusCode.OK, route + ": " + body);
            // The by-id answer is still an array, and its first item must carry the id that was
            // asked for.
            Assert.Equal((string?)id, (string?)body["_data"]![0]!["id"]);
            Assert.Equal(HttpStatusCode.NotFound, (await GetAsync($"/api/{route}/{Guid.NewGuid()}")).Status);
        }

        // The names of the scanned applications, asked for by their unique ids as the assets list asks.
        var names = await call(HttpMethod.Post, "/api/AgentsInventory/ScanSoftware/GetSoftwareScanNames", new { softwareScanIds = new[] { application } });
        Assert.True(names.Status == HttpStatusCode.OK, names.Body.ToString());
        Assert.Equal("Editor " + tag, (string?)((JObject)names.Body["_data"]![0]!).Properties().Single().Value);
    }

    /// <summary>
    /// Runs create, read, update and delete routes end to end and expects 201, 200, 204 and then
    /// 404 in that order.
    /// </summary>
    [Fact]
    public async Task ApiClient_WithApiPermissions_CreatesUpdatesAndDeletesThroughTheRoutesWhoseCommandsHadNoHandler()
    {
        var call = await SignInWithApiPermissionsAsync("api.writer");
        Task<(HttpStatusCode Status, JObject Body)> GetAsync(string route) => call(HttpMethod.Get, route, null);

        // A queued rule action and a report type are made, read, updated and deleted, then read no more.
        foreach (var route in new[] { "/api/HelpDesk/RuleActionQueue", "/api/Reports/ReportDefinitionTypes" })
        {
            // An empty body is enough to create both kinds. The update below is also empty, so
            // only its status is checked, not any changed field.
            var created = await call(HttpMethod.Post, route, new { });
            Assert.True(created.Status == HttpStatusCode.Created, route + ": " + created.Body);
            var id = (string?)created.Body["_data"]![0]!["Id"];
            Assert.Equal(id, (string?)(await GetAsync($"{route}/{id}")).Body["_data"]![0]!["id"]);
            Assert.Equal(HttpStatusCode.OK, (await call(HttpMethod.Put, $"{route}/{id}", new { })).Status);
            Assert.Equal(HttpStatusCode.NoContent, (await call(HttpMethod.Delete, $"{route}/{id}", null)).Status);
            // The read after the delete must find nothing, which shows the delete removed the row
            // and did not only answer 204.
            Assert.Equal(HttpStatusCode.NotFound, (await GetAsync($"{route}/{id}")).Status);
        }

        // An agent (as a registration past the licence's limit adds it) is updated through both agent
        // routes, and the log of a run of a task scheduled for it is made, read and deleted.
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        // The agent is added through the agents console helper under the default tenant with this
        // tag, which the read below expects back as serviceTag.
        var agentId = await new AgentsConsoleTests(programs).AddPendingAgentAsync(await api.GetDefaultTenantIdAsync(), tag);
        foreach (var route in new[] { "Agents", "MobileAgents" })
            Assert.Equal(HttpStatusCode.OK, (await call(HttpMethod.Put, $"/api/AgentsInventory/{route}/{agentId}", new { })).Status);
        // Both updates were sent empty, yet the service tag is still the one the agent was added
        // with.
        Assert.Equal(tag, (string?)(await GetAsync($"/api/AgentsInventory/Agents/{agentId}")).Body["_data"]![0]!["serviceTag"]);
        var path = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskPath", new { name = "Path " + tag, description = "d" })).Body["_data"]![0]!["Id"];
        var definition = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskDefinition", new { type = 0, agentTaskPathId = path, agentIds = new[] { agentId }, scheduledExecutionDate = DateTime.Now })).Body["_data"]![0]!["Id"];
        var scheduled = (string?)(await GetAsync("/api/AgentsInventory/AgentTaskScheduled")).Body["_data"]!.Single(x => (string?)x["agentTaskDefinitionId"] == definition)["id"];
        // The log is tied to the agent and to the scheduled row found above, and status 1 is read
        // back below to show it was stored as sent.
        var log = await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskScheduledLog", new { agentId, agentTaskScheduledId = scheduled, status = 1 });
        Assert.True(log.Status == HttpStatusCode.Created, log.Body.ToString());
        var logId = (string?)log.Body["_data"]![0]!["Id"];
        Assert.Equal(1, (int)(await GetAsync($"/api/AgentsInventory/AgentTaskScheduledLog/{logId}")).Body["_data"]![0]!["status"]!);
        Assert.Equal(HttpStatusCode.NoContent, (await call(HttpMethod.Delete, $"/api/AgentsInventory/AgentTaskScheduledLog/{logId}", null)).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await GetAsync($"/api/AgentsInventory/AgentTaskScheduledLog/{logId}")).Status);

        // An attribute not yet on a CI type's form is put on it by the form's update, changed by it, then taken off.
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        // Pairs each form row with each attribute definition and keeps a pair whose attribute is
        // not yet on that CI type's form, LIMIT 1 taking any such pair. ReadAsync is asserted so
        // the test fails plainly when no such pair exists.
        await using var sql = new NpgsqlCommand("SELECT f.\"AssetCITypeId\", a.\"Id\" FROM \"AssetCITypeFormAttribute\" f, \"AttributeDefinition\" a WHERE NOT EXISTS (SELECT 1 FROM \"AssetCITypeFormAttribute\" o WHERE o.\"AssetCITypeId\" = f.\"AssetCITypeId\" AND o.\"AttributeId\" = a.\"Id\") LIMIT 1", db);
        Guid type, attribute;
        await using (var reader = await sql.ExecuteReaderAsync())
        {
            Assert.True(await reader.ReadAsync());
            (type, attribute) = (reader.GetGuid(0), reader.GetGuid(1));
        }
        // Finds the chosen attribute's row in the CI type's form list; SingleOrDefault gives null
        // when it is absent and throws if it appears twice.
        async Task<JToken?> FormRowAsync() => (await GetAsync($"/api/cmdb/assetciTypeFormAttributes?ciTypeId={type}")).Body["_data"]!.SingleOrDefault(x => (Guid?)x["attributeId"] == attribute);
        foreach (var label in new[] { "Label 134", "Label 134 changed" })
        {
            // The same PUT is sent with two labels: the first puts the attribute on the form, and
            // the second must change that row rather than add another, since FormRowAsync would
            // then throw on two matches.
            var put = await call(HttpMethod.Put, $"/api/cmdb/assetciTypeFormAttributes/{type}", new { cTypeId = type, attributes = new[] { new { ciTypeId = type, attributeId = attribute, layoutSectionNumber = 1, layoutOrderIndex = 40, label } } });
            Assert.Equal(HttpStatusCode.OK, put.Status);
            Assert.Equal(label, (string?)(await FormRowAsync())?["label"]);
        }
        var formRow = (string?)(await FormRowAsync())!["id"];
        // The delete takes the form row's own id, not the type's or the attribute's, and the read
        // after it must find no row.
        Assert.Equal(HttpStatusCode.NoContent, (await call(HttpMethod.Delete, $"/api/cmdb/assetciTypeFormAttributes/{formRow}", null)).Status);
        Assert.Null(await FormRowAsync());

        // A contract billing rate made through its route is deleted.
        Assert.Equal(HttpStatusCode.Created, (await call(HttpMethod.Post, "/api/core/organizationContractsBillingRate", new { name = "Rate " + tag, organizationIds = Array.Empty<Guid>() })).Status);
        // The create answer is not read for an id; the rate is found in the list by its tag-based
        // name, and Single fails if none or several match.
        var rate = (string?)(await GetAsync("/api/core/organizationContractsBillingRate")).Body["_data"]!.Single(x => (string?)x["name"] == "Rate " + tag)["id"];
        Assert.Equal(HttpStatusCode.NoContent, (await call(HttpMethod.Delete, $"/api/core/organizationContractsBillingRate/{rate}", null)).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await GetAsync($"/api/core/organizationContractsBillingRate/{rate}")).Status);
    }

    /// <summary>
    /// A role holding every permission its dialog offers (the API ones too), given to a new login;
    /// answers a call of the API as that login.
    /// </summary>
    private async Task<Func<HttpMethod, string, object?, Task<(HttpStatusCode Status, JObject Body)>>> SignInWithApiPermissionsAsync(string login)
    {
        // The console browser is signed in as admin, makes the role and the login, and is disposed
        // when this helper returns; the API token is obtained separately below.
        using var admin = await programs.CreateSignedInBrowserAsync();
        var role = await UsersAccessConsoleTests.CreateRoleAsync(admin, $"API {login} role");
        // Scrapes every checkbox value named grantedPermissions from the role's details page, so
        // the grant follows whatever the page offers without a list kept here.
        var offered = System.Text.RegularExpressions.Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\"");
        // Form fields: roleId first, then one grantedPermissions pair for each offered value, the
        // repeated field name carrying the several values.
        var grant = offered.Select(x => ("grantedPermissions", x.Groups[1].Value)).Prepend(("roleId", role)).ToArray();
        Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", UsersAccessConsoleTests.Form(grant))).StatusCode);
        await UsersAccessConsoleTests.CreateLoginAsync(admin, login, role);
        // Signs the new login in to the API with the shared test password; if that sign-in fails,
        // the token is null and the requests below carry no token value.
        var token = JObject.Parse(await (await api.SignInAsync(await api.GetDefaultTenantIdAsync(), login, UsersAccessConsoleTests.Password)).Content.ReadAsStringAsync()).Value<string>("authenticationToken");
        // The returned function captures the token. Each call builds a fresh request with a JSON
        // body only when one is given, and returns the status with the parsed body.
        return async (method, route, body) =>
        {
            using var request = new HttpRequestMessage(method, route) { Content = body == null ? null : JsonContent.Create(body) };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = await api.Client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            // A body that is not a JSON object, such as an empty, plain-text or array body, is
            // wrapped under text, so callers always get a JObject that an assertion message can
            // print.
            return (response.StatusCode, text.StartsWith("{") ? JObject.Parse(text) : new JObject { ["text"] = text });
        };
    }

    /// <summary>
    /// As <see cref="SignInWithApiPermissionsAsync"/>, with the data-access levels that the login's
    /// groups gave it at its sign-in taken away; answers the call and the database.
    /// </summary>
    private async Task<(Func<HttpMethod, string, object?, Task<(HttpStatusCode Status, JObject Body)>> Call, NpgsqlConnection Db)> SignInWithoutDataAccessAsync(string login)
    {
        var call = await SignInWithApiPermissionsAsync(login);
        // The open connection is handed to the caller, who owns it and disposes it with await
        // using.
        var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        // Deletes every data-access level row of the login's default user identity. The token was
        // issued while those rows still existed. The assert that some row was deleted shows the
        // sign-in had given levels to take away.
        await using var revoke = new NpgsqlCommand("DELETE FROM \"UserConcreteDataAccessLevel\" WHERE \"UserIdentityId\" = (SELECT \"DefaultUserIdentityId\" FROM \"UserLogin\" WHERE \"Username\" = @login)", db);
        revoke.Parameters.AddWithValue("login", login);
        Assert.NotEqual(0, await revoke.ExecuteNonQueryAsync());
        return (call, db);
    }

    /// <summary>
    /// With no data-access levels, the item list is empty while a by-id read of an existing item
    /// answers 403, not 404, so the refusal is about access and not absence.
    /// </summary>
    [Fact]
    public async Task ApiClient_WithoutDataAccess_IsRefusedAConfigurationItemByItsId_ThatItsListLeavesOut()
    {
        var (call, db) = await SignInWithoutDataAccessAsync("api.noci");
        await using var _ = db;
        // Any existing item will do, and the lowest id as text is a fixed pick; the cast throws if
        // the table has no rows.
        await using var sql = new NpgsqlCommand("SELECT min(\"Id\"::text) FROM \"ConfigurationItem\"", db);
        var ci = (string)(await sql.ExecuteScalarAsync())!;

        Assert.Empty((await call(HttpMethod.Get, "/api/cmdb/ConfigurationItems", null)).Body["_data"]!);
        Assert.Equal(HttpStatusCode.Forbidden, (await call(HttpMethod.Get, $"/api/cmdb/ConfigurationItems/{ci}", null)).Status);
    }

    [Fact]
    public async Task ApiClient_WithoutDataAccess_ListsNoOrganizationOfACostCenter()
    {
        // The organization is linked to a new cost center through a relation row; the list for
        // that cost center must answer 200 with no rows, so the organization is filtered out
        // rather than the request failing.
        var (call, db) = await SignInWithoutDataAccessAsync("api.noorg");
        await using var _ = db;
        Guid organization = Guid.NewGuid(), costCenter = Guid.NewGuid();
        // Three statements in one command, in the order their references need: the organization,
        // the cost center, then the relation pointing at both.
        await using var insert = new NpgsqlCommand(
            "INSERT INTO \"Organization\" (\"Id\", \"Name\", \"OrganizationTypeId\", \"Disabled\", \"DralaDexId\") SELECT @organization, 'Org 150', min(\"Id\"::text)::uuid, false, @tenant FROM \"OrganizationType\";" +
            "INSERT INTO \"CostCenter\" (\"Id\", \"LastAutoNumber\", \"DralaDexId\") VALUES (@costCenter, 0, @tenant);" +
            "INSERT INTO \"OrganizationRelation\" (\"Id\", \"OrganizationId\", \"CostCenterId\", \"DralaDexId\") VALUES (@relation, @organization, @costCenter, @tenant)", db);
        insert.Parameters.AddWithValue("organization", organization);
        insert.Parameters.AddWithValue("costCenter", costCenter);
        insert.Parameters.AddWithValue("relation", Guid.NewGuid());
        insert.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        await insert.ExecuteNonQueryAsync();

        var (status, body) = await call(HttpMethod.Get, $"/api/core/organizations/GetAllForList?CostCenterId={costCenter}", null);

        Assert.True(status == HttpStatusCode.OK, body.ToString());
        Assert.Empty(body["_data"]!);
    }

    [Fact]
    public async Task ApiClient_WithoutDataAccess_IsRefusedAnAnnouncementByItsId()
    {
        var (call, db) = await SignInWithoutDataAccessAsync("api.noannouncement");
        await using var _ = db;
        var announcement = Guid.NewGuid();
        // The announcement belongs to the default tenant, the one the login signed in under, and
        // it exists, so the 403 below concerns access and not absence.
        await using var insert = new NpgsqlCommand("INSERT INTO \"Announcement\" (\"Id\", \"TitleOld\", \"ConfirmationRequired\", \"DralaDexId\") VALUES (@id, 'Announcement 150', false, @tenant)", db);
        insert.Parameters.AddWithValue("id", announcement);
        insert.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        await insert.ExecuteNonQueryAsync();

        Assert.Equal(HttpStatusCode.Forbidden, (await call(HttpMethod.Get, $"/api/HelpDesk/Announcements/{announcement}", null)).Status);
    }

    [Fact]
    public async Task ApiClient_WithoutDataAccess_IsRefusedThePersonsOfAKnowledgeBasePost()
    {
        var (call, db) = await SignInWithoutDataAccessAsync("api.nopost");
        await using var _ = db;
        var post = Guid.NewGuid();
        // Every numeric column is filled with zero; the post exists in the login's tenant, so the
        // 403 below answers access and not absence.
        await using var insert = new NpgsqlCommand("INSERT INTO \"KnowledgeBasePost\" (\"Id\", \"System\", \"Number\", \"Type\", \"SolutionCount\", \"RatingAverage\", \"RatingCount\", \"ViewsCount\", \"LikeCount\", \"DislikeCount\", \"DralaDexId\") VALUES (@id, false, '150', 0, 0, 0, 0, 0, 0, 0, @tenant)", db);
        insert.Parameters.AddWithValue("id", post);
        insert.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        await insert.ExecuteNonQueryAsync();

        Assert.Equal(HttpStatusCode.Forbidden, (await call(HttpMethod.Get, $"/api/HelpDesk/KnowledgeBasePosts/GetAllRelatedPersonToPost?PostId={post}", null)).Status);
    }

    [Fact]
    public async Task ApiClient_IsRefusedANoteOfOneConfigurationItem_AskedForUnderAnother()
    {
        // This login keeps its data-access levels; the note is refused only when it is asked for
        // under an item that does not own it.
        var call = await SignInWithApiPermissionsAsync("api.cinote");
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        Guid first = Guid.NewGuid(), second = Guid.NewGuid(), note = Guid.NewGuid();
        // unnest over the two-id array inserts one item for each id in a single statement, both of
        // the type looked up by the ITSystem code; the note then belongs to the first item only.
        await using var insert = new NpgsqlCommand(
            "INSERT INTO \"ConfigurationItem\" (\"Id\", \"Name\", \"CITypeId\", \"Disabled\", \"Fixed\", \"PositionX\", \"PositionY\", \"DralaDexId\") SELECT x, 'CI 29', (SELECT \"Id\" FROM \"AssetCIType\" WHERE \"SystemTypeCode\" = @type), false, false, 0, 0, @tenant FROM unnest(ARRAY[@first, @second]) x;" +
            "INSERT INTO \"ConfigurationItemNotes\" (\"Id\", \"Content\", \"OrderIndex\", \"ConfigurationItemId\", \"CreatedDate\", \"UpdatedDate\", \"DralaDexId\") VALUES (@note, 'Note 29', 0, @first, now(), now(), @tenant)", db);
        insert.Parameters.AddWithValue("first", first);
        insert.Parameters.AddWithValue("second", second);
        insert.Parameters.AddWithValue("note", note);
        insert.Parameters.AddWithValue("type", Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.ITSystem);
        insert.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        await insert.ExecuteNonQueryAsync();

        // The note id is the same in both reads; only the ConfigurationItemId query value changes,
        // giving 200 for the owning item and 403 for the other.
        Assert.Equal(HttpStatusCode.OK, (await call(HttpMethod.Get, $"/api/CMDB/ConfigurationItemNotes/{note}?ConfigurationItemId={first}", null)).Status);
        Assert.Equal(HttpStatusCode.Forbidden, (await call(HttpMethod.Get, $"/api/CMDB/ConfigurationItemNotes/{note}?ConfigurationItemId={second}", null)).Status);
    }

    [Fact]
    public async Task ApiClient_WithoutDataAccess_IsRefusedAssigningPersonsToAKnowledgeBasePost()
    {
        var (call, db) = await SignInWithoutDataAccessAsync("api.noassign");
        await using var _ = db;
        var post = Guid.NewGuid();
        await using var insert = new NpgsqlCommand("INSERT INTO \"KnowledgeBasePost\" (\"Id\", \"System\", \"Number\", \"Type\", \"SolutionCount\", \"RatingAverage\", \"RatingCount\", \"ViewsCount\", \"LikeCount\", \"DislikeCount\", \"DralaDexId\") VALUES (@id, false, '152', 0, 0, 0, 0, 0, 0, 0, @tenant)", db);
        insert.Parameters.AddWithValue("id", post);
        insert.Parameters.AddWithValue("tenant", await api.GetDefaultTenantIdAsync());
        await insert.ExecuteNonQueryAsync();
        // Both ids come from subselects, so one row always comes back; if either table were empty
        // its value would be null and GetString would throw.
        await using var ids = new NpgsqlCommand("SELECT (SELECT min(\"Id\"::text) FROM \"KnowledgeBasePostRelationContext\"), (SELECT min(\"Id\"::text) FROM \"Person\")", db);
        await using var row = await ids.ExecuteReaderAsync();
        await row.ReadAsync();
        var command = new { KnowledgeBasePostId = post, RelationContextId = row.GetString(0), PersonIds = new[] { row.GetString(1) } };
        // The reader is closed before the HTTP call, while the connection stays open until the
        // await using at the end disposes it.
        await row.CloseAsync();

        Assert.Equal(HttpStatusCode.Forbidden, (await call(HttpMethod.Post, "/api/HelpDesk/KnowledgeBasePosts/AssignPersons", command)).Status);
    }

    /// <summary>
    /// Sets an external key by SQL and checks the outcomes: setting a password by an unknown key
    /// answers 404 with its message, and by the known key 200. Afterwards the new password signs in
    /// and the old one answers 400.
    /// </summary>
    [Fact]
    public async Task Login_FoundByItsExternalKey_GetsThePasswordGiven_ThroughTheApi()
    {
        // A login holding the API permissions, keyed as a users import keys it.
        var call = await SignInWithApiPermissionsAsync("api.keyed");
        // A block of its own, so this connection is closed once the update is done, before the API
        // calls.
        await using (var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}"))
        {
            await db.OpenAsync();
            await using var update = new NpgsqlCommand("UPDATE \"UserLogin\" SET \"ExternalKey\" = 'FK-KEY-1' WHERE \"Username\" = @login", db);
            update.Parameters.AddWithValue("login", "api.keyed");
            await update.ExecuteNonQueryAsync();
        }
        var tenantId = await api.GetDefaultTenantIdAsync();
        // The same password is sent for both keys, so only the key decides the answer.
        Task<(HttpStatusCode Status, JObject Body)> SetAsync(string key) => call(HttpMethod.Post, "/api/Core/Accounts/SetPasswordByLoginExternalKey", new { accountIdentifier = key, password = "Keyed789!Keyed789!" });

        var unknown = await SetAsync("FK-KEY-NONE");
        Assert.Equal(HttpStatusCode.NotFound, unknown.Status);
        Assert.Contains("Account with the given identifier was not found!", unknown.Body.ToString());
        Assert.Equal(HttpStatusCode.OK, (await SetAsync("FK-KEY-1")).Status);
        Assert.Equal(HttpStatusCode.OK, (await api.SignInAsync(tenantId, "api.keyed", "Keyed789!Keyed789!")).StatusCode);
        // The shared password the login was created with now gives 400, which shows the password
        // was replaced and not added.
        Assert.Equal(HttpStatusCode.BadRequest, (await api.SignInAsync(tenantId, "api.keyed", UsersAccessConsoleTests.Password)).StatusCode);
    }

    [Fact]
    public async Task InvokeRule_OnAnIssueThatDoesNotExist_Answers404()
    {
        var call = await SignInWithApiPermissionsAsync("api.rules");

        // Both ids are random, so neither the rule nor the issue exists, and the route must answer
        // 404 rather than another error.
        var invoked = await call(HttpMethod.Post, $"/api/HelpDesk/RuleDefinitions/InvokeRule?ruleId={Guid.NewGuid()}&issueId={Guid.NewGuid()}", null);

        Assert.Equal(HttpStatusCode.NotFound, invoked.Status);
    }

    [Fact]
    public async Task UpdateContact_ThatDoesNotExist_Answers404()
    {
        var call = await SignInWithApiPermissionsAsync("api.contacts");

        // An empty body sent to a random contact id must give 404, not a validation or server
        // error.
        var updated = await call(HttpMethod.Put, $"/api/core/contacts/{Guid.NewGuid()}", new { });

        Assert.Equal(HttpStatusCode.NotFound, updated.Status);
    }

    [Fact]
    public async Task AgentTaskDefinition_WithoutAScheduler_IsUpdated()
    {
        var call = await SignInWithApiPermissionsAsync("api.taskdefinitions");
        var path = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskPath", new { name = "Path " + Guid.NewGuid(), description = "d" })).Body["_data"]![0]!["Id"];
        // Unlike the other tests, the create body has no agentIds. The update then renames the
        // definition and keeps its path, and the read must show the new name.
        var definition = (string?)(await call(HttpMethod.Post, "/api/AgentsInventory/AgentTaskDefinition", new { type = 0, agentTaskPathId = path, scheduledExecutionDate = DateTime.Now })).Body["_data"]![0]!["Id"];

        var updated = await call(HttpMethod.Put, $"/api/AgentsInventory/AgentTaskDefinition/{definition}", new { name = "Renamed", agentTaskPathId = path });

        Assert.True(updated.Status == HttpStatusCode.OK, updated.Body.ToString());
        Assert.Equal("Renamed", (string?)(await call(HttpMethod.Get, $"/api/AgentsInventory/AgentTaskDefinition/{definition}", null)).Body["_data"]![0]!["name"]);
    }

    [Fact]
    public async Task ResetViewForAll_OfAViewThatDoesNotExist_Answers400()
    {
        var call = await SignInWithApiPermissionsAsync("api.views");

        // A random view id: the reset answers 400 for a view that does not exist, not 404.
        var reset = await call(HttpMethod.Post, $"/api/settings/UIViewDefinitions/ResetViewForAll/{Guid.NewGuid()}", null);

        Assert.Equal(HttpStatusCode.BadRequest, reset.Status);
    }

    [Fact]
    public async Task DictionaryValue_ReadByItsId_IsFound()
    {
        var call = await SignInWithApiPermissionsAsync("api.dictionary");
        await using var db = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={api.DatabaseName}");
        await db.OpenAsync();
        await using var sql = new NpgsqlCommand("SELECT min(\"Id\"::text) FROM \"DictionaryValue\"", db);
        // The lowest existing dictionary value id as text, a fixed pick; the cast throws if the
        // table is empty.
        var id = (string)(await sql.ExecuteScalarAsync())!;

        // The id is passed as a query value, and the first item of the answer must carry that same
        // id.
        var (status, body) = await call(HttpMethod.Get, $"/api/settings/DictionaryValues/GetDictionaryValueById?Id={id}", null);

        Assert.True(status == HttpStatusCode.OK, body.ToString());
        Assert.Equal(id, (string?)body["_data"]![0]!["id"]);
    }

    [Fact]
    public async Task WrongPassword_IsRefused_WithoutAToken()
    {
        var tenantId = await api.GetDefaultTenantIdAsync();

        // The seeded admin login with a wrong password must give 400, and the body must not
        // mention an authentication token in any casing.
        var signIn = await api.SignInAsync(tenantId, "admin", "not-the-password");

        Assert.Equal(HttpStatusCode.BadRequest, signIn.StatusCode);
        Assert.DoesNotContain("authenticationToken", await signIn.Content.ReadAsStringAsync(), StringComparison.OrdinalIgnoreCase);
    }
}
