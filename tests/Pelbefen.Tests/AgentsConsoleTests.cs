/*
 * Plays both sides of the agent system end to end: the Windows agent over the API's HTTP routes
 * and a raw hub WebSocket, and the operator through a signed-in console browser client. Most tests
 * first seed a pending agent row straight into PostgreSQL, then register it and sign it in to get
 * a bearer token, and only then act in the console and read back what its grids show. Work that
 * background services normally do is forced by creating the service from the API's container,
 * starting it and signalling its worker type, then polling the console once a second for up to 30
 * rounds. Hub traffic is hand-built SignalR JSON: a handshake, then records ended by the 0x1E
 * separator, with invocations answered by completion records carrying the invocation's id.
 */
extern alias WebConsole;

using System.Net;
using System.Net.Http.Json;
using System.Net.WebSockets;
using System.Text.RegularExpressions;
using DralaDex.Web.API.Services;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.API.Services;
using Newtonsoft.Json.Linq;
using Npgsql;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Jobs 16 and 20: Windows agents (their registration routes in Web.API, played as the agent
/// plays them) and network discovery of this machine's loopback network through Web.Console.
/// </summary>
[Collection("Web programs")]
public class AgentsConsoleTests
{
    /// <summary>
    /// The one fixture instance shared by the collection; its Api part carries the API's HTTP
    /// client, service provider and database name, which the raw SQL helpers below connect to.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit passes the same fixture to every test of the collection, so rows written by one test
    /// stay visible to the rest; this is why each test builds its tags and names from fresh GUID
    /// fragments and looks its own rows up by them.
    /// </summary>
    public AgentsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task ServerProof_ForAnAgent_IsSignedWithTheRegistrationKeyPair()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();

        // The proof is asked for a tenant and a challenge string; the answer must carry a
        // fingerprint, an expiry, the TLS key fingerprints and a signature over all of them.
        var response = await console.Api.Client.PostAsJsonAsync("/api/AgentsInventory/WindowsAgents/GetServerProof", new { dralaDexId = tenantId, challenge = "challenge-1" });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var proof = JObject.Parse(await response.Content.ReadAsStringAsync());
        // The registration public key is read straight from the settings table, so the check does
        // not rely on any route that could hand back a different key.
        var publicKey = await LooseValueAsync("AgentRegistration.Cryptography.PublicKey");
        Assert.Equal(BravinexCryptoService.GetSigningPublicKeyFingerprint(publicKey), proof.Value<string>("serverKeyFingerprint"));
        // Rebuilds the signed text as tenant (format D, hyphenated), challenge, expiry and the
        // comma-joined TLS fingerprints, separated by bars; with expiresAt 12345 and fingerprints
        // a and b it reads "<tenant>|challenge-1|12345|a,b". Any change to field order or
        // separators on the server breaks this line.
        var payload = $"{tenantId:D}|challenge-1|{proof.Value<long>("expiresAt")}|{string.Join(",", proof["tlsSpkiFingerprints"]!.Values<string>())}";
        Assert.True(BravinexCryptoService.VerifyRegistrationChallenge(payload, proof.Value<string>("signature")!, publicKey));
        // The same signature checked against a payload with another challenge must fail, which
        // shows the challenge is part of what was signed.
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(payload.Replace("challenge-1", "challenge-2"), proof.Value<string>("signature")!, publicKey));
    }

    [Fact]
    public async Task NewAgent_Registering_WithoutALicence_IsGivenNoId()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();

        // No agent row is seeded and the identification data carries id -1, so the server has no
        // row to match and no licence slot to give.
        var response = await console.Api.Client.PutAsJsonAsync("/api/AgentsInventory/WindowsAgents/RegisterAgent", new
        {
            dralaDexId = tenantId,
            challenge = "challenge-2",
            individualPassword = "agent-secret",
            agentIdentificationData = new { id = -1, agentVersion = "1.0", serviceTag = "TAG-1", networkName = "PC-1", hddSerialNumber = "HDD-1", motherBoardSerialNumber = "MB-1", ipAddress = "127.0.0.2" },
        });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var result = JObject.Parse(await response.Content.ReadAsStringAsync());
        // The route still answers 200; the refusal shows only as null id and null signature in the
        // body.
        Assert.Equal(JTokenType.Null, result["id"]!.Type);
        Assert.Equal(JTokenType.Null, result["signature"]!.Type);
    }

    [Fact]
    public async Task KnownAgent_RegisteringWithAnItmIdNotYetStored_IsFoundByItsPelbefenId()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        // Seeds a pending row whose stored external id is -1, so the external id sent next cannot
        // match it.
        var agentId = await AddPendingAgentAsync(tenantId, tag);

        // Sends a random external id (1000 to 99999, as Next excludes its upper bound) together
        // with the row's own id under pelbefenId, so only that id can lead the server to the
        // seeded row.
        var registration = await AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/RegisterAgent", null, new
        {
            dralaDexId = tenantId, challenge = "challenge-" + tag, individualPassword = "agent-secret",
            agentIdentificationData = new { id = Random.Shared.Next(1000, 100000), pelbefenId = agentId, agentVersion = "1.1", serviceTag = tag, networkName = "PC-" + tag, ipAddress = "127.0.0.1" },
        });

        // The answer's id is compared as text with the seeded GUID, so the server must echo the
        // same row.
        Assert.Equal(agentId.ToString(), registration.Value<string>("id"));
    }

    [Fact]
    public async Task LoopbackNetwork_Defined_GetsAScheduledScanConfiguration()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Loopback " + Guid.NewGuid().ToString("N")[..6];
        // Two loopback addresses in a /8 mask, not the whole subnet; the name carries a GUID
        // fragment so the later Single lookup finds exactly this definition.
        var created = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Create", new()
        {
            ["Name"] = name, ["Ipv4Address1"] = "127.0.0.2", ["Ipv4Address2"] = "127.0.0.3", ["SubnetMask"] = "255.0.0.0", ["IsEntireSubnet"] = "false",
        });
        Assert.True(created.Succeeded(), created.ToString());
        var networks = await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList");
        // Single throws if the name is missing or appears twice, so a failed or doubled create is
        // caught here as well.
        var networkId = networks["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");


        // Takes the first scheduler definition from a one-row page; the call throws if the
        // database holds none, so the seeded data must contain at least one.
        var schedule = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/TaskSchedulerDefinitions/All", new() { ["page"] = "1", ["pageSize"] = "1" }))["Data"]![0]!.Value<string>("Id")!;
        // Links the new network and the schedule in an active scan configuration, with field names
        // as the console form posts them.
        var configuration = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/Create", new()
        {
            ["NetworksToScanIds"] = networkId!, ["TaskSchedulerDefinitionId"] = schedule, ["IsActive"] = "true",
        });
        Assert.True(configuration.Succeeded(), configuration.ToString());
        var configurations = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/All", new() { ["page"] = "1", ["pageSize"] = "50" });
        // The configurations grid is searched for the network's name as plain text, so the grid
        // must show the networks of each configuration.
        Assert.Contains(name, configurations.ToString());
    }

    [Fact]
    public async Task NetworkScanConfiguration_WithoutANetwork_IsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // Only IsActive is posted, with no network list and no schedule.
        var refused = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/Create", new() { ["IsActive"] = "true" });

        Assert.False(refused.Succeeded());
    }

    [Fact]
    public async Task KnownAgent_Registering_SignsIn_AndTheScansItPushesAreShownInTheConsole()
    {
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        // Registers and signs in a fresh agent; the token is what the scan routes below require.
        var (agentId, token) = await RegisterAndSignInAgentAsync(tag);

        // The scan names the agent through pelbefenAgentId with the agent id field left at -1, and
        // the processor name carries the tag so the console grid can be searched for this scan
        // only.
        await AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/SendWindowsHardwareScan", token, new
        {
            agentId = -1, pelbefenAgentId = agentId, processors = new[] { new { name = "Loopback CPU " + tag, numberOfLogicalProcessors = 4 } },
        });
        // The software scan uses agent_id rather than agentId for the same field, and sends one
        // installed program whose name carries the tag.
        await AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/SendWindowsSoftwareScan", token, new
        {
            agent_id = -1, pelbefenAgentId = agentId, arp = new[] { new { name = "Editor " + tag, version = "2.0" } },
        });

        // The fixture starts no background service: the API's scan pushers are started here, as
        // Services:Autostart starts them, and signalled as their work schedule does.
        HostedService[] pushers =
        [
            ActivatorUtilities.CreateInstance<ScanHardwareDatabasePusherBackgroundService>(console.Api.Services),
            ActivatorUtilities.CreateInstance<ScanSoftwareDatabasePusherBackgroundService>(console.Api.Services),
        ];
        // Each pusher is started and then its worker type signalled, so the scans stored by the
        // two PUTs above are pushed into the tables the console reads.
        foreach (var pusher in pushers)
        {
            await pusher.StartAsync(CancellationToken.None);
            // The signaler is taken from the API's container, the same one the pushers were
            // created from, so the signal reaches these instances.
            console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(pusher.WorkerType);
        }
        using var browser = await console.CreateSignedInBrowserAsync();
        var shown = "";
        // Polls up to 30 times a second apart and stops as soon as both the CPU name and the
        // program name appear; each round joins the text of the processors grid and the ARP grid
        // of this agent.
        for (var i = 0; i < 30 && !(shown.Contains("Loopback CPU " + tag) && shown.Contains("Editor " + tag)); i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            shown = (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/Agents/ScanProcessors?agentId={agentId}", new() { ["page"] = "1", ["pageSize"] = "10" })).ToString()
                + (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/Agents/ScanARP?agentId={agentId}", new() { ["page"] = "1", ["pageSize"] = "10" })).ToString();
        }
        // The pushers are stopped before the asserts, so a failed assert does not leave them
        // running for the other tests of the collection.
        foreach (var pusher in pushers)
            await pusher.StopAsync(CancellationToken.None);
        Assert.Contains("Loopback CPU " + tag, shown);
        Assert.Contains("Editor " + tag, shown);
        // The Windows agents grid must list the agent too; it is matched by its service tag in the
        // raw response text.
        var agents = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/WindowsAgents/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains(tag, agents.ToString());

        // The hardware summary renders whole, each grid under its view choice, and lists the last scans.
        var summary = await browser.GetStringAsync("/ScanHardware");
        // The page must contain the script function that loads the summary grids, showing the
        // whole view rendered.
        Assert.Contains("getHardwareSummaryGridData", summary);
        // Nine view-choice selects means nine grids rendered, each with its own choice; adding or
        // removing a grid on the page changes this count.
        Assert.Equal(9, Regex.Matches(summary, "<select name=\"viewDefinition").Count);
        // A large page size makes sure the fresh scan is on the first page even with rows left by
        // other tests.
        var processors = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ScanHardware/AllLastScanProcessors", new() { ["page"] = "1", ["pageSize"] = "500" });
        Assert.Contains("Loopback CPU " + tag, processors.ToString());
    }

    [Fact]
    public async Task LastScanMonitors_FilteredByAnOrganizationalStructure_LeaveOutTheMonitorOfAnAgentOutsideIt()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        // A pending agent is enough here: the scan rows are written directly, without any agent
        // call.
        var agentId = await AddPendingAgentAsync(tenantId, tag);
        // The context is made for the tenant the default API tenant id names, so the rows land
        // where the console reads them.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(tenantId))
        {
            // A hardware scan row for the agent dated now, so it counts as the agent's last scan.
            var scan = new ScanHardware { AgentId = agentId, DralaDexId = tenantId, ScanDate = DateTime.UtcNow };
            await context.ScanHardware.AddAsync(scan);
            // The monitor points at the scan through ScanWindowsId and carries the tag in its name
            // for the asserts.
            await context.ScanWindowsMonitorRepository.AddAsync(new ScanWindowsMonitor { ScanWindowsId = scan.Id, DralaDexId = tenantId, Name = "Monitor " + tag });
            // One commit stores the scan and the monitor together.
            await context.CommitAsync();
        }
        using var browser = await console.CreateSignedInBrowserAsync();
        var page = new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" };

        // Without a filter the last-scan monitors grid must show the monitor.
        Assert.Contains("Monitor " + tag, (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ScanHardware/AllLastScanMonitors", page)).ToString());
        // A random structure id matches no structure, so an agent outside it is expected to drop
        // out and the monitor must be missing.
        Assert.DoesNotContain("Monitor " + tag, (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/ScanHardware/AllLastScanMonitors?filterOrganizationStructureIds={Guid.NewGuid()}", page)).ToString());
    }

    [Fact]
    public async Task UniqueArps_ReadTwiceThroughOneClient_AreAnsweredBothTimes()
    {
        // The callback runs inside a console controller, and its two results come back as one
        // array, so both calls share one request and one API client.
        var answered = await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.ScanSoftwareController, bool[]>(async c =>
        {
            // The software part of the API client is taken from the request's own services, as the
            // controller would get it.
            var scanSoftware = c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().ScanSoftware;
            // The first read posts page 1 of size 10 in the form.
            c.Request.Form = new Microsoft.AspNetCore.Http.FormCollection(new() { ["page"] = "1", ["pageSize"] = "10" });
            var first = (await scanSoftware.GetUniqueArps(c.Request)).IsSuccess;
            // A later read of a grid that posts no paging.
            c.Request.Form = new Microsoft.AspNetCore.Http.FormCollection([]);
            return [first, (await scanSoftware.GetUniqueArps(c.Request)).IsSuccess];
        });

        // Both reads must succeed; the second has an empty form and so carries no paging at all.
        Assert.Equal(new[] { true, true }, answered);
    }

    [Fact]
    public async Task WebRtcConnectionPage_CarriesTheIceServersOfTheRemoteConnectionSettings_AsJson()
    {
        // Only the agent id is needed: the WebRTC page is opened for an existing agent.
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        // Reads all current field values of the settings form, so the post changes only the four
        // ICE fields and keeps the rest as stored.
        var form = DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync("/Configurations/RemoteConnections"));
        form["WebRtcStunUrl"] = "stun:127.0.0.1:3478";
        form["WebRtcTurnUrl"] = "turn:127.0.0.1:3478";
        form["WebRtcTurnUsername"] = "turn-user";
        // The credential holds double quotes, so it has to survive both HTML attribute encoding
        // and JSON encoding on the way back.
        form["WebRtcTurnCredential"] = "turn-\"secret\"";
        Assert.Equal(HttpStatusCode.OK, (await browser.PostAsync("/Configurations/RemoteConnections", new FormUrlEncodedContent(form))).StatusCode);

        var page = await browser.GetStringAsync($"/RemoteDesktops/ConnectionWebRtc?agentId={agentId}");
        // Takes the data-ice-servers attribute value and HTML-decodes it before parsing, since
        // inside the attribute the quotes appear as entities.
        var servers = JArray.Parse(WebUtility.HtmlDecode(Regex.Match(page, "data-ice-servers=\"([^\"]*)\"").Groups[1].Value));
        // The STUN entry comes first and the TURN entry second, with property names in Pascal
        // case.
        Assert.Equal("stun:127.0.0.1:3478", servers[0].Value<string>("Urls"));
        // The TURN entry's address, user name and credential are compared as one tuple, the
        // credential with its quotes intact.
        Assert.Equal(("turn:127.0.0.1:3478", "turn-user", "turn-\"secret\""), (servers[1].Value<string>("Urls"), servers[1].Value<string>("Username"), servers[1].Value<string>("Credential")));
    }

    [Fact]
    public async Task SuspendedAgent_IsRefusedSignIn_UntilTheConsoleApprovesItAgain()
    {
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        using var browser = await console.CreateSignedInBrowserAsync();

        // Each pair sets a registration status, then expects that sign-in result; the order
        // matters, as the second step undoes the first and shows that the console can let the
        // agent sign in again.
        foreach (var (status, signIn) in new[] { (4, HttpStatusCode.Unauthorized), (1, HttpStatusCode.OK) })
        {
            // The status change is posted as JSON for a list of agent ids and must answer 204.
            var changed = await browser.PostAsJsonAsync("/WindowsAgents/ChangeRegistrationStatus", new { agentIds = new[] { agentId }, registrationStatus = status });
            Assert.Equal(HttpStatusCode.NoContent, changed.StatusCode);
            // Tries a fresh agent session with the password the agent registered with, so only the
            // status decides the result.
            var session = await console.Api.Client.PostAsJsonAsync("/api/core/sessions/CreateAgentSession", new { dralaDexId = tenantId, agentId, password = "agent-secret" });
            Assert.Equal(signIn, session.StatusCode);
        }
    }

    [Fact]
    public async Task TaskDefinition_ForAnAgent_IsQueuedFetchedByTheAgent_AndItsResultReported()
    {
        var (agentId, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        // A task path named after the agent id, so it can be told apart from paths left by other
        // tests.
        var path = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/Create", new() { ["Name"] = "Path " + agentId, ["Description"] = "d" });
        var pathId = path.Value<string>("Id")!;
        // A type 0 definition aimed at the one agent and dated a minute in the past, so it is due
        // at once; the date is local time in sortable format with no zone.
        var definition = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/Create", new()
        {
            ["Type"] = "0", ["AgentTaskPathId"] = pathId, ["AgentIds"] = agentId.ToString(), ["ScheduledExecutionDate"] = DateTime.Now.AddMinutes(-1).ToString("s"),
        });
        // The response's success flag is checked and the whole response given as the failure
        // message.
        Assert.True(definition.Value<bool>("success"), definition.ToString());
        // The task form's "Task path" list reads the stored task paths.
        var listAddress = WebUtility.HtmlDecode(Regex.Match(await browser.GetStringAsync("/AgentTaskDefinition/Create"), "/AgentTaskPath/[^\"&]*").Value);
        Assert.Contains(pathId, (await DashboardsReportsConsoleTests.PostFormAsync(browser, listAddress, new() { ["page"] = "1", ["pageSize"] = "500" })).ToString());

        // The fixture starts no background service: the scheduled task invoker is started and
        // signalled here, as Services:Autostart and its work schedule do.
        var invoker = ActivatorUtilities.CreateInstance<AgentTaskScheduledInvokerBackgroundService>(console.Api.Services);
        // The scheduled task invoker is started and then signalled, as for the pushers, so the due
        // definition becomes a queue entry.
        await invoker.StartAsync(CancellationToken.None);
        console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(invoker.WorkerType);
        JToken? task = null;
        // Polls the agent's queue once a second, at most 30 times, until an entry for this path
        // appears.
        for (var i = 0; i < 30 && task == null; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            using var fetch = new HttpRequestMessage(HttpMethod.Get, "/api/AgentsInventory/AgentTaskQueue/GetAllForAgent");
            fetch.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            // The queue route is called with the agent's bearer token; a response without _data
            // leaves task null and the loop goes on.
            var queue = JObject.Parse(await (await console.Api.Client.SendAsync(fetch)).Content.ReadAsStringAsync());
            task = queue["_data"]?.FirstOrDefault(x => x.Value<string>("agentTaskPathId") == pathId);
        }
        await invoker.StopAsync(CancellationToken.None);
        Assert.NotNull(task);
        // A fresh queue entry has status 0.
        Assert.Equal(0, task!.Value<int>("status"));

        // The agent reports status 1 for the entry, and the route answers with the updated entry
        // in _data.
        var reported = await AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/AgentTaskQueue/UpdateStatus", token, new { id = task.Value<string>("id"), status = 1 });
        Assert.Equal(1, reported["_data"]![0]!.Value<int>("status"));

        // The agent opens the run log of its queue entry, reports an action's result and the run's status.
        var logId = (await AgentCallAsync(HttpMethod.Post, "/api/AgentsInventory/AgentTaskScheduledLog/StartForQueue", token, new { agentTaskQueueId = task.Value<string>("id") }))["_data"]![0]!.Value<string>("Id");
        // A random queue id has no entry, so opening a log for it must answer 404.
        using (var unknown = new HttpRequestMessage(HttpMethod.Post, "/api/AgentsInventory/AgentTaskScheduledLog/StartForQueue") { Content = JsonContent.Create(new { agentTaskQueueId = Guid.NewGuid() }) })
        {
            unknown.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            Assert.Equal(HttpStatusCode.NotFound, (await console.Api.Client.SendAsync(unknown)).StatusCode);
        }
        // An action definition is needed because the action log below must refer to one.
        var actionId = await ActionDefinitionAsync(browser, "Run " + agentId);
        // Reports one action run under the log: its duration, exit code and output, the output
        // being what the console later shows.
        await AgentCallAsync(HttpMethod.Post, "/api/AgentsInventory/AgentTaskScheduledActionLog", token, new { agentTaskScheduledLogId = logId, agentActionDefinitionId = actionId, durationInMilliseconds = 1500, exitCode = 0, standardOutput = "run-output" });
        // The route is written in lower case; ASP.NET Core routing ignores case, so it still
        // reaches the log controller.
        await AgentCallAsync(HttpMethod.Put, $"/api/agentsinventory/agenttaskscheduledlog/{logId}", token, new { id = logId, status = 0 });
        var logs = await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/AgentTaskScheduledLog/GetAgentTaskLogs?agentId={agentId}", new() { ["page"] = "1", ["pageSize"] = "10" });
        // Single makes sure the agent has exactly one log, and that it is the one opened above.
        Assert.Equal(logId, logs["Data"]!.Single().Value<string>("Id"));
        // The actions grid of that log must contain the output the agent reported.
        var actions = await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/AgentTaskScheduledLog/GetAgentTaskActions?logId={logId}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains("run-output", actions.ToString());
        // The definition stays listed in the task definitions grid after it has run.
        var scheduled = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains(pathId, scheduled.ToString());
    }

    [Fact]
    public async Task ConnectedAgent_RunsTheConsolesCommandLine_AndReportsItsResult()
    {
        var (agentId, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        // The same form is posted twice: first with no hub connection, then with one.
        var command = new Dictionary<string, string> { ["command"] = "hostname", ["timeoutSeconds"] = "10" };
        // No hub connection exists for the agent yet, so the console must refuse with 400.
        var offline = await browser.PostAsync($"/AgentCommandLine/Execute?agentId={agentId}", new FormUrlEncodedContent(command));
        Assert.Equal(HttpStatusCode.BadRequest, offline.StatusCode);

        // From here the agent is connected, so the console's call goes through to it.
        using var hub = await ConnectHubAsync(token);
        // Returns the invocation the hub sent to the agent and the console request still waiting
        // for the agent's answer.
        var (invocation, execute) = await PostUntilTheHubReceivesAsync(hub, browser, $"/AgentCommandLine/Execute?agentId={agentId}", new FormUrlEncodedContent(command));
        Assert.Equal("ExecuteCommandLine", invocation.Value<string>("target"));
        // The command text reaches the agent as the command property of the first argument.
        Assert.Equal("hostname", invocation["arguments"]![0]!.Value<string>("command"));
        // A completion record (type 3) with the invocation's own id, carrying commandStatus 200
        // and the output data; the console request only finishes once this arrives.
        await HubSendAsync(hub, new JObject
        {
            ["type"] = 3, ["invocationId"] = invocation["invocationId"],
            ["result"] = new JObject { ["commandStatus"] = 200, ["data"] = new JObject { ["standardOutput"] = "loopback-host", ["exitCode"] = 0 } },
        }.ToString(Newtonsoft.Json.Formatting.None));

        var response = await execute;
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        // The body must carry the output the agent sent back.
        Assert.Contains("loopback-host", body);
    }

    [Fact]
    public async Task ConnectedAgent_IsSentTheConsolesChatMessage()
    {
        var (agentId, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        // A fresh conversation id with recipient and text as the chat form posts them.
        var message = new Dictionary<string, string> { ["conversationId"] = Guid.NewGuid().ToString(), ["recipient"] = "user", ["text"] = "Hello from the console" };
        // With no hub connection the chat message is refused with 400, as for the command line.
        Assert.Equal(HttpStatusCode.BadRequest, (await browser.PostAsync($"/AgentChat/Send?agentId={agentId}", new FormUrlEncodedContent(message))).StatusCode);

        using var hub = await ConnectHubAsync(token);
        var (invocation, send) = await PostUntilTheHubReceivesAsync(hub, browser, $"/AgentChat/Send?agentId={agentId}", new FormUrlEncodedContent(message));
        // The console forwards the text as the first argument of SendChatMessage.
        Assert.Equal("SendChatMessage", invocation.Value<string>("target"));
        Assert.Equal("Hello from the console", invocation["arguments"]![0]!.Value<string>("text"));
        // A completion with only commandStatus 200 is enough for the console to answer 200.
        await HubSendAsync(hub, new JObject { ["type"] = 3, ["invocationId"] = invocation["invocationId"], ["result"] = new JObject { ["commandStatus"] = 200 } }.ToString(Newtonsoft.Json.Formatting.None));

        Assert.Equal(HttpStatusCode.OK, (await send).StatusCode);
    }

    [Fact]
    public async Task AgentsChatReply_PostedThroughTheClientWithItsSessionToken_ReachesTheBrowsersOfItsConversationOnly()
    {
        var (_, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        // One cookie container for the browser and the hub sockets, so the sockets can send the
        // signed-in session cookie.
        var cookies = new CookieContainer();
        using var browser = console.CreateBrowser(cookies);
        // Opens the login page and follows its redirects to get the form the sign-in needs.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(browser, await WebConsoleTests.SignInAsync(browser, page, "admin", "admin"));
        // Two conversations: one the reply is meant for and one that must not see it.
        var (conversation, other) = (Guid.NewGuid(), Guid.NewGuid());
        using var operatorHub = await JoinConsoleChatAsync(conversation);
        using var otherHub = await JoinConsoleChatAsync(other);
        // The agent's own client: no console request and no service account, only its session's token.
        var client = ActivatorUtilities.CreateInstance<Pelbefen.Web.ApiClient.Client.WebApiClient>(console.Services, true);
        client.SetBaseAddress(console.Api.Client.BaseAddress!.ToString());
        client.SetAuthenticationToken(token);
        // The agent's chat client posts replies through this client.
        var agentChat = new Pelbefen.Web.ApiClient.AgentChatClient(client);

        // The console's passthrough joins the API's conversation group once it is connected: the
        // agent posts again until the browser receives its reply.
        async Task<JObject> ReplyUntilReceivedAsync(ClientWebSocket hub, Guid conversationId, string text)
        {
            // The receive is started before the first post and kept across rounds, so a reply that
            // arrives between two posts is not lost.
            var received = HubReceiveAsync(hub);
            // Up to 30 rounds; each posts the reply again and waits at most a second for the
            // socket to receive.
            for (var i = 0; i < 30 && !received.IsCompleted; i++)
            {
                Assert.True((await agentChat.Receive(conversationId, text, "Agent user")).IsSuccess);
                await Task.WhenAny(received, Task.Delay(1000));
            }
            // Awaits the receive a last time; it fails when nothing arrived within
            // HubReceiveAsync's own timeout.
            return JObject.Parse(await received);
        }
        var reply = await ReplyUntilReceivedAsync(operatorHub, conversation, "Hello from the agent");
        Assert.Equal("RemoteChatMessageReceived", reply.Value<string>("target"));
        // The arguments are conversation id, sender name and text, in that order, compared as
        // serialized JSON.
        Assert.Equal(new JArray(conversation, "Agent user", "Hello from the agent").ToString(), reply["arguments"]!.ToString());
        // The other conversation's browser receives its own reply first, none of the first one.
        Assert.Equal("Reply elsewhere", (await ReplyUntilReceivedAsync(otherHub, other, "Reply elsewhere"))["arguments"]![2]!.Value<string>());

        // Opens a browser-side socket to the console's hub and joins one conversation's group.
        async Task<ClientWebSocket> JoinConsoleChatAsync(Guid conversationId)
        {
            var hub = new ClientWebSocket();
            // The socket sends the cookies the container holds for the console address, so the hub
            // sees the signed-in operator.
            hub.Options.SetRequestHeader("Cookie", cookies.GetCookieHeader(browser.BaseAddress!));
            // A plain ws connection to the console host, unlike the agent's wss connection to the
            // API.
            await hub.ConnectAsync(new Uri($"ws://{browser.BaseAddress!.Authority}/itemChangeHub"), CancellationToken.None);
            await HubSendAsync(hub, """{"protocol":"json","version":1}""");
            Assert.Equal("{}", await HubReceiveAsync(hub));
            // Invokes the join method with invocation id 1; the answer must be a completion (type
            // 3) before the socket is used.
            await HubSendAsync(hub, new JObject { ["type"] = 1, ["invocationId"] = "1", ["target"] = "JoinRemoteChatMessageReceivedGroup", ["arguments"] = new JArray(conversationId) }.ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("3", JObject.Parse(await HubReceiveAsync(hub)).Value<string>("type"));
            return hub;
        }
    }

    [Fact]
    public async Task ConnectedAgent_IsSentTheMsiOfTheConsolesDialog_ReadsItsBytes_AndItsResultIsAnswered()
    {
        var (agentId, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        // Reads the dialog's default fields, so values the test does not set are posted as the
        // dialog would post them.
        var form = DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync($"/Agents/MsiInstallation?agentId={agentId}"));
        form["VerboseLogging"] = "true";
        form["Timeout"] = "600";
        // The form is posted without any file part.
        var withoutFile = await browser.PostAsync("/AgentMsiInstallation/Install", new FormUrlEncodedContent(form));
        // The refusal is checked for both its status and its exact text.
        Assert.Equal((HttpStatusCode.BadRequest, "MSI file is required"), (withoutFile.StatusCode, await withoutFile.Content.ReadAsStringAsync()));
        // Sixteen random bytes stand in as the package, enough to compare what the agent later
        // reads.
        var package = Guid.NewGuid().ToByteArray();
        // The file part is named File with file name setup.msi, and the dialog's fields are added
        // beside it.
        var fields = new MultipartFormDataContent { { new ByteArrayContent(package), "File", "setup.msi" } };
        foreach (var (name, value) in form)
            fields.Add(new StringContent(value), name);

        // The agent must be connected before the install is posted, because the console sends the
        // package through this hub.
        using var hub = await ConnectHubAsync(token);
        // The API's MSI route asks the hub for no connection (an agent not yet counted in fails there
        // with a server error), so the test waits until the hub counts the agent in.
        while (console.Api.Services.GetRequiredService<Pelbefen.Web.API.Hubs.ConnectionMapper>().GetConnectionId(agentId.ToString()) == null)
            await Task.Delay(100);
        // Posts until the hub sends the install invocation to the agent, as with the other hub
        // calls.
        var (invocation, install) = await PostUntilTheHubReceivesAsync(hub, browser, "/AgentMsiInstallation/Install", fields);
        var request = invocation["arguments"]![0]!;
        // Silent mode and no restart come from the dialog's defaults; verbose logging and the
        // 600-second timeout come from the fields set above.
        Assert.Equal(("InstallMsi", "setup.msi", true, true, true, 600), (invocation.Value<string>("target"), request.Value<string>("fileName"),
            request.Value<bool>("silentMode"), request.Value<bool>("noRestart"), request.Value<bool>("verboseLogging"), request.Value<int>("timeoutSeconds")));
        // A stream invocation (type 4) of StreamUploadFile with the transfer id, as the agent asks
        // the server to stream the package to it.
        await HubSendAsync(hub, new JObject { ["type"] = 4, ["invocationId"] = "package", ["target"] = "StreamUploadFile", ["arguments"] = new JArray(request["transferId"]!) }.ToString(Newtonsoft.Json.Formatting.None));
        // The next record is a stream item whose base64 content must equal the whole package.
        Assert.Equal(package, Convert.FromBase64String(JObject.Parse(await HubReceiveAsync(hub))["item"]!.Value<string>("content")!));
        // The completion carries exit code 3010, which the console must pass back in its answer.
        await HubSendAsync(hub, new JObject
        {
            ["type"] = 3, ["invocationId"] = invocation["invocationId"], ["result"] = new JObject { ["commandStatus"] = 200, ["data"] = new JObject { ["exitCode"] = 3010 } },
        }.ToString(Newtonsoft.Json.Formatting.None));

        var response = await install;
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        Assert.Contains("3010", body);
    }

    [Fact]
    public async Task ConnectedAgent_IsBrowsedThroughTheConsolesFileBrowser_UploadAndDownloadIncluded()
    {
        var (agentId, token) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        var page = await browser.GetStringAsync($"/Agents/FileBrowser?agentId={agentId}");
        // Reads an operation's address from its data attribute on the file browser page and
        // HTML-decodes it.
        string Url(string operation) => WebUtility.HtmlDecode(Regex.Match(page, $"data-{operation}-url=\"([^\"]*)\"").Groups[1].Value);
        var read = new FormUrlEncodedContent(new Dictionary<string, string> { ["target"] = @"C:\Loopback" });
        // Reading a folder while the agent has no hub connection is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await browser.PostAsync(Url("read"), read)).StatusCode);

        using var hub = await ConnectHubAsync(token);
        // Answers an invocation with a completion holding status 200 and the given data.
        Task AnswerAsync(JObject invocation, JToken data) => HubSendAsync(hub, new JObject
        {
            ["type"] = 3, ["invocationId"] = invocation["invocationId"], ["result"] = new JObject { ["commandStatus"] = 200, ["data"] = data },
        }.ToString(Newtonsoft.Json.Formatting.None));
        var (invocation, request) = await PostUntilTheHubReceivesAsync(hub, browser, Url("read"), read);
        Assert.Equal(("ReadFiles", @"C:\Loopback"), (invocation.Value<string>("target"), invocation["arguments"]![0]!.Value<string>("target")));
        // The agent answers with one file entry; the console's answer must list it with a Path
        // property in Pascal case.
        await AnswerAsync(invocation, new JArray(new JObject { ["name"] = "notes.txt", ["path"] = @"C:\Loopback\notes.txt", ["size"] = 16 }));
        Assert.Equal(@"C:\Loopback\notes.txt", JArray.Parse(await (await request).Content.ReadAsStringAsync()).Single().Value<string>("Path"));

        // Create, rename and delete each go to their own hub method; every posted field must
        // appear under the same key in the first argument.
        foreach (var (operation, target, fields) in new (string, string, Dictionary<string, string>)[]
        {
            ("create", "CreateDirectory", new() { ["target"] = @"C:\Loopback", ["name"] = "Reports" }),
            ("update", "RenameFileSystemEntry", new() { ["path"] = @"C:\Loopback\Reports", ["name"] = "Archive" }),
            ("destroy", "DeleteFileSystemEntry", new() { ["path"] = @"C:\Loopback\Archive" }),
        })
        {
            (invocation, request) = await PostUntilTheHubReceivesAsync(hub, browser, Url(operation), new FormUrlEncodedContent(fields));
            Assert.Equal(target, invocation.Value<string>("target"));
            // Each field of the form is compared with the argument property of the same name.
            Assert.All(fields, field => Assert.Equal(field.Value, invocation["arguments"]![0]!.Value<string>(field.Key)));
            // The answer's name is taken from the form, so delete, which posts no name, answers
            // with a null name.
            await AnswerAsync(invocation, new JObject { ["name"] = fields.GetValueOrDefault("name") });
            Assert.Equal(HttpStatusCode.OK, (await request).StatusCode);
        }

        // The agent answers the download's start, then hands its chunks in through the hub.
        var content = Guid.NewGuid().ToByteArray();
        // The download is started without awaiting, as it only finishes once the agent has
        // streamed the file.
        var download = browser.GetAsync(Url("download") + "&path=" + Uri.EscapeDataString(@"C:\Loopback\notes.txt"));
        // The next hub record is the invocation that starts the download.
        invocation = JObject.Parse(await HubReceiveAsync(hub));
        var transfer = invocation["arguments"]![0]!;
        Assert.Equal(("StartDownloadFile", @"C:\Loopback\notes.txt"), (invocation.Value<string>("target"), transfer.Value<string>("path")));
        // The start is answered with null data, then the agent streams the bytes itself.
        await AnswerAsync(invocation, JValue.CreateNull());
        // The agent invokes StreamDownloadFile (type 1) with the transfer id, naming a client
        // stream chunks in streamIds.
        await HubSendAsync(hub, new JObject { ["type"] = 1, ["target"] = "StreamDownloadFile", ["arguments"] = new JArray(transfer["transferId"]!), ["streamIds"] = new JArray("chunks") }.ToString(Newtonsoft.Json.Formatting.None));
        // A stream item (type 2) for chunks carrying the content in base64.
        await HubSendAsync(hub, new JObject { ["type"] = 2, ["invocationId"] = "chunks", ["item"] = new JObject { ["content"] = Convert.ToBase64String(content) } }.ToString(Newtonsoft.Json.Formatting.None));
        // A completion for chunks ends the stream, letting the download answer.
        await HubSendAsync(hub, """{"type":3,"invocationId":"chunks"}""");
        // The browser must receive exactly the bytes the agent streamed.
        Assert.Equal(content, await (await download).Content.ReadAsByteArrayAsync());

        // The upload posts the target folder and a file part named upload.bin holding the same
        // bytes.
        var upload = new MultipartFormDataContent { { new StringContent(@"C:\Loopback"), "target" }, { new ByteArrayContent(content), "file", "upload.bin" } };
        (invocation, request) = await PostUntilTheHubReceivesAsync(hub, browser, Url("upload"), upload);
        transfer = invocation["arguments"]![0]!;
        // The invocation names the file and the target folder the browser posted.
        Assert.Equal(("UploadFile", "upload.bin", @"C:\Loopback"), (invocation.Value<string>("target"), transfer.Value<string>("fileName"), transfer.Value<string>("target")));
        // The agent asks for the uploaded bytes with a stream invocation carrying the transfer id.
        await HubSendAsync(hub, new JObject { ["type"] = 4, ["invocationId"] = "upload", ["target"] = "StreamUploadFile", ["arguments"] = new JArray(transfer["transferId"]!) }.ToString(Newtonsoft.Json.Formatting.None));
        Assert.Equal(content, Convert.FromBase64String(JObject.Parse(await HubReceiveAsync(hub))["item"]!.Value<string>("content")!));
        // The upload is answered only after the bytes were read, and the console request must then
        // answer 200.
        await AnswerAsync(invocation, new JObject { ["name"] = "upload.bin" });
        Assert.Equal(HttpStatusCode.OK, (await request).StatusCode);
    }

    [Fact]
    public async Task Policy_OnASchedule_GetsItsNextRunScheduled()
    {
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        var pathId = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/Create", new() { ["Name"] = "Policy " + agentId, ["Description"] = "d" })).Value<string>("Id")!;
        // The first scheduler definition of a one-row page, as in the loopback network test.
        var schedule = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/TaskSchedulerDefinitions/All", new() { ["page"] = "1", ["pageSize"] = "1" }))["Data"]![0]!.Value<string>("Id")!;
        // A type 1 definition aimed at the agent and tied to a schedule instead of a date.
        var policy = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/Create", new() { ["Type"] = "1", ["AgentTaskPathId"] = pathId, ["AgentIds"] = agentId.ToString(), ["TaskSchedulerDefinitionId"] = schedule });
        Assert.True(policy.Value<bool>("success"), policy.ToString());

        // The fixture starts no background service: the scheduled task invoker is started and signalled here.
        var invoker = ActivatorUtilities.CreateInstance<ScheduledAgentTaskInvokerBackgroundService>(console.Api.Services);
        // This invoker is a different service from the one in the queue test; it handles scheduled
        // definitions.
        await invoker.StartAsync(CancellationToken.None);
        console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(invoker.WorkerType);
        JToken? run = null;
        // Polls the definitions grid once a second, at most 30 times, for the row of this path.
        for (var i = 0; i < 30 && run == null; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            run = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" }))["Data"]!.FirstOrDefault(x => x.Value<string>("AgentTaskPathId") == pathId);
        }
        await invoker.StopAsync(CancellationToken.None);
        Assert.NotNull(run);
        // The next run must be set no earlier than a minute ago.
        Assert.True(run!.Value<DateTime>("ScheduledExecutionDate") > DateTime.UtcNow.AddMinutes(-1));
    }

    [Fact]
    public async Task Agent_AssignedAConfigurationGroup_IsListedUnderIt()
    {
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        var (agentId, _) = await RegisterAndSignInAgentAsync(tag);
        using var browser = await console.CreateSignedInBrowserAsync();
        // Takes the first configuration group; the call throws if none exists.
        var group = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ConfigurationGroups/GetAll", new()))["Data"]![0]!.Value<string>("Id");

        // The assignment is a GET carrying the agent ids and the group id in the query.
        var assigned = await DashboardsReportsConsoleTests.GetJsonAsync(browser, $"/WindowsAgents/AssignConfiguration?agentIds={agentId}&configurationGroupId={group}");

        Assert.True(assigned.Value<bool>("Succeed"), assigned.ToString());
        // The grid filtered by the group must list the agent, found by its tag.
        var listed = await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/WindowsAgents/AllForGrid?filterByConfigurationGroup=true&configurationGroupId={group}", new() { ["page"] = "1", ["pageSize"] = "500" });
        Assert.Contains(tag, listed.ToString());
    }

    [Fact]
    public async Task LiquidatedAgent_LeavesTheAgentsGrid()
    {
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        var (agentId, _) = await RegisterAndSignInAgentAsync(tag);
        using var browser = await console.CreateSignedInBrowserAsync();

        // The body is a JSON array of agent ids.
        var liquidated = await browser.PostAsJsonAsync("/WindowsAgents/Liquidate", new[] { agentId });

        Assert.Equal(HttpStatusCode.NoContent, liquidated.StatusCode);
        var agents = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/WindowsAgents/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" });
        // The liquidated agent leaves the Windows agents grid.
        Assert.DoesNotContain(tag, agents.ToString());
        // It stays in the general agents list, so liquidation keeps the row.
        Assert.Contains(tag, (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/Agents/All", new() { ["page"] = "1", ["pageSize"] = "500" })).ToString());
    }

    [Fact]
    public async Task DiscoveredHost_IsGivenTheDeviceTypeChosenInItsDialog()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Host " + Guid.NewGuid().ToString("N")[..6];
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Create", new() { ["Name"] = name, ["Ipv4Address1"] = "127.0.0.1", ["Ipv4Address2"] = "127.0.0.1", ["IsEntireSubnet"] = "false" })).Succeeded());
        var networkId = (await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList"))["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");
        // Discovery runs within the GET and must answer 200.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/NetworkHosts/Discover?networkId={networkId}")).StatusCode);
        async Task<JToken> HostAsync() => (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkHosts/NetworkHost_Read", new() { ["page"] = "1", ["pageSize"] = "100" }))["Data"]!.First(x => x.Value<string>("IPv4Address") == "127.0.0.1");
        var hostId = (await HostAsync()).Value<string>("Id")!;

        // The ids are posted with an indexed field name, as MVC binds a list from the form.
        var chosen = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkHosts/SelectDeviceType", new() { ["Ids[0]"] = hostId, ["DeviceType"] = "1" });

        Assert.True(chosen.Value<bool>("Succeed"), chosen.ToString());
        // The host read back carries the chosen device type.
        Assert.Equal(1, (await HostAsync()).Value<int>("DeviceType"));
    }

    /// <summary>The agent's hub connection, past the protocol handshake.</summary>
    private async Task<ClientWebSocket> ConnectHubAsync(string token)
    {
        // A raw WebSocket, so the test can send and read the hub's JSON records itself.
        var hub = new ClientWebSocket();
        // The agent's bearer token travels on the upgrade request, as the hub authenticates the
        // connection there.
        hub.Options.SetRequestHeader("Authorization", "Bearer " + token);
        hub.Options.RemoteCertificateValidationCallback = (_, _, _, _) => true;
        // Uses the API client's host and port with wss and the agentHub path.
        await hub.ConnectAsync(new Uri($"wss://{console.Api.Client.BaseAddress!.Authority}/agentHub"), CancellationToken.None);
        // The JSON handshake; the hub answers with an empty object when it accepts it.
        await HubSendAsync(hub, """{"protocol":"json","version":1}""");
        Assert.Equal("{}", await HubReceiveAsync(hub));
        return hub;
    }

    /// <summary>
    /// The hub counts the agent in once its connection is handled: until then the console's request is
    /// refused as for an offline agent, and the console tries again. Gives the invocation the agent
    /// receives and the request that waits for its answer.
    /// </summary>
    private static async Task<(JObject Invocation, Task<HttpResponseMessage> Request)> PostUntilTheHubReceivesAsync(ClientWebSocket hub, HttpClient browser, string url, HttpContent form)
    {
        // One receive is started before the loop and shared by all tries, so an invocation that
        // arrives during any try is caught.
        var received = HubReceiveAsync(hub);
        while (true)
        {
            // Each try posts the same content again.
            var request = browser.PostAsync(url, form);
            // If the hub delivers first, the request is left running and handed back, as it waits
            // for the agent's answer.
            if (await Task.WhenAny(request, received) == received)
                return (JObject.Parse(await received), request);
            // Otherwise the request finished first, and it must be the 400 given for an agent not
            // yet counted in.
            Assert.Equal(HttpStatusCode.BadRequest, (await request).StatusCode);
            // Waits half a second before trying again.
            await Task.Delay(500);
        }
    }

    /// <summary>
    /// Each record is UTF-8 text ended by the 0x1E record separator, as the SignalR JSON protocol
    /// frames it.
    /// </summary>
    private static Task HubSendAsync(ClientWebSocket hub, string message)
        => hub.SendAsync(System.Text.Encoding.UTF8.GetBytes(message + "\u001e"), WebSocketMessageType.Text, true, CancellationToken.None);

    /// <summary>The next hub message other than a ping, without its record separator.</summary>
    private static async Task<string> HubReceiveAsync(ClientWebSocket hub)
    {
        // One 60-second limit for the whole call, ping rounds included; when it runs out
        // ReceiveAsync throws.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        while (true)
        {
            var text = new System.Text.StringBuilder();
            var buffer = new byte[8192];
            WebSocketReceiveResult received;
            do
            {
                // Reads frames into the buffer until the end of one message, joining their text.
                received = await hub.ReceiveAsync(buffer, timeout.Token);
                text.Append(System.Text.Encoding.UTF8.GetString(buffer, 0, received.Count));
            }
            while (!received.EndOfMessage);
            // One message can hold several records, so it is split on the separator with empty
            // pieces dropped.
            foreach (var message in text.ToString().Split('\u001e', StringSplitOptions.RemoveEmptyEntries))
            {
                // Ping records (type 6) are skipped, and the loop reads on if a message held only
                // pings.
                if (message != """{"type":6}""")
                    return message;
            }
        }
    }

    [Fact]
    public async Task LoopbackRange_Scanned_FindsThisHostInNetworkHosts()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Scan " + Guid.NewGuid().ToString("N")[..6];
        var created = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Create", new()
        {
            ["Name"] = name, ["Ipv4Address1"] = "127.0.0.1", ["Ipv4Address2"] = "127.0.0.2", ["IsEntireSubnet"] = "false",
        });
        Assert.True(created.Succeeded(), created.ToString());
        var networkId = (await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList"))["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");

        var scan = await browser.GetAsync($"/NetworkHosts/Discover?networkId={networkId}");

        Assert.Equal(HttpStatusCode.OK, scan.StatusCode);
        var hosts = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkHosts/NetworkHost_Read", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains("127.0.0.1", hosts.ToString());

        // The scanned network can be removed; its scan log stays.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.PostAsync($"/NetworkDefinitions/Remove?id={networkId}", null)).StatusCode);
        // After removal the definition no longer appears in the network list.
        Assert.DoesNotContain(name, (await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList")).ToString());
    }

    [Fact]
    public async Task SnmpCredentialList_ForALoginWithNeitherCredentialNorNetworkRights_IsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A second login holding only the attribute-list preview permission is signed in beside
        // the admin, and the SNMP credential list must refuse it.
        using (var other = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, Pelbefen.Shared.PermissionCode.AccessToPreviewAttributeList))
            Assert.Equal(HttpStatusCode.Forbidden, (await other.GetAsync("/CredentialsSNMP/AllForList")).StatusCode);
        // The network hosts' assign dialog still lists them for a network viewer.
        using (var networks = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, Pelbefen.Shared.PermissionCode.AccessToPreviewNetworkDefinitionsList))
            Assert.Equal(HttpStatusCode.OK, (await networks.GetAsync("/CredentialsSNMP/AllForList")).StatusCode);
    }

    [Fact]
    public async Task NetworkDefinition_MadeAndEditedThroughItsForm_KeepsItsSnmpCredential()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "SNMP " + Guid.NewGuid().ToString("N")[..6];
        // A version 1 credential with port 161 and a read community, named so it can be found
        // again.
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/CredentialsSNMP/Create", new() { ["Name"] = name, ["ProtocolVersion"] = "1", ["PortNumber"] = "161", ["ReadCommunity"] = "public" })).Succeeded());
        var credentialId = (await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/CredentialsSNMP/AllForList"))["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id")!;
        var page = await browser.GetStringAsync("/NetworkDefinitions/Create");
        // The create page must offer the credential as an option with its id and name.
        Assert.Contains($"<option value=\"{credentialId}\">{name}</option>", page);
        // Takes the page's form fields, so the create post carries every field the form holds.
        var form = DashboardsReportsConsoleTests.FormFields(page);
        (form["Name"], form["Ipv4Address1"], form["Ipv4Address2"], form["IsEntireSubnet"], form["CredentialSnmpId"]) = (name, "127.0.0.1", "127.0.0.1", "false", credentialId);
        // The network is created with the credential selected.
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Create", form)).Succeeded());
        var networkId = (await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList"))["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");

        // Reads the edit form back, credential field included.
        form = DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync($"/NetworkDefinitions/Edit?id={networkId}"));
        form["Name"] = name + " edited";
        // Only the name is changed; every other field is posted as the edit form gave it.
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Edit", form)).Succeeded());

        // The credential must still be selected in a fresh edit form after the edit.
        Assert.Equal(credentialId, DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync($"/NetworkDefinitions/Edit?id={networkId}"))["CredentialSnmpId"]);
    }

    [Fact]
    public async Task NetworkDefinition_RemovedByALoginWithoutDataAccessToIt_IsKept()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var name = "Kept " + Guid.NewGuid().ToString("N")[..6];
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(admin, "/NetworkDefinitions/Create", new() { ["Name"] = name, ["Ipv4Address1"] = "127.0.0.1", ["Ipv4Address2"] = "127.0.0.1", ["IsEntireSubnet"] = "false" })).Succeeded());
        var networkId = (await DashboardsReportsConsoleTests.GetJsonAsync(admin, "/NetworkDefinitions/AllForList"))["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");
        // A role holding every permission its page offers, but no data access level for network definitions (the seeded one is the administrators').
        var role = await UsersAccessConsoleTests.CreateRoleAsync(admin, "FK network remover role");
        // Gathers the value of every permission checkbox the role page offers.
        var offered = Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\"");
        // Posts the role id first, then every offered permission, so the role holds them all.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", UsersAccessConsoleTests.Form(offered.Select(x => ("grantedPermissions", x.Groups[1].Value)).Prepend(("roleId", role)).ToArray()))).StatusCode);
        // A login bound to that role, signed in next through its own browser client.
        await UsersAccessConsoleTests.CreateLoginAsync(admin, "fk.netremover", role);
        using var user = console.CreateBrowser();
        var (_, signIn) = await WebConsoleTests.FollowAsync(user, await user.GetAsync("/Accounts/Login"));
        // A redirect answers a successful sign-in.
        Assert.Equal(HttpStatusCode.Redirect, (await WebConsoleTests.SignInAsync(user, signIn, "fk.netremover", UsersAccessConsoleTests.Password)).StatusCode);

        // The removal is refused with 400 for the login without data access.
        Assert.Equal(HttpStatusCode.BadRequest, (await user.PostAsync($"/NetworkDefinitions/Remove?id={networkId}", null)).StatusCode);
        // The admin still sees the network listed.
        Assert.Contains(name, (await DashboardsReportsConsoleTests.GetJsonAsync(admin, "/NetworkDefinitions/AllForList")).ToString());
    }

    [Fact]
    public async Task ActionDefinition_CreatedEditedAndRemoved_InTheConsole()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var id = await ActionDefinitionAsync(browser, "Cmd " + Guid.NewGuid().ToString("N")[..6]);

        // The edit is multipart, as the form posts it, and changes the name and the command.
        var edited = await browser.PostAsync("/AgentActionDefinition/Edit", new MultipartFormDataContent { { new StringContent(id), "Id" }, { new StringContent(CmdParams), "Type" }, { new StringContent("Edited " + id), "Name" }, { new StringContent("whoami"), "Command" } });
        // The edit answers with a body containing true.
        Assert.Contains("true", await edited.Content.ReadAsStringAsync());
        var grid = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentActionDefinition/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" });
        // The grid row's Parameters text must hold the new command.
        Assert.Contains("whoami", grid["Data"]!.Single(x => x.Value<string>("Id") == id).Value<string>("Parameters"));

        // Removal answers 204.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.PostAsync($"/AgentActionDefinition/Remove?id={id}", null)).StatusCode);
    }

    [Fact]
    public async Task BatchActionDefinition_EditedWithScriptTextAndNoFileYet_RefersToThatScript()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        const string batParams = "Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters.AgentActionTypeDistributeAndExecuteBatchFileParamsVM";
        var name = "Bat " + Guid.NewGuid().ToString("N")[..6];
        // Creates a batch-file action whose script is typed in the editor, with one file allowed
        // and no file uploaded.
        var created = JObject.Parse(await (await browser.PostAsync("/AgentActionDefinition/Create", new MultipartFormDataContent { { new StringContent(batParams), "Type" }, { new StringContent(name), "Name" }, { new StringContent("1"), "FileUpload.MaxFileCount" }, { new StringContent("echo created"), "Editor.Value" } })).Content.ReadAsStringAsync());
        Assert.True(created.Value<bool>("success"), created.ToString());
        // The id comes back in the response's id field, lower case.
        var id = created.Value<string>("id")!;

        // The form posts no file id when the script is typed in the editor rather than uploaded.
        var edited = await browser.PostAsync("/AgentActionDefinition/Edit", new MultipartFormDataContent { { new StringContent(id), "Id" }, { new StringContent(batParams), "Type" }, { new StringContent(name), "Name" }, { new StringContent("1"), "FileUpload.MaxFileCount" }, { new StringContent("echo edited"), "Editor.Value" } });
        // The edit carries new script text and still no file.
        Assert.Contains("true", await edited.Content.ReadAsStringAsync());

        var grid = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentActionDefinition/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" });
        // Parameters is itself a JSON string; the script's resource id is read from it.
        var script = JObject.Parse(grid["Data"]!.Single(x => x.Value<string>("Id") == id).Value<string>("Parameters")!).Value<string>("BatResourceId");
        Assert.NotNull(script);
        // The stored resource must show the edited script, not the created one.
        Assert.Contains("echo edited", await browser.GetStringAsync($"/FileResources/FilePreview?id={script}"));
    }

    [Fact]
    public async Task TaskPath_WithAnActionNode_IsRemovedWithItsTaskDefinitions()
    {
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();
        var pathId = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/Create", new() { ["Name"] = "Removed path " + agentId, ["Description"] = "d" })).Value<string>("Id")!;
        // A new path already holds a node named Start, which the new node is hung under.
        var start = (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/AgentTaskPath/AllNodes?id={pathId}", new()))["Data"]!.Single(x => x.Value<string>("Name") == "Start").Value<string>("Id")!;

        // The diagram posts the node form with the parent and the drop position; the execution mode is left at its default.
        var node = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/CreateNode", new()
        {
            ["Id"] = Guid.Empty.ToString(), ["Type"] = "Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath.AgentTaskPathNodeStageActionVM", ["AgentTaskPathId"] = pathId, ["ParentNodeId"] = start,
            ["X"] = "100", ["Y"] = "100", ["Name"] = "Step", ["Enabled"] = "true", ["Timeout"] = "60", ["ExecutionSession"] = "2", ["AgentActionDefinitionId"] = await ActionDefinitionAsync(browser, "Step " + agentId),
        });
        // The node form answers with a Succeed flag.
        Assert.True(node.Value<bool>("Succeed"), node.ToString());
        var nodes = await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/AgentTaskPath/AllNodes?id={pathId}", new());
        // The node's 60-second timeout must be stored as posted.
        Assert.Equal(60, nodes["Data"]!.Single(x => x.Value<string>("Name") == "Step").Value<int>("Timeout"));
        var definitions = new List<string>();
        // Two definitions on the path, both due tomorrow so no invoker acts on them.
        for (var i = 0; i < 2; i++)
            definitions.Add((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/Create", new()
            {
                ["Type"] = "0", ["AgentTaskPathId"] = pathId, ["AgentIds"] = agentId.ToString(), ["ScheduledExecutionDate"] = DateTime.Now.AddDays(1).ToString("s"),
            })).Value<string>("id")!);

        // The first definition is removed on its own.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.PostAsync($"/AgentTaskDefinition/Remove?id={definitions[0]}", null)).StatusCode);
        // Removing the path must take the second definition with it.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.PostAsync($"/AgentTaskPath/Remove?id={pathId}", null)).StatusCode);
        var left = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" })).ToString()
            + await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" });
        // Neither the path nor the second definition's id may appear in either grid's text.
        Assert.DoesNotContain(pathId, left);
        Assert.DoesNotContain(definitions[1], left);
    }

    [Fact]
    public async Task ConditionalGroup_OnAServiceTag_CountsTheAgentsThatMatch()
    {
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        await RegisterAndSignInAgentAsync(tag);
        using var browser = await console.CreateSignedInBrowserAsync();
        // A filter on the service tag, equal to this agent's tag; the raw string's double dollar
        // lets single braces stay literal while the tag is put in.
        var created = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentConditionalGroup/Create", new()
        {
            ["Id"] = Guid.Empty.ToString(), ["Name"] = "Group " + tag, ["Filters"] = $$"""{"logic":"and","filters":[{"field":"ServiceTag","operator":"eq","value":"{{tag}}"}]}""",
        });
        Assert.True(created.Succeeded(), created.ToString());

        // The fixture starts no background service: the group updater is started and signalled here.
        var updater = ActivatorUtilities.CreateInstance<AgentConditionalGroupBackgroundService>(console.Api.Services);
        // The group updater is started and signalled so it counts the group's members.
        await updater.StartAsync(CancellationToken.None);
        console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(updater.WorkerType);
        var count = 0;
        // Polls once a second, at most 30 times, until the count is not zero.
        for (var i = 0; i < 30 && count == 0; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            var groups = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentConditionalGroup/All", new() { ["page"] = "1", ["pageSize"] = "500" });
            count = groups["Data"]!.Single(x => x.Value<string>("Name") == "Group " + tag).Value<int>("AgentCount");
        }
        await updater.StopAsync(CancellationToken.None);
        // Only one agent has this tag, so the count must be exactly one.
        Assert.Equal(1, count);
    }

    [Fact]
    public async Task FileScan_PushedForAnAgent_IsShownInItsDetails_AndInTheLatestScans()
    {
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        var fileName = "report-" + agentId + ".txt";
        // One pusher is started for both pushes and signalled after each.
        var pusher = ActivatorUtilities.CreateInstance<ScanFileDatabasePusherBackgroundService>(console.Api.Services);
        await pusher.StartAsync(CancellationToken.None);
        using var browser = await console.CreateSignedInBrowserAsync();
        // Queues a scan of one file through the same service the file-scan route uses, signals the
        // pusher and polls the agent's files grid until the file shows.
        async Task<string> PushAndShowAsync(string file)
        {
            using (var scope = console.Api.Services.CreateScope())
            using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
            {
                // What the file-scan route hands on: the scan is queued as a file for the pusher.
                await new Pelbefen.BusinessLogic.Services.AgentsInventory.AndroidAgentCommunicationService(context, scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<AutoMapper.IMapper>())
                    .PushFileScan(new() { AgentId = agentId, ScanDate = DateTime.UtcNow, Files = [new() { FileName = file, Path = "/loopback/docs", Size = 3 }] }, scope.ServiceProvider.GetRequiredService<Pelbefen.Shared.AgentsInventory.IScanFilesPathProvider>());
            }
            // The signal comes after the scope is closed, by which point the scan has been queued.
            console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(pusher.WorkerType);
            var shown = "";
            for (var i = 0; i < 30 && !shown.Contains(file); i++)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                shown = (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/Agents/ScanFiles?agentId={agentId}", new() { ["page"] = "1", ["pageSize"] = "10" })).ToString();
            }
            return shown;
        }

        // The first scan carries the plain file name and the path /loopback/docs.
        var first = await PushAndShowAsync(fileName);
        // A later scan of the agent takes the place of the earlier one in both lists.
        var second = await PushAndShowAsync("later-" + fileName);
        // Stopped once both pushes are shown.
        await pusher.StopAsync(CancellationToken.None);
        Assert.Contains("/loopback/docs", first);
        Assert.Contains("later-" + fileName, second);
        // The check starts with a quote because the later name contains the first one:
        // later-report-x.txt holds report-x.txt but not "report-x.txt.
        Assert.DoesNotContain("\"" + fileName, second);
        var latest = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ScanSoftware/AllLastScanFiles", new() { ["page"] = "1", ["pageSize"] = "500" })).ToString();
        Assert.Contains("later-" + fileName, latest);
        // The latest-scans list likewise shows only the later scan's file.
        Assert.DoesNotContain("\"" + fileName, latest);
    }

    [Fact]
    public async Task ConditionalGroup_OnAWarrantyAndUsedByFilter_ListsItsMembersInTheAgentsGrid()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        // Two pending agents, A and B, told apart by their tag suffixes.
        var expired = await AddPendingAgentAsync(tenantId, tag + "-A");
        var valid = await AddPendingAgentAsync(tenantId, tag + "-B");
        // A gets an expired warranty and, as no user is given, the first stored person; that
        // person is returned.
        var person = await SetWarrantyAndUserAsync(expired, new DateTime(2020, 1, 1), null);
        // B gets a warranty still running and the same person.
        await SetWarrantyAndUserAsync(valid, new DateTime(2030, 1, 1), person);
        using var browser = await console.CreateSignedInBrowserAsync();
        // Both filters must hold: a warranty before the start of 2025 and the given user, so only
        // A matches.
        var groupId = await ConditionalGroupAsync(browser, "Group " + tag, $$"""{"logic":"and","filters":[{"field":"WarrantyExpired","operator":"lt","value":"2025-01-01T00:00:00"},{"field":"UsedById","operator":"eq","value":"{{person}}"}]}""");

        // The Windows agents grid is filtered by the group.
        var listed = (await DashboardsReportsConsoleTests.PostFormAsync(browser, $"/WindowsAgents/AllForGrid?agentConditionalGroupIds={groupId}", new() { ["page"] = "1", ["pageSize"] = "500" }))["Data"]!;

        // Single makes sure only A is listed.
        Assert.Equal(tag + "-A", listed.Single().Value<string>("ServiceTag"));
    }

    [Fact]
    public async Task Policy_AimedAtAConditionalGroup_IsQueuedForItsMemberOnly()
    {
        var tag = "TAG-" + Guid.NewGuid().ToString("N")[..8];
        var (agentId, token) = await RegisterAndSignInAgentAsync(tag);
        // A second agent whose tag ends with -other; the equality filter leaves it out.
        await AddPendingAgentAsync(await console.Api.GetDefaultTenantIdAsync(), tag + "-other");
        using var browser = await console.CreateSignedInBrowserAsync();
        // The group's count must reach exactly one before the policy is made.
        var groupId = await ConditionalGroupAsync(browser, "Group " + tag, $$"""{"logic":"and","filters":[{"field":"ServiceTag","operator":"eq","value":"{{tag}}"}]}""");
        var pathId = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskPath/Create", new() { ["Name"] = "Policy " + tag, ["Description"] = "d" })).Value<string>("Id")!;
        // A type 1 definition aimed at the group instead of agent ids, dated a minute back so it
        // is due at once.
        var policy = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentTaskDefinition/Create", new()
        {
            ["Type"] = "1", ["AgentTaskPathId"] = pathId, ["AgentConditionalGroupIds"] = groupId, ["ScheduledExecutionDate"] = DateTime.Now.AddMinutes(-1).ToString("s"),
        });
        Assert.True(policy.Value<bool>("success"), policy.ToString());

        // The fixture starts no background service: the scheduled task invoker is started and signalled here.
        var invoker = ActivatorUtilities.CreateInstance<AgentTaskScheduledInvokerBackgroundService>(console.Api.Services);
        // The same queue invoker as in the task test turns the policy into queue entries.
        await invoker.StartAsync(CancellationToken.None);
        console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(invoker.WorkerType);
        JToken? task = null;
        // Polls the member's queue for this path, as in the task test.
        for (var i = 0; i < 30 && task == null; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            using var fetch = new HttpRequestMessage(HttpMethod.Get, "/api/AgentsInventory/AgentTaskQueue/GetAllForAgent");
            fetch.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            var queue = JObject.Parse(await (await console.Api.Client.SendAsync(fetch)).Content.ReadAsStringAsync());
            task = queue["_data"]?.FirstOrDefault(x => x.Value<string>("agentTaskPathId") == pathId);
        }
        await invoker.StopAsync(CancellationToken.None);
        Assert.NotNull(task);
        // The group's one member, and no other agent, is queued the policy's path.
        await using var connection = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        // Collects the agent ids of every queue entry of the path into one array.
        await using var queued = new NpgsqlCommand("SELECT array_agg(\"AgentId\") FROM \"AgentTaskQueue\" WHERE \"AgentTaskPathId\" = @path", connection);
        queued.Parameters.AddWithValue("path", Guid.Parse(pathId));
        // The array must hold exactly the member's id, so no entry was made for the other agent.
        Assert.Equal(new[] { agentId }, (Guid[])(await queued.ExecuteScalarAsync())!);
    }

    [Fact]
    public async Task Agent_AssignedAConfigurationGroupThatIsGone_IsToldItFailed()
    {
        var (agentId, _) = await RegisterAndSignInAgentAsync("TAG-" + Guid.NewGuid().ToString("N")[..8]);
        using var browser = await console.CreateSignedInBrowserAsync();

        // A random group id names no group, so the assignment must report failure.
        var assigned = await DashboardsReportsConsoleTests.GetJsonAsync(browser, $"/WindowsAgents/AssignConfiguration?agentIds={agentId}&configurationGroupId={Guid.NewGuid()}");

        Assert.False(assigned.Value<bool>("Succeed"), assigned.ToString());
    }

    /// <summary>A conditional group made through its dialog, its members taken by the membership run (started and signalled here, as the fixture starts no background service).</summary>
    private async Task<string> ConditionalGroupAsync(HttpClient browser, string name, string filters)
    {
        // An empty GUID as id makes the dialog create a new group.
        var created = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentConditionalGroup/Create", new() { ["Id"] = Guid.Empty.ToString(), ["Name"] = name, ["Filters"] = filters });
        Assert.True(created.Succeeded(), created.ToString());
        var updater = ActivatorUtilities.CreateInstance<AgentConditionalGroupBackgroundService>(console.Api.Services);
        await updater.StartAsync(CancellationToken.None);
        console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(updater.WorkerType);
        JToken? group = null;
        // Goes on while the group row was not read yet or its count is still zero, at most 30
        // rounds.
        for (var i = 0; i < 30 && group?.Value<int>("AgentCount") is null or 0; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            group = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/AgentConditionalGroup/All", new() { ["page"] = "1", ["pageSize"] = "500" }))["Data"]!.Single(x => x.Value<string>("Name") == name);
        }
        await updater.StopAsync(CancellationToken.None);
        // Each caller's filters must match exactly one agent, or this assert fails.
        Assert.Equal(1, group!.Value<int>("AgentCount"));
        return group.Value<string>("Id")!;
    }

    /// <summary>Gives the agent row a warranty date and a user (the first stored person when none is given); returns the user.</summary>
    private async Task<Guid> SetWarrantyAndUserAsync(Guid agentId, DateTime warrantyExpired, Guid? usedById)
    {
        await using var connection = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        // The warranty is set, and the user as given or else the lowest Person id compared as
        // text; RETURNING gives back the user stored.
        await using var command = new NpgsqlCommand(
            "UPDATE \"Agent\" SET \"WarrantyExpired\" = @warranty, \"UsedById\" = COALESCE(@person, (SELECT min(\"Id\"::text)::uuid FROM \"Person\")) WHERE \"Id\" = @id RETURNING \"UsedById\"", connection);
        command.Parameters.AddWithValue("warranty", warrantyExpired);
        // The person parameter is typed as uuid, so its null value still has a type inside
        // COALESCE.
        command.Parameters.Add(new NpgsqlParameter("person", NpgsqlTypes.NpgsqlDbType.Uuid) { Value = (object?)usedById ?? DBNull.Value });
        command.Parameters.AddWithValue("id", agentId);
        // If no agent row has the id, nothing is returned and the cast throws.
        return (Guid)(await command.ExecuteScalarAsync())!;
    }

    /// <summary>
    /// The full type name of the command-line action's parameters; the form's Type field selects
    /// the action kind by it.
    /// </summary>
    private const string CmdParams = "Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters.AgentActionTypeInvokeCMDParamsVM";

    /// <summary>A command-line action definition made through its form (multipart, as the form posts it).</summary>
    private static async Task<string> ActionDefinitionAsync(HttpClient browser, string name)
    {
        // A command-line action running hostname, posted as multipart.
        var response = await browser.PostAsync("/AgentActionDefinition/Create", new MultipartFormDataContent { { new StringContent(CmdParams), "Type" }, { new StringContent(name), "Name" }, { new StringContent("hostname"), "Command" } });
        var created = JObject.Parse(await response.Content.ReadAsStringAsync());
        Assert.True(created.Value<bool>("success"), created.ToString());
        return created.Value<string>("id")!;
    }

    /// <summary>
    /// An agent known to the server (the row a registration adds past the licence's endpoint limit,
    /// AddNewWindowsAgent: pending, no credential yet) registers with its challenge and password,
    /// gets the signed answer and signs in, which approves it.
    /// </summary>
    internal async Task<(Guid AgentId, string Token)> RegisterAndSignInAgentAsync(string tag)
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        // The pending row is what the registration below finds and answers with.
        var agentId = await AddPendingAgentAsync(tenantId, tag);

        // The registration carries id -1 and no stored id, only the row's service tag, and the
        // server must answer with the seeded row's id.
        var registration = await AgentCallAsync(HttpMethod.Put, "/api/AgentsInventory/WindowsAgents/RegisterAgent", null, new
        {
            dralaDexId = tenantId, challenge = "challenge-" + tag, individualPassword = "agent-secret",
            agentIdentificationData = new { id = -1, agentVersion = "1.1", serviceTag = tag, networkName = "PC-" + tag, ipAddress = "127.0.0.1" },
        });
        Assert.Equal(agentId, Guid.Parse(registration.Value<string>("id")!));
        var publicKey = await LooseValueAsync("AgentRegistration.Cryptography.PublicKey");
        // Here the signed text is agent id, 0 and the challenge joined by bars, e.g. "<agent
        // id>|0|challenge-TAG-1a2b3c4d".
        Assert.True(BravinexCryptoService.VerifyRegistrationChallenge($"{agentId:D}|0|challenge-{tag}", registration.Value<string>("signature")!, publicKey));

        // A wrong password must be refused with 401 before the right one is used.
        var wrongPassword = await console.Api.Client.PostAsJsonAsync("/api/core/sessions/CreateAgentSession", new { dralaDexId = tenantId, agentId, password = "other" });
        Assert.Equal(HttpStatusCode.Unauthorized, wrongPassword.StatusCode);
        // The right password opens a session; its token is what the agent routes and the hub
        // require.
        var session = await AgentCallAsync(HttpMethod.Post, "/api/core/sessions/CreateAgentSession", null, new { dralaDexId = tenantId, agentId, password = "agent-secret" });
        return (agentId, session.Value<string>("authenticationToken")!);
    }

    /// <summary>The agent row a registration adds past the licence's endpoint limit (AddNewWindowsAgent): pending, no credential yet.</summary>
    internal async Task<Guid> AddPendingAgentAsync(Guid tenantId, string serviceTag)
    {
        var id = Guid.NewGuid();
        await using var connection = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        // Inserts one row per agent type whose system code is the Windows one, taking that type's
        // id for AgentTypeId.
        await using var command = new NpgsqlCommand(
            "INSERT INTO \"Agent\" (\"Id\", \"ITMAgentId\", \"IsActive\", \"RegistrationStatus\", \"AgentTypeId\", \"ServiceTag\", \"AgentVersion\", \"CreatedDate\", \"LastSeenDate\", \"DralaDexId\", \"IsInPrivateMode\") " +
            "SELECT @id, -1, true, 0, \"Id\", @tag, '1.0', now(), now(), @tenant, false FROM \"AgentType\" WHERE \"SystemCode\" = @type", connection);
        command.Parameters.AddWithValue("id", id);
        command.Parameters.AddWithValue("tag", serviceTag);
        command.Parameters.AddWithValue("tenant", tenantId);
        command.Parameters.AddWithValue("type", Pelbefen.Shared.SystemTypeCode.AgentTypeWindows);
        // Exactly one row must be inserted, so a missing or doubled Windows agent type fails here.
        Assert.Equal(1, await command.ExecuteNonQueryAsync());
        return id;
    }

    internal async Task<JObject> AgentCallAsync(HttpMethod method, string url, string? token, object body)
    {
        // The body is always sent as JSON.
        using var request = new HttpRequestMessage(method, url) { Content = JsonContent.Create(body) };
        // Without a token the call goes out unauthenticated, as registration and sign-in do.
        if (token != null)
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        var response = await console.Api.Client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        // A failure names the address, the numeric status and the body.
        Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {text}");
        // Only a body starting with an object is parsed; an empty body or an array gives an empty
        // object.
        return text.Length > 0 && text[0] == '{' ? JObject.Parse(text) : new JObject();
    }

    private async Task<string> LooseValueAsync(string key)
    {
        await using var connection = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        // Reads one setting from the key and value table.
        await using var command = new NpgsqlCommand("SELECT \"Value\" FROM \"LooseData\" WHERE \"Key\" = @key", connection);
        command.Parameters.AddWithValue("key", key);
        // A key that is not stored gives null.
        return (string)(await command.ExecuteScalarAsync())!;
    }
}
