/*
 * Drives the console's rule action definition dialogs with a signed-in HttpClient built from the
 * shared fixture. It checks that every action type the editor view switches on renders its own
 * parameter form, and that saved parameters reappear in the Edit form. It also checks that a
 * stored password still decrypts after an edit, and that a login holding one module's permission
 * cannot save another module's action. Posting goes through
 * RulesKnowledgeBaseConsoleTests.SubmitAsync, which replays a dialog's rendered inputs with given
 * overrides. Reads go through its RowsAsync grid reader or through the API client resolved inside
 * console.CallAsync, which also creates some records directly so their stored parameters are
 * exact.
 */
extern alias WebConsole;

using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using WebConsole::Pelbefen.Web.Console.Controllers;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Rule action definitions: each action type's own parameter form, opened and saved through the console as a signed-in admin.
/// </summary>
[Collection("Web programs")]
public class RuleActionViewsConsoleTests
{
    /// <summary>
    /// One fixture instance serves every test class in the "Web programs" collection, so records
    /// made here stay visible to those classes for the rest of the run; xUnit runs the classes of
    /// one collection one after another.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit hands the collection fixture to this constructor for each test instance.
    /// </summary>
    public RuleActionViewsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task CreateDialog_RendersTheOwnParameterForm_OfEveryActionTypeTheEditorHandles()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Climbs from the test binary's folder until an ancestor holds the console project folder;
        // if none does, root.Parent turns null and the next loop check throws a
        // NullReferenceException instead of ending the loop.
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(System.IO.Path.Combine(root.FullName, "019_PelbefenWebConsole")))
            root = root.Parent!;
        var editor = File.ReadAllText(System.IO.Path.Combine(root.FullName, "019_PelbefenWebConsole/Views/Partial/RuleActionDefinitions/EditableRuleActionDefinition.cshtml"));
        // Razor comments (@* … *@, matched across lines through Singleline) are stripped first, so
        // commented-out cases are not counted; each remaining case label is parsed back to the
        // enum, and Enum.Parse throws if the view names a member the enum lacks.
        var handled = Regex.Matches(Regex.Replace(editor, @"@\*.*?\*@", "", RegexOptions.Singleline), @"case RuleActionTypeEnum\.(\w+):")
            .Select(m => Enum.Parse<RuleActionTypeEnum>(m.Groups[1].Value))
            // Its dialog reads the Redmine custom fields, which need a Redmine configuration.
            .Where(x => x != RuleActionTypeEnum.AddRedmineTimeEntry).ToList();
        // The lower bound stops a pattern that no longer matches from passing the test: an empty
        // list would leave the loop idle and make Assert.Empty trivially true.
        Assert.True(handled.Count > 140);

        // Failures are gathered instead of asserted inside the loop, so one run reports every
        // failing type, each as its name followed by the HTTP status code.
        var failed = new List<string>();
        foreach (var type in handled)
        {
            // Only actionTypeId varies; module, business object and runOnTrue stay fixed for every
            // request, and no ruleId is given because nothing is saved here.
            var response = await browser.GetAsync($"/RuleActionDefinitions/Create?actionTypeId={(int)type}&module=0&businessObject=7&runOnTrue=true");
            var page = await response.Content.ReadAsStringAsync();
            // A page counts as rendered only with a 200 status, markup carrying the
            // "rule_action_parameter_{type}_" prefix that ties it to that type's own parameter
            // fields, and the Name input.
            if (response.StatusCode != HttpStatusCode.OK || !page.Contains($"rule_action_parameter_{type}_") || !page.Contains("name=\"Name\""))
                failed.Add($"{type}: {(int)response.StatusCode}");
        }
        Assert.Empty(failed);
    }

    [Fact]
    public async Task SendEmailAction_SavedOnARule_ReadsBackWithItsRecipientSubjectAndBody()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Whatever event is listed first for this module and business object triggers the rule;
        // only its Id is read.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=7", new FormUrlEncodedContent([]))).Content.ReadAsStringAsync());
        // SubmitAsync loads the Create dialog, replays its rendered inputs with these three
        // overridden, and returns the parsed reply, whose Id is the new rule's.
        var rule = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=7", "/RuleDefinitions/Create", new()
        {
            ["Name"] = "Mail rule RA", ["TriggeringEventId"] = events.First()["Id"]!.ToString(), ["IsActive"] = "true",
        });

        // The ruleId in the dialog address attaches the action to the rule; both translation
        // entries, indexes 0 and 1, are filled for the subject and for the contents.
        var action = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)RuleActionTypeEnum.SendEmail}&module=0&businessObject=7&runOnTrue=true&ruleId={rule["Id"]}",
            "/RuleActionDefinitions/Create", new()
            {
                ["Name"] = "Mail RA", ["To"] = "desk@example.test",
                ["SubjectTranslations.Entries[0].Text"] = "Subject RA", ["SubjectTranslations.Entries[1].Text"] = "Subject RA",
                ["ContentsTranslations.Entries[0].Text"] = "Body RA", ["ContentsTranslations.Entries[1].Text"] = "Body RA",
            });
        // Action dialogs answer with a "Succeed" key; JObject lookups are case-sensitive, so this
        // differs from the lower-case "success" some other dialogs in these tests answer with.
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        // Assert.Single requires the rule to hold exactly this one action and returns its row,
        // whose ActionCode must then be the send-email type.
        var saved = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule["Id"]}"));
        Assert.Equal((int)RuleActionTypeEnum.SendEmail, saved["ActionCode"]!.Value<int>());

        // Reopening through Edit renders the stored parameters back into inputs; only the
        // recipient and the first translation entry of subject and contents are matched.
        var (status, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleActionDefinitions/Edit?id={saved["Id"]}&module=0&businessObject=7"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Matches("name=\"To\" value=\"desk@example.test\"", form);
        Assert.Matches(@"name=""SubjectTranslations\.Entries\[0\]\.Text"" value=""Subject RA""", form);
        Assert.Matches(@"name=""ContentsTranslations\.Entries\[0\]\.Text"" value=""Body RA""", form);
    }

    [Fact]
    public async Task PortalMessageDescriptionAndMailboxActions_SavedThroughTheirDialogs_KeepTheirValues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The category receives the issue that later fires the description rule.
        var category = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "Description rule RA");
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", new FormUrlEncodedContent([]))).Content.ReadAsStringAsync());
        // RuleAsync makes a rule on the event whose Code is 66 in business object 0 and returns
        // the rule's id; Single throws unless exactly one such event is listed.
        async Task<string> RuleAsync(string name, bool active) => (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
        {
            ["Name"] = name, ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = active ? "true" : "false",
        }))["Id"]!.ToString();
        // Kept is saved inactive and only holds actions whose forms are checked; described is
        // active, and the issue created below relies on its action running.
        var kept = await RuleAsync("Kept actions RA", false);
        var described = await RuleAsync("Describe new issues RA", true);
        // The same address serves both as the GET that renders the dialog and as SubmitAsync's
        // form address.
        string Create(RuleActionTypeEnum type, string rule) => $"/RuleActionDefinitions/Create?actionTypeId={(int)type}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}";
        // SavedAsync finds the named action among the rule's actions and returns its id together
        // with its rendered Edit page; a name shared by two actions makes Single throw.
        async Task<(string Id, string Form)> SavedAsync(string rule, string name)
        {
            var id = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule}")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
            return (id, (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleActionDefinitions/Edit?id={id}&module=0&businessObject=0"))).Item2);
        }
        // The finally switches the active rule off even when an assertion fails, so it stops
        // acting on issues that other tests in the collection create.
        try
        {
            // Before anything is saved, the portal dialog already renders a destination input of
            // value 1.
            var (_, portalForm) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(Create(RuleActionTypeEnum.SendPortalMessage, kept)));
            Assert.Contains("name=\"Destinations\" value=\"1\"", portalForm);
            // The destinations go in as indexed keys while the rendered inputs are named plainly
            // Destinations, so SubmitAsync does not drop those inputs; any that render checked are
            // posted beside these two.
            var portal = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, Create(RuleActionTypeEnum.SendPortalMessage, kept), "/RuleActionDefinitions/Create",
                new() { ["Name"] = "Portal RA", ["Title"] = "Title RA", ["Contents"] = "Hello RA", ["Destinations[0]"] = "0", ["Destinations[1]"] = "1" });
            Assert.Equal(true, portal["Succeed"]?.Value<bool>());
            var (_, portalEdit) = await SavedAsync(kept, "Portal RA");
            // Both destinations must come back as checked boxes on Edit.
            Assert.Matches("name=\"Destinations\" value=\"0\" checked", portalEdit);
            Assert.Matches("name=\"Destinations\" value=\"1\" checked", portalEdit);

            var (_, descriptionForm) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(Create(RuleActionTypeEnum.UpdateTicketDescription, described)));
            Assert.Contains("name=\"Content\"", descriptionForm);
            // Of the four placement flags only ReplaceAll is true, so the new issue's whole
            // description is expected to equal the content.
            var description = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, Create(RuleActionTypeEnum.UpdateTicketDescription, described), "/RuleActionDefinitions/Create", new()
            {
                ["Name"] = "Describe RA", ["IsQueuable"] = "false", ["Content"] = "Described by rule RA", ["ReplaceAll"] = "true", ["InsertBefore"] = "false", ["InsertAfter"] = "false", ["InsertBetween"] = "false",
            });
            Assert.Equal(true, description["Succeed"]?.Value<bool>());
            // The saved content reappears as the body of a textarea on Edit.
            Assert.Contains("Described by rule RA</textarea>", (await SavedAsync(described, "Describe RA")).Form);
            var issue = await RulesKnowledgeBaseConsoleTests.CreateIssueAsync(browser, category, "Printer offline RA");
            // IsQueuable was false and no queue pass runs, so the description read through the API
            // client must already equal the action's content when the create request has returned.
            Assert.Equal("Described by rule RA", await console.CallAsync<IssuesController, string>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.GetAsync(Guid.Parse(issue))).Description));

            // DomainControllerId and ConfigurationItemTypeId are fresh GUIDs that match no record,
            // and the save must still succeed.
            var mailbox = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, Create(RuleActionTypeEnum.GrantMailboxPermissionsForUser, kept), "/RuleActionDefinitions/Create", new()
            {
                ["Name"] = "Mailbox RA", ["DomainControllerId"] = Guid.NewGuid().ToString(), ["IssuePersonRelationContext"] = "1", ["ConfigurationItemTypeId"] = Guid.NewGuid().ToString(),
                ["UserCredentialName"] = "exchange-admin", ["UserCredentialPassword"] = "Mailbox secret RA",
            });
            Assert.Equal(true, mailbox["Succeed"]?.Value<bool>());
            var (mailboxId, mailboxEdit) = await SavedAsync(kept, "Mailbox RA");
            Assert.DoesNotContain("pelbefen:v1:", mailboxEdit);
            // Posting Edit with only the Name given replays the page's rendered inputs, including
            // whatever the password input renders; the check below requires the stored password to
            // survive that round trip.
            var edited = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Edit?id={mailboxId}&module=0&businessObject=0", "/RuleActionDefinitions/Edit", new() { ["Name"] = "Mailbox RA" });
            Assert.Equal(true, edited["Succeed"]?.Value<bool>());
            // The raw Parameters JSON is read through the API, and SecretCryptography.Decrypt on
            // its UserCredentialPassword must give back the password first entered.
            var stored = await console.CallAsync<IssuesController, string>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().RuleActionDefinitions.GetAsync(Guid.Parse(mailboxId))).Parameters);
            Assert.Equal("Mailbox secret RA", SecretCryptography.Decrypt(JObject.Parse(stored)["UserCredentialPassword"]!.ToString()));
        }
        finally
        {
            // Only the active rule needs switching off, because kept was created inactive.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={described}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task ALoginWithOnlyTheCmdbRuleActionPermission_SavesNoServiceDeskAction_WhileTheAdminSavesActionsOfBothModules()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // CreateAsync bypasses the dialogs: the API client stores an archive-issue action with
        // empty JSON parameters in the given module and returns its id.
        Task<Guid> CreateAsync(string name, int module) => console.CallAsync<IssuesController, Guid>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().RuleActionDefinitions.CreateAsync(
            new Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands.CreateRuleActionDefinitionCommand
            {
                ActionCode = (int)RuleActionTypeEnum.ArchiveIssue, Name = name, Parameters = "{}", Module = module, BusinessObject = 0,
            })).Content!.Id);
        Task<string> NameAsync(Guid id) => console.CallAsync<IssuesController, string>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().RuleActionDefinitions.GetAsync(id)).Name);
        // One action per module value, 0 and 1, each told apart by its name.
        var serviceDesk = await CreateAsync("Service desk archive RA", 0);
        var cmdb = await CreateAsync("CMDB archive RA", 1);

        // SignInWithOnlyAsync returns a second client whose login holds just the CMDB rule-action
        // permission; the admin browser keeps its own session for the loop below.
        using var cmdbOnly = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, PermissionCode.FullAccessToCMDBRuleActionDefinitions);
        // The query claims module 1 while the action is stored under module 0, so the refusal must
        // come from the stored action rather than from the query.
        var refused = await RulesKnowledgeBaseConsoleTests.SubmitAsync(cmdbOnly, $"/RuleActionDefinitions/Edit?id={serviceDesk}&module=1&businessObject=0", "/RuleActionDefinitions/Edit", new() { ["Name"] = "Overwritten RA" });
        // NotEqual(true, …) accepts both a false flag and a missing key, as when SubmitAsync wraps
        // a non-JSON reply into an Html object.
        Assert.NotEqual(true, refused["Succeed"]?.Value<bool>());
        // The stored name is unchanged, so nothing was written by the refused attempt.
        Assert.Equal("Service desk archive RA", await NameAsync(serviceDesk));

        // The admin then renames both actions, each addressed with its own module, and each new
        // name must be stored.
        foreach (var (id, module) in new[] { (serviceDesk, 0), (cmdb, 1) })
        {
            var saved = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Edit?id={id}&module={module}&businessObject=0", "/RuleActionDefinitions/Edit", new() { ["Name"] = $"Renamed {module} RA" });
            Assert.Equal(true, saved["Succeed"]?.Value<bool>());
            Assert.Equal($"Renamed {module} RA", await NameAsync(id));
        }
    }

    [Fact]
    public async Task AssignAssigneeGroupAction_StoredWithOnlyAMask_OpensOnTheMaskInItsEditor()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Parameters as stored before the assignment type was saved with them: only the mask.
        var id = await console.CallAsync<IssuesController, Guid>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().RuleActionDefinitions.CreateAsync(
            new Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands.CreateRuleActionDefinitionCommand
            {
                ActionCode = (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket, Name = "Mask group RA", Parameters = "{\"AssigneeGroupMask\":\"Service desk RA\"}", Module = 0, BusinessObject = 0,
            })).Content!.Id);

        // Edit must open even though the stored parameters hold only the mask.
        var (status, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleActionDefinitions/Edit?id={id}&module=0&businessObject=0"));
        Assert.Equal(HttpStatusCode.OK, status);
        // The mask field renders visible (empty style) and the selected-group field hidden; the
        // whole tags are matched literally, so any change to their attributes' order or spacing in
        // the view fails these checks.
        Assert.Contains("<div id=\"assigneeGroupMaskField\" style=\"\">", form);
        Assert.Contains("<div id=\"selectedAssigneeGroupField\" style=\"display: none\">", form);
    }
}
