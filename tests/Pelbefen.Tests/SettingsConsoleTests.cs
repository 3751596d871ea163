using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Settings, mail, notifications and schedules (job 18) through the console, as the signed-in admin
/// does them: the screen's form is posted and the result is read back from the screen or the grid's
/// data action.
/// </summary>
[Collection("Web programs")]
public class SettingsConsoleTests
{
    private readonly WebConsoleFixture console;

    public SettingsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task SettingsScreens_Open()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        foreach (var screen in new[]
        {
            "/Settings", "/Diagnostics", "/Diagnostics/HttpRequests", "/Configurations/General", "/Configurations/Security",
            "/Configurations/AgentDesktopConfigurationTemplates", "/Credentials", "/DatabaseConnections/Create",
            "/HostedServices", "/MailboxConfigurations", "/MailboxConfigurations/Create", "/MailFilters",
            "/NotificationTemplates", "/NotificationTemplates/Create?notificationType=0", "/NotificationQueue",
            "/ScheduleDefinitions/Create", "/TaskSchedulerDefinitions/Create", "/GSMModemConfigurations",
        })
        {
            var (status, _) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(screen));
            Assert.True(status == HttpStatusCode.OK, $"{screen} answered {status}");
        }
    }

    [Fact]
    public async Task ConfigurationValue_IsSaved_AndReadBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        await PostAsync(browser, "/Configurations/Attachments", ("IssueMaxAttachmentCount", "7"), ("AllowedFileExtensions", "pdf;txt"));

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Configurations/Attachments"));
        Assert.Matches("name=\"IssueMaxAttachmentCount\"[^>]*value=\"7\"", page);
        Assert.Matches("name=\"AllowedFileExtensions\"[^>]*value=\"pdf;txt\"", page);
    }

    [Fact]
    public async Task ConfigurationGroup_IsCreated_AndOverridesAgentSettings()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var root = (await GetJsonAsync(browser, "/ConfigurationGroups/GetNode")).EnumerateArray().Single(x => x.GetProperty("parentId").ValueKind == JsonValueKind.Null);
        var rootId = root.GetProperty("id").GetString();
        var name = "Group " + Guid.NewGuid().ToString("N")[..8];

        var created = await PostAsync(browser, "/ConfigurationGroups/Create", ("ConfigurationGroup.ParentId", rootId!), ("ConfigurationGroup.Name", name));
        Assert.True(created.GetProperty("success").GetBoolean());
        var groupId = created.GetProperty("id").GetString();
        Assert.Contains((await GetJsonAsync(browser, $"/ConfigurationGroups/GetNode?id={rootId}")).EnumerateArray(), x => x.GetProperty("name").GetString() == name);

        // The service desk address the agents need is set for all groups first; then the group's
        // own value of a setting, marked as overriding the inherited one.
        await SaveAgentSettingAsync(browser, "/Configurations/AgentDesktopConfigurationTemplates", "AgentServiceDeskAddress", "https://127.0.0.1/", false);
        var path = $"/Configurations/AgentDesktopConfigurationTemplates?configurationGroupId={groupId}";
        var prefix = await SaveAgentSettingAsync(browser, path, "AgentGeneralUIEnabled", "False", true);

        var readBack = await ReadFormAsync(browser, path);
        Assert.Equal("False", readBack.First(x => x.Key == prefix + "Value").Value);
        Assert.Equal("true", readBack.First(x => x.Key == prefix + "Override").Value);
    }

    [Fact]
    public async Task AgentSettings_AreRefused_WithoutTheServiceDeskAddress()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/Configurations/AgentDesktopConfigurationTemplates");
        var prefix = fields.First(x => x.Key.EndsWith(".Key") && x.Value == "AgentServiceDeskAddress").Key[..^"Key".Length];
        var posted = fields.Where(x => x.Key != prefix + "Value").Append(new(prefix + "Value", "")).ToList();

        var response = await browser.PostAsync("/Configurations/AgentDesktopConfigurationTemplates", new FormUrlEncodedContent(posted));

        Assert.Contains("is required!", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task MailFilter_AndGsmModem_AreCreated_AndListed_AndTheModemIsTested()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var entry = $"spam-{Guid.NewGuid():N}@example.com";
        var filter = await PostAsync(browser, "/MailFilters/Create", ("Filter.Entry", entry), ("Filter.FilterType", "AddressFilter"));
        Assert.True(filter.GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/MailFilters/All"), x => x.GetProperty("Entry").GetString() == entry);

        var modem = "Modem " + Guid.NewGuid().ToString("N")[..8];
        Assert.True((await PostAsync(browser, "/GSMModemConfigurations/Create", ("GSMModemConfiguration.Name", modem), ("GSMModemConfiguration.COMPortName", "COM1"),
            ("GSMModemConfiguration.COMPortSpeed", "9600"), ("GSMModemConfiguration.COMPortDataBitsNumber", "8"), ("GSMModemConfiguration.COMPortStopBitsNumber", "1"))).GetProperty("success").GetBoolean());
        var modemId = (await GetGridAsync(browser, "/GSMModemConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == modem).GetProperty("Id").GetString();

        // The SMS library stands in for a device: the test call is made (its failure is notified).
        var test = await PostAsync(browser, "/GSMModemConfigurations/Test", ("GSMModemConfigurationId", modemId!), ("TestedPhoneNumber", "+48100200300"));
        Assert.True(test.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Mailbox_IsCreated_WithItsPasswordsProtected_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/MailboxConfigurations/Create");
        var name = "Mailbox " + Guid.NewGuid().ToString("N")[..8];
        var values = new Dictionary<string, string>
        {
            ["MailboxConfiguration.Name"] = name, ["MailboxConfiguration.SenderEmail"] = "helpdesk@localhost", ["MailboxConfiguration.SenderName"] = "Helpdesk",
            ["MailboxConfiguration.OutgoingMailServer"] = "127.0.0.1", ["MailboxConfiguration.OutgoingMailServerPort"] = "2525",
            ["MailboxConfiguration.OutgoingMailServerUsername"] = "helpdesk", ["MailboxConfiguration.OutgoingMailServerPassword"] = "secret",
            ["MailboxConfiguration.IncomingMailServer"] = "127.0.0.1", ["MailboxConfiguration.IncomingMailServerPort"] = "1143",
            ["MailboxConfiguration.IncomingMailServerUsername"] = "helpdesk", ["MailboxConfiguration.IncomingMailServerPassword"] = "secret",
        };
        var posted = fields.Where(x => !values.ContainsKey(x.Key)).Concat(values).ToList();

        var created = JsonDocument.Parse(await (await browser.PostAsync("/MailboxConfigurations/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("Succeed").GetBoolean());
        var mailbox = (await GetGridAsync(browser, "/MailboxConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == name);
        Assert.StartsWith("pelbefen:v1:", mailbox.GetProperty("OutgoingMailServerPassword").GetString());
    }

    [Fact]
    public async Task NotificationTemplate_IsCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/NotificationTemplates/Create?notificationType=1");
        var name = "SMS " + Guid.NewGuid().ToString("N")[..8];
        var posted = fields.Where(x => x.Key != "Name" && !(x.Key.StartsWith("Content.Entries[") && x.Key.EndsWith("].Text"))).ToList();
        posted.Add(new("Name", name));
        posted.AddRange(fields.Where(x => x.Key.StartsWith("Content.Entries[") && x.Key.EndsWith("].Text")).Select(x => new KeyValuePair<string, string>(x.Key, "Issue @{Issue.Number} was registered")));

        var created = JsonDocument.Parse(await (await browser.PostAsync("/NotificationTemplates/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("Succeed").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/NotificationTemplates/All"), x => x.GetProperty("Name").GetString() == name && x.GetProperty("NotificationType").GetInt32() == 1);
    }

    [Fact]
    public async Task ScheduleAndScheduledTask_AreCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var schedule = "Schedule " + Guid.NewGuid().ToString("N")[..8];
        var fields = await ReadFormAsync(browser, "/ScheduleDefinitions/Create");
        var posted = fields.Where(x => x.Key != "ScheduleDefinition.Name" && x.Key != "ScheduleDefinition.Monday.DayType").ToList();
        posted.Add(new("ScheduleDefinition.Name", schedule));
        posted.Add(new("ScheduleDefinition.Monday.DayType", "WholeDay"));
        var created = JsonDocument.Parse(await (await browser.PostAsync("/ScheduleDefinitions/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;
        Assert.True(created.GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/ScheduleDefinitions/All"), x => x.GetProperty("Name").GetString() == schedule);

        var task = "Task " + Guid.NewGuid().ToString("N")[..8];
        var saved = await PostAsync(browser, "/TaskSchedulerDefinitions/Create", ("TaskSchedulerDefinition.Name", task), ("TaskSchedulerDefinition.IsEnabled", "true"),
            ("TaskSchedulerDefinition.StartDate", "2026-12-14T10:00"), ("TaskSchedulerDefinition.EventTime", "2026-12-14T10:00"),
            ("TaskSchedulerDefinition.RecurenceOptions.RecurenceType", "Daily"), ("TaskSchedulerDefinition.RecurenceOptions.Interval", "1"));
        Assert.True(saved.GetProperty("IsSuccess").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/TaskSchedulerDefinitions/All"), x => x.GetProperty("Name").GetString() == task && x.GetProperty("IsRecursive").GetBoolean());
    }

    [Fact]
    public async Task Credential_IsCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/Credentials/Create?credentialType=3");
        var name = "OIDC " + Guid.NewGuid().ToString("N")[..8];
        var posted = fields.Where(x => x.Key is not ("Name" or "CredentialData.Authority" or "CredentialData.ClientId")).ToList();
        posted.AddRange([new("Name", name), new("CredentialData.Authority", "https://127.0.0.1/"), new("CredentialData.ClientId", "console")]);

        var created = JsonDocument.Parse(await (await browser.PostAsync("/Credentials/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/Credentials/All?credentialType=3"), x => x.GetProperty("Name").GetString() == name);
    }

    /// <summary>Posts the agent settings form as it stands with one setting changed; answers the setting's field prefix.</summary>
    private static async Task<string> SaveAgentSettingAsync(HttpClient browser, string path, string key, string value, bool overrides)
    {
        var fields = await ReadFormAsync(browser, path);
        var prefix = fields.First(x => x.Key.EndsWith(".Key") && x.Value == key).Key[..^"Key".Length];
        var posted = fields.Where(x => x.Key != prefix + "Value" && (!overrides || x.Key != prefix + "Override")).ToList();
        posted.Add(new(prefix + "Value", value));
        if (overrides) posted.Add(new(prefix + "Override", "true"));
        var response = await browser.PostAsync("/Configurations/AgentDesktopConfigurationTemplates", new FormUrlEncodedContent(posted));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.DoesNotContain("<li>", await response.Content.ReadAsStringAsync());
        return prefix;
    }

    private static async Task<JsonElement> PostAsync(HttpClient browser, string action, params (string Name, string Value)[] fields)
    {
        var response = await browser.PostAsync(action, new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value))));
        Assert.True((int)response.StatusCode < 400, $"{action} answered {response.StatusCode}");
        var body = await response.Content.ReadAsStringAsync();
        return body.TrimStart().StartsWith('{') ? JsonDocument.Parse(body).RootElement : default;
    }

    private static async Task<JsonElement> GetJsonAsync(HttpClient browser, string path)
    {
        var (status, body) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(path));
        Assert.Equal(HttpStatusCode.OK, status);
        return JsonDocument.Parse(body).RootElement;
    }

    private static async Task<List<JsonElement>> GetGridAsync(HttpClient browser, string dataAction)
    {
        var response = await browser.PostAsync(dataAction, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().ToList();
    }

    /// <summary>The fields the last form of a screen posts as it stands (checked boxes only, first option of a plain list).</summary>
    private static async Task<List<KeyValuePair<string, string>>> ReadFormAsync(HttpClient browser, string path)
    {
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(path));
        Assert.Equal(HttpStatusCode.OK, status);
        var form = Regex.Matches(page, "<form[^>]*>(.*?)</form>", RegexOptions.Singleline).Last().Groups[1].Value;
        var fields = new List<KeyValuePair<string, string>>();
        foreach (Match m in Regex.Matches(form, "<input\\b([^>]*)>|<(select|textarea)\\b([^>]*)>(.*?)</(?:select|textarea)>", RegexOptions.Singleline))
        {
            var attributes = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value;
            var name = Regex.Match(attributes, "name=\"([^\"]*)\"");
            if (!name.Success) continue;
            string Attr(string text, string attribute) => WebUtility.HtmlDecode(Regex.Match(text, attribute + "=\"([^\"]*)\"").Groups[1].Value);
            var key = WebUtility.HtmlDecode(name.Groups[1].Value);
            if (m.Groups[1].Success)
            {
                var type = Attr(attributes, "type");
                if (type == "file" || (type == "checkbox" && !attributes.Contains("checked"))) continue;
                fields.Add(new(key, Attr(attributes, "value")));
            }
            else if (m.Groups[2].Value == "textarea")
            {
                fields.Add(new(key, WebUtility.HtmlDecode(m.Groups[4].Value)));
            }
            else
            {
                var options = Regex.Matches(m.Groups[4].Value, "<option([^>]*)>").Select(o => o.Groups[1].Value).ToList();
                var selected = options.Where(o => o.Contains("selected")).ToList();
                foreach (var option in selected.Count > 0 ? selected : options.Take(attributes.Contains("multiple") ? 0 : 1))
                {
                    fields.Add(new(key, Attr(option, "value")));
                }
            }
        }
        return fields;
    }
}
