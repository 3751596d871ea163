/*
 * Drives the admin console over HTTP as a signed-in browser and checks settings, mail,
 * notification, credential and schedule screens end to end. Most tests build a form post in one of
 * two ways: by hand through PostAsync, or by reading the screen's last form with ReadFormAsync and
 * changing a few fields. They then read the outcome from the JSON answer, a grid's data action
 * through GetGridAsync, or the form read again. Two mail tests start a loopback IMAP server
 * process and an SMTP sink, point a new mailbox at them, and run the API's mail-reading and
 * notification-sending background services. They wake those services through the worker signaler
 * and poll until the issue or the mail shows up. Some helpers come from
 * OrganizationsPeopleConsoleTests and RulesKnowledgeBaseConsoleTests, and ReadFormAsync is
 * internal, so other classes in the test assembly can call it.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using MailKit.Net.Imap;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using ScheduleDayType = Pelbefen.Shared.ScheduleDayType;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.API.Services;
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
    /// <summary>
    /// Fixture shared by every class in the "Web programs" collection, so data made here stays in
    /// the same database as other tests' data; that is why each test names what it creates with a
    /// GUID fragment and looks it up by that name.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit injects the collection fixture through this constructor; no per-test state is kept
    /// besides it.
    /// </summary>
    public SettingsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    /// <summary>
    /// Each listed screen must end with status OK. The failure message names the screen, so one
    /// broken screen is reported without stopping at a generic status mismatch.
    /// </summary>
    [Fact]
    public async Task SettingsScreens_Open()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The query strings are part of the screen addresses, so create screens that need a type
        // are opened with it; NotificationTemplates/Create takes notificationType=0 here.
        foreach (var screen in new[]
        {
            "/Settings", "/Diagnostics", "/Diagnostics/HttpRequests", "/Configurations/General", "/Configurations/Security",
            "/Configurations/AgentDesktopConfigurationTemplates", "/Credentials", "/DatabaseConnections/Create",
            "/HostedServices", "/MailboxConfigurations", "/MailboxConfigurations/Create", "/MailFilters",
            "/NotificationTemplates", "/NotificationTemplates/Create?notificationType=0", "/NotificationQueue",
            "/ScheduleDefinitions/Create", "/TaskSchedulerDefinitions/Create", "/GSMModemConfigurations",
            "/CredentialsSNMP/Create", "/CredentialsWindows/Create",
            // The vendor's update server can't be reached: the screen says so.
            "/Configurations/Updater",
        })
        {
            // The status checked is the one FollowAsync returns, not the status of the first GET
            // response.
            var (status, _) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(screen));
            Assert.True(status == HttpStatusCode.OK, $"{screen} answered {status}");
        }
    }

    /// <summary>
    /// Posts only the two attachment settings and reads the screen back, checking that each input
    /// carries the posted value.
    /// </summary>
    [Fact]
    public async Task ConfigurationValue_IsSaved_AndReadBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // The answer to this post is not inspected beyond the status check inside PostAsync; the
        // read-back below is the real check.
        await PostAsync(browser, "/Configurations/Attachments", ("IssueMaxAttachmentCount", "7"), ("AllowedFileExtensions", "pdf;txt"));

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Configurations/Attachments"));
        // [^>]* keeps the match inside one tag, so the name attribute must come before the value
        // attribute of the same input for the match to succeed.
        Assert.Matches("name=\"IssueMaxAttachmentCount\"[^>]*value=\"7\"", page);
        Assert.Matches("name=\"AllowedFileExtensions\"[^>]*value=\"pdf;txt\"", page);
    }

    /// <summary>
    /// Creates a child group under the tree's root, sets an agent setting for all groups, then
    /// saves a group-level value marked as overriding and reads it back from the group-scoped
    /// screen.
    /// </summary>
    [Fact]
    public async Task ConfigurationGroup_IsCreated_AndOverridesAgentSettings()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The root is the one node whose parentId is JSON null; Single throws when no root or more
        // than one root is returned, which fails the test early.
        var root = (await GetJsonAsync(browser, "/ConfigurationGroups/GetNode")).EnumerateArray().Single(x => x.GetProperty("parentId").ValueKind == JsonValueKind.Null);
        var rootId = root.GetProperty("id").GetString();
        // Format "N" gives 32 hex digits without hyphens, so the first 8 make a short name that is
        // very unlikely to clash with names from earlier runs in the shared database.
        var name = "Group " + Guid.NewGuid().ToString("N")[..8];

        // The create action answers JSON with a success flag and the new group's id, which scopes
        // the settings screen below.
        var created = await PostAsync(browser, "/ConfigurationGroups/Create", ("ConfigurationGroup.ParentId", rootId!), ("ConfigurationGroup.Name", name));
        Assert.True(created.GetProperty("success").GetBoolean());
        var groupId = created.GetProperty("id").GetString();
        // GetNode with an id lists that node's children, so the new group must appear under the
        // root.
        Assert.Contains((await GetJsonAsync(browser, $"/ConfigurationGroups/GetNode?id={rootId}")).EnumerateArray(), x => x.GetProperty("name").GetString() == name);

        // The service desk address the agents need is set for all groups first; then the group's
        // own value of a setting, marked as overriding the inherited one.
        await SaveAgentSettingAsync(browser, "/Configurations/AgentDesktopConfigurationTemplates", "AgentServiceDeskAddress", "https://127.0.0.1/", false);
        // The configurationGroupId query scopes the template screen to the new group, so its form
        // carries that group's values.
        var path = $"/Configurations/AgentDesktopConfigurationTemplates?configurationGroupId={groupId}";
        // Returns the field prefix of the changed setting; for a key field named A[2].Key the
        // prefix is A[2]., to which Value and Override are appended below.
        var prefix = await SaveAgentSettingAsync(browser, path, "AgentGeneralUIEnabled", "False", true);

        // A fresh read of the same group screen, so the values come from storage and not from the
        // post.
        var readBack = await ReadFormAsync(browser, path);
        Assert.Equal("False", readBack.First(x => x.Key == prefix + "Value").Value);
        // Override reads back as lowercase "true" because it is the value attribute of a checked
        // box, while Value reads back exactly as posted ("False").
        Assert.Equal("true", readBack.First(x => x.Key == prefix + "Override").Value);
    }

    /// <summary>
    /// Posts the template form unchanged except for an empty service desk address and expects the
    /// answer page to carry the required-field message.
    /// </summary>
    [Fact]
    public async Task AgentSettings_AreRefused_WithoutTheServiceDeskAddress()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/Configurations/AgentDesktopConfigurationTemplates");
        // [..^"Key".Length] drops the three letters of Key but keeps the dot: "A[2].Key" becomes
        // "A[2].".
        var prefix = fields.First(x => x.Key.EndsWith(".Key") && x.Value == "AgentServiceDeskAddress").Key[..^"Key".Length];
        // Every other field goes as the form stands; the address value is replaced by an empty
        // string instead of being left out, so the field is present but blank.
        var posted = fields.Where(x => x.Key != prefix + "Value").Append(new(prefix + "Value", "")).ToList();

        // Posted directly rather than through PostAsync because the answer is an HTML page whose
        // text is searched, not JSON.
        var response = await browser.PostAsync("/Configurations/AgentDesktopConfigurationTemplates", new FormUrlEncodedContent(posted));

        Assert.Contains("is required!", await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Makes a person and an organization, links them, opens the assignment screen for that
    /// organization and checks the person grid's data action lists the person.
    /// </summary>
    [Fact]
    public async Task AgentConfigurationAssignments_Open_AndTheirPersonGridListsThePersons()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The screen shows the persons of one organization (with none asked, the first of our organizations): here one made with its person.
        var name = "Assigned" + Guid.NewGuid().ToString("N")[..6];
        // Persons/Create answers JSON with the new person's id; the GET path and the POST path are
        // passed separately.
        var person = (await OrganizationsPeopleConsoleTests.PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Agent", ["LastName"] = name })).GetProperty("id").GetString()!;
        var organization = await OrganizationsPeopleConsoleTests.CreateOrganizationAsync(browser, name + " org", name + " City");
        // Links the person to the organization, so the assignment screen for that organization has
        // this person in its grid.
        await OrganizationsPeopleConsoleTests.PostFormAsync(browser, $"/OrganizationPersons/Create?personId={person}", "/OrganizationPersons/Create", new() { ["OrganizationId"] = organization });
        // organizationId chooses the organization whose persons the screen shows.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Configurations/AgentDesktopConfigurationAssignments?organizationId={organization}"));
        Assert.Equal(HttpStatusCode.OK, status);

        // The person grid's data action, as its options carry it.
        var read = OrganizationsPeopleConsoleTests.GridRead(page, "PersonAssignedConfGroupGrid");
        // The row's FullName is matched as first name, a space and last name, exactly as posted.
        Assert.Contains(await GetGridAsync(browser, read), x => x.GetProperty("FullName").GetString() == "Agent " + name);
    }

    /// <summary>
    /// Creates an address mail filter and a GSM modem, finds both in their grids, then runs the
    /// modem test call against the new modem's id.
    /// </summary>
    [Fact]
    public async Task MailFilter_AndGsmModem_AreCreated_AndListed_AndTheModemIsTested()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A unique address, so Contains below finds this test's filter and no other.
        var entry = $"spam-{Guid.NewGuid():N}@example.com";
        // FilterType is posted as the enum member's name rather than its number.
        var filter = await PostAsync(browser, "/MailFilters/Create", ("Filter.Entry", entry), ("Filter.FilterType", "AddressFilter"));
        Assert.True(filter.GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/MailFilters/All"), x => x.GetProperty("Entry").GetString() == entry);

        var modem = "Modem " + Guid.NewGuid().ToString("N")[..8];
        // All serial port fields are posted as plain numbers; only the success flag of the answer
        // is checked.
        Assert.True((await PostAsync(browser, "/GSMModemConfigurations/Create", ("GSMModemConfiguration.Name", modem), ("GSMModemConfiguration.COMPortName", "COM1"),
            ("GSMModemConfiguration.COMPortSpeed", "9600"), ("GSMModemConfiguration.COMPortDataBitsNumber", "8"), ("GSMModemConfiguration.COMPortStopBitsNumber", "1"))).GetProperty("success").GetBoolean());
        // Single demands exactly one row with the generated name; its Id is what the test action
        // takes.
        var modemId = (await GetGridAsync(browser, "/GSMModemConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == modem).GetProperty("Id").GetString();

        // The SMS library stands in for a device: the test call is made (its failure is notified).
        var test = await PostAsync(browser, "/GSMModemConfigurations/Test", ("GSMModemConfigurationId", modemId!), ("TestedPhoneNumber", "+48100200300"));
        // The success flag is asserted even though no device answers; the call itself must be
        // accepted.
        Assert.True(test.GetProperty("success").GetBoolean());
    }

    /// <summary>
    /// Creates two modems, both posted as default, and checks that only the second one is flagged
    /// default afterwards.
    /// </summary>
    [Fact]
    public async Task SecondDefaultGsmModem_IsStoredAsTheDefault_AndTheFirstOneNoLonger()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two separately generated names; the loop creates them in array order, so names[1] is the
        // later one.
        var names = new[] { "Modem " + Guid.NewGuid().ToString("N")[..8], "Modem " + Guid.NewGuid().ToString("N")[..8] };
        foreach (var name in names)
        {
            var created = await PostAsync(browser, "/GSMModemConfigurations/Create", ("GSMModemConfiguration.Name", name), ("GSMModemConfiguration.COMPortName", "COM1"), ("GSMModemConfiguration.COMPortSpeed", "9600"),
                ("GSMModemConfiguration.COMPortDataBitsNumber", "8"), ("GSMModemConfiguration.COMPortStopBitsNumber", "1"), ("GSMModemConfiguration.IsDefault", "true"));
            // The JSON answer is used as the failure message, so a refusal shows its reason.
            Assert.True(created.GetProperty("success").GetBoolean(), created.ToString());
        }
        // Filters the grid to rows flagged default; both modems were posted with IsDefault true.
        var defaults = (await GetGridAsync(browser, "/GSMModemConfigurations/All")).Where(x => x.GetProperty("IsDefault").GetBoolean());
        // Assert.Single both checks that one default remains and returns it, whose name must be
        // the later modem's.
        Assert.Equal(names[1], Assert.Single(defaults).GetProperty("Name").GetString());
    }

    /// <summary>
    /// Creates a mailbox from the create form with server fields set and checks the grid returns
    /// its outgoing password in stored form, starting with "pelbefen:v1:", rather than as the
    /// posted text.
    /// </summary>
    [Fact]
    public async Task Mailbox_IsCreated_WithItsPasswordsProtected_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Reading the form first carries along every hidden and defaulted field the create action
        // expects.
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
        // Form fields whose keys are in values are dropped before values are appended, so each
        // overridden key is posted once and every other field keeps its form default.
        var posted = fields.Where(x => !values.ContainsKey(x.Key)).Concat(values).ToList();

        // Posted raw because the answer's flag is named Succeed (capital S), read directly below.
        var created = JsonDocument.Parse(await (await browser.PostAsync("/MailboxConfigurations/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("Succeed").GetBoolean());
        var mailbox = (await GetGridAsync(browser, "/MailboxConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == name);
        // The posted password was "secret"; the grid row must hold a value with the given prefix
        // instead.
        Assert.StartsWith("pelbefen:v1:", mailbox.GetProperty("OutgoingMailServerPassword").GetString());
    }

    /// <summary>
    /// Creates a notification template of type 1 from its create form and checks the grid lists it
    /// with that type.
    /// </summary>
    [Fact]
    public async Task NotificationTemplate_IsCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // notificationType=1 makes the form carry the fields for that template type; the grid
        // check below compares against the same number.
        var fields = await ReadFormAsync(browser, "/NotificationTemplates/Create?notificationType=1");
        var name = "SMS " + Guid.NewGuid().ToString("N")[..8];
        // Removes Name and every Content.Entries[n].Text field so each can be posted once with the
        // test's own value.
        var posted = fields.Where(x => x.Key != "Name" && !(x.Key.StartsWith("Content.Entries[") && x.Key.EndsWith("].Text"))).ToList();
        posted.Add(new("Name", name));
        // Each entry that was on the form is put back with the same text, so the number of entries
        // matches the form's.
        posted.AddRange(fields.Where(x => x.Key.StartsWith("Content.Entries[") && x.Key.EndsWith("].Text")).Select(x => new KeyValuePair<string, string>(x.Key, "Issue @{Issue.Number} was registered")));

        var created = JsonDocument.Parse(await (await browser.PostAsync("/NotificationTemplates/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("Succeed").GetBoolean());
        // Both the name and the NotificationType number must match on one row.
        Assert.Contains(await GetGridAsync(browser, "/NotificationTemplates/All"), x => x.GetProperty("Name").GetString() == name && x.GetProperty("NotificationType").GetInt32() == 1);
    }

    /// <summary>
    /// Creates a schedule definition with Monday as a whole day, then a daily recurring scheduled
    /// task, and checks each grid lists its item.
    /// </summary>
    [Fact]
    public async Task ScheduleAndScheduledTask_AreCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var schedule = "Schedule " + Guid.NewGuid().ToString("N")[..8];
        var fields = await ReadFormAsync(browser, "/ScheduleDefinitions/Create");
        // Name and Monday's day type are taken out so they are posted once with the values below;
        // the other weekdays keep the form's defaults.
        var posted = fields.Where(x => x.Key != "ScheduleDefinition.Name" && x.Key != "ScheduleDefinition.Monday.DayType").ToList();
        posted.Add(new("ScheduleDefinition.Name", schedule));
        // DayType is posted as the enum member's name.
        posted.Add(new("ScheduleDefinition.Monday.DayType", "WholeDay"));
        // The create answer is JSON whose flag is lowercase success.
        var created = JsonDocument.Parse(await (await browser.PostAsync("/ScheduleDefinitions/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;
        Assert.True(created.GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/ScheduleDefinitions/All"), x => x.GetProperty("Name").GetString() == schedule);

        var task = "Task " + Guid.NewGuid().ToString("N")[..8];
        // A daily recurrence with interval 1; the task action answers with an IsSuccess flag
        // rather than success.
        var saved = await PostAsync(browser, "/TaskSchedulerDefinitions/Create", ("TaskSchedulerDefinition.Name", task), ("TaskSchedulerDefinition.IsEnabled", "true"),
            ("TaskSchedulerDefinition.StartDate", "2026-12-14T10:00"), ("TaskSchedulerDefinition.EventTime", "2026-12-14T10:00"),
            ("TaskSchedulerDefinition.RecurenceOptions.RecurenceType", "Daily"), ("TaskSchedulerDefinition.RecurenceOptions.Interval", "1"));
        Assert.True(saved.GetProperty("IsSuccess").GetBoolean());
        // The row must carry the name and IsRecursive true, which the daily recurrence is expected
        // to produce.
        Assert.Contains(await GetGridAsync(browser, "/TaskSchedulerDefinitions/All"), x => x.GetProperty("Name").GetString() == task && x.GetProperty("IsRecursive").GetBoolean());
    }

    /// <summary>
    /// Creates a credential of type 3 from its create form with Authority and ClientId set and
    /// checks the grid filtered by the same type lists it.
    /// </summary>
    [Fact]
    public async Task Credential_IsCreated_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var fields = await ReadFormAsync(browser, "/Credentials/Create?credentialType=3");
        var name = "OIDC " + Guid.NewGuid().ToString("N")[..8];
        // The is not (A or B or C) pattern drops the three fields that are set below, so each is
        // posted once.
        var posted = fields.Where(x => x.Key is not ("Name" or "CredentialData.Authority" or "CredentialData.ClientId")).ToList();
        posted.AddRange([new("Name", name), new("CredentialData.Authority", "https://127.0.0.1/"), new("CredentialData.ClientId", "console")]);

        var created = JsonDocument.Parse(await (await browser.PostAsync("/Credentials/Create", new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;

        Assert.True(created.GetProperty("success").GetBoolean());
        // The grid action takes the same credentialType query, so the row must appear in the list
        // for type 3.
        Assert.Contains(await GetGridAsync(browser, "/Credentials/All?credentialType=3"), x => x.GetProperty("Name").GetString() == name);
    }

    /// <summary>
    /// Creates two user logins and two SNMP credentials whose names sort apart, then has the shared
    /// grid helper sort and filter each grid's offered columns over the rows made here.
    /// </summary>
    [Fact]
    public async Task UserLoginsAndSnmpCredentialsGrids_SortAndFilterOnEachColumnTheyOffer()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        // SubmitAsync answers a JSON object indexed by key; its "id" is the new person, used for
        // both logins.
        var person = (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "FK", ["LastName"] = tag }))["id"]!;
        // Two roles whose names open with different capitals: the database's collation orders them the same as the check below.
        var roles = (await GetGridAsync(browser, "/Roles/All")).Where(r => r.GetProperty("Name").GetString() is [var first, ..] && char.IsAsciiLetterUpper(first))
            .DistinctBy(r => r.GetProperty("Name").GetString()![0]).ToList();
        // Names open with letters far apart, so ascending and descending orders of these two rows
        // differ.
        var names = new[] { "alpha" + tag, "zulu" + tag };
        // Pairs each name with its index: alpha gets roles[0], ProtocolVersion 0 and port 161;
        // zulu gets roles[1], ProtocolVersion 2 and port 1161, so the two rows differ in every
        // sorted column.
        foreach (var (name, index) in names.Select((name, index) => (name, index)))
        {
            // The login answer's flag is Succeed, and the person is used as both the login's
            // person and its default identity's person.
            Assert.True((await PostAsync(browser, "/UserLogins/Create", ("PersonId", person), ("Login.Username", name), ("Login.Password", "Secret123!Secret123!"),
                ("Login.ProviderName", "Database"), ("Login.Roles", roles[index].GetProperty("Id").GetString()!), ("DefaultUserIdentity.Name", "#Default"),
                ("DefaultUserIdentity.PersonId", person))).GetProperty("Succeed").GetBoolean());
            Assert.True((await PostAsync(browser, "/CredentialsSNMP/Create", ("Name", name), ("ProtocolVersion", (index * 2).ToString()), ("PortNumber", (161 + index * 1000).ToString()),
                ("ReadCommunity", "public"), ("Default", "false"))).GetProperty("success").GetBoolean());
        }
        // The predicate picks this test's rows out of the grid by username, since other tests'
        // logins are listed too.
        await OrganizationsPeopleConsoleTests.AssertGridSortsAndFiltersAsync(browser, "/UserLogins", row => names.Contains(row.GetProperty("Username").GetString()));
        // SNMP rows are picked by name in the same way.
        await OrganizationsPeopleConsoleTests.AssertGridSortsAndFiltersAsync(browser, "/CredentialsSNMP", row => names.Contains(row.GetProperty("Name").GetString()));
    }

    /// <summary>
    /// Creates a domain controller and checks the grid on the data source screen, found through its
    /// options attribute, lists it.
    /// </summary>
    [Fact]
    public async Task DataSourceDefinitions_DomainControllersGrid_ListsTheDomainControllers()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "DC " + Guid.NewGuid().ToString("N")[..8];
        // The create action answers JSON with an isValid flag instead of success.
        Assert.True((await PostAsync(browser, "/DomainControllers/Create", ("DomainController.Name", name), ("DomainController.DataSource", "0"),
            ("DomainController.DomainControllerAddress", "127.0.0.1"), ("DomainController.Port", "389"), ("DomainController.Username", "cn=admin"),
            ("DomainController.Password", "secret"), ("DomainController.BaseDN", "dc=example,dc=org"))).GetProperty("isValid").GetBoolean());
        // Scans every data-options attribute on the page, HTML-decodes it, and takes the first
        // that mentions GridDomainControllers and has a "dataSource" key, since other widgets on
        // the page carry options too.
        var grid = Regex.Matches(await browser.GetStringAsync("/DataSourceDefinitions"), "data-options=\"([^\"]*)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))
            .First(o => o.Contains("GridDomainControllers") && o.Contains("\"dataSource\""));
        // The grid's read URL sits at dataSource.read.url in those options.
        var read = JsonDocument.Parse(grid).RootElement.GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;
        Assert.Contains(await GetGridAsync(browser, read), x => x.GetProperty("Name").GetString() == name);
    }

    /// <summary>
    /// Creates an SNMP credential with its security fields, checks the grid's numbers and user,
    /// edits it down, then creates and edits a Windows credential and checks the edited values are
    /// listed.
    /// </summary>
    [Fact]
    public async Task SnmpAndWindowsCredentials_AreSaved_Edited_AndListed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var snmp = "SNMP " + Guid.NewGuid().ToString("N")[..8];
        // Numeric fields are posted as text; the grid returns them as JSON numbers.
        Assert.True((await PostAsync(browser, "/CredentialsSNMP/Create", ("Name", snmp), ("ProtocolVersion", "2"), ("PortNumber", "1161"), ("ReadCommunity", "public"),
            ("UserName", "monitor"), ("AuthenticationProtocol", "2"), ("AuthenticationPassword", "auth"), ("EncryptionType", "2"), ("EncryptionPassword", "priv"), ("Default", "false"))).GetProperty("success").GetBoolean());
        var row = (await GetGridAsync(browser, "/CredentialsSNMP/All")).Single(x => x.GetProperty("Name").GetString() == snmp);
        // One tuple comparison checks port, protocol version, user name and both protocol numbers
        // at once; a mismatch shows both tuples.
        Assert.Equal((1161, 2, "monitor", 2, 2), (row.GetProperty("PortNumber").GetInt32(), row.GetProperty("ProtocolVersion").GetInt32(), row.GetProperty("UserName").GetString(),
            row.GetProperty("AuthenticationProtocol").GetInt32(), row.GetProperty("EncryptionType").GetInt32()));
        // The row's Id is what the edit action needs.
        var snmpId = row.GetProperty("Id").GetString()!;
        // The edit renames with " v1" and posts protocol version 0 and port 161; the user and
        // passwords are left out of this post.
        Assert.True((await PostAsync(browser, "/CredentialsSNMP/Edit", ("Id", snmpId), ("Name", snmp + " v1"), ("ProtocolVersion", "0"), ("PortNumber", "161"),
            ("ReadCommunity", "public"), ("AuthenticationProtocol", "0"), ("EncryptionType", "0"), ("Default", "false"))).GetProperty("success").GetBoolean());
        // The renamed row must show protocol version 0.
        Assert.Contains(await GetGridAsync(browser, "/CredentialsSNMP/All"), x => x.GetProperty("Name").GetString() == snmp + " v1" && x.GetProperty("ProtocolVersion").GetInt32() == 0);

        var windows = "Windows " + Guid.NewGuid().ToString("N")[..8];
        // The Windows create answer carries the new id, which the edit below posts.
        var created = await PostAsync(browser, "/CredentialsWindows/Create", ("Name", windows), ("Description", "Workstations"), ("Username", "scanner"), ("Password", "secret"));
        Assert.True(created.GetProperty("success").GetBoolean());
        // The edit changes name, description and password; the password is not checked in the
        // grid.
        Assert.True((await PostAsync(browser, "/CredentialsWindows/Edit", ("Id", created.GetProperty("id").GetString()!), ("Name", windows + " 2"), ("Description", "Servers"),
            ("Username", "scanner"), ("Password", "secret2"))).GetProperty("success").GetBoolean());
        Assert.Contains(await GetGridAsync(browser, "/CredentialsWindows/All"), x => x.GetProperty("Name").GetString() == windows + " 2" && x.GetProperty("Description").GetString() == "Servers");
    }

    /// <summary>
    /// For both cost center and organization attributes: creates one, changes its label through the
    /// edit form, and checks an empty name is refused with the required message.
    /// </summary>
    [Fact]
    public async Task CostCenterAndOrganizationAttributes_AreEditedThroughTheirForms_AndAnEmptyNameIsRefused()
    {
        // SaveAsync below reads the given form, drops the fields named in values, sets every label
        // entry's text to label, appends values and posts to action, returning the JSON answer.
        using var browser = await console.CreateSignedInBrowserAsync();
        // Posts a definition's form as it stands with its label (every language) and the given fields set.
        async Task<JsonElement> SaveAsync(string form, string action, string label, params (string Key, string Value)[] values)
        {
            // Label entries are matched by the Attribute.Label.Entries[n].Text pattern, so each
            // one gets the same label, whatever n runs to.
            var posted = (await ReadFormAsync(browser, form)).Where(x => !values.Any(v => v.Key == x.Key))
                .Select(x => x.Key.StartsWith("Attribute.Label.Entries[") && x.Key.EndsWith("].Text") ? new(x.Key, label) : x)
                .Concat(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value)));
            // All callers expect a JSON answer; a non-JSON body makes Parse throw.
            return JsonDocument.Parse(await (await browser.PostAsync(action, new FormUrlEncodedContent(posted))).Content.ReadAsStringAsync()).RootElement;
        }

        // Both controllers share the same routes and field names, so one loop runs the same steps
        // for each.
        foreach (var controller in new[] { "CostCenterAttributes", "OrganizationAttributes" })
        {
            var name = "Code" + Guid.NewGuid().ToString("N")[..6];
            // DataTypeId is posted by name and ControlTypeId by number; the label starts as
            // "Code".
            Assert.True((await SaveAsync($"/{controller}/Create", $"/{controller}/Create", "Code", ("Attribute.Name", name), ("Attribute.DataTypeId", "String"), ("Attribute.ControlTypeId", "0"))).GetProperty("success").GetBoolean());
            // The row's Id addresses the edit form below.
            var id = (await GetGridAsync(browser, $"/{controller}/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();

            // With no values, only the label changes, to "Cost code", and everything else is
            // posted as the form stands.
            Assert.True((await SaveAsync($"/{controller}/Edit/{id}", $"/{controller}/Edit", "Cost code")).GetProperty("success").GetBoolean());
            // LabelTranslated shows the label, which must now read "Cost code".
            Assert.Equal("Cost code", (await GetGridAsync(browser, $"/{controller}/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("LabelTranslated").GetString());

            // Same edit with Attribute.Name posted empty.
            var refused = await SaveAsync($"/{controller}/Edit/{id}", $"/{controller}/Edit", "Cost code", ("Attribute.Name", ""));
            Assert.False(refused.GetProperty("success").GetBoolean());
            // The refusal answers with success false and the form's HTML, which must carry the
            // message.
            Assert.Contains("Name is required!", refused.GetProperty("html").GetString());
        }
    }

    /// <summary>
    /// Creates a schedule with Monday custom 08:00–16:00 and the other days inactive, opens every
    /// schedule's edit screen, then edits Tuesday to a whole day and checks both days read back.
    /// </summary>
    [Fact]
    public async Task ScheduleDefinition_KeepsItsWeekdays_AndIsEdited()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Schedule " + Guid.NewGuid().ToString("N")[..8];
        // Day field names are used exactly as written in this array.
        var days = new[] { "Tuesday", "Wenesday", "Thursday", "Friday", "Saturday", "Sunday" }.Select(d => ($"ScheduleDefinition.{d}.DayType", "Inactive"));
        // Monday gets one time range through index 0 of TimeRanges.
        Assert.True((await PostAsync(browser, "/ScheduleDefinitions/Create", days.Concat(new[] { ("ScheduleDefinition.Name", name), ("ScheduleDefinition.Monday.DayType", "Custom"),
            ("ScheduleDefinition.Monday.TimeRanges[0].Start", "08:00"), ("ScheduleDefinition.Monday.TimeRanges[0].End", "16:00") }).ToArray())).GetProperty("success").GetBoolean());
        var schedules = await GetGridAsync(browser, "/ScheduleDefinitions/All");
        // The new schedule's id is taken from the same grid read that the loop below walks.
        var id = schedules.Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();
        // The seeded working-week schedule (no weekend hours) opens for editing too.
        foreach (var schedule in schedules)
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/ScheduleDefinitions/Edit/{schedule.GetProperty("Id").GetString()}")).StatusCode);

        // The edit form shows the stored weekdays; saved as it stands with Tuesday made a whole day.
        var fields = await ReadFormAsync(browser, $"/ScheduleDefinitions/Edit/{id}");
        // Finds the single DayType field of the given day and parses it into the shared enum; a
        // missing or repeated field makes Single throw.
        ScheduleDayType Day(List<KeyValuePair<string, string>> form, string day) => Enum.Parse<ScheduleDayType>(form.Single(x => x.Key == $"ScheduleDefinition.{day}.DayType").Value);
        // Monday must come back as Custom, as created.
        Assert.Equal(ScheduleDayType.Custom, Day(fields, "Monday"));
        // Tuesday's day type is replaced by WholeDay, and Monday's first range is posted
        // explicitly alongside the fields read from the form.
        var posted = fields.Where(x => x.Key != "ScheduleDefinition.Tuesday.DayType").Select(x => (x.Key, x.Value))
            .Append(("ScheduleDefinition.Tuesday.DayType", "WholeDay")).Append(("ScheduleDefinition.Monday.TimeRanges[0].Start", "08:00")).Append(("ScheduleDefinition.Monday.TimeRanges[0].End", "16:00"));
        // The edit answer is JSON with a lowercase success flag.
        Assert.True((await PostAsync(browser, "/ScheduleDefinitions/Edit", posted.ToArray())).GetProperty("success").GetBoolean());
        var edited = await ReadFormAsync(browser, $"/ScheduleDefinitions/Edit/{id}");
        // After reading the edit form again, Monday stays Custom and Tuesday is now WholeDay.
        Assert.Equal((ScheduleDayType.Custom, ScheduleDayType.WholeDay), (Day(edited, "Monday"), Day(edited, "Tuesday")));
    }

    /// <summary>
    /// Delivers a mail into an IMAP inbox, lets the mail reader turn it into an issue, then
    /// forwards a comment on that issue and waits for the sender service to hand it to the SMTP
    /// sink.
    /// </summary>
    [Fact]
    public async Task MailReader_MakesAnIssue_FromAMailInTheMailbox_AndAForwardedCommentIsSentOverSmtp()
    {
        // Both servers are disposed at the end of the test; the IMAP process is killed and its
        // directory removed.
        using var imap = ImapServer.Start();
        using var smtp = new SmtpSink();
        var subject = "Printer " + Guid.NewGuid().ToString("N")[..8];
        // The mail is in the inbox before the mailbox is created, so the first read after start
        // finds it.
        await imap.DeliverAsync(subject, "The printer on the second floor is out of paper.");
        using var browser = await console.CreateSignedInBrowserAsync();
        // The mailbox points its incoming side at the IMAP port and its outgoing side at the sink.
        await CreateMailboxAsync(browser, imap, smtp);

        // The mail reader runs as Web.API starts it (Services:Autostart) and is woken as its work scheduler does.
        var service = ActivatorUtilities.CreateInstance<IssueFromMailboxBackgroundService>(console.Api.Services);
        // Started before the signal so that the signal has a running worker to wake.
        await service.StartAsync(CancellationToken.None);
        try
        {
            // Signals the mail-reading worker once; the loop below only polls.
            console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(WorkerType.IssueFromMailbox);
            // Polls the issue grid up to 60 times, one second apart, stopping as soon as an issue
            // with the subject appears.
            for (var i = 0; i < 60 && await IssueAsync(browser, subject) == null; i++) await Task.Delay(1000);
            // Checked again after the loop, since the loop also ends by running out of tries.
            Assert.True(await IssueAsync(browser, subject) != null, "no issue was made from the mail");
        }
        finally
        {
            // Stopped in finally, so the service stops even when the assertion above fails.
            await service.StopAsync(CancellationToken.None);
        }

        // A comment forwarded to the reporter is queued and the notification sender sends it through the mailbox's SMTP server.
        var issueId = (await IssueAsync(browser, subject))!.Value.GetProperty("Id").GetString()!;
        // ForwardTheComment with one recipient and a subject built from the issue's subject, which
        // the SMTP check below searches for.
        var comment = await PostAsync(browser, "/Issues/AddComment", ("IssueId", issueId), ("Content", "A new paper tray is on its way."), ("ForwardTheComment", "true"),
            ("RecipientMails[0]", "reporter@example.com"), ("RecipientMailSubject", "Re: " + subject));
        // Passes when the answer has no error property or has it false; the JSON is the failure
        // message.
        Assert.False(comment.TryGetProperty("error", out var error) && error.GetBoolean(), comment.ToString());
        // A second service built the same way, for sending queued notifications.
        var sender = ActivatorUtilities.CreateInstance<NotificationSenderBackgroundService>(console.Api.Services);
        await sender.StartAsync(CancellationToken.None);
        try
        {
            // One signal wakes the sender; the loop below only watches the sink.
            console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(WorkerType.NotificationSender);
            // Waits up to 60 seconds for a received mail whose text contains the reply subject.
            for (var i = 0; i < 60 && !smtp.Received.Any(x => x.Contains("Re: " + subject)); i++) await Task.Delay(1000);
        }
        finally
        {
            // Stopped in finally as with the reader.
            await sender.StopAsync(CancellationToken.None);
        }
        // Exactly one received mail may contain the reply subject, and it is returned for the
        // checks below.
        var mail = Assert.Single(smtp.Received, x => x.Contains("Re: " + subject));
        // The sink records the envelope commands with the data, so the recipient can be matched in
        // either.
        Assert.Contains("reporter@example.com", mail);
        Assert.Contains("A new paper tray is on its way.", mail);
    }

    /// <summary>
    /// Sets up two active rules, one that sets the issue category and one that mails on a new
    /// issue, lets the reader make an issue from a mail, then checks the mail is sent once and the
    /// stored issue has the category.
    /// </summary>
    [Fact]
    public async Task IssueFromMail_RunsTheBeforeNewIssueRulesOnTheUnsavedIssue_AndTheNewIssueRulesOnceOnTheStoredOne()
    {
        // Servers are disposed at the end of the test, after the finally block has turned the
        // rules off.
        using var imap = ImapServer.Start();
        using var smtp = new SmtpSink();
        var subject = "Scanner " + Guid.NewGuid().ToString("N")[..8];
        await imap.DeliverAsync(subject, "The scanner does not start.");
        using var browser = await console.CreateSignedInBrowserAsync();
        await CreateMailboxAsync(browser, imap, smtp);
        // The category the first rule sets; the issue's stored category is compared with it at the
        // end.
        var category = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "From mail");
        // The event definitions of module 0 and business object 0, looked up by Code when a rule
        // is made.
        var events = await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/EventDefinitions/GetAll?module=0&businessObject=0");
        async Task<string> RuleAsync(int eventCode, int actionType, Dictionary<string, string> action)
        {
            // Creates an active rule triggered by the event whose Code equals eventCode; Single
            // throws when no event or several events carry that code.
            var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
            {
                ["Name"] = $"Mail rule {eventCode}", ["TriggeringEventId"] = events.Single(x => x["Code"]!.ToObject<int>() == eventCode)["Id"]!.ToString(), ["IsActive"] = "true",
            }))["Id"]!.ToString();
            // Attaches an action of the given type to the rule, run when the rule's condition is
            // true, with the given fields.
            var created = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={actionType}&module=HelpDesk&runOnTrue=true&ruleId={rule}", "/RuleActionDefinitions/Create", action);
            // Succeed must be true; the JSON is the failure message.
            Assert.True(created["Succeed"]!.ToObject<bool>(), created.ToString());
            // The rule's id is returned so the rule can be turned off in finally.
            return rule;
        }
        var rules = new[]
        {
            await RuleAsync(73, 14, new() { ["Name"] = "Category before saving", ["IsQueuable"] = "false", ["IssueCategoryId"] = category }),
            await RuleAsync(66, 0, new()
            {
                ["Name"] = "Mail on a new issue", ["IsQueuable"] = "false", ["To"] = "desk@example.test",
                ["SubjectTranslations.Entries[0].Text"] = "Registered " + subject, ["SubjectTranslations.Entries[1].Text"] = "Registered " + subject,
                ["ContentsTranslations.Entries[0].Text"] = "Registered", ["ContentsTranslations.Entries[1].Text"] = "Registered",
            }),
        };
        // Reader and sender are built from the API's container and both run for the whole check.
        var service = ActivatorUtilities.CreateInstance<IssueFromMailboxBackgroundService>(console.Api.Services);
        var sender = ActivatorUtilities.CreateInstance<NotificationSenderBackgroundService>(console.Api.Services);
        await service.StartAsync(CancellationToken.None);
        await sender.StartAsync(CancellationToken.None);
        try
        {
            // One signal wakes the reader; the issue grid is then polled for up to about a minute.
            console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(WorkerType.IssueFromMailbox);
            for (var i = 0; i < 60 && await IssueAsync(browser, subject) == null; i++) await Task.Delay(1000);
            // Throws if the issue never appeared, since Value is read from a null result.
            var issue = (await IssueAsync(browser, subject))!.Value.GetProperty("Id").GetString()!;
            // The issue is listed once stored, before its new-issue rules queue the mail; the sender is woken again, as its work scheduler does, until the mail is sent.
            for (var i = 0; i < 30 && !smtp.Received.Any(x => x.Contains("Registered " + subject)); i++)
            {
                // Woken on every pass because the mail may be queued only after an earlier wake
                // has already run.
                console.Api.Services.GetRequiredService<IBackgroundWorkerSignaler>().OutsourceWork(WorkerType.NotificationSender);
                // One second between wakes, for at most 30 passes.
                await Task.Delay(1000);
            }
            // Waits two more seconds so a second copy sent late would also be caught by the Single
            // check.
            await Task.Delay(2000);
            // Exactly one mail with the registered subject, so the new-issue rule ran once.
            Assert.Single(smtp.Received, x => x.Contains("Registered " + subject));
            using var scope = console.Api.Services.CreateScope();
            // Reads the issue straight from the data layer for the default tenant, through a
            // context made in its own scope and disposed afterwards.
            using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
            // The stored issue's category must be the one the first rule set.
            Assert.Equal(Guid.Parse(category), (await data.IssueRepository.GetAsNoTrackingAsync(Guid.Parse(issue))).Data.Single().IssueCategoryId);
        }
        finally
        {
            await service.StopAsync(CancellationToken.None);
            await sender.StopAsync(CancellationToken.None);
            // Both rules are made inactive in finally so later mail tests in the shared database
            // do not trigger them.
            foreach (var rule in rules)
                await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    /// <summary>
    /// Renames the database repository and makes it the default through the grid's links, checks
    /// the grid shows both changes and refuses an empty name, then restores the name and the former
    /// default.
    /// </summary>
    [Fact]
    public async Task FileRepositoryPage_ListsTheRepositories_AndItsEditAndSetDefaultLinksChangeWhatItLists()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The grid's data action and its rows' links, as its options (JSON in an attribute) carry them.
        var grid = JsonDocument.Parse(WebUtility.HtmlDecode(Regex.Match(await browser.GetStringAsync("/Configurations/FileRepository"), "data-options=\"([^\"]*)\" data-role=\"grid\"").Groups[1].Value)).RootElement;
        // The grid's read URL, used to fetch its rows.
        var read = grid.GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;
        // From the template of column 3, captures each href's text before the #=Id# placeholder,
        // so appending an id gives a row's link; links[0] is used as the edit form and links[1] as
        // the set-default link.
        var links = Regex.Matches(grid.GetProperty("columns").GetProperty("items")[3].GetProperty("template").GetString()!, "href=\"([^\"]*)#=Id#\"").Select(m => m.Groups[1].Value).ToList();
        var rows = await GetGridAsync(browser, read);
        // Exactly one row each of types 0, 1 and 2 must be listed, compared after sorting.
        Assert.Equal(new[] { 0, 1, 2 }, rows.Select(x => x.GetProperty("Type").GetInt32()).Order());
        // Looks up the single row of a type in the rows last fetched, since rows is reassigned
        // below.
        JsonElement Row(int type) => rows.Single(x => x.GetProperty("Type").GetInt32() == type);
        // database is the type 0 row's id; byDefault is whichever row is default now, restored as
        // default in finally.
        var (database, byDefault) = (Row(0).GetProperty("Id").GetString()!, rows.Single(x => x.GetProperty("Default").GetBoolean()).GetProperty("Id").GetString()!);
        var form = await ReadFormAsync(browser, links[0] + database);
        // The current name, kept for restoring in finally.
        var name = form.Single(x => x.Key == "Name").Value;
        (string, string)[] Named(string value) => form.Select(x => (x.Key, x.Key == "Name" ? value : x.Value)).ToArray();
        try
        {
            // Named copies every form field, replacing only Name, so the edit posts the form as it
            // stands.
            Assert.True((await PostAsync(browser, "/FileRepository/Edit", Named("Files in the database"))).GetProperty("Succeed").GetBoolean());
            // The set-default link is a GET; only its status is checked here, and its effect is
            // read from the grid below.
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync(links[1] + database)).StatusCode);
            rows = await GetGridAsync(browser, read);
            // After the edit, the type 0 row has the new name and is default, and the type 1 row
            // is not default.
            Assert.Equal(("Files in the database", true, false), (Row(0).GetProperty("Name").GetString(), Row(0).GetProperty("Default").GetBoolean(), Row(1).GetProperty("Default").GetBoolean()));

            // An empty name must be refused.
            var refused = await PostAsync(browser, "/FileRepository/Edit", Named(""));
            Assert.False(refused.GetProperty("Succeed").GetBoolean());
            // The keys here are Succeed and Html, capitalized unlike the attribute screens'.
            Assert.Contains("Name is required!", refused.GetProperty("Html").GetString());
        }
        finally
        {
            // Restores the original name and then the original default row, so other tests see the
            // repositories as before.
            await PostAsync(browser, "/FileRepository/Edit", Named(name));
            await browser.GetAsync(links[1] + byDefault);
        }
    }

    /// <summary>A mailbox read over IMAP from the server that makes issues of its mail, sending through the SMTP sink.</summary>
    private static async Task CreateMailboxAsync(HttpClient browser, ImapServer imap, SmtpSink smtp)
    {
        // Reads the create form so defaulted fields go along with the values set below.
        var fields = await ReadFormAsync(browser, "/MailboxConfigurations/Create");
        // Incoming over IMAP without security at the IMAP server's port, creating issues from
        // incoming mail; outgoing to the sink's port without security and with no authorization.
        var values = new Dictionary<string, string>
        {
            ["MailboxConfiguration.Name"] = "IMAP " + Guid.NewGuid().ToString("N")[..8], ["MailboxConfiguration.SenderEmail"] = "helpdesk@localhost", ["MailboxConfiguration.SenderName"] = "Helpdesk",
            ["MailboxConfiguration.IsIncomingMailServerEnabled"] = "true", ["MailboxConfiguration.CreateIssuesForIncomingMails"] = "true",
            ["MailboxConfiguration.IncomingMailServerProtocol"] = "IMAP", ["MailboxConfiguration.IncomingMailServerSecurity"] = "None",
            ["MailboxConfiguration.IncomingMailServer"] = "127.0.0.1", ["MailboxConfiguration.IncomingMailServerPort"] = imap.Port.ToString(),
            ["MailboxConfiguration.IncomingMailServerUsername"] = ImapServer.User, ["MailboxConfiguration.IncomingMailServerPassword"] = ImapServer.Password,
            ["MailboxConfiguration.IsOutgoingMailServerEnabled"] = "true", ["MailboxConfiguration.OutgoingMailServerSecurity"] = "None", ["MailboxConfiguration.OutgoingMailServerNoAuthorization"] = "true",
            ["MailboxConfiguration.OutgoingMailServer"] = "127.0.0.1", ["MailboxConfiguration.OutgoingMailServerPort"] = smtp.Port.ToString(),
            ["MailboxConfiguration.OutgoingMailServerUsername"] = ImapServer.User, ["MailboxConfiguration.OutgoingMailServerPassword"] = ImapServer.Password,
        };
        // Same merge as the mailbox test: form fields without an override first, then each
        // override once.
        var created = await (await browser.PostAsync("/MailboxConfigurations/Create", new FormUrlEncodedContent(fields.Where(x => !values.ContainsKey(x.Key)).Concat(values)))).Content.ReadAsStringAsync();
        // The raw answer is the failure message, so a refusal shows its reason.
        Assert.True(JsonDocument.Parse(created).RootElement.GetProperty("Succeed").GetBoolean(), created);
    }

    /// <summary>
    /// Cast to nullable so FirstOrDefault yields null when no row matches, instead of a default
    /// JsonElement; null is what the polling loops test for.
    /// </summary>
    private static async Task<JsonElement?> IssueAsync(HttpClient browser, string subject)
        => (await GetGridAsync(browser, "/Issues/AllForGrid")).Cast<JsonElement?>().FirstOrDefault(x => x!.Value.GetProperty("Subject").GetString() == subject);

    /// <summary>A loopback SMTP listener that accepts every mail and keeps what it was sent (envelope and data).</summary>
    private sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port; Port reads it back from the started
        /// listener.
        /// </summary>
        private readonly TcpListener listener = new(IPAddress.Loopback, 0);
        /// <summary>
        /// A concurrent bag because the background loop adds records while the test reads them.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentBag<string> Received { get; } = new();
        /// <summary>
        /// Only valid after Start has run, which the constructor does.
        /// </summary>
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public SmtpSink()
        {
            // Started in the constructor so Port is known as soon as the sink exists.
            listener.Start();
            // Background loop serving one client at a time; its task is not kept.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    // Each connection is disposed when its conversation ends, and the next accept
                    // follows.
                    using var client = await listener.AcceptTcpClientAsync();
                    using var stream = client.GetStream();
                    using var reader = new StreamReader(stream);
                    using var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
                    // Greets the client with a 220 line, as the client waits for it before sending
                    // commands.
                    await writer.WriteLineAsync("220 localhost");
                    var mail = new System.Text.StringBuilder();
                    // Reads commands until QUIT or the end of the stream; each command line is
                    // kept, so the envelope (sender and recipients) becomes part of the record.
                    for (var line = await reader.ReadLineAsync(); line != null && !line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase); line = await reader.ReadLineAsync())
                    {
                        mail.AppendLine(line);
                        // On DATA: answers 354, appends lines up to a line that is exactly ".",
                        // stores the envelope and data as one record and clears the buffer for the
                        // next mail on the same connection.
                        if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                        {
                            await writer.WriteLineAsync("354 go on");
                            for (line = await reader.ReadLineAsync(); line != null && line != "."; line = await reader.ReadLineAsync()) mail.AppendLine(line);
                            Received.Add(mail.ToString());
                            mail.Clear();
                        }
                        // Every command, including greeting, sender, recipient and the end of
                        // data, is answered with 250, so any mail is accepted.
                        await writer.WriteLineAsync("250 OK");
                    }
                    // Sent after QUIT, or after the stream ends.
                    await writer.WriteLineAsync("221 bye");
                }
            });
        }

        /// <summary>
        /// Stopping the listener makes the loop's pending accept throw, which ends the loop.
        /// </summary>
        public void Dispose() => listener.Stop();
    }

    /// <summary>
    /// An IMAP server (Debian's dovecot-imapd) on a free loopback port, with one mailbox in a directory of its own.
    /// </summary>
    private sealed class ImapServer : IDisposable
    {
        /// <summary>
        /// User name and password shared by the passwd file, DeliverAsync and the mailbox form.
        /// </summary>
        public const string User = "helpdesk";
        public const string Password = "secret";
        private readonly string directory;
        /// <summary>
        /// The server process; Dispose kills it.
        /// </summary>
        private readonly Process process;
        public int Port { get; }

        /// <summary>
        /// Only Start constructs this, after the server answers or the probe gives up.
        /// </summary>
        private ImapServer(string directory, Process process, int port) => (this.directory, this.process, Port) = (directory, process, port);

        public static ImapServer Start()
        {
            // Fails the test with a message when the server executable is not installed.
            Assert.True(File.Exists("/usr/sbin/dovecot"), "dovecot (Debian package dovecot-imapd) is needed for the mail reader test");
            // The server's own users read the configuration directory and write the mail directory.
            var directory = Directory.CreateTempSubdirectory("fk-imap-").FullName;
            File.SetUnixFileMode(directory, (UnixFileMode)0x1ED);
            // The mail directory receives one maildir per user through the %u in the
            // configuration.
            Directory.CreateDirectory(Path.Combine(directory, "mail"));
            File.SetUnixFileMode(Path.Combine(directory, "mail"), (UnixFileMode)0x1FF);
            // One passwd-file line such as helpdesk:{PLAIN}secret; the doubled braces in the
            // interpolated string produce single literal braces.
            File.WriteAllText(Path.Combine(directory, "passwd"), $"{User}:{{PLAIN}}{Password}\n");
            // Binds port 0 to learn a free port, then stops the listener so the server can bind
            // that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var config = Path.Combine(directory, "dovecot.conf");
            // With $$, single braces stay literal for the configuration blocks and {{...}}
            // interpolates; the imaps listener is given port 0 and the server keeps its runtime,
            // state and log files inside the temporary directory.
            File.WriteAllText(config, $$"""
                protocols = imap
                listen = 127.0.0.1
                base_dir = {{directory}}/run
                state_dir = {{directory}}/state
                log_path = {{directory}}/dovecot.log
                ssl = no
                disable_plaintext_auth = no
                first_valid_uid = 1
                mail_location = maildir:{{directory}}/mail/%u
                passdb {
                  driver = passwd-file
                  args = {{directory}}/passwd
                }
                userdb {
                  driver = static
                  args = uid=dovecot gid=dovecot home={{directory}}/mail/%u
                }
                service imap-login {
                  inet_listener imap {
                    address = 127.0.0.1
                    port = {{port}}
                  }
                  inet_listener imaps {
                    port = 0
                  }
                }
                """);
            // -c points the server at the generated configuration; both output streams are
            // redirected.
            var process = Process.Start(new ProcessStartInfo("/usr/sbin/dovecot", $"-F -c {config}") { RedirectStandardError = true, RedirectStandardOutput = true })!;
            // Probes the port up to 50 times, 100 ms apart (about 5 seconds), and stops at the
            // first connection that succeeds; if none does, Start returns anyway.
            for (var i = 0; i < 50; i++)
            {
                try { using var probe = new TcpClient("127.0.0.1", port); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // The directory is kept so Dispose can delete it.
            return new ImapServer(directory, process, port);
        }

        /// <summary>Puts a mail from a reporter into the mailbox's inbox.</summary>
        public async Task DeliverAsync(string subject, string text)
        {
            // Connects without TLS, logs in and appends the message to the inbox over IMAP, so no
            // SMTP delivery is involved.
            using var client = new ImapClient();
            await client.ConnectAsync("127.0.0.1", Port, MailKit.Security.SecureSocketOptions.None);
            await client.AuthenticateAsync(User, Password);
            // A plain text body with the subject the tests search for.
            var message = new MimeMessage { Subject = subject, Body = new TextPart("plain") { Text = text } };
            message.From.Add(new MailboxAddress("Reporter", "reporter@example.com"));
            message.To.Add(new MailboxAddress("Helpdesk", "helpdesk@localhost"));
            // AppendAsync stores the message directly in the inbox of the logged-in user.
            await client.Inbox.AppendAsync(new MailKit.AppendRequest(message));
            await client.DisconnectAsync(true);
        }

        /// <summary>
        /// Kills the process, waits for it to exit, then deletes the temporary directory and
        /// everything in it.
        /// </summary>
        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            Directory.Delete(directory, true);
        }
    }

    /// <summary>Posts the agent settings form as it stands with one setting changed; answers the setting's field prefix.</summary>
    private static async Task<string> SaveAgentSettingAsync(HttpClient browser, string path, string key, string value, bool overrides)
    {
        // Reads the agent settings form at path, whose fields carry the scoped group's values.
        var fields = await ReadFormAsync(browser, path);
        // The key field of the wanted setting gives the prefix shared by its Value and Override
        // fields.
        var prefix = fields.First(x => x.Key.EndsWith(".Key") && x.Value == key).Key[..^"Key".Length];
        // Drops the setting's Value and, only when overriding, its Override, so each is posted
        // once; without override the form's Override field goes as it stands.
        var posted = fields.Where(x => x.Key != prefix + "Value" && (!overrides || x.Key != prefix + "Override")).ToList();
        posted.Add(new(prefix + "Value", value));
        if (overrides) posted.Add(new(prefix + "Override", "true"));
        // Always posted to the unscoped action; the group, when there is one, travels in the form
        // fields read from the scoped screen.
        var response = await browser.PostAsync("/Configurations/AgentDesktopConfigurationTemplates", new FormUrlEncodedContent(posted));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // An answer page without any <li> element is what this test counts as accepted, so a
        // validation list fails it.
        Assert.DoesNotContain("<li>", await response.Content.ReadAsStringAsync());
        return prefix;
    }

    /// <summary>
    /// Posts the given name and value pairs as a form, requires a status below 400 and returns the
    /// JSON answer, or default when the body does not start with '{' after whitespace, on which
    /// GetProperty throws.
    /// </summary>
    private static async Task<JsonElement> PostAsync(HttpClient browser, string action, params (string Name, string Value)[] fields)
    {
        var response = await browser.PostAsync(action, new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value))));
        // The message names the action and its status.
        Assert.True((int)response.StatusCode < 400, $"{action} answered {response.StatusCode}");
        var body = await response.Content.ReadAsStringAsync();
        return body.TrimStart().StartsWith('{') ? JsonDocument.Parse(body).RootElement : default;
    }

    /// <summary>
    /// GETs path, requires status OK from FollowAsync and parses the body as JSON, which may be an
    /// array or an object.
    /// </summary>
    private static async Task<JsonElement> GetJsonAsync(HttpClient browser, string path)
    {
        var (status, body) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(path));
        Assert.Equal(HttpStatusCode.OK, status);
        return JsonDocument.Parse(body).RootElement;
    }

    /// <summary>
    /// Posts page 1 with a page size of 500 to a grid data action and returns the Data array's
    /// rows, so only the first 500 rows are read.
    /// </summary>
    private static async Task<List<JsonElement>> GetGridAsync(HttpClient browser, string dataAction)
    {
        var response = await browser.PostAsync(dataAction, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        // Asserted on the direct answer, with no redirect handling.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().ToList();
    }

    /// <summary>The fields the last form of a screen posts as it stands (checked boxes only, first option of a plain list).</summary>
    internal static async Task<List<KeyValuePair<string, string>>> ReadFormAsync(HttpClient browser, string path)
    {
        // Requires status OK from FollowAsync before searching the page.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(path));
        Assert.Equal(HttpStatusCode.OK, status);
        // Takes the last form on the page; Singleline lets . span line breaks and the lazy match
        // ends each form at its first </form>.
        var form = Regex.Matches(page, "<form[^>]*>(.*?)</form>", RegexOptions.Singleline).Last().Groups[1].Value;
        var fields = new List<KeyValuePair<string, string>>();
        // Matches inputs alone, or a select or textarea together with its content up to the
        // closing tag.
        foreach (Match m in Regex.Matches(form, "<input\\b([^>]*)>|<(select|textarea)\\b([^>]*)>(.*?)</(?:select|textarea)>", RegexOptions.Singleline))
        {
            // Group 1 holds an input's attributes and group 3 a select's or textarea's.
            var attributes = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value;
            var name = Regex.Match(attributes, "name=\"([^\"]*)\"");
            // Elements without a name are not posted and are skipped.
            if (!name.Success) continue;
            // A missing attribute yields an empty string, because a failed group's value is empty.
            string Attr(string text, string attribute) => WebUtility.HtmlDecode(Regex.Match(text, attribute + "=\"([^\"]*)\"").Groups[1].Value);
            var key = WebUtility.HtmlDecode(name.Groups[1].Value);
            // Group 1 succeeds only for inputs.
            if (m.Groups[1].Success)
            {
                var type = Attr(attributes, "type");
                // File inputs and unchecked boxes are skipped; checked is found by a substring
                // test on the attributes.
                if (type == "file" || (type == "checkbox" && !attributes.Contains("checked"))) continue;
                // An input without a value attribute posts an empty string.
                fields.Add(new(key, Attr(attributes, "value")));
            }
            else if (m.Groups[2].Value == "textarea")
            {
                // A textarea posts its decoded inner text.
                fields.Add(new(key, WebUtility.HtmlDecode(m.Groups[4].Value)));
            }
            else
            {
                // Collects each option's attribute text for the select.
                var options = Regex.Matches(m.Groups[4].Value, "<option([^>]*)>").Select(o => o.Groups[1].Value).ToList();
                var selected = options.Where(o => o.Contains("selected")).ToList();
                // Posts the selected options; with none selected, a plain select posts its first
                // option and a multiple select posts nothing. For options a and b with none
                // selected, a plain select gives a, a multiple one gives nothing.
                foreach (var option in selected.Count > 0 ? selected : options.Take(attributes.Contains("multiple") ? 0 : 1))
                {
                    fields.Add(new(key, Attr(option, "value")));
                }
            }
        }
        // Fields keep their page order and keys may repeat; every pair is posted.
        return fields;
    }
}
