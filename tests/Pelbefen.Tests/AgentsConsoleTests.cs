using System.Net;
using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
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
    private readonly WebConsoleFixture console;

    public AgentsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task ServerProof_ForAnAgent_IsSignedWithTheRegistrationKeyPair()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();

        var response = await console.Api.Client.PostAsJsonAsync("/api/AgentsInventory/WindowsAgents/GetServerProof", new { dralaDexId = tenantId, challenge = "challenge-1" });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var proof = JObject.Parse(await response.Content.ReadAsStringAsync());
        var publicKey = await LooseValueAsync("AgentRegistration.Cryptography.PublicKey");
        Assert.Equal(BravinexCryptoService.GetSigningPublicKeyFingerprint(publicKey), proof.Value<string>("serverKeyFingerprint"));
        var payload = $"{tenantId:D}|challenge-1|{proof.Value<long>("expiresAt")}|{string.Join(",", proof["tlsSpkiFingerprints"]!.Values<string>())}";
        Assert.True(BravinexCryptoService.VerifyRegistrationChallenge(payload, proof.Value<string>("signature")!, publicKey));
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(payload.Replace("challenge-1", "challenge-2"), proof.Value<string>("signature")!, publicKey));
    }

    [Fact]
    public async Task NewAgent_Registering_WithoutALicence_IsGivenNoId()
    {
        var tenantId = await console.Api.GetDefaultTenantIdAsync();

        var response = await console.Api.Client.PutAsJsonAsync("/api/AgentsInventory/WindowsAgents/RegisterAgent", new
        {
            dralaDexId = tenantId,
            challenge = "challenge-2",
            individualPassword = "agent-secret",
            agentIdentificationData = new { id = -1, agentVersion = "1.0", serviceTag = "TAG-1", networkName = "PC-1", hddSerialNumber = "HDD-1", motherBoardSerialNumber = "MB-1", ipAddress = "127.0.0.2" },
        });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var result = JObject.Parse(await response.Content.ReadAsStringAsync());
        Assert.Equal(JTokenType.Null, result["id"]!.Type);
        Assert.Equal(JTokenType.Null, result["signature"]!.Type);
    }

    [Fact]
    public async Task LoopbackNetwork_Defined_GetsAScheduledScanConfiguration()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Loopback " + Guid.NewGuid().ToString("N")[..6];
        var created = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkDefinitions/Create", new()
        {
            ["Name"] = name, ["Ipv4Address1"] = "127.0.0.2", ["Ipv4Address2"] = "127.0.0.3", ["SubnetMask"] = "255.0.0.0",
        });
        Assert.True(created.Succeeded(), created.ToString());
        var networks = await DashboardsReportsConsoleTests.GetJsonAsync(browser, "/NetworkDefinitions/AllForList");
        var networkId = networks["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Id");


        var schedule = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/TaskSchedulerDefinitions/All", new() { ["page"] = "1", ["pageSize"] = "1" }))["Data"]![0]!.Value<string>("Id")!;
        var configuration = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/Create", new()
        {
            ["NetworksToScanIds"] = networkId!, ["TaskSchedulerDefinitionId"] = schedule, ["IsActive"] = "true",
        });
        Assert.True(configuration.Succeeded(), configuration.ToString());
        var configurations = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/All", new() { ["page"] = "1", ["pageSize"] = "50" });
        Assert.Contains(name, configurations.ToString());
    }

    [Fact]
    public async Task NetworkScanConfiguration_WithoutANetwork_IsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        var refused = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/NetworkScanConfigurations/Create", new() { ["IsActive"] = "true" });

        Assert.False(refused.Succeeded());
    }

    private async Task<string> LooseValueAsync(string key)
    {
        await using var connection = new NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand("SELECT \"Value\" FROM \"LooseData\" WHERE \"Key\" = @key", connection);
        command.Parameters.AddWithValue("key", key);
        return (string)(await command.ExecuteScalarAsync())!;
    }
}
