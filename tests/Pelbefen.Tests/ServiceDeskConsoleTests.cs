/*
 * Exercises the console's service desk issues and their configuration end to end, through HTTP
 * browsers from the shared fixture and, where a page can't be driven, through controller actions
 * called by the fixture's CallAsync. Most tests follow one cycle: get a screen, scrape its form
 * with Form, change fields with Set or SetAttribute, post it with PostAsync, then read the result
 * back from a grid data action, a widget's HTML or the API client. Some tests also read or change
 * the PostgreSQL database named by console.Api.DatabaseName directly, through RowsAsync and
 * ScalarAsync. Names and subjects carry a random suffix because every test in the collection
 * writes to the same database. Tests that switch on a setting, a rule or a form change put the
 * original back in a finally block, so later tests see the seeded state.
 */
extern alias WebConsole;

using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using WebConsole::Pelbefen.Web.Console.Controllers;
using WebConsole::Pelbefen.Web.Console.Models.HelpDesk.Issue;
using WebConsole::Pelbefen.Web.Console.Models.Settings;
using System.Text.RegularExpressions;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Service desk issues and their configuration (jobs 4 and 5), done through the console's own
/// screens as the signed-in admin: the form a screen shows is read, filled in and posted to the
/// action it names, and the result is read back from the grid's data action or the details page.
/// </summary>
[Collection("Web programs")]
public class ServiceDeskConsoleTests
{
    /// <summary>
    /// The fixture shared by the "Web programs" collection; it hands out signed-in or anonymous
    /// browsers, runs controller actions through CallAsync and names the test database through
    /// Api.DatabaseName.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit passes in the collection fixture, so every test here uses the same running console and
    /// database as the other classes in that collection.
    /// </summary>
    public ServiceDeskConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    /// <summary>
    /// Signs in as the admin and checks that four service desk screens answer 200 directly, then
    /// checks that the issue grid's data action returns a paged JSON result with a Total.
    /// </summary>
    [Fact]
    public async Task Admin_OpensTheIssueListAndApprovals_WithTheSeededServiceDeskPermissions()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // The status and any Location header go into the assertion message, so a redirect to a
        // sign-in or access-denied page shows where it was sent.
        foreach (var screen in new[] { "/Issues", "/IssueApprovals", "/Reservations", "/HelpdeskConfiguration" })
        {
            var response = await browser.GetAsync(screen);
            Assert.True(response.StatusCode == HttpStatusCode.OK, $"{screen}: {response.StatusCode} {response.Headers.Location}");
        }

        // A page of ten rows is enough, because only the presence of the Total property is checked
        // and not its value.
        var grid = await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.True(grid.RootElement.TryGetProperty("Total", out _));
    }

    /// <summary>
    /// Creates an issue through its form, then finds it among the newest 50 grid rows sorted by
    /// CreatedDate descending, and opens its details through the controller action.
    /// </summary>
    [Fact]
    public async Task Issue_IsCreatedFromItsForm_ListedInTheGrid_AndOpensInDetails()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        var (id, subject, _) = await CreateIssueAsync(browser);

        // Sorting by CreatedDate descending puts the issue just created on the first page even
        // when earlier tests have filled the table.
        var grid = await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "50", ["sort"] = "CreatedDate-desc" });
        Assert.Contains(grid.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == id);

        // The details page's layout lacks its toolbar section, so the details action is read behind the page.
        var details = await console.CallAsync<IssuesController, IActionResult>(c => c.Details(Guid.Parse(id), null, c.HttpContext.RequestServices.GetRequiredService<Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<WebConsole::Pelbefen.Web.Console.Models.SharedResource>>()));
        // The ViewResult's model has to be an IssueDetailsVM whose issue carries the subject typed
        // into the form.
        Assert.Equal(subject, Assert.IsType<IssueDetailsVM>(Assert.IsType<ViewResult>(details).Model).Issue.Subject);
    }

    /// <summary>
    /// Adds a comment and a 90-minute work log to a new issue and reads each back, the comment from
    /// the grid with comments included and the work log from the work-log list.
    /// </summary>
    [Fact]
    public async Task Issue_IsCommentedAndWorkLogged_AndBothAreReadBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);

        // The comment action answers with JSON that may hold an error flag; the assertion fails
        // only when that flag is present and true.
        var comment = await PostAsync(browser, "/Issues/AddComment", new() { ["IssueId"] = id, ["Content"] = "Paper tray replaced." });
        Assert.False(comment.RootElement.TryGetProperty("error", out var error) && error.GetBoolean(), comment.RootElement.ToString());
        // The grid row carries LastCommentContent only when the request asks for
        // includeComments=true.
        var row = await GridRowAsync(browser, id, "includeComments=true");
        Assert.Contains("Paper tray replaced.", row.GetProperty("LastCommentContent").GetString());

        // A new issue takes work logged beyond its age only where the service desk settings allow it.
        await console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            // Reads the current service desk settings through the API client, so the post below
            // changes this one flag and sends every other setting back as it was.
            var settings = await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Configuration.GetIssueGeneralConfiguration();
            settings.AllowWorkLogEntryExceedingIssueDuration = true;
            return await c.IssueGeneral(settings);
        });
        // The work-log dialog's form is scraped and filled in, so its hidden fields, such as the
        // issue id, are posted as the dialog posts them.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueWorkLogs/Create?issueId={id}"));
        Assert.Equal(HttpStatusCode.OK, status);
        var form = Form(page);
        // The time is typed as hours:minutes; "1:30" is 1 × 60 + 30 = 90 minutes, which is the
        // WorkTime the list must show below.
        Set(form, "WorkTimeStr", "1:30");
        Set(form, "Description", "Replaced the paper tray.");
        var saved = await PostAsync(browser, "/IssueWorkLogs/Create", form);
        Assert.True(saved.RootElement.GetProperty("Status").GetBoolean(), saved.RootElement.ToString());
        // The work-log list spans all issues, so the row is matched on both this issue's id and
        // the 90 minutes.
        var workLogs = await PostAsync(browser, "/IssueWorkLogs/All", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains(workLogs.RootElement.GetProperty("Data").EnumerateArray(), log => log.GetProperty("IssueId").GetString() == id && log.GetProperty("WorkTime").GetInt32() == 90);
    }

    /// <summary>
    /// Logs 9 and then 3 minutes on one issue and none on another, and checks that the grid's
    /// WorkLogTime sums the first to 12 and leaves the second null.
    /// </summary>
    [Fact]
    public async Task IssueList_WithTheWorkLogAskedFor_ShowsEachIssuesLoggedMinutes()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (worked, _, _) = await CreateIssueAsync(browser);
        var (idle, _, _) = await CreateIssueAsync(browser);
        // The first work-log type the list returns is used; LogWorkAsync posts it as
        // WorklogTypeId.
        var type = JsonDocument.Parse(await browser.GetStringAsync("/WorkLogTypes/GetAll")).RootElement[0].GetProperty("Id").GetString()!;
        await LogWorkAsync(console, browser, worked, type, "0:09");
        await LogWorkAsync(console, browser, worked, type, "0:03");

        // The two entries add up: 9 + 3 = 12 minutes.
        Assert.Equal(12, (await GridRowAsync(browser, worked, "includeWorkLog=true")).GetProperty("WorkLogTime").GetInt32());
        // An issue with no work logged gets a JSON null, not 0, so the value kind is checked and
        // not the number.
        Assert.Equal(JsonValueKind.Null, (await GridRowAsync(browser, idle, "includeWorkLog=true")).GetProperty("WorkLogTime").ValueKind);
    }

    /// <summary>
    /// Takes a new issue with AssignToMe, closes it through the close form and resumes it through
    /// the resume form, checking ClosedDate after each step.
    /// </summary>
    [Fact]
    public async Task Issue_IsTakenClosedAndResumed_ThroughItsStatusForms()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);

        // AssignToMe is a GET that answers with a success flag; the issue is taken before it is
        // closed.
        var taken = await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={id}");
        Assert.True(taken.RootElement.GetProperty("success").GetBoolean());

        await PostStatusFormAsync(browser, $"/Issues/CloseIssueForm?issueId={id}", "/Issues/CloseIssueForm");
        // After the close form is posted, the issue's row has a ClosedDate.
        Assert.NotEqual(JsonValueKind.Null, (await GridRowAsync(browser, id)).GetProperty("ClosedDate").ValueKind);

        await PostStatusFormAsync(browser, $"/Issues/ResumeIssueForm?issueId={id}", "/Issues/ResumeIssueForm");
        // Resuming clears ClosedDate again, so the row holds a JSON null.
        Assert.Equal(JsonValueKind.Null, (await GridRowAsync(browser, id)).GetProperty("ClosedDate").ValueKind);

    }

    /// <summary>
    /// Relates the reporting person to an issue through the assign-persons form, then adds a
    /// checklist item, ticks it through its link and checks the checklist then offers to resume it.
    /// </summary>
    [Fact]
    public async Task Issue_IsRelatedToAPerson_AndItsChecklistItemIsAddedAndTicked()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, personId) = await CreateIssueAsync(browser);

        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignPersons?issueId={id}"));
        Assert.Equal(HttpStatusCode.OK, status);
        var form = Form(page);
        // The person relating to the issue is the one CreateIssueAsync returned, the
        // IssueLoggedReporterId of the signed-in admin.
        Set(form, "PersonIds", personId);
        Assert.True((await PostAsync(browser, "/Issues/AssignPersons", form)).RootElement.GetProperty("isSuccess").GetBoolean());
        var (_, assignees) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssigneePersonMiniBlocks?issueId={id}&isActive=true&showIssueAssigneePersonsJobTitle=false"));
        // The assignee mini-blocks partial links each related person to their details page, so the
        // person's link proves the relation was stored.
        Assert.Contains($"/Persons/Details?id={personId}", assignees);

        (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueChecklistItemTemplates/AddIssueChecklistItem?issueId={id}"));
        Assert.Equal(HttpStatusCode.OK, status);
        form = Form(page);
        Set(form, "Title", "Check the toner");
        Assert.True((await PostAsync(browser, "/IssueChecklistItemTemplates/AddIssueChecklistItem", form)).RootElement.GetProperty("success").GetBoolean());
        var (_, checklist) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/IssueChecklist?issueId={id}&isActive=true"));
        // The tick link is read from the rendered checklist; its href is HTML-decoded because an
        // ampersand in the query arrives as an entity.
        var tick = WebUtility.HtmlDecode(Regex.Match(checklist, "href=\"(/Issues/CloseIssueChecklistItem\\?id=[^\"]*)\"").Groups[1].Value);
        // The close-item link is requested as a GET and answers JSON with a Succeed flag.
        Assert.True((await GetJsonAsync(browser, tick)).RootElement.GetProperty("Succeed").GetBoolean());
        (_, checklist) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/IssueChecklist?issueId={id}&isActive=true"));
        // Once the item is closed, the checklist renders a link to resume it in its place.
        Assert.Contains("ResumeIssueChecklistItem", checklist);
    }

    /// <summary>
    /// Adds an impact through its create form with the same name in every translation and a weight
    /// of 3, then finds it by its translated name in the impact list.
    /// </summary>
    [Fact]
    public async Task Impact_IsAddedThroughItsForm_AndListedByItsDataAction()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Six hex characters of a new GUID keep the name unique across test runs in the shared
        // database.
        var name = "Floor " + Guid.NewGuid().ToString("N")[..6];

        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueImpacts/Create"));
        Assert.Equal(HttpStatusCode.OK, status);
        var form = Form(page);
        // Every field whose name ends in "].Text" is one translation of the name; each gets the
        // same text, so NameTranslated matches whichever language the list uses.
        foreach (var entry in form.Where(field => field.Key.EndsWith("].Text")).ToList())
            Set(form, entry.Key, name);
        Set(form, "Weight", "3");
        var saved = await PostAsync(browser, "/IssueImpacts/Create", form);
        Assert.True(saved.RootElement.GetProperty("Succeed").GetBoolean(), saved.RootElement.ToString());

        var impacts = await PostAsync(browser, "/IssueImpacts/All", new() { ["page"] = "1", ["pageSize"] = "50" });
        Assert.Contains(impacts.RootElement.GetProperty("Data").EnumerateArray(), impact => impact.GetProperty("NameTranslated").GetString() == name);
    }

    /// <summary>
    /// Switches on anonymous issues from the sign-in page, creates one as a visitor who isn't
    /// signed in by solving the captcha read from the page, opens it with the link shown, and
    /// checks the go-to page takes the shown access key but refuses a made-up one.
    /// </summary>
    [Fact]
    public async Task AnonymousIssue_IsCreatedThroughThePortalForm_AndOpenedWithItsAccessKey()
    {
        // The admin switches anonymous issues from the sign-in page on in the general settings.
        await console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            // General() with no arguments returns the settings view; its model is changed and
            // posted back through General(form), as the settings screen would do.
            var form = (GeneralConfigurationVM)Assert.IsType<ViewResult>(await c.General()).Model!;
            form.CreateAnonymousIssuesFromLoginPage = true;
            return await c.General(form);
        });

        // CreateBrowser gives a browser with no sign-in, so the anonymous form is reached as a
        // visitor would reach it.
        using var visitor = console.CreateBrowser();
        var (status, page) = await WebConsoleTests.FollowAsync(visitor, await visitor.GetAsync("/Issues/CreateAnonymously"));
        Assert.Equal(HttpStatusCode.OK, status);
        var subject = "Cannot sign in " + Guid.NewGuid().ToString("N")[..8];
        var form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", subject);
        SetAttribute(page, form, "Description", "StringValue", "The sign-in page rejects my password.");
        // The captcha image is embedded in the page as a base64 SVG data URI; the test reads it
        // back into SVG text.
        var svg = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(page, "data:image/svg\\+xml;base64,([^']*)").Groups[1].Value));
        // The digits inside the SVG's text element are taken as the captcha answer and posted as
        // DNTCaptchaInputText.
        Set(form, "DNTCaptchaInputText", Regex.Match(svg, ">(\\d+)</text>").Groups[1].Value);

        var response = await visitor.PostAsync("/Issues/CreateAnonymously", new FormUrlEncodedContent(form));
        // A successful anonymous post answers with a redirect, not JSON; the confirmation page is
        // what the redirect leads to.
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        var (_, confirmation) = await WebConsoleTests.FollowAsync(visitor, response);
        // The confirmation page links to the anonymous details page; the href is HTML-decoded so
        // its query separators are real ampersands.
        var link = WebUtility.HtmlDecode(Regex.Match(confirmation, "href=\"(/Issues/DetailsAnonymous[^\"]*)\"").Groups[1].Value);

        var (detailsStatus, details) = await WebConsoleTests.FollowAsync(visitor, await visitor.GetAsync(link));
        Assert.Equal(HttpStatusCode.OK, detailsStatus);
        Assert.Contains(subject, details);

        // The go-to page takes the key shown and refuses a made-up one.
        var key = WebUtility.HtmlDecode(Regex.Match(confirmation, "id=\"accessKey\">([^<]*)<").Groups[1].Value);
        // The tenant id is the 36-character GUID taken from the details link's tenantId parameter;
        // the go-to form needs it next to the key.
        var tenant = Regex.Match(link, "tenantId=([0-9a-fA-F-]{36})").Groups[1].Value;
        // Two tries: the shown key must be accepted, and a random key must be refused.
        foreach (var (tried, valid) in new[] { (key, true), ("made-up-" + Guid.NewGuid().ToString("N"), false) })
        {
            var answer = await visitor.PostAsync("/Issues/GoToAnonymousIssue", new FormUrlEncodedContent(new Dictionary<string, string> { ["TenantId"] = tenant, ["AccessKey"] = tried }));
            var shown = WebUtility.HtmlDecode(await answer.Content.ReadAsStringAsync());
            // For the real key the answer must hold the details link and not the refusal text; for
            // the made-up key it must hold the refusal text and no details link. The tuple makes
            // both checks one assertion.
            Assert.Equal((valid, !valid), (shown.Contains("/Issues/DetailsAnonymous?"), shown.Contains("Błędny kod dostępu")));
        }
    }

    /// <summary>
    /// Adds a comment and takes the issue, then checks the history grid has a comment row with the
    /// comment's text and a row for the assignee relation.
    /// </summary>
    [Fact]
    public async Task IssueHistory_ListsTheCommentAndTheAssigneeAfterTheyChange()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        await PostAsync(browser, "/Issues/AddComment", new() { ["IssueId"] = id, ["Content"] = "Toner ordered." });
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={id}");

        // The history grid is a POST data action with the issue id in the query and paging in the
        // body.
        var history = (await PostAsync(browser, $"/Issues/GetIssueHistoryForGrid?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "50" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
        // History rows name what changed in Subtitle; a comment's row carries the comment's text
        // as NewValueText.
        Assert.Contains(history, row => row.GetProperty("Subtitle").GetString() == "IssueComment" && row.GetProperty("NewValueText").GetString() == "Toner ordered.");
        Assert.Contains(history, row => row.GetProperty("Subtitle").GetString() == "IssueAssigneePerson");
    }

    /// <summary>
    /// Requests each of 22 named panel types of a new issue's details through GetWidget and checks
    /// each answers with Succeed true and HTML that doesn't report a missing view.
    /// </summary>
    [Fact]
    public async Task IssueDetails_RendersEachPanelOfTheSeededDashboards()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, subject, _) = await CreateIssueAsync(browser);

        foreach (var panel in new[] { "GeneralParameters", "Description", "SlaProgress", "Comments", "SlaHistory", "Attachments", "Documents", "ConnectedPeople",
            "ConnectedTickets", "ConfigurationItems", "Attributes", "History", "Subcontractors", "Tasks", "RelatedOrganizations", "CostCenters", "Worklog",
            "Solutions", "WorkflowStages", "Assets", "Acceptance", "Checklist" })
        {
            // GetWidget answers JSON with a Succeed flag and the rendered panel in Html;
            // elementIsActive=true asks for the panel of an open issue.
            var widget = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType={panel}&elementIsActive=true")).RootElement;
            Assert.True(widget.TryGetProperty("Succeed", out var succeed) && succeed.GetBoolean(), $"{panel}: {widget}");
            // "could not be found" is the text of a missing view's error, so its absence means the
            // panel's view was found and rendered.
            Assert.DoesNotContain("could not be found", widget.GetProperty("Html").GetString());
            // Only the general parameters panel is expected to show the subject.
            if (panel == "GeneralParameters")
                Assert.Contains(subject, widget.GetProperty("Html").GetString());
        }
    }

    /// <summary>
    /// Relates a configuration item and a new organization to an issue through their assign forms
    /// and finds each in the issue's related-items grids.
    /// </summary>
    [Fact]
    public async Task Issue_IsRelatedToAConfigurationItemAndAnOrganization_ThroughTheirForms()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);

        // The configuration item is the first one the API client's list returns; this test only
        // needs one that exists.
        var ci = await console.CallAsync<IssuesController, string>(async c =>
            (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().ConfigurationItems.GetAllForListUseUrlQuery(null, null)).Content.First().Id.ToString());
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignConfigurationItem?issueId={id}"));
        var form = Form(page);
        Set(form, "ConfigurationItemId", ci);
        Assert.True((await PostAsync(browser, "/Issues/AssignConfigurationItem", form)).RootElement.GetProperty("success").GetBoolean());
        var cis = await PostAsync(browser, $"/Issues/AllRelatedConfigurationItems?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(cis.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == ci);

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Organizations/Create"));
        form = Form(page);
        var name = "Repairs " + Guid.NewGuid().ToString("N")[..6];
        // The organization form holds its attributes as Attributes[n]; the field whose value is
        // "OrganizationName" is the attribute's name field, and replacing "Attribute.Name" in its
        // key gives the value field, e.g. "Attributes[2].Attribute.Name" becomes
        // "Attributes[2].StringValue".
        Set(form, form.Single(f => f.Value == "OrganizationName").Key.Replace("Attribute.Name", "StringValue"), name);
        Set(form, form.Single(f => f.Value == "OrganizationNIP").Key.Replace("Attribute.Name", "StringValue"), "DE123456788");
        // The regex takes the first option after the empty one in the OrganizationTypeId select,
        // that is the first real organization type.
        Set(form, "OrganizationTypeId", Regex.Match(page, "name=\"OrganizationTypeId\"[^>]*>\\s*<option value=\"\"></option>\\s*<option value=\"([^\"]+)\"").Groups[1].Value);
        // The create answer isn't checked here; the organization is found by its unique name in
        // the list below.
        await PostAsync(browser, "/Organizations/Create", form);
        var organizations = await PostAsync(browser, "/Organizations/All", new() { ["page"] = "1", ["pageSize"] = "100" });
        // Single makes the test fail if the name is missing or listed twice.
        var organization = organizations.RootElement.GetProperty("Data").EnumerateArray().Single(row => row.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignOrganization?issueId={id}"));
        form = Form(page);
        Set(form, "OrganizationIds", organization);
        // This assign action reports its outcome in a property named "result" rather than
        // "success".
        Assert.True((await PostAsync(browser, "/Issues/AssignOrganization", form)).RootElement.GetProperty("result").GetBoolean());
        var related = await PostAsync(browser, $"/Issues/AllRelatedOrganizations?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(related.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == organization);
    }

    /// <summary>
    /// Creates an asset and a document, relates each to a new issue through the issue's assign
    /// forms, and finds both in the issue's related grids.
    /// </summary>
    [Fact]
    public async Task Issue_IsRelatedToAnAssetAndADocument_ThroughTheirForms()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);

        // The asset is made behind the licence check, through the asset form of the first type that asks for its name alone.
        var (asset, assetType) = (Guid.Empty, Guid.Empty);
        // The asset types come from AllChildsForCIType as anonymous objects, so they are turned
        // into JSON tokens to read their Id.
        foreach (var type in Newtonsoft.Json.Linq.JToken.FromObject(Assert.IsType<JsonResult>(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, Pelbefen.Shared.AssetCIType.Asset))).Value!))
        {
            var assetForm = (WebConsole::Pelbefen.Web.Console.Models.CMDB.Asset.AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(type["Id"]!.ToObject<Guid>()))).Model!;
            var nameAttribute = assetForm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetName);
            // A type is skipped when its form has no asset-name attribute or asks for any other
            // required attribute, since only the name is filled in.
            if (nameAttribute == null || assetForm.Attributes.Any(x => x.Required && x != nameAttribute)) continue;
            nameAttribute.StringValue = "Projector " + Guid.NewGuid().ToString("N")[..6];
            // The create action answers a JsonResult whose value carries AssetId; the type used is
            // kept, since the assign form needs both ids.
            asset = Newtonsoft.Json.Linq.JToken.FromObject(Assert.IsType<JsonResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetForm))).Value!)["AssetId"]!.ToObject<Guid>();
            assetType = type["Id"]!.ToObject<Guid>();
            // The first type that fits is enough, so the loop stops there; if none fits, both ids
            // stay empty.
            break;
        }
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignAsset?issueId={id}"));
        var form = Form(page);
        Set(form, "AssetTypeId", assetType.ToString());
        Set(form, "AssetId", asset.ToString());
        Assert.True((await PostAsync(browser, "/Issues/AssignAsset", form)).RootElement.GetProperty("success").GetBoolean());
        var assets = await PostAsync(browser, $"/Issues/AllRelatedAssets?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(assets.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == asset.ToString());

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Documents/Create"));
        form = Form(page);
        // The document form's name attribute is found by its hidden Attribute.Name value
        // "DocumentName"; the captured "Attributes[n]" prefix plus ".StringValue" names the field
        // to fill.
        Set(form, Regex.Match(page, "name=\"(Attributes\\[\\d+\\])\\.Attribute\\.Name\" value=\"DocumentName\"").Groups[1].Value + ".StringValue", "Delivery note");
        // The first document type the list returns is used.
        Set(form, "DocumentTypeId", (await GetJsonAsync(browser, "/DocumentTypes/GetAll")).RootElement[0].GetProperty("Id").GetString()!);
        // The document create action answers with the new document's Id, which the issue's assign
        // form then posts.
        var document = (await PostAsync(browser, "/Documents/Create", form)).RootElement.GetProperty("Id").GetString()!;
        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignDocument?issueId={id}"));
        form = Form(page);
        Set(form, "DocumentIds", document);
        Assert.True((await PostAsync(browser, "/Issues/AssignDocument", form)).RootElement.GetProperty("success").GetBoolean());
        var documents = await PostAsync(browser, $"/Issues/AllRelatedDocuments?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(documents.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == document);
    }

    /// <summary>
    /// Asks the reporting person to approve two new issues, approves one and rejects the other, and
    /// checks the acceptance panel of each shows the outcome.
    /// </summary>
    [Fact]
    public async Task Approval_IsAskedOfAPerson_AndApprovedOrRejectedByThem()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (approved, _, personId) = await CreateIssueAsync(browser);
        var (rejected, _, _) = await CreateIssueAsync(browser);

        // The approval is asked through the issue screen's form, as the "Add approval" link opens it.
        async Task<Guid> AskAsync(string issueId)
        {
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/CreateApproval?issueId={issueId}"));
            // Fields with empty values are dropped before posting, so only the form's filled
            // fields reach the create-approval action.
            var form = Form(page).Where(f => f.Value != "").ToList();
            Set(form, "PersonIds", personId);
            Assert.True((await PostAsync(browser, "/Issues/CreateApproval", form)).RootElement.GetProperty("Succeed").GetBoolean());
            // The approval's id is read through the workflow API client; Single holds only because
            // each issue here has exactly one approval.
            return await console.CallAsync<IssuesController, Guid>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().WorkflowClient.AllApprovals(Guid.Parse(issueId), null)).Content.Single().Id);
        }
        var approval = await AskAsync(approved);
        Assert.True((await GetJsonAsync(browser, $"/Issues/Approve?approvalId={approval}")).RootElement.GetProperty("Succeed").GetBoolean());
        var rejection = await AskAsync(rejected);
        Assert.True((await GetJsonAsync(browser, $"/Issues/Reject?approvalId={rejection}")).RootElement.GetProperty("Succeed").GetBoolean());

        // Each issue's acceptance panel must name its own outcome.
        foreach (var (issueId, result) in new[] { (approved, "Approved"), (rejected, "Rejected") })
        {
            var panel = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={issueId}&panelType=Acceptance&elementIsActive=true")).RootElement.GetProperty("Html").GetString();
            Assert.Contains(result, panel);
        }
    }

    /// <summary>
    /// Makes a rule on the new-issue event with an action that asks a person's approval, checks the
    /// action's edit form keeps that person selected, and checks a new issue gets exactly one
    /// approval by that person.
    /// </summary>
    [Fact]
    public async Task ApprovalRuleAction_KeepsItsApprover_AndAsksThemOfEachNewIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The approver is the first person the persons list returns.
        var person = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/Persons/All")).First()["Id"]!.ToString();
        // The event definitions for module 0 come as a JSON array; the one with code 66 is the
        // rule's trigger, and Single requires exactly one such event.
        var newIssue = (await PostAsync(browser, "/EventDefinitions/GetAll?module=0", new())).RootElement.EnumerateArray()
            .Single(x => x.GetProperty("Code").GetInt32() == 66).GetProperty("Id").GetString()!;
        var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Approval rule SD", ["TriggeringEventId"] = newIssue, ["IsActive"] = "true" }))["Id"]!.ToString();
        try
        {
            // The action type, module, business object, run-on-true flag and rule id are all
            // passed in the create dialog's query, so the dialog renders for this rule.
            var action = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.AddTicketApproval}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Ask approval SD", ["IssueApproval.PersonIds"] = person });
            var (_, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleActionDefinitions/Edit?id={action["AddedActionId"]}&module=0&businessObject=0"));
            // The edit form must render the chosen person as the selected option of the approvers
            // list.
            Assert.Contains($"<option value=\"{person}\" selected=\"selected\">", form);

            var (issueId, _, _) = await CreateIssueAsync(browser);
            var approvals = await console.CallAsync<IssuesController, List<Pelbefen.Web.DTO.HelpDesk.Workflow.IssueApprovalDto>>(async c =>
                (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().WorkflowClient.AllApprovals(Guid.Parse(issueId), null)).Content);
            // Exactly one approval, asked of the chosen person, proves the rule ran once for the
            // new issue.
            Assert.Equal(Guid.Parse(person), Assert.Single(approvals).ApprovalById);
        }
        finally
        {
            // The rule is switched off rather than removed, in a finally block, so issues created
            // later by other tests don't get an approval from it.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    /// <summary>
    /// Like the test above, but the approval action runs only when a date-difference condition on
    /// the issue's created date holds; the approval still appears for a new issue.
    /// </summary>
    [Fact]
    public async Task DateDifferenceRule_OnTheCreatedDate_AsksItsApprovalOfANewIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var person = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/Persons/All")).First()["Id"]!.ToString();
        var newIssue = (await PostAsync(browser, "/EventDefinitions/GetAll?module=0", new())).RootElement.EnumerateArray()
            .Single(x => x.GetProperty("Code").GetInt32() == 66).GetProperty("Id").GetString()!;
        // The rule, like the one above, is triggered by the event with code 66.
        var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Date difference rule SD", ["TriggeringEventId"] = newIssue, ["IsActive"] = "true" }))["Id"]!.ToString();
        try
        {
            // Now minus the issue's created date is under one day.
            var createdDate = await console.CallAsync<IssuesController, Guid>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>()
                .IssueAttributeClient.GetAttributeBySystemCode(Pelbefen.Shared.SystemAttributeCode.IssueCreatedDate)).Content.Id);
            // The condition compares now minus the created-date attribute against a threshold of
            // one day with "<"; for an issue made seconds ago the difference is far below one day,
            // so the condition holds.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId={(int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDateDifference}&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", new()
            {
                ["Name"] = "Created today", ["Operator"] = "<", ["LeftArgument.LeftSubstractionAttributeDateTimeNow"] = "true",
                ["LeftArgument.RightSubstractionAttributeId"] = createdDate.ToString(), ["RightArgument.ThresholdValue"] = "1", ["RightArgument.TimeUnit"] = "day",
            });
            // The rule must hold exactly this one condition; its id ties the action below to the
            // condition.
            var condition = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.AddTicketApproval}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Ask approval of a new issue SD", ["IssueApproval.PersonIds"] = person });

            var (issueId, _, _) = await CreateIssueAsync(browser);
            var approvals = await console.CallAsync<IssuesController, List<Pelbefen.Web.DTO.HelpDesk.Workflow.IssueApprovalDto>>(async c =>
                (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().WorkflowClient.AllApprovals(Guid.Parse(issueId), null)).Content);
            // One approval by the chosen person shows the condition held and the action ran.
            Assert.Equal(Guid.Parse(person), Assert.Single(approvals).ApprovalById);
        }
        finally
        {
            // Switching the rule off in finally keeps later new issues free of this approval.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    /// <summary>
    /// Takes and closes a new issue, then posts its confirm form and checks the grid row has a
    /// ConfirmationDate.
    /// </summary>
    [Fact]
    public async Task Issue_IsConfirmedAfterItIsClosed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        // The issue is taken and closed first; confirming follows closing.
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={id}");
        await PostStatusFormAsync(browser, $"/Issues/CloseIssueForm?issueId={id}", "/Issues/CloseIssueForm");

        await PostStatusFormAsync(browser, $"/Issues/ConfirmIssueForm?issueId={id}", "/Issues/ConfirmIssueForm");
        Assert.NotEqual(JsonValueKind.Null, (await GridRowAsync(browser, id)).GetProperty("ConfirmationDate").ValueKind);
    }

    /// <summary>
    /// Checks that choosing a category of another issue type gives a form of that type with another
    /// FormId, that an issue posted from it carries the category, and that the grid filters by
    /// subject and pages one row at a time.
    /// </summary>
    [Fact]
    public async Task IssueForm_FollowsTheChosenCategory_AndTheListFiltersAndPages()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var categories = (await PostAsync(browser, "/IssueCategories/All", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
        // The new-issue form opened with no category gives the default type, held in its
        // IssueTypeId field.
        var incident = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body);
        JsonElement category = default;
        var page = "";
        // Only categories of another type than the default form's are tried; each one's form is
        // opened in turn.
        foreach (var candidate in categories.Where(c => c.GetProperty("IssueTypeId").GetString() != incident.Single(f => f.Key == "IssueTypeId").Value))
        {
            (category, page) = (candidate, (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/CreateForm?issueCategoryId={candidate.GetProperty("Id").GetString()}"))).Body);
            // The loop stops at the first category whose form has a Topic field; if none has one,
            // the last candidate's form is used.
            if (page.Contains(">Topic"))
                break;
        }
        var form = Form(page);
        Assert.Equal(category.GetProperty("IssueTypeId").GetString(), form.Single(f => f.Key == "IssueTypeId").Value);
        // A different FormId shows the form definition followed the category, not just the type.
        Assert.NotEqual(incident.Single(f => f.Key == "FormId").Value, form.Single(f => f.Key == "FormId").Value);
        var subject = "Access card " + Guid.NewGuid().ToString("N")[..8];
        SetAttribute(page, form, "Topic", "StringValue", subject);
        Assert.True((await PostAsync(browser, "/Issues/Create", form)).RootElement.GetProperty("success").GetBoolean());

        // The filter text is Member~operator~'value', here matching the unique subject exactly.
        var filtered = (await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "10", ["filter"] = $"Subject~eq~'{subject}'" })).RootElement;
        // The subject is unique, so the filter must leave exactly one row.
        Assert.Equal(1, filtered.GetProperty("Total").GetInt32());
        // The grid reports the issue's category id in its IssueCategoryNumericId column.
        Assert.Equal(category.GetProperty("Id").GetString(), filtered.GetProperty("Data")[0].GetProperty("IssueCategoryNumericId").GetString());
        await CreateIssueAsync(browser);
        // Page 2 with a page size of 1 is the second row; with at least the two issues this test
        // made, the total is 2 or more and the page holds one row.
        var paged = (await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "2", ["pageSize"] = "1" })).RootElement;
        Assert.True(paged.GetProperty("Total").GetInt32() >= 2);
        Assert.Equal(1, paged.GetProperty("Data").GetArrayLength());
    }

    /// <summary>
    /// Creates a text issue attribute visible outside forms, checks the issue list's filter offers
    /// it, places it on the new-issue form to create one issue with a value, and checks filtering
    /// on it keeps that issue and leaves another out.
    /// </summary>
    [Fact]
    public async Task IssueAttribute_IsOfferedByTheIssueListFilter_AndTheListFiltersOnIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The attribute name has no space, as it becomes part of the filter key below.
        var name = "Room" + Guid.NewGuid().ToString("N")[..6];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueAttributes/Create"));
        var form = Form(page);
        foreach (var field in form.Where(f => f.Key.EndsWith("].Text")).ToList())
            Set(form, field.Key, name);
        Set(form, "Attribute.Name", name);
        // Data type 3 is the one the filter key below ends in.
        Set(form, "Attribute.DataTypeId", "3");
        Set(form, "Attribute.IsVisibleOutsideForm", "true");
        // The create answer is checked for any false flag in its raw JSON, whatever the flag's
        // name.
        Assert.DoesNotContain(":false", (await PostAsync(browser, "/IssueAttributes/Create", form)).RootElement.GetRawText());

        // The list's filter offers the attribute (string type 3).
        var key = $"HorizonFilter.Attributes.{name}.3";
        var (_, list) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues"));
        Assert.Contains($"data-name=\"{key}\"", list);

        // The attribute is placed on the new-issue form (form designer) for one issue to hold a value.
        var (_, createPage) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        // The default new-issue form's FormId names the form definition the attribute is placed
        // on.
        var formId = Guid.Parse(Form(createPage).Single(f => f.Key == "FormId").Value);
        // The form definition's current attributes are read through its details action, so they
        // can be saved back unchanged afterwards.
        var formAttributes = Assert.IsType<WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model).Attributes;
        // The attribute dialog's model lists the attributes that can be placed on this form; the
        // new attribute is taken from there by name.
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        // Save posts a whole attribute list for the form definition; the controller is given a
        // UrlHelper built from its own context before SaveAttributes runs.
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The new attribute is appended to the existing ones in layout section 1 at order index
        // 99.
        await Save(formAttributes.Append(new() { Attribute = offered.Attributes.Single(a => a.Name == name), Label = name, LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        // Holds the id of the one issue given a value for the new attribute, for the filter checks
        // after the form is restored.
        string holding;
        try
        {
            (_, createPage) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
            form = Form(createPage);
            // The subject carries the attribute's name, so this issue is told apart from others in
            // the database.
            SetAttribute(createPage, form, "Topic", "StringValue", "Room " + name);
            SetAttribute(createPage, form, name, "StringValue", "B-204");
            var answer = await PostAsync(browser, "/Issues/Create", form);
            Assert.True(answer.RootElement.GetProperty("success").GetBoolean(), answer.RootElement.ToString());
            holding = answer.RootElement.GetProperty("id").GetString()!;
        }
        finally
        {
            // The form definition gets its original attribute list back even when the post fails,
            // so later tests open the default form unchanged.
            await Save(formAttributes);
        }
        // A second issue, made after the form is restored, has no value for the attribute and must
        // be filtered out.
        var (other, _, _) = await CreateIssueAsync(browser);

        // Filtering on the attribute key with eq must keep the issue holding "B-204" and leave the
        // other.
        var filtered = (await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "100", ["filter"] = $"{key}~eq~'B-204'" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
        Assert.Contains(filtered, row => row.GetProperty("Id").GetString() == holding);
        Assert.DoesNotContain(filtered, row => row.GetProperty("Id").GetString() == other);
    }

    /// <summary>
    /// Checks the new-issue form fills its reporter attribute with the signed-in person, the same
    /// id as its IssueLoggedReporterId field.
    /// </summary>
    [Fact]
    public async Task IssueForm_ShowsTheSignedInPersonAsTheReporter()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body);
        // The reporter attribute is found by its hidden Attribute.Name value "IssueReporter";
        // stripping ".Attribute.Name" leaves its "Attributes[n]" prefix.
        var reporter = form.Single(f => f.Key.EndsWith(".Attribute.Name") && f.Value == "IssueReporter").Key.Replace(".Attribute.Name", "");
        // SingleOrDefault gives a null value when the form has no IdValueList field for the
        // reporter, which makes the assertion fail unless the logged reporter id is null too.
        Assert.Equal(form.Single(f => f.Key == "IssueLoggedReporterId").Value, form.SingleOrDefault(f => f.Key == reporter + ".IdValueList").Value);
    }

    /// <summary>
    /// Creates an issue template in two steps, base parameters then the issue form, and then
    /// creates a child issue of an existing issue from that template through the
    /// assign-from-template dialog.
    /// </summary>
    [Fact]
    public async Task IssueTemplate_IsSavedFromTheIssueForm_AndAChildIssueIsMadeFromIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (parent, _, _) = await CreateIssueAsync(browser);
        var name = "Toner " + Guid.NewGuid().ToString("N")[..6];

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueTemplates/SelectBaseParams"));
        var form = Form(page);
        Set(form, "Name", name);
        // The issue type is taken from the default new-issue form, so the template uses the same
        // type as that form.
        var issueType = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body).Single(f => f.Key == "IssueTypeId").Value;
        Set(form, "IssueTypeId", issueType);
        // The first step answers with a Success flag, capitalized as it is in this action's JSON.
        Assert.True((await PostAsync(browser, "/IssueTemplates/SelectBaseParams", form)).RootElement.GetProperty("Success").GetBoolean());
        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", name + " topic");
        SetAttribute(page, form, "Description", "StringValue", "Replace the toner.");
        Set(form, "Name", name);
        var saved = await PostAsync(browser, "/IssueTemplates/Create", form);
        Assert.True(saved.RootElement.TryGetProperty("Succeed", out var succeed) && succeed.GetBoolean(), saved.RootElement.ToString());
        var templates = await PostAsync(browser, "/IssueTemplates/All", new() { ["page"] = "1", ["pageSize"] = "100" });
        // The template's id is found by its unique name in the template list.
        var template = templates.RootElement.GetProperty("Data").EnumerateArray().Single(t => t.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignIssueFromTemplate?parentIssueId={parent}&addAsParent=false"));
        form = Form(page);
        Set(form, "IssueTemplateId", template);
        // addAsParent=false in the dialog's query makes the new issue a child of the parent issue.
        Assert.True((await PostAsync(browser, "/Issues/AssignIssueFromTemplate", form)).RootElement.GetProperty("isSuccess").GetBoolean());
        var related = await PostAsync(browser, $"/Issues/AllRelatedIssues?issueId={parent}", new() { ["page"] = "1", ["pageSize"] = "10" });
        // The child must appear among the parent's related issues with the template's subject and
        // a non-empty number, that is, as a real issue.
        Assert.Contains(related.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Subject").GetString() == name + " topic" && row.GetProperty("Number").GetString() is { Length: > 0 });
    }

    /// <summary>
    /// Creates a comment template with a condition that the issue's category is one given category,
    /// then checks the template is offered for an issue of that category and not for an issue of
    /// another.
    /// </summary>
    [Fact]
    public async Task CommentTemplate_IsOfferedOnlyOnIssuesItsConditionMatches()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Thanks " + Guid.NewGuid().ToString("N")[..6];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueCommentTemplates/Create"));
        var form = Form(page);
        Set(form, "Name", name);
        Set(form, "Content", "Thank you for reporting.");
        Assert.True((await PostAsync(browser, "/IssueCommentTemplates/Create", form)).RootElement.GetProperty("Succeed").GetBoolean());
        var template = (await PostAsync(browser, "/IssueCommentTemplates/All", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement
            .GetProperty("Data").EnumerateArray().Single(t => t.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();

        // Condition: the issue's category is in the list; an issue of another category is not offered the template.
        var incidentType = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body).Single(f => f.Key == "IssueTypeId").Value;
        var categories = (await PostAsync(browser, "/IssueCategories/All", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray()
            .Where(c => c.GetProperty("IssueTypeId").GetString() == incidentType).Select(c => c.GetProperty("Id").GetString()!).ToList();
        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueCommentTemplateConditions/Create?conditionTypeId=0&issueCommentTemplateId={template}"));
        form = Form(page);
        Set(form, "Name", "Only " + categories[0]);
        Set(form, "Operator", "IN");
        Set(form, "IssueCategoryIds", categories[0]);
        Assert.True((await PostAsync(browser, "/IssueCommentTemplateConditions/Create", form)).RootElement.GetProperty("success").GetBoolean());

        // Creates an issue in the given category through its form and reports whether the comment
        // template list for that issue holds this test's template.
        async Task<bool> OfferedAsync(string categoryId)
        {
            var (_, issuePage) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/CreateForm?issueCategoryId={categoryId}"));
            var issueForm = Form(issuePage);
            SetAttribute(issuePage, issueForm, "Topic", "StringValue", "Templates " + categoryId);
            SetAttribute(issuePage, issueForm, "Description", "StringValue", "Offered templates.");
            var issue = (await PostAsync(browser, "/Issues/Create", issueForm)).RootElement.GetProperty("id").GetString();
            var offered = await PostAsync(browser, $"/IssueCommentTemplates/AllForIssue?issueId={issue}", new() { ["page"] = "1", ["pageSize"] = "100" });
            return offered.RootElement.GetProperty("Data").EnumerateArray().Any(t => t.GetProperty("Name").GetString() == name);
        }
        // An issue in the listed category is offered the template; an issue in the other category
        // is not.
        Assert.True(await OfferedAsync(categories[0]));
        Assert.False(await OfferedAsync(categories[1]));
    }

    /// <summary>
    /// Adds a priority matrix entry, switches the matrix on and checks a new issue with that
    /// entry's impact and urgency gets the entry's priority.
    /// </summary>
    [Fact]
    public async Task PriorityMatrix_GivesANewIssueThePriorityOfItsImpactAndUrgency()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssuePrioritiesMatrix/Create"));
        var form = Form(page);
        // The regex takes the first real option of the first element's priority select, after its
        // empty option.
        var priority = Regex.Match(page, "name=\"Elements\\[0\\]\\.IssuePriorityId\"[^>]*>\\s*<option value=\"\"></option>\\s*<option value=\"([^\"]+)\"").Groups[1].Value;
        Set(form, "Elements[0].IssuePriorityId", priority);
        // The matrix form's impact and urgency fields for element 0 are posted as the form holds
        // them.
        Assert.True((await PostAsync(browser, "/IssuePrioritiesMatrix/Create", form)).RootElement.GetProperty("Succeed").GetBoolean());
        // The matrix is switched on by a GET and off again in finally, so other tests' new issues
        // don't take their priority from it.
        await browser.GetAsync("/IssuePrioritiesMatrix/UpdateIsPriorityMatrixOn?value=True");
        try
        {
            (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
            var issueForm = Form(page);
            SetAttribute(page, issueForm, "Topic", "StringValue", "Matrix " + Guid.NewGuid().ToString("N")[..6]);
            SetAttribute(page, issueForm, "Description", "StringValue", "Whole floor without printing.");
            // Impact and urgency are set from the matrix form's own element 0 values, so the issue
            // matches that element.
            SetAttribute(page, issueForm, "Impact", "IdValue", form.Single(f => f.Key == "Elements[0].IssueImpactId").Value);
            SetAttribute(page, issueForm, "Urgency", "IdValue", form.Single(f => f.Key == "Elements[0].IssueUrgencyId").Value);
            var id = (await PostAsync(browser, "/Issues/Create", issueForm)).RootElement.GetProperty("id").GetString()!;

            // The grid row's IssuePriorityNumericId holds the priority id the matrix gave.
            Assert.Equal(priority, (await GridRowAsync(browser, id)).GetProperty("IssuePriorityNumericId").GetString());
        }
        finally
        {
            await browser.GetAsync("/IssuePrioritiesMatrix/UpdateIsPriorityMatrixOn?value=False");
        }
    }

    /// <summary>
    /// Adds a tag and puts it on an issue, adds a processing activity record, and creates a
    /// reservation issue, finding each in its list.
    /// </summary>
    [Fact]
    public async Task TagProcessingRecordAndReservation_AreAddedThroughTheirForms()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        var title = "hw-" + Guid.NewGuid().ToString("N")[..6];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Tags/Create"));
        var form = Form(page);
        Set(form, "Title", title);
        // The tag create action answers with the new tag's id.
        var tag = (await PostAsync(browser, "/Tags/Create", form)).RootElement.GetProperty("id").GetString();
        // The tags of an issue are set by a JSON array of tag ids in the request body, not by a
        // form post.
        var tagged = await browser.PostAsync($"/Issues/UpdateTags?issueId={id}", JsonContent.Create(new[] { tag }));
        Assert.True(tagged.IsSuccessStatusCode);
        // includeTags=true makes each row carry its tags; a page of 200 rows must hold this issue
        // for Single to find it.
        var issues = await PostAsync(browser, "/Issues/All?includeTags=true", new() { ["page"] = "1", ["pageSize"] = "200" });
        var row = issues.RootElement.GetProperty("Data").EnumerateArray().Single(r => r.GetProperty("Id").GetString() == id);
        Assert.Contains(row.GetProperty("Tags").EnumerateArray(), t => t.GetProperty("Tag").GetProperty("Title").GetString() == title);

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/ProcessingActivitiesRecords/Create"));
        form = Form(page);
        Set(form, "Number", "PA-" + title);
        Set(form, "Name", "Payroll");
        // This create action reports its outcome as an "ok" flag.
        Assert.True((await PostAsync(browser, "/ProcessingActivitiesRecords/Create", form)).RootElement.GetProperty("ok").GetBoolean());
        var records = await PostAsync(browser, "/ProcessingActivitiesRecords/All", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains(records.RootElement.GetProperty("Data").EnumerateArray(), r => r.GetProperty("Number").GetString() == "PA-" + title);

        // A reservation is an issue of the reservation type, opened without scheduler data.
        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm?issueTypeCode=C5F23935-86E9-40CC-AF6B-19806BE4FA68"));
        form = Form(page);
        // No Topic is set for the reservation; its form is filled with a description and the from
        // and to times only.
        SetAttribute(page, form, "Description", "StringValue", "Projector for the board meeting");
        SetAttribute(page, form, "Reservation from", "DateTimeValue", "2027-03-02T09:00");
        SetAttribute(page, form, "Reservation to", "DateTimeValue", "2027-03-02T11:00");
        var reservation = (await PostAsync(browser, "/Issues/Create", form)).RootElement.GetProperty("id").GetString();
        // The reservations list is asked for the days around the reservation, so its row must be
        // listed.
        var reservations = await PostAsync(browser, "/Reservations/All?startDate=2027-03-01&endDate=2027-03-03", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.Contains(reservations.RootElement.GetProperty("Data").EnumerateArray(), r => r.GetProperty("Id").GetString() == reservation);
    }

    /// <summary>
    /// Checks that a login with only the preview permission sees processing records, that neither
    /// its create post nor its remove request changes them, and that the admin can create and
    /// remove one.
    /// </summary>
    [Fact]
    public async Task ProcessingRecords_AreListed_ButNeitherAddedNorRemoved_ByALoginThatMayOnlyViewThem()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // SignInWithOnlyAsync, run through the admin browser, gives a browser signed in with the
        // single permission code passed.
        using var viewer = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, admin, Pelbefen.Shared.PermissionCode.AccessToPreviewIssueViewList);
        var number = "PA-" + Guid.NewGuid().ToString("N")[..6];
        // FindAsync returns the id of the first record listed with the given number, or null when
        // none is.
        async Task<string?> FindAsync(HttpClient browser, string text) => (await PostAsync(browser, "/ProcessingActivitiesRecords/All", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement
            .GetProperty("Data").EnumerateArray().Where(r => r.GetProperty("Number").GetString() == text).Select(r => r.GetProperty("Id").GetString()).FirstOrDefault();

        // The viewer's create post is sent without the form's other fields and its answer isn't
        // checked; only the list afterwards shows whether anything was stored.
        await viewer.PostAsync("/ProcessingActivitiesRecords/Create", new FormUrlEncodedContent(new Dictionary<string, string> { ["Number"] = number + "v", ["Name"] = "Payroll" }));
        // The "v" suffix keeps the viewer's attempted number apart from the admin's.
        Assert.Null(await FindAsync(viewer, number + "v"));

        Assert.True((await PostAsync(admin, "/ProcessingActivitiesRecords/Create", new() { ["Number"] = number, ["Name"] = "Payroll" })).RootElement.GetProperty("ok").GetBoolean());
        var id = await FindAsync(viewer, number);
        Assert.NotNull(id);
        // The viewer's remove request isn't checked; the admin still finds the record under the
        // same id right after.
        await viewer.GetAsync($"/ProcessingActivitiesRecords/Remove?id={id}");
        Assert.Equal(id, await FindAsync(admin, number));
        // A removal the admin may make answers 204 No Content, and the record then leaves the
        // list.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/ProcessingActivitiesRecords/Remove?id={id}")).StatusCode);
        Assert.Null(await FindAsync(admin, number));
    }

    /// <summary>
    /// Adds an issue category, renames it through its edit form and removes it, checking the list
    /// after each step.
    /// </summary>
    [Fact]
    public async Task IssueCategory_IsAddedEditedAndRemoved_AndARemovedOneLeavesTheList()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Scanner " + Guid.NewGuid().ToString("N")[..6];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueCategories/Create"));
        var form = Form(page);
        foreach (var entry in form.Where(f => f.Key.EndsWith("].Text")).ToList())
            Set(form, entry.Key, name);
        Assert.True((await PostAsync(browser, "/IssueCategories/Create", form)).RootElement.GetProperty("success").GetBoolean());
        // FindAsync returns the id of the first category whose translated name matches, or null.
        async Task<string?> FindAsync(string text) => (await PostAsync(browser, "/IssueCategories/All", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement
            .GetProperty("Data").EnumerateArray().Where(c => c.GetProperty("NameTranslated").GetString() == text).Select(c => c.GetProperty("Id").GetString()).FirstOrDefault();
        var id = await FindAsync(name);
        Assert.NotNull(id);

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueCategories/Edit/{id}"));
        form = Form(page);
        // Only the first two translation entries of the name are changed; NameTranslated must then
        // read the new name under the same id.
        foreach (var entry in form.Where(f => f.Key.EndsWith("Name.Entries[0].Text") || f.Key.EndsWith("Name.Entries[1].Text")).ToList())
            Set(form, entry.Key, name + " 2");
        Assert.True((await PostAsync(browser, "/IssueCategories/Edit", form)).RootElement.GetProperty("success").GetBoolean());
        Assert.Equal(id, await FindAsync(name + " 2"));

        // Remove is a GET with the id in the path and answers 204 when it succeeds.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/IssueCategories/Remove/{id}")).StatusCode);
        Assert.Null(await FindAsync(name + " 2"));
    }

    /// <summary>
    /// Creates three child categories under a new parent and checks that giving the first child
    /// OrderIndex 2 moves it down one place, swapping it with the second.
    /// </summary>
    [Fact]
    public async Task IssueCategory_MovedDownOnePlaceAmongItsSiblings_KeepsItsNewPlace()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // CreateIssueCategoryAsync returns the new parent category's id; its issue type is read
        // from the list so the children are made of the same type.
        var parent = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "Printers");
        var type = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => x["Id"]!.ToString() == parent)["IssueTypeId"]!.ToString();
        var names = new[] { "Laser", "Inkjet", "Plotter" }.Select(x => x + " " + Guid.NewGuid().ToString("N")[..6]).ToList();
        foreach (var name in names)
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/IssueCategories/Create?parentId={parent}&issueTypeId={type}", "/IssueCategories/Create", new()
            {
                ["IssueCategory.Name.Entries[0].Text"] = name, ["IssueCategory.Name.Entries[1].Text"] = name, ["IssueCategory.IssueTypeId"] = type, ["IssueCategory.ParentId"] = parent,
            });
        // The children are read back ordered by their OrderIndex, which is the order the test
        // checks.
        async Task<List<(string Id, string Name)>> ChildrenAsync() => (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All"))
            .Where(x => x["ParentId"]?.ToString() == parent).OrderBy(x => (int)x["OrderIndex"]!).Select(x => (x["Id"]!.ToString(), x["NameTranslated"]!.ToString())).ToList();
        var before = (await ChildrenAsync()).Select(x => x.Name).ToList();
        // Both lists are sorted before comparing, so this only checks the three children exist,
        // whatever their first order.
        Assert.Equal(names.Order(), before.Order());

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueCategories/Edit/{(await ChildrenAsync())[0].Id}"));
        var form = Form(page);
        // The first child of order [A, B, C] is given OrderIndex 2; the expected result [B, A, C]
        // shows it moves down one place.
        Set(form, "IssueCategory.OrderIndex", "2");
        Assert.True((await PostAsync(browser, "/IssueCategories/Edit", form)).RootElement.GetProperty("success").GetBoolean());
        Assert.Equal(new[] { before[1], before[0], before[2] }, (await ChildrenAsync()).Select(x => x.Name));
    }

    /// <summary>
    /// Makes a problem issue, relates an incident as its sub-issue, and checks a comment with an
    /// uploaded file posted on the problem also reaches the sub-issue.
    /// </summary>
    [Fact]
    public async Task CommentWithAFile_OnAProblemWithAnOpenSubIssue_IsAddedToBoth()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The problem type is found by its SystemTypeCode, parsed as a GUID and compared with the
        // shared IssueTypeCode.Problem value.
        var problemType = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Problem)["Id"]!.ToString();
        var categoryName = "Outage " + Guid.NewGuid().ToString("N")[..6];
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = categoryName, ["IssueCategory.Name.Entries[1].Text"] = categoryName, ["IssueCategory.IssueTypeId"] = problemType,
        });
        var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == categoryName)["Id"]!.ToString();
        // CreateIssueAsync of the other test class makes an issue in the given category with the
        // given subject and returns its id.
        var problem = await RulesKnowledgeBaseConsoleTests.CreateIssueAsync(browser, category, "Mail server down");
        var (child, _, _) = await CreateIssueAsync(browser);
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignIssue?parentIssueId={problem}&addAsParent=false"));
        // Empty fields are dropped before the post, as in the approval dialog above.
        var form = Form(page).Where(f => f.Value != "").ToList();
        Set(form, "Issues", child);
        Assert.True((await PostAsync(browser, "/Issues/AssignIssue", form)).RootElement.GetProperty("isSuccess").GetBoolean());

        // The upload is a multipart form with a text part under the field name "fileList" and a
        // file name.
        using var upload = new MultipartFormDataContent { { new StringContent("mail log"), "fileList", "mail.log" } };
        // The upload answers JSON whose fileId is passed to the comment as FileResourceIds.
        var file = JsonDocument.Parse(await (await browser.PostAsync("/FileUpload/UploadImage?type=0", upload)).Content.ReadAsStringAsync()).RootElement.GetProperty("fileId").GetString()!;
        var comment = await PostAsync(browser, "/Issues/AddComment", new() { ["IssueId"] = problem, ["Content"] = "Log attached.", ["FileResourceIds"] = file });
        Assert.False(comment.RootElement.GetProperty("error").GetBoolean(), comment.RootElement.ToString());
        // The comment must be the last comment of both the problem and its sub-issue.
        foreach (var issue in new[] { problem, child })
            Assert.Contains("Log attached.", (await GridRowAsync(browser, issue, "includeComments=true")).GetProperty("LastCommentContent").GetString());
    }

    /// <summary>
    /// Creates a service category and a child under it, renames the parent, and checks both full
    /// paths read the new name.
    /// </summary>
    [Fact]
    public async Task ServiceCategory_Renamed_GivesItsOwnPathAndItsChildsPathTheNewName()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Catalog " + Guid.NewGuid().ToString("N")[..6];
        async Task<JsonElement[]> AllAsync() => (await PostAsync(browser, "/ServiceCategories/GetAll", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement
            .GetProperty("Data").EnumerateArray().ToArray();
        // AddAsync opens the create form with the parent id in its query (empty for a top-level
        // category), fills every translation with the text, posts it and returns the new
        // category's id found by name.
        async Task<string> AddAsync(string text, string? parentId)
        {
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/ServiceCategories/Create?parentId={parentId}"));
            var form = Form(page);
            foreach (var entry in form.Where(f => f.Key.EndsWith("].Text")).ToList())
                Set(form, entry.Key, text);
            Assert.True((await PostAsync(browser, "/ServiceCategories/Create", form)).RootElement.GetProperty("success").GetBoolean());
            return (await AllAsync()).Single(c => c.GetProperty("NameTranslated").GetString() == text).GetProperty("Id").GetString()!;
        }
        var parentId = await AddAsync(name, null);
        var childId = await AddAsync(name + " child", parentId);

        var (_, edit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/ServiceCategories/Edit/{parentId}"));
        var editForm = Form(edit);
        // Only the fields of the name's translation entries are changed in the edit form.
        foreach (var entry in editForm.Where(f => f.Key.Contains("Name.Entries[") && f.Key.EndsWith("].Text")).ToList())
            Set(editForm, entry.Key, name + " 2");
        Assert.True((await PostAsync(browser, "/ServiceCategories/Edit", editForm)).RootElement.GetProperty("success").GetBoolean());

        var all = await AllAsync();
        Assert.Equal(name + " 2", all.Single(c => c.GetProperty("Id").GetString() == parentId).GetProperty("FullPathName").GetString());
        // The child's path joins its parent's name and its own with " \ ", e.g. "Catalog 1a2b3c 2
        // \ Catalog 1a2b3c child".
        Assert.Equal(name + " 2 \\ " + name + " child", all.Single(c => c.GetProperty("Id").GetString() == childId).GetProperty("FullPathName").GetString());
    }

    /// <summary>
    /// Adds a relation context, renames it and removes it, checking the list by name after each
    /// step.
    /// </summary>
    [Fact]
    public async Task RelationContext_AddedByTheUser_IsEditedAndRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Caused by " + Guid.NewGuid().ToString("N")[..6];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueRelationContexts/Create"));
        var form = Form(page);
        Set(form, "Name", name);
        Assert.True((await PostAsync(browser, "/IssueRelationContexts/Create", form)).RootElement.GetProperty("Succeed").GetBoolean());
        async Task<string?> FindAsync(string text) => (await PostAsync(browser, "/IssueRelationContexts/All", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement
            .GetProperty("Data").EnumerateArray().Where(c => c.GetProperty("Name").GetString() == text).Select(c => c.GetProperty("Id").GetString()).FirstOrDefault();
        // The context is found by name; its id is used for the edit and remove pages.
        var id = await FindAsync(name);

        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueRelationContexts/Edit/{id}"));
        form = Form(page);
        Set(form, "Name", name + " 2");
        var edited = await PostAsync(browser, "/IssueRelationContexts/Edit", form);
        Assert.True(edited.RootElement.GetProperty("Succeed").GetBoolean(), edited.RootElement.ToString());
        // The renamed context keeps its id.
        Assert.Equal(id, await FindAsync(name + " 2"));

        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/IssueRelationContexts/Remove/{id}")).StatusCode);
        // After removal, nothing is listed under the new name.
        Assert.Null(await FindAsync(name + " 2"));
    }

    /// <summary>
    /// Adds two relation contexts of one type and renames the second, checking the rename succeeds,
    /// then removes both.
    /// </summary>
    [Fact]
    public async Task RelationContext_AddedAfterAnotherOfItsType_IsRenamed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var names = new[] { "Blocks " + Guid.NewGuid().ToString("N")[..6], "Follows " + Guid.NewGuid().ToString("N")[..6] };
        foreach (var name in names)
        {
            var form = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueRelationContexts/Create"))).Body);
            Set(form, "Name", name);
            Assert.True((await PostAsync(browser, "/IssueRelationContexts/Create", form)).RootElement.GetProperty("Succeed").GetBoolean());
        }
        var ids = (await PostAsync(browser, "/IssueRelationContexts/All", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray()
            .Where(c => names.Contains(c.GetProperty("Name").GetString())).OrderBy(c => Array.IndexOf(names, c.GetProperty("Name").GetString())).Select(c => c.GetProperty("Id").GetString()).ToList();

        // The rename is checked against the contexts holding the new name, not against the first context of the type.
        var edit = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueRelationContexts/Edit/{ids[1]}"))).Body);
        Set(edit, "Name", names[1] + " 2");
        var edited = await PostAsync(browser, "/IssueRelationContexts/Edit", edit);
        // The rename must succeed even though another context of the same type was added before
        // it.
        Assert.True(edited.RootElement.GetProperty("Succeed").GetBoolean(), edited.RootElement.ToString());
        foreach (var id in ids)
            Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/IssueRelationContexts/Remove/{id}")).StatusCode);
    }

    /// <summary>
    /// Creates an issue with the first impact and urgency of their lists, and checks the details'
    /// general parameters panel shows both names.
    /// </summary>
    [Fact]
    public async Task IssueDetails_GeneralParametersShowTheImpactAndUrgencyChosenOnTheForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A page size of 1 takes only the first row of each list.
        var impact = (await PostAsync(browser, "/IssueImpacts/All", new() { ["page"] = "1", ["pageSize"] = "1" })).RootElement.GetProperty("Data")[0];
        var urgency = (await PostAsync(browser, "/IssueUrgencies/All", new() { ["page"] = "1", ["pageSize"] = "1" })).RootElement.GetProperty("Data")[0];
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        var form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", "Lookups " + Guid.NewGuid().ToString("N")[..6]);
        SetAttribute(page, form, "Description", "StringValue", "Whole floor without network.");
        SetAttribute(page, form, "Impact", "IdValue", impact.GetProperty("Id").GetString()!);
        SetAttribute(page, form, "Urgency", "IdValue", urgency.GetProperty("Id").GetString()!);
        var id = (await PostAsync(browser, "/Issues/Create", form)).RootElement.GetProperty("id").GetString();

        var panel = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType=GeneralParameters&elementIsActive=true")).RootElement.GetProperty("Html").GetString()!;
        // Names are HTML-encoded before the search, as the panel renders them, and each must stand
        // as a whole dd element.
        Assert.Contains($"<dd>{WebUtility.HtmlEncode(impact.GetProperty("NameTranslated").GetString())}</dd>", panel);
        Assert.Contains($"<dd>{WebUtility.HtmlEncode(urgency.GetProperty("NameTranslated").GetString())}</dd>", panel);
    }

    /// <summary>
    /// Lists the seeded widget definitions of the issue details panels through the API client and
    /// checks each renders for a new issue.
    /// </summary>
    [Fact]
    public async Task IssueDetails_RendersEachSeededPanelDefinition()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        var definitions = await console.CallAsync<IssuesController, List<(Guid Id, int PanelType)>>(async c =>
        {
            var api = c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>();
            var result = new List<(Guid, int)>();
            // The panel type of each definition is read from the JSON held in its Parameters,
            // since the list itself doesn't carry it.
            foreach (var item in (await api.WidgetDefinitionClient.GetAllForListAsync(null, null, null, "IssueDetailsPanelWidget")).Content)
                result.Add((item.Id, Newtonsoft.Json.Linq.JObject.Parse((await api.WidgetDefinitionClient.GetAsync(item.Id)).Parameters)["PanelType"]!.ToObject<int>()));
            return result;
        });
        // The seeded definitions must include the access-list panel, so that panel is among those
        // rendered.
        Assert.Contains(definitions, d => d.PanelType == (int)Pelbefen.Shared.Dashboards.Widgets.IssuePanelType.IssueAccessListPanel);

        foreach (var (definition, panelType) in definitions)
        {
            // Each definition is rendered by its id and its panel type together.
            var widget = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType={panelType}&widgetDefinitionId={definition}&elementIsActive=true")).RootElement;
            Assert.True(widget.TryGetProperty("Succeed", out var succeed) && succeed.GetBoolean(), $"{panelType}: {widget}");
            Assert.DoesNotContain("could not be found", widget.GetProperty("Html").GetString());
        }
    }

    /// <summary>
    /// Defines each of 19 detail panels through the widget definition form with every Show switch
    /// on, checks its edit page shows the panel and switches kept, and checks the panel rendered
    /// for a taken issue matches a pattern of its data.
    /// </summary>
    [Fact]
    public async Task IssueDetails_PanelsDefinedThroughTheWidgetForm_ShowTheIssuesData()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, subject, _) = await CreateIssueAsync(browser);
        // The admin takes the issue, so the reporter and the assignee are the same person, which
        // the persons pattern depends on.
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={id}");
        var create = await browser.GetStringAsync("/WidgetDefinitions/Create");
        // The subject is escaped, as it is used inside a regular expression matched against the
        // panel's HTML.
        var block = $"<dt>Subject</dt><dd>{Regex.Escape(subject)}</dd>.*<dt>Status</dt>";
        // The backreference \1 requires the assignee's name to equal the reporter's name shown
        // before it.
        var persons = "<dt>Reporter</dt><dd>([^<]+)</dd>.*<dt>Assignee persons</dt><dd>\\1</dd>";

        // Each panel made through the form, with the parameters section of the panel chosen and all its switches ticked.
        foreach (var (panel, shown) in new[] { ("AttributeList", "<dl>"), ("CommentForm", "<form method=\"post\" action=\"/Issues/AddComment\">"), ("Details", block),
            ("DirectBlock", block), ("BasicInformation", block), ("DirectPersonBlock", persons), ("InvolvedSupportParties", persons), ("WorkflowStageList", "workflowStageTreeView"),
            ("IssueProcessingProgress", "workflowStageTreeView"), ("WorkflowApprovalList", "<table"), ("AssetList", $"AllRelatedAssets\\?issueId={id}"), ("IssueAssets", $"AllRelatedAssets\\?issueId={id}"),
            ("RelatedIssueList", $"AllRelatedIssues\\?issueId={id}"), ("RelatedIssues", $"AllRelatedIssues\\?issueId={id}"), ("IssueStatus", "<table"), ("IssueAccessPermissionList", "<dt>Reporter</dt><dd>[^<]+"),
            ("IssueAccessPermissions", "<dt>Reporter</dt><dd>[^<]+"), ("WorkflowActionList", "<table"), ("OpinionAssessmentOnChangeView", "AssessmentOnChangeGrid") })
        {
            // TranslationFields gives the form fields for every translation of the Title, all set
            // to the panel's name.
            var form = DashboardsReportsConsoleTests.TranslationFields(create, "Title", panel);
            // The parameters section is fetched for the chosen panel type; every field whose key
            // starts with "Parameters.Show" is set to true, and the others keep the value the
            // section gives.
            foreach (var (key, value) in DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync($"/WidgetDefinitions/ParametersPartial?widgetType=IssueDetailsPanelWidget&panelType={panel}")))
                form[key] = key.StartsWith("Parameters.Show") ? "true" : value;
            form["Type"] = "IssueDetailsPanelWidget";
            // The create action answers with the new definition's id.
            var definition = (await PostAsync(browser, "/WidgetDefinitions/Create", form)).RootElement.GetProperty("id").GetString();

            var edit = await browser.GetStringAsync($"/WidgetDefinitions/Edit?widgetId={definition}");
            // The empty key added at the end stands for the panel-type select, which must show
            // this panel selected; each Show key must appear as a checked box whose id swaps dots
            // for underscores, e.g. "Parameters.ShowX" gives id "Parameters_ShowX".
            Assert.All(form.Keys.Where(key => key.StartsWith("Parameters.Show")).Append(""), key => Assert.Matches(key == "" ? $"selected=\"selected\" value=\"\\d+\">{panel}<" : $"checked=\"checked\" id=\"{key.Replace('.', '_')}\"", edit));
            var widget = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType={panel}&widgetDefinitionId={definition}&elementIsActive=true")).RootElement;
            // Singleline lets ".*" in the patterns span the line breaks in the rendered HTML.
            Assert.True(widget.TryGetProperty("Html", out var html) && Regex.IsMatch(html.GetString()!, shown, RegexOptions.Singleline), $"{panel}: {widget}");
        }
    }

    /// <summary>
    /// Edits a new issue's topic through the edit subform, checks the grid shows the new subject,
    /// then removes the issue and checks it leaves the grid.
    /// </summary>
    [Fact]
    public async Task Issue_IsEditedThroughItsForm_AndRemovedFromTheList()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        var subject = "Toner low " + Guid.NewGuid().ToString("N")[..6];

        // The edit form is the issue form subform, opened by the issue id; its fields are posted
        // to /Issues/Edit.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/IssueFormSubForm?id={id}"));
        var form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", subject);
        Assert.True((await PostAsync(browser, "/Issues/Edit", form)).RootElement.GetProperty("success").GetBoolean());
        Assert.Equal(subject, (await GridRowAsync(browser, id)).GetProperty("Subject").GetString());

        // The remove request's answer isn't checked; the grid afterwards shows whether the issue
        // was removed.
        await browser.GetAsync($"/Issues/Remove?id={id}");
        var grid = await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "500" });
        Assert.DoesNotContain(grid.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == id);
    }

    /// <summary>
    /// Relates one new issue to another as its child through the assign-issue dialog and finds it,
    /// with its subject, among the parent's related issues.
    /// </summary>
    [Fact]
    public async Task Issue_IsRelatedToAnotherIssue_ThroughItsForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (parent, _, _) = await CreateIssueAsync(browser);
        var (child, subject, _) = await CreateIssueAsync(browser);

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignIssue?parentIssueId={parent}&addAsParent=false"));
        var form = Form(page).Where(f => f.Value != "").ToList();
        Set(form, "Issues", child);
        Assert.True((await PostAsync(browser, "/Issues/AssignIssue", form)).RootElement.GetProperty("isSuccess").GetBoolean());
        var related = await PostAsync(browser, $"/Issues/AllRelatedIssues?issueId={parent}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(related.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Id").GetString() == child && row.GetProperty("Subject").GetString() == subject);
    }

    /// <summary>
    /// Creates a relation context and relates the same child to the same parent twice under it; the
    /// first relation must succeed and the second must be refused.
    /// </summary>
    [Fact]
    public async Task Issue_RelatedToAnotherUnderARelationContext_IsNotRelatedTwiceInIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (parent, _, _) = await CreateIssueAsync(browser);
        var (child, _, _) = await CreateIssueAsync(browser);
        var name = "Blocked by " + Guid.NewGuid().ToString("N")[..6];
        var contextForm = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueRelationContexts/Create"))).Body);
        Set(contextForm, "Name", name);
        Assert.True((await PostAsync(browser, "/IssueRelationContexts/Create", contextForm)).RootElement.GetProperty("Succeed").GetBoolean());
        var context = (await PostAsync(browser, "/IssueRelationContexts/All", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray()
            .Single(c => c.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;

        // The relation keeps its context, so relating the same issue again in that context is refused.
        foreach (var expected in new[] { true, false })
        {
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignIssue?parentIssueId={parent}&relationContextId={context}&addAsParent=false"));
            var form = Form(page).Where(f => f.Value != "").ToList();
            Set(form, "Issues", child);
            // The context id is set in the posted form as well as in the dialog's query.
            Set(form, "RelationContextId", context);
            Assert.Equal(expected, (await PostAsync(browser, "/Issues/AssignIssue", form)).RootElement.GetProperty("isSuccess").GetBoolean());
        }
    }

    /// <summary>
    /// For each of 11 configuration screens, adds an entry through its create form, finds it in its
    /// list data action, removes it and checks it has left the list.
    /// </summary>
    [Fact]
    public async Task ConfigurationItems_AreAddedThroughTheirForms_ListedByTheirDataActions_AndRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Each pair names a screen's controller and its list action, since not every list is named
        // All.
        foreach (var (screen, list) in new[] { ("IssueTypes", "All"), ("IssueStatuses", "All"), ("IssuePriorities", "All"), ("IssueUrgencies", "All"), ("IssueCommentTypes", "All"),
            ("WorkLogTypes", "GetAllForList"), ("ServiceCategories", "GetNodeFlatHierarchy"), ("CommunicationChannels", "All"), ("IssueChecklistItemTemplates", "All"),
            ("IssueAttributes", "All"), ("HelpdeskFormDefinitions", "All") })
        {
            var name = "Cfg" + Guid.NewGuid().ToString("N")[..6];
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/{screen}/Create"));
            var form = Form(page);
            // Every translation field and any field named Name, Title, Attribute.Name or
            // FormDefinition.Name gets the unique name, so each screen's form has its name filled
            // in whatever its layout.
            foreach (var field in form.Where(f => f.Key.EndsWith("].Text") || f.Key is "Name" or "Title" or "Attribute.Name" or "FormDefinition.Name").ToList())
                Set(form, field.Key, name);
            // Weight and the attribute data type are filled in only on the screens whose forms
            // hold those fields.
            foreach (var (field, value) in new[] { ("Weight", "2"), ("Attribute.DataTypeId", "3") })
                if (form.Any(f => f.Key == field))
                    Set(form, field, value);
            var saved = await PostAsync(browser, $"/{screen}/Create", form);
            // Any false flag in the create answer fails the test, whatever the flag's name.
            Assert.DoesNotContain(":false", saved.RootElement.GetRawText());

            var rows = (await PostAsync(browser, $"/{screen}/{list}", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
            // The row is found by its JSON text holding the name, since the name's property
            // differs from screen to screen; a missing row gives a default element, which the next
            // assertion reports with the create answer.
            var row = rows.SingleOrDefault(r => r.ToString().Contains(name));
            Assert.True(row.ValueKind == JsonValueKind.Object, $"{screen}: {name} not listed after {saved.RootElement}");

            // Each is removed again (other classes read these lists whole); a removed service category is only marked removed and leaves the list.
            var removed = row.GetProperty("Id").GetString();
            // Remove answers 204 for each screen.
            Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/{screen}/Remove/{removed}")).StatusCode);
            rows = (await PostAsync(browser, $"/{screen}/{list}", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
            Assert.DoesNotContain(rows, r => r.GetProperty("Id").GetString() == removed);
        }
    }

    /// <summary>
    /// Points the general settings' API address at a local TCP listener that answers one request
    /// with a fixed body, checks the task template list shows the one template that body carries,
    /// and puts the address back in finally.
    /// </summary>
    [Fact]
    public async Task TaskTemplateDefinitions_AreListedFromTheServerTheSettingNames()
    {
        // Port 0 lets the operating system choose a free port on the loopback address; the chosen
        // port is read from LocalEndpoint below.
        using var server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // The listener accepts one connection and reads until the request text holds
        // "GetPublicTaskTemplates", so the answer is only sent for that request.
        var answer = Task.Run(async () =>
        {
            using var client = await server.AcceptTcpClientAsync();
            var stream = client.GetStream();
            var request = "";
            var buffer = new byte[8192];
            while (!request.Contains("GetPublicTaskTemplates"))
                request += System.Text.Encoding.UTF8.GetString(buffer, 0, await stream.ReadAsync(buffer));
            var body = "RE=0;Data:T=1\"[{\"Id\":7,\"Name\":\"Reinstall printer driver\",\"Description\":\"Driver\"}]\";";
            // Content-Length counts characters, which equals bytes here since the body is ASCII;
            // Connection: close ends the exchange after the one answer.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}"));
        });
        // SetAddressAsync changes only the HelixApiURL field of the general settings view model
        // and posts it back.
        async Task SetAddressAsync(string address) => await console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            var form = (GeneralConfigurationVM)Assert.IsType<ViewResult>(await c.General()).Model!;
            form.HelixApiURL = address;
            return await c.General(form);
        });
        await SetAddressAsync($"http://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/");
        try
        {
            using var browser = await console.CreateSignedInBrowserAsync();
            var templates = await PostAsync(browser, "/TaskTemplateDefinitions/All", new() { ["page"] = "1", ["pageSize"] = "10" });
            var row = Assert.Single(templates.RootElement.GetProperty("Data").EnumerateArray());
            // The canned template's name and Id come back as the row's Name and ItmId.
            Assert.Equal("Reinstall printer driver", row.GetProperty("Name").GetString());
            Assert.Equal(7, row.GetProperty("ItmId").GetInt32());
            // Awaiting the listener task surfaces any failure it had while reading or writing.
            await answer;
        }
        finally
        {
            // An empty address is posted back after the test.
            await SetAddressAsync("");
        }
    }

    /// <summary>
    /// Sets an issue number mask holding an apostrophe, creates an issue, and checks the details
    /// page's edit scripts get the number as one JavaScript string with the apostrophe escaped,
    /// then puts the mask back.
    /// </summary>
    [Fact]
    public async Task IssueDetails_OfAnIssueWhoseNumberHoldsAQuote_GiveItsEditScriptTheNumberAsOneString()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        string? mask = null;
        // The first call stores the current mask in mask before changing it; a later call with
        // null posts that stored mask back.
        Task SetMaskAsync(string? value) => console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            var settings = await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Configuration.GetIssueGeneralConfiguration();
            mask ??= settings.IssueNumberMask;
            settings.IssueNumberMask = value ?? mask;
            return await c.IssueGeneral(settings);
        });
        // The service desk settings' number mask puts a quote into the new issue's number.
        await SetMaskAsync("O'Neil-%Auto%");
        try
        {
            var (id, _, _) = await CreateIssueAsync(browser);
            var page = await browser.GetStringAsync($"/Issues/Details/{id}");
            Assert.Matches(@"function editIssue\(\) \{\s*_page\.editModal\('[^']*', 'O\\u0027Neil-[^']*', null\);", page);
            Assert.Matches(@"function editIssueWorkflowForm\(issueWorkflowFormId\) \{\s*_page\.editModal\('[^']*', 'O\\u0027Neil-[^']*', issueWorkflowFormId\);", page);
        }
        finally
        {
            await SetMaskAsync(null);
        }
    }

    /// <summary>
    /// Signs in with the seeded client login, creates an issue, opens its details, and checks every
    /// widget of the client's help desk dashboard answers 200.
    /// </summary>
    [Fact]
    public async Task ARequesterWithTheClientRole_CreatesAnIssue_OpensItsDetails_AndTheClientDashboardsWidgetsRender()
    {
        // The seeded "user" login holds only the client role.
        using var requester = console.CreateBrowser();
        // The login page is read first; SignInAsync posts its form with the user name and
        // password.
        var (_, login) = await WebConsoleTests.FollowAsync(requester, await requester.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(requester, await WebConsoleTests.SignInAsync(requester, login, "user", "user"));

        // The reporter returned is the client's own person id.
        var (id, subject, reporter) = await CreateIssueAsync(requester);
        Assert.Equal(subject, (await GridRowAsync(requester, id)).GetProperty("Subject").GetString());
        var details = await requester.GetAsync($"/Issues/Details/{id}");
        Assert.Equal(HttpStatusCode.OK, details.StatusCode);
        Assert.Contains(subject, await details.Content.ReadAsStringAsync());

        // GetOrCreate returns the dashboard for the help desk module; its Widgets array names each
        // widget's DefinitionId.
        var dashboard = await DashboardsReportsConsoleTests.GetJsonAsync(requester, "/Dashboards/GetOrCreate?module=HelpDesk");
        var widgets = dashboard["Widgets"]!.Select(x => x.Value<string>("DefinitionId")).ToList();
        Assert.NotEmpty(widgets);
        foreach (var widget in widgets)
            Assert.Equal((widget, HttpStatusCode.OK), (widget, (await requester.GetAsync($"/Dashboards/WidgetPartial?widgetDefinitionId={widget}")).StatusCode));
    }

    /// <summary>
    /// As the client login, opens a new issue's attachments dialog, uploads a file and attaches it,
    /// finds it among the issue's attachments, and reads a non-empty history.
    /// </summary>
    [Fact]
    public async Task ARequesterWithTheClientRole_AddsAFileThroughTheAttachmentsPanel_AndReadsTheIssuesHistory()
    {
        using var requester = console.CreateBrowser();
        var (_, login) = await WebConsoleTests.FollowAsync(requester, await requester.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(requester, await WebConsoleTests.SignInAsync(requester, login, "user", "user"));
        var (id, _, _) = await CreateIssueAsync(requester);

        var (status, dialog) = await WebConsoleTests.FollowAsync(requester, await requester.GetAsync($"/Issues/AssignAttachments?parentDocumentId={id}"));
        // The dialog must answer 200 and hold a form posting to the attachments action; at most
        // 300 characters of it go into the failure message.
        Assert.True(status == HttpStatusCode.OK && dialog.Contains("action=\"/Issues/AssignAttachments\""), $"{status} {dialog[..Math.Min(dialog.Length, 300)]}");
        using var upload = new MultipartFormDataContent { { new StringContent("client file"), "fileList", "client.txt" } };
        var file = JsonDocument.Parse(await (await requester.PostAsync("/FileUpload/UploadImage?type=0", upload)).Content.ReadAsStringAsync()).RootElement.GetProperty("fileId").GetString()!;
        // The file is attached by posting its uploaded id with the issue's id as ParentDocumentId.
        var assigned = await PostAsync(requester, "/Issues/AssignAttachments", new() { ["ParentDocumentId"] = id, ["FileResourceIds"] = file });
        Assert.True(assigned.RootElement.GetProperty("success").GetBoolean(), assigned.RootElement.ToString());
        var attachments = await PostAsync(requester, $"/Issues/AllRelatedFileAttachments?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.Contains(attachments.RootElement.GetProperty("Data").EnumerateArray(), x => x.GetProperty("Id").GetString() == file);

        var history = await PostAsync(requester, $"/Issues/GetIssueHistoryForGrid?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.NotEmpty(history.RootElement.GetProperty("Data").EnumerateArray());
    }

    /// <summary>
    /// Changes a new issue's urgency, impact, category and priority, checks the stored values and
    /// the general parameters panel, and checks that a rule on the priority-changed event created
    /// its follow-up issue and an SLA set up for that category and priority was given to the issue.
    /// </summary>
    [Fact]
    public async Task Issue_TakesTheUrgencyImpactCategoryAndPriorityChosen_AndAPriorityChangedRuleAndSlaFollow()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        // ReadAsync reads the issue with its SLAs through the API client, so the stored values are
        // checked and not the page.
        Task<Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto> ReadAsync() => console.CallAsync<IssuesController, Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto>(c =>
            c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.WithSLA().GetAsync(Guid.Parse(id)));
        var before = await ReadAsync();
        async Task<JsonElement> OtherAsync(string list, Guid? current) =>
            (await PostAsync(browser, list, new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray().First(x => x.GetProperty("Id").GetString() != current?.ToString());
        var (priority, urgency, impact) = (await OtherAsync("/IssuePriorities/All", before.IssuePriorityId), await OtherAsync("/IssueUrgencies/All", before.IssueUrgencyId), await OtherAsync("/IssueImpacts/All", before.IssueImpactId));

        var categoryName = "Changed " + Guid.NewGuid().ToString("N")[..6];
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = categoryName, ["IssueCategory.Name.Entries[1].Text"] = categoryName, ["IssueCategory.IssueTypeId"] = before.IssueTypeId.ToString()!,
        });
        var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == categoryName)["Id"]!.ToString();

        // A resolution SLA that starts on the new category and the chosen priority together, and a rule on "priority changed".
        var schedule = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        // An active resolution SLA of 8 hours, named like the category so it can be found in the
        // list.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = categoryName, ["Name.Entries[1].Text"] = categoryName,
            ["DurationHours"] = "8", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "true",
        });
        var sla = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == categoryName)["Id"]!.ToString();
        // conditionTypeId=0 gives a category condition and 3 a priority condition; the SLA holds
        // both, for the new category and the chosen priority.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=0&slaDefinitionId={sla}", "/SLAConditions/Create",
            new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=3&slaDefinitionId={sla}", "/SLAConditions/Create",
            new() { ["Name"] = "Of the priority", ["Operator"] = "IN", ["IssuePriorityIds"] = priority.GetProperty("Id").GetString()! });
        var events = JsonDocument.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", new FormUrlEncodedContent(new Dictionary<string, string>()))).Content.ReadAsStringAsync());
        // The trigger is found by the shared EventType.UpdatedIssuePriority code in the module's
        // event list.
        var changed = events.RootElement.EnumerateArray().Single(x => x.GetProperty("Code").GetInt32() == (int)Pelbefen.Shared.EventType.UpdatedIssuePriority).GetProperty("Id").GetString()!;
        var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "On priority changed " + categoryName, ["TriggeringEventId"] = changed, ["IsActive"] = "true" }))["Id"]!.ToString();
        var followUp = "Priority changed " + categoryName;
        // The rule's action makes an incident with the followUp subject, its fields given by the
        // action dialog's query and the posted values.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}", "/RuleActionDefinitions/Create",
            new() { ["Name"] = "Follow-up " + categoryName, ["IsQueuable"] = "false", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = followUp });
        try
        {
            // The four changes are made in this order, priority last; each is a GET answering a
            // success flag, and the failing change is named in the assertion message.
            foreach (var change in new[] { $"UpdateUrgency?issueId={id}&urgencyId={urgency.GetProperty("Id")}", $"UpdateImpact?issueId={id}&impactId={impact.GetProperty("Id")}",
                $"UpdateCategory?issueId={id}&categoryId={category}", $"UpdatePriority?issueId={id}&priorityId={priority.GetProperty("Id")}" })
                Assert.True((await GetJsonAsync(browser, "/Issues/" + change)).RootElement.GetProperty("success").GetBoolean(), change);

            var after = await ReadAsync();
            // All four stored ids are compared as one tuple, so one assertion shows every value
            // when one is wrong.
            Assert.Equal((priority.GetProperty("Id").GetString(), urgency.GetProperty("Id").GetString(), impact.GetProperty("Id").GetString(), category),
                (after.IssuePriorityId.ToString(), after.IssueUrgencyId.ToString(), after.IssueImpactId.ToString(), after.IssueCategoryId.ToString()));
            var panel = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType=GeneralParameters&elementIsActive=true")).RootElement.GetProperty("Html").GetString()!;
            foreach (var name in new[] { priority.GetProperty("NameTranslated").GetString(), urgency.GetProperty("NameTranslated").GetString(), impact.GetProperty("NameTranslated").GetString(), categoryName })
                Assert.Contains($"<dd>{WebUtility.HtmlEncode(name)}</dd>", panel);
            // The follow-up issue made by the rule must appear in the grid under its subject.
            Assert.Contains(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == followUp);
            // The issue must hold exactly one SLA, the one defined above.
            Assert.Equal(sla, Assert.Single(after.IssueSLA).SLADefinitionId.ToString());
        }
        finally
        {
            // The rule is switched off so later priority changes in other tests don't create
            // follow-up issues.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    /// <summary>
    /// Changes a new issue's type to Request and back with a new category of each type, then
    /// relates two new organizations to it, removes the first and checks only the second stays.
    /// </summary>
    [Fact]
    public async Task Issue_TypeIsChangedToRequestAndBack_AndOneOfTwoOrganizationsIsRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        Task<Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto> ReadAsync() => console.CallAsync<IssuesController, Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto>(c =>
            c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.GetAsync(Guid.Parse(id)));
        var before = await ReadAsync();
        // The Request type is found by its SystemTypeCode GUID.
        var request = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Request)["Id"]!.ToString();
        // A category of each type: Request, then the issue's own type to change back to.
        foreach (var type in new[] { request, before.IssueTypeId.ToString()! })
        {
            var categoryName = "Type change " + Guid.NewGuid().ToString("N")[..6];
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
            {
                ["IssueCategory.Name.Entries[0].Text"] = categoryName, ["IssueCategory.Name.Entries[1].Text"] = categoryName, ["IssueCategory.IssueTypeId"] = type,
            });
            var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == categoryName)["Id"]!.ToString();
            // The change-type dialog is posted with the target type and a category of that type,
            // which is made just before.
            var changed = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/Issues/ChangeIssueType?issueId={id}", "/Issues/ChangeIssueType",
                new() { ["IssueTypeId"] = type, ["IssueCategoryId"] = category });
            Assert.True((bool?)changed["Succeed"] == true, changed.ToString());
            var after = await ReadAsync();
            Assert.Equal((type, category), (after.IssueTypeId.ToString()!, after.IssueCategoryId.ToString()!));
        }

        // Collects the ids of the two organizations in the order they are related.
        var organizations = new List<string>();
        for (var i = 0; i < 2; i++)
        {
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Organizations/Create"));
            var form = Form(page);
            var name = "Removed " + Guid.NewGuid().ToString("N")[..6];
            Set(form, form.Single(f => f.Value == "OrganizationName").Key.Replace("Attribute.Name", "StringValue"), name);
            // Tax IDs are unique: a Polish NIP of random digits with its check digit.
            int[] nip;
            int check;
            do
            {
                nip = Enumerable.Range(0, 9).Select(_ => Random.Shared.Next(10)).ToArray();
                // The check digit is the sum of the nine digits times the weights 6, 5, 7, 2, 3,
                // 4, 5, 6, 7, modulo 11; e.g. 000000001 gives 7, so the tax id is "PL0000000017".
                // A sum leaving 10 has no digit, so the loop draws again; 123456789 sums to 230,
                // which leaves 10 and is redrawn.
                check = nip.Zip(new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 }, (d, w) => d * w).Sum() % 11;
            } while (check == 10);
            Set(form, form.Single(f => f.Value == "OrganizationNIP").Key.Replace("Attribute.Name", "StringValue"), $"PL{string.Concat(nip)}{check}");
            Set(form, "OrganizationTypeId", Regex.Match(page, "name=\"OrganizationTypeId\"[^>]*>\\s*<option value=\"\"></option>\\s*<option value=\"([^\"]+)\"").Groups[1].Value);
            // The create answer fails the test only when it holds a false Succeed.
            Assert.DoesNotContain("Succeed\":false", (await PostAsync(browser, "/Organizations/Create", form)).RootElement.GetRawText());
            var organization = (await PostAsync(browser, "/Organizations/All", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray()
                .Single(row => row.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
            (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignOrganization?issueId={id}"));
            form = Form(page);
            Set(form, "OrganizationIds", organization);
            Assert.True((await PostAsync(browser, "/Issues/AssignOrganization", form)).RootElement.GetProperty("result").GetBoolean());
            organizations.Add(organization);
        }

        // The removal is a POST with both ids in the query and an empty form body, and answers
        // 204.
        var removed = await browser.PostAsync($"/Issues/RemoveOrganizationAssignment?issueId={id}&organizationId={organizations[0]}", new FormUrlEncodedContent(new Dictionary<string, string>()));
        Assert.Equal(HttpStatusCode.NoContent, removed.StatusCode);
        var related = (await PostAsync(browser, $"/Issues/AllRelatedOrganizations?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "10" })).RootElement.GetProperty("Data").EnumerateArray().Select(row => row.GetProperty("Id").GetString()).ToList();
        // Only the second organization stays related.
        Assert.Equal(new[] { organizations[1] }, related);
    }

    /// <summary>
    /// Comments on a new issue and changes its status, priority and category, then reads the
    /// history through the history panel's grid, the timeline view and the history data action,
    /// checking the new values and the status change's date.
    /// </summary>
    [Fact]
    public async Task IssueHistory_ItsPanelsGridAndTheTimeline_ReadTheChangesOfTheIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        await PostAsync(browser, "/Issues/AddComment", new() { ["IssueId"] = id, ["Content"] = "Toner replaced." });
        // IdAsync finds a list row by its translated name; Single requires the seeded name to be
        // listed once.
        async Task<string?> IdAsync(string list, string name) => (await PostAsync(browser, list, new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray().Single(x => x.GetProperty("NameTranslated").GetString() == name).GetProperty("Id").GetString();
        // The status change answers with an error flag, which must be false.
        Assert.False((await GetJsonAsync(browser, $"/Issues/ChangeIssueStatus?issueId={id}&statusId={await IdAsync("/IssueStatuses/All", "In progress")}")).RootElement.GetProperty("error").GetBoolean());
        Assert.True((await GetJsonAsync(browser, $"/Issues/UpdatePriority?issueId={id}&priorityId={await IdAsync("/IssuePriorities/All", "Critical")}")).RootElement.GetProperty("success").GetBoolean());
        Assert.True((await GetJsonAsync(browser, $"/Issues/UpdateCategory?issueId={id}&categoryId={await IdAsync("/IssueCategories/All", "Printer failure")}")).RootElement.GetProperty("success").GetBoolean());

        var panel = JsonDocument.Parse(await browser.GetStringAsync($"/Issues/GetWidget?elementId={id}&panelType=History&elementIsActive=true")).RootElement.GetProperty("Html").GetString()!;
        // The grid's URL is taken from the panel's HTML, up to the first ampersand, quote or
        // backslash, so only the issueId parameter is kept.
        var history = await PostAsync(browser, Regex.Match(panel, "/Issues/GetIssueHistoryForGrid\\?[^&\"\\\\]*").Value, new() { ["page"] = "1", ["pageSize"] = "100" });
        Assert.NotEmpty(history.RootElement.GetProperty("Data").EnumerateArray());
        var (status, timeline) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/GetIssueHistoryTimelineView?id={id}"));
        Assert.Equal(HttpStatusCode.OK, status);
        // The timeline view must load its data from the history action for this issue.
        Assert.Contains($"/Issues/GetIssueHistory?issueId={id}", timeline);
        var rows = (await GetJsonAsync(browser, $"/Issues/GetIssueHistory?issueId={id}")).RootElement.EnumerateArray().ToList();
        // The three new values must be among the history's translated new values.
        Assert.Superset(new HashSet<string?> { "In progress", "Critical", "Printer failure" }, rows.Select(x => x.GetProperty("NewValueTextTranslated").GetString()).ToHashSet());
        // The status change, made just after the comment, is dated when it was made (not 1 January 0001).
        DateTime DateOf(string field, string value) => rows.Single(x => x.GetProperty(field).GetString() == value).GetProperty("Date").GetDateTime();
        // The status change must be dated between the comment's date and five minutes after it,
        // which rules out a default date.
        Assert.InRange(DateOf("NewValueTextTranslated", "In progress"), DateOf("NewValueText", "Toner replaced."), DateOf("NewValueText", "Toner replaced.").AddMinutes(5));
    }

    /// <summary>
    /// Relates two observers, two files and two work logs to a new issue and changes its priority
    /// and category, then checks the observer block, the attachment, history and work-log panels,
    /// and the person's assign-asset dialog.
    /// </summary>
    [Fact]
    public async Task ObserverAttachmentHistoryAndWorkLogBlocks_OfAnIssue_AndThePersonsAssignAssetDialog_OpenAndListWhatTheyHold()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (id, _, _) = await CreateIssueAsync(browser);
        // The first two persons of the list become observers.
        var observers = (await PostAsync(browser, "/Persons/All", new() { ["page"] = "1", ["pageSize"] = "2" })).RootElement.GetProperty("Data").EnumerateArray().Select(x => x.GetProperty("Id").GetString()!).ToList();
        var files = new List<string>();
        foreach (var name in new[] { "first.txt", "second.txt" })
        {
            using var upload = new MultipartFormDataContent { { new StringContent(name), "fileList", name } };
            files.Add(JsonDocument.Parse(await (await browser.PostAsync("/FileUpload/UploadImage?type=0", upload)).Content.ReadAsStringAsync()).RootElement.GetProperty("fileId").GetString()!);
        }
        // PersonIds is posted once per person, so the fields go as a key/value list, which allows
        // repeated keys where a dictionary wouldn't; the observer relation context is given by its
        // shared code.
        await PostAsync(browser, "/Issues/AssignPersons", observers.Select(p => new KeyValuePair<string, string>("PersonIds", p)).Append(new("ParentIssueId", id)).Append(new("RelationContextId", Pelbefen.Shared.IssuePersonRelationContextCode.Observer.ToString())));
        // Both files are attached in one post, each as a FileResourceIds field.
        Assert.True((await PostAsync(browser, "/Issues/AssignAttachments", files.Select(f => new KeyValuePair<string, string>("FileResourceIds", f)).Append(new("ParentDocumentId", id)))).RootElement.GetProperty("success").GetBoolean());
        async Task<string?> IdAsync(string list, string name) => (await PostAsync(browser, list, new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray().Single(x => x.GetProperty("NameTranslated").GetString() == name).GetProperty("Id").GetString();
        await GetJsonAsync(browser, $"/Issues/UpdatePriority?issueId={id}&priorityId={await IdAsync("/IssuePriorities/All", "Critical")}");
        await GetJsonAsync(browser, $"/Issues/UpdateCategory?issueId={id}&categoryId={await IdAsync("/IssueCategories/All", "Printer failure")}");
        var type = JsonDocument.Parse(await browser.GetStringAsync("/WorkLogTypes/GetAll")).RootElement[0].GetProperty("Id").GetString()!;
        await LogWorkAsync(console, browser, id, type, "0:07");
        await LogWorkAsync(console, browser, id, type, "0:05");
        // RowsAsync finds the data action's URL in a panel's HTML, HTML-decodes it, posts a page
        // request and returns the Data array's JSON text for string checks.
        async Task<string> RowsAsync(string html, string action) => (await PostAsync(browser, WebUtility.HtmlDecode(Regex.Match(html, action + "[^\"\\\\]*").Value), new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").ToString();

        var (status, observerBlock) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/ObserverPersonMiniBlocks?issueId={id}&isActive=true"));
        Assert.True(status == HttpStatusCode.OK && observers.All(p => observerBlock.Contains($"/Persons/Details?id={p}")), $"{status} {observerBlock}");
        // The attachments are read through both the attachments partial and the widget for panel
        // type 28; each must list both uploaded files.
        foreach (var url in new[] { $"/Issues/FileAttachmentsPartial?issueId={id}&isActive=true", $"/Issues/GetWidget?elementId={id}&panelType=28&elementIsActive=true" })
        {
            var attachments = await RowsAsync((await GetJsonAsync(browser, url)).RootElement.GetProperty("Html").GetString()!, "/Issues/AllRelatedFileAttachments");
            Assert.All(files, file => Assert.Contains(file, attachments));
        }
        // The widget for panel type 34 leads to the history grid, which must name the new priority
        // and category.
        var history = await RowsAsync((await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType=34&elementIsActive=true")).RootElement.GetProperty("Html").GetString()!, "/Issues/GetIssueHistoryForGrid");
        Assert.True(history.Contains("Critical") && history.Contains("Printer failure"), history);
        // The widget for panel type 39 must point at the issue's related work-log action.
        var workLogPanel = (await GetJsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType=39&elementIsActive=true")).RootElement.GetProperty("Html").GetString()!;
        Assert.Contains("/Issues/AllRelatedWorkLogs", workLogPanel);
        var workLogs = (await PostAsync(browser, $"/Issues/AllRelatedWorkLogs?issueId={id}", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray();
        // The two entries of 7 and 5 minutes come back sorted as 5, 7.
        Assert.Equal(new[] { 5, 7 }, workLogs.Select(x => x.GetProperty("WorkTime").GetInt32()).Order());

        // The asset comes from behind the asset-management licence; the person's dialog is opened and posted as its form posts it.
        var asset = await new CmdbAssetsConsoleTests(console).CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        var (dialogStatus, dialog) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Persons/AssignAsset?personId={observers[0]}"));
        Assert.True(dialogStatus == HttpStatusCode.OK && dialog.Contains("action=\"/Persons/AssignAsset\""), $"{dialogStatus} {dialog}");
        var form = Form(dialog);
        Set(form, "AssetIds", asset.ToString());
        // The assignee type is posted as the number of the UsedBy enum member.
        Set(form, "Type", ((int)Pelbefen.Shared.AssestAssigneePersonType.UsedBy).ToString());
        Assert.True((await PostAsync(browser, "/Persons/AssignAsset", form)).RootElement.GetProperty("succeeded").GetBoolean());
        // The asset's details action takes many optional arguments, all passed as null here.
        var details = await console.CallAsync<AssetsController, IActionResult>(c => c.Details(asset, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        // The asset's UsedById must be the first observer, the person whose dialog was posted.
        Assert.Equal(Guid.Parse(observers[0]), Assert.IsType<WebConsole::Pelbefen.Web.Console.Models.CMDB.Asset.AssetDetailsVM>(Assert.IsType<ViewResult>(details).Model).Asset!.UsedById);
    }

    /// <summary>
    /// Creates reservations in a new category of the reservation type, four on one day (two timed,
    /// two all-day) and two on the days around it, and checks a one-day list holds exactly the
    /// four, with the all-day one starting and ending on that day.
    /// </summary>
    [Fact]
    public async Task ReservationsCalendar_ListsTheTimedAndAllDayReservationsOfItsDay_AndNoOtherDays()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var reservationType = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Reservation)["Id"]!.ToString();
        var categoryName = "Rooms " + Guid.NewGuid().ToString("N")[..6];
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = categoryName, ["IssueCategory.Name.Entries[1].Text"] = categoryName, ["IssueCategory.IssueTypeId"] = reservationType,
        });
        var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == categoryName)["Id"]!.ToString();
        // The new-issue form of the reservation category is opened once and scraped afresh for
        // each reservation.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/CreateForm?issueCategoryId={category}"));
        // ReserveAsync fills the from, to and all-day attributes, posts the form and returns the
        // new issue's id.
        async Task<string> ReserveAsync(string from, string to, bool allDay)
        {
            var form = Form(page);
            SetAttribute(page, form, "Reservation from", "DateTimeValue", from);
            SetAttribute(page, form, "Reservation to", "DateTimeValue", to);
            SetAttribute(page, form, "All day", "BitValue", allDay ? "true" : "false");
            return (await PostAsync(browser, "/Issues/Create", form)).RootElement.GetProperty("id").GetString()!;
        }
        var day = new DateTime(2031, 3, 12);
        var ofTheDay = new[]
        {
            await ReserveAsync("2031-03-12T09:00", "2031-03-12T10:00", false), await ReserveAsync("2031-03-12T13:00", "2031-03-12T14:00", false),
            await ReserveAsync("2031-03-12T00:00", "2031-03-12T00:00", true), await ReserveAsync("2031-03-12T08:00", "2031-03-12T17:00", true),
        };
        var otherDays = new[] { await ReserveAsync("2031-03-11T08:00", "2031-03-11T09:00", false), await ReserveAsync("2031-03-13T00:00", "2031-03-13T00:00", true) };

        var rows = (await PostAsync(browser, "/Reservations/All?startDate=2031-03-12&endDate=2031-03-12", new() { ["page"] = "1", ["pageSize"] = "100" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
        // Rows of other tests' reservations are left out, and both lists are sorted, so only this
        // test's six ids count.
        Assert.Equal(ofTheDay.Order(), rows.Select(r => r.GetProperty("Id").GetString()!).Where(id => ofTheDay.Contains(id) || otherDays.Contains(id)).Order());
        // ofTheDay[3] is the all-day reservation with times within the day.
        var allDay = rows.Single(r => r.GetProperty("Id").GetString() == ofTheDay[3]);
        Assert.Equal(day, allDay.GetProperty("Start").GetDateTime().Date);
        Assert.Equal(day, allDay.GetProperty("End").GetDateTime().Date);
    }

    /// <summary>
    /// Makes the admin's open issue assigned to the client person, and the client's own issue
    /// closed and two years old, then checks five list filters list one and leave the other.
    /// </summary>
    [Fact]
    public async Task IssueList_OfAReporterAnAssigneeOpenLastYearOrASearch_ListsOnlyTheirIssues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        using var requester = console.CreateBrowser();
        var (_, login) = await WebConsoleTests.FollowAsync(requester, await requester.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(requester, await WebConsoleTests.SignInAsync(requester, login, "user", "user"));

        // The admin's open issue, assigned to the requester; the requester's own issue, closed and made two years old.
        var (open, subject, _) = await CreateIssueAsync(browser);
        // The client's own issue has the client as reporter; requesterId is that person's id.
        var (closed, _, requesterId) = await CreateIssueAsync(requester);
        var form = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignPersons?issueId={open}"))).Body);
        Set(form, "PersonIds", requesterId);
        Assert.True((await PostAsync(browser, "/Issues/AssignPersons", form)).RootElement.GetProperty("isSuccess").GetBoolean());
        // The admin takes the client's issue and closes it.
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={closed}");
        await PostStatusFormAsync(browser, $"/Issues/CloseIssueForm?issueId={closed}", "/Issues/CloseIssueForm");
        // The created date can't be set through a form, so it is moved back two years straight in
        // the test database; the local PostgreSQL connection uses the fixture's database name.
        await using (var connection = new Npgsql.NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}"))
        {
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand("UPDATE \"Issue\" SET \"CreatedDate\" = \"CreatedDate\" - interval '2 years' WHERE \"Id\" = @id", connection) { Parameters = { new("id", Guid.Parse(closed)) } }.ExecuteNonQueryAsync();
        }

        // The reporter's list is read from the data source its page names.
        var page = WebUtility.HtmlDecode(await browser.GetStringAsync($"/Issues?reporterId={requesterId}"));
        // The read URL is captured with its quotes and deserialized as a JSON string, which
        // unescapes it.
        var reporterList = JsonSerializer.Deserialize<string>(Regex.Match(page, "\"read\":\\{\"url\":(\"[^\"]*\")").Groups[1].Value)!;
        // Each tuple names a list URL, the issue it must list and the issue it must leave out.
        foreach (var (url, listed, left) in new[]
        {
            (reporterList, closed, open),
            ($"/Issues/AllForGrid?assigneePersonId={requesterId}", open, closed),
            ("/Issues/AllForGrid?onlyOpenIssues=true", open, closed),
            ("/Issues/AllForGrid?lastYear=true", open, closed),
            ($"/Issues/AllForGrid?globalSearch={Uri.EscapeDataString(subject)}", open, closed),
        })
        {
            // Each list is posted with a page of 1000 rows so both issues fall in range.
            var ids = (await PostAsync(browser, url, new() { ["page"] = "1", ["pageSize"] = "1000" })).RootElement.GetProperty("Data").EnumerateArray().Select(row => row.GetProperty("Id").GetString()).ToList();
            Assert.True(ids.Contains(listed) && !ids.Contains(left), url);
        }
    }

    /// <summary>
    /// Creates open, closed and unassigned issues as the admin and an open and a closed one as the
    /// client, then reads each seeded list widget's stored filter and sort from the database and
    /// checks the grid, posted with them, lists exactly the issues the database holds.
    /// </summary>
    [Fact]
    public async Task IssueListWidgets_OfTheSeededDashboards_ListTheAgentsOpenAssignedIssues_AndTheClientsOpenIssues_OldestFirst()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var (assigned, _, adminPerson) = await CreateIssueAsync(admin);
        var (closed, _, _) = await CreateIssueAsync(admin);
        var (unassigned, _, _) = await CreateIssueAsync(admin);
        await GetJsonAsync(admin, $"/Issues/AssignToMe?issueId={assigned}");
        await GetJsonAsync(admin, $"/Issues/AssignToMe?issueId={closed}");
        await PostStatusFormAsync(admin, $"/Issues/CloseIssueForm?issueId={closed}", "/Issues/CloseIssueForm");
        using var client = console.CreateBrowser();
        var (_, login) = await WebConsoleTests.FollowAsync(client, await client.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(client, await WebConsoleTests.SignInAsync(client, login, "user", "user"));
        var (own, _, clientPerson) = await CreateIssueAsync(client);
        var (ownClosed, _, _) = await CreateIssueAsync(client);
        // The admin takes and closes the client's second issue.
        await GetJsonAsync(admin, $"/Issues/AssignToMe?issueId={ownClosed}");
        await PostStatusFormAsync(admin, $"/Issues/CloseIssueForm?issueId={ownClosed}", "/Issues/CloseIssueForm");

        // Each widget's view posts its stored filter and sort to the grid's data action.
        foreach (var (browser, widget, holds, listed, left) in new[]
        {
            (admin, "IssuesListWidget", AssigneeIs(adminPerson), assigned, new[] { closed, unassigned, own }),
            (client, "ClientIssuesListWidget", $"i.\"AuthorId\" = '{clientPerson}'", own, new[] { ownClosed }),
        })
        {
            // The first widget definition of the type is read; its Parameters column holds JSON,
            // in which Filters and Sort are JSON strings again.
            var parameters = JsonDocument.Parse(await ScalarAsync<string>($"SELECT \"Parameters\" FROM \"WidgetDefinition\" WHERE \"Type\" = '{widget}' LIMIT 1")).RootElement;
            var sort = JsonDocument.Parse(parameters.GetProperty("Sort").GetString()!).RootElement;
            // The stored filter is turned into the grid's text form, and the sort into
            // "field-dir", e.g. "CreatedDate-asc".
            var rows = await GridIdsAsync(browser, "/Issues/AllForGrid?includeServiceCompanies=true&includeSLA=true&includeHasNewComment=true",
                KendoFilter(parameters.GetProperty("Filters").GetString()!), $"{sort.GetProperty("field")}-{sort.GetProperty("dir")}");
            // The grid's ids must equal the open issues the condition holds in the database, in
            // created order, so the widget's sort is checked as well as its filter.
            Assert.Equal(await IssueIdsAsync($"{holds} AND i.\"ClosedDate\" IS NULL"), rows);
            Assert.Contains(listed, rows);
            Assert.DoesNotContain(rows, left.Contains);
        }
    }

    /// <summary>
    /// Runs each seeded issue report whose stored filter ANDs only known conditions, and checks its
    /// chart total and its details grid total both equal the database count of issues that meet
    /// those conditions.
    /// </summary>
    [Fact]
    public async Task IssueCounters_OfTheSeededReports_CountWhatTheDatabaseHolds_InTheChartAndItsDetailsGrid()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var (assigned, _, adminPerson) = await CreateIssueAsync(admin);
        var (closed, _, _) = await CreateIssueAsync(admin);
        await CreateIssueAsync(admin);
        await GetJsonAsync(admin, $"/Issues/AssignToMe?issueId={assigned}");
        await GetJsonAsync(admin, $"/Issues/AssignToMe?issueId={closed}");
        await PostStatusFormAsync(admin, $"/Issues/CloseIssueForm?issueId={closed}", "/Issues/CloseIssueForm");

        // What each stored condition of the seeded issue reports holds in the database.
        static string Sla(int action, string test) => $"EXISTS (SELECT 1 FROM \"IssueSLA\" s JOIN \"SLADefinition\" d ON d.\"Id\" = s.\"SLADefinitionId\" WHERE s.\"IssueId\" = i.\"Id\" AND s.\"SLAStatus\" <> 2 AND d.\"SLAAction\" = {action} AND (s.\"DurationInSeconds\" - s.\"ElapsedTimeInSeconds\") / 60.0 {test})";
        // Maps each filter condition, in the text form KendoFilter gives, to the SQL condition
        // that holds for the same issues.
        var holds = new Dictionary<string, string>
        {
            ["HorizonFilter.ClosedDate~isnull~''"] = "i.\"ClosedDate\" IS NULL",
            ["HorizonFilter.MyIssue~eq~'AssigneePerson'"] = AssigneeIs(adminPerson),
            ["HorizonFilter.IssueCategoryId~isnotnull~0"] = "i.\"IssueCategoryId\" IS NOT NULL",
            ["HorizonFilter.AssigneePersons~isnull~''"] = $"NOT {AssigneeIs(null)}",
            ["HorizonFilter.CreatedDate~last14~''"] = "i.\"CreatedDate\" >= current_date - 14",
            ["HorizonFilter.ResponseTime~gt~0"] = Sla(0, "> 0"),
            ["HorizonFilter.ResolutionTime~lt~0"] = Sla(1, "< 0"),
        };
        // Only reports of module 0 whose data parameters use HorizonFilter members are read.
        var reports = await RowsAsync("SELECT \"DataParameters\" FROM \"ReportDefinition\" WHERE \"Module\" = 0 AND \"DataParameters\" LIKE '%HorizonFilter.%'");
        var counted = 0;
        foreach (var report in reports.Select(r => JsonDocument.Parse((string)r[0]).RootElement))
        {
            var filters = JsonDocument.Parse(report.GetProperty("Filters").GetString()!).RootElement;
            // Each condition is turned into text on its own, so it can be looked up in the holds
            // map.
            var conditions = filters.GetProperty("filters").EnumerateArray().Select(f => KendoFilter($"{{\"logic\":\"and\",\"filters\":[{f}]}}")).ToList();
            // A report is skipped when its filter's logic isn't "and" or any of its conditions has
            // no SQL counterpart.
            if (filters.GetProperty("logic").GetString() != "and" || !conditions.All(holds.ContainsKey))
                continue;
            var filter = KendoFilter(filters.GetRawText());
            // The expected count is the number of non-template issues that meet all of the
            // report's conditions together.
            var expected = (await IssueIdsAsync(string.Join(" AND ", conditions.Select(c => holds[c])))).Count;
            var category = report.TryGetProperty("CategoryField", out var field) ? field.GetString() : null;
            var data = (await PostAsync(admin, $"/Issues/AllReportData?metricsItem=Issue&categoryField={category}", new() { ["page"] = "1", ["pageSize"] = "50", ["filter"] = filter })).RootElement.GetProperty("Data");
            // The chart's total is the sum of its points' Data values; reports without a category
            // field have no chart to check.
            Assert.True(category == null || expected == data.EnumerateArray().Sum(x => x.GetProperty("Data").GetDouble()), $"{filter}: {expected} != {data}");
            var details = (await PostAsync(admin, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "10", ["filter"] = filter })).RootElement;
            // The details grid's Total must equal the same count.
            Assert.True(expected == details.GetProperty("Total").GetInt32(), $"{filter}: {expected} != {details.GetProperty("Total")}");
            counted++;
        }
        // At least seven seeded reports must have been checked, so a change to the seed that skips
        // them all doesn't pass.
        Assert.True(counted >= 7, $"{counted} seeded reports counted");
    }

    /// <summary>
    /// Creates three tagged issues (one taken, one taken and closed, one in a new category), checks
    /// twenty filter conditions keep exactly the issues expected, and checks every other filter
    /// member with each of its operators answers successfully with rows only among the three.
    /// </summary>
    [Fact]
    public async Task IssueFilter_EveryMemberWithEachOfItsOperators_KeepsTheIssuesTheDatabaseHolds()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = "Filtered " + Guid.NewGuid().ToString("N")[..8];
        var name = "Filter category " + Guid.NewGuid().ToString("N")[..6];
        var incident = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Incident)["Id"]!.ToString();
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = name, ["IssueCategory.Name.Entries[1].Text"] = name, ["IssueCategory.IssueTypeId"] = incident,
        });
        var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        // CreateAsync posts the new-issue form with the given subject; the query can pick a
        // category.
        async Task<string> CreateAsync(string subject, string query = "")
        {
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm" + query));
            var form = Form(page);
            SetAttribute(page, form, "Topic", "StringValue", subject);
            var answer = await PostAsync(browser, "/Issues/Create", form);
            Assert.True(answer.RootElement.GetProperty("success").GetBoolean(), answer.RootElement.ToString());
            return answer.RootElement.GetProperty("id").GetString()!;
        }
        var (assigned, closed, other) = (await CreateAsync(tag + " assigned"), await CreateAsync(tag + " closed"), await CreateAsync(tag + " other", $"?issueCategoryId={category}"));
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={assigned}");
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={closed}");
        await PostStatusFormAsync(browser, $"/Issues/CloseIssueForm?issueId={closed}", "/Issues/CloseIssueForm");
        // The admin's person id is read from the taken issue's relation rows.
        var me = (await ScalarAsync<Guid>($"SELECT \"PersonId\" FROM \"IssueRelation\" WHERE \"IssueId\" = '{assigned}' AND \"PersonId\" IS NOT NULL")).ToString();
        var status = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueStatuses/All")).First()["Id"]!.ToString();
        // The issues among the three whose status differs from the first status of the list are
        // what a neq filter on that status must keep.
        var otherStatus = (await RowsAsync($"SELECT \"Id\" FROM \"Issue\" WHERE \"Id\" IN ('{assigned}', '{closed}', '{other}') AND \"IssueStatusId\" IS DISTINCT FROM '{status}'")).Select(r => r[0].ToString()!).ToArray();
        // A moment one day ahead, in the text form the filter takes, so no new issue was created
        // on or after it.
        var tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-ddTHH-mm-ss");

        // Kept ANDs the condition with a subject filter on this test's tag, so only the three
        // issues can come back; it returns their ids sorted.
        async Task<List<string>> Kept(string condition)
        {
            var response = await browser.PostAsync("/Issues/AllForGrid", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["page"] = "1", ["pageSize"] = "50", ["filter"] = $"HorizonFilter.Subject~contains~'{tag}'~and~{condition}" }));
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, $"{condition}: {response.StatusCode} {body}");
            return JsonDocument.Parse(body).RootElement.GetProperty("Data").EnumerateArray().Select(x => x.GetProperty("Id").GetString()!).Order().ToList();
        }
        var all = new[] { assigned, closed, other };
        var cases = new List<(string Condition, string[] Kept)>
        {
            ($"HorizonFilter.IssueCategoryId~eq~'{category}'", [other]),
            ($"HorizonFilter.IssueCategoryId~neq~'{category}'", [assigned, closed]),
            ("HorizonFilter.IssueCategoryId~isnotnull~0", [other]),
            ("HorizonFilter.IssueCategoryId~isnull~''", [assigned, closed]),
            ($"HorizonFilter.IssueStatusId~neq~'{status}'", otherStatus),
            ($"HorizonFilter.AssigneePersons~eq~'{me}'", [assigned, closed]),
            ($"HorizonFilter.AssigneePersons~neq~'{me}'", [other]),
            ("HorizonFilter.AssigneePersons~isnull~''", [other]),
            ("HorizonFilter.AssigneePersons~isnotnull~''", [assigned, closed]),
            ("HorizonFilter.ClosedDate~isnull~''", [assigned, other]),
            ("HorizonFilter.ClosedDate~isnotnull~''", [closed]),
            ("HorizonFilter.ClosedDate~today~''", [closed]),
            ("HorizonFilter.CreatedDate~last7~''", all),
            ($"HorizonFilter.CreatedDate~gte~datetime'{tomorrow}'", []),
            ("HorizonFilter.CreatedDateDaysCount~eq~0", all),
            ("HorizonFilter.CreatedDateDaysCount~gte~1", []),
            ("HorizonFilter.Subject~doesnotcontain~'assigned'", [closed, other]),
            ("HorizonFilter.MyIssue~eq~'AssigneePerson'", [assigned, closed]),
            ("HorizonFilter.MyIssue~eq~'Reporter'", all),
            ("HorizonFilter.ResumedInHistory~eq~true", []),
        };
        // Both sides are tuples holding the condition, so a failure names the condition with both
        // id lists.
        foreach (var (condition, kept) in cases)
            Assert.Equal((condition, string.Join(",", kept.Order())), (condition, string.Join(",", await Kept(condition))));

        // Every other member of the filter with each operator it offers answers with rows of its own.
        string[] ids = ["HorizonFilter.IssueTypeId", "HorizonFilter.IssueUrgencyId", "HorizonFilter.IssueImpactId", "HorizonFilter.IssuePriorityId", "HorizonFilter.ReporterId",
            "HorizonFilter.ReporterOrganizationId", "HorizonFilter.AuthorId", "HorizonFilter.ServiceRecipientId", "HorizonFilter.CostCenters", "HorizonFilter.Observers",
            "HorizonFilter.AssigneeGroupId", "HorizonFilter.AssigneeGroupIdInHistory", "HorizonFilter.SubcontractorId", "HorizonFilter.CommunicationChannelId", "HorizonFilter.Tags",
            "HorizonFilter.ConfigurationItems", "HorizonFilter.ObserverGroupId", "HorizonFilter.JiraTransferredById", "HorizonFilter.JiraIssueStatusId", "HorizonFilter.JiraIssuePriorityId"];
        string[] dates = ["HorizonFilter.CreatedDate", "HorizonFilter.ClosedDate", "HorizonFilter.DueDate", "HorizonFilter.DueDateSLA", "HorizonFilter.IssueWorkLogCreatedDate"];
        string[] numbers = ["HorizonFilter.CreatedDateDaysCount", "HorizonFilter.ClosedDateDaysCount", "HorizonFilter.DueDateDaysCount", "HorizonFilter.DueDateSLADaysCount",
            "HorizonFilter.IssueWorkLogCreatedDateDaysCount", "HorizonFilter.ResolutionTimeMinutes", "HorizonFilter.ResponseTimeMinutes", "HorizonFilter.ResolutionTimePercentage", "HorizonFilter.ResponseTimePercentage"];
        // The members with their operators make 258 conditions: 20 id members with 4 operators, 5
        // date members with 26, 9 number members with 3, 2 SLA time members with 2, 4 text members
        // with 2, one manager member with 4, 3 boolean members and 2 subordinate members.
        var offered = ids.SelectMany(m => new[] { "isnotnull~''", "isnull~''", $"eq~'{me}'", $"neq~'{me}'" }.Select(o => $"{m}~{o}"))
            .Concat(dates.SelectMany(m => new[] { "isnull~''", "isnotnull~''", $"eq~datetime'{tomorrow}'", $"gte~datetime'{tomorrow}'", $"lte~datetime'{tomorrow}'", "yesterday~''", "today~''", "tomorrow~''", "last7~''", "last14~''",
                "last30~''", "next3~''", "next7~''", "next14~''", "next30~''", "currentYear~''", "lastYear~''", "currentQuarter~''", "previousQuarterStartDate~''", "previousQuarterEndDate~''",
                "currentMonth~''", "previousMonthStartDate~''", "previousMonthEndDate~''", "currentWeek~''", "previousWeekStartDate~''", "previousWeekEndDate~''" }.Select(o => $"{m}~{o}")))
            .Concat(numbers.SelectMany(m => new[] { "eq~1", "gte~1", "lte~1" }.Select(o => $"{m}~{o}")))
            .Concat(new[] { "HorizonFilter.ResolutionTime", "HorizonFilter.ResponseTime" }.SelectMany(m => new[] { $"{m}~gt~0", $"{m}~lt~0" }))
            .Concat(new[] { "HorizonFilter.Description", "HorizonFilter.Number", "HorizonFilter.AuthorEmail", "HorizonFilter.AssigneeJobTitle" }.SelectMany(m => new[] { $"{m}~contains~'x'", $"{m}~doesnotcontain~'x'" }))
            .Concat(new[] { "HorizonFilter.AssigneeManagerId" }.SelectMany(m => new[] { "isnotnull~''", "isnull~''", $"contains~'{me}'", $"doesnotcontain~'{me}'" }.Select(o => $"{m}~{o}")))
            .Concat(new[] { "HorizonFilter.DueDateOverdue", "HorizonFilter.DueDateSLAOverdue", "HorizonFilter.IsQuestionnaireFill" }.Select(m => $"{m}~eq~false"))
            .Concat(new[] { "HorizonFilter.IssueOfMySubordinates", "HorizonFilter.IssueOfMyDirectSubordinates" }.Select(m => $"{m}~eq~'true'"));
        foreach (var condition in offered)
            Assert.Subset(all.ToHashSet(), (await Kept(condition)).ToHashSet());
    }

    /// <summary>
    /// Sorts the issue grid by every column the list marks sortable, in both directions, and checks
    /// the status column orders two issues by the status name it shows.
    /// </summary>
    [Fact]
    public async Task IssueGrid_SortedByEachOfItsSortableColumns_OrdersTheRowsByWhatTheColumnShows()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (first, _, _) = await CreateIssueAsync(browser);
        var (second, _, _) = await CreateIssueAsync(browser);
        await GetJsonAsync(browser, $"/Issues/AssignToMe?issueId={second}");
        await PostStatusFormAsync(browser, $"/Issues/CloseIssueForm?issueId={second}", "/Issues/CloseIssueForm");

        // The sortable columns as the list's grid renders them.
        var (_, list) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues"));
        // The regex takes each column's field and sortable flag without crossing into the next
        // column's field; only fields marked true are kept, once each.
        var columns = Regex.Matches(WebUtility.HtmlDecode(list), "\"field\":\"([^\"]+)\"(?:(?!\"field\")[^{}])*?\"sortable\":(true|false)").Where(m => m.Groups[2].Value == "true").Select(m => m.Groups[1].Value).Distinct().ToList();
        // The root category name column must be among the sortable ones.
        Assert.Contains("IssueRootCategoryName", columns);
        foreach (var column in columns)
        {
            foreach (var direction in new[] { "asc", "desc" })
            {
                // Each sort only needs to answer successfully; the body is put into the failure
                // message.
                var response = await browser.PostAsync("/Issues/AllForGrid", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "5", ["sort"] = $"{column}-{direction}" }));
                Assert.True(response.IsSuccessStatusCode, $"{column}-{direction}: {response.StatusCode} {await response.Content.ReadAsStringAsync()}");
            }
        }

        // The status column shows the status name: the two issues come in the order of their names.
        var names = new List<string>();
        foreach (var direction in new[] { "asc", "desc" })
        {
            // The filter keeps just the two issues of this test with an "or" of their ids.
            var rows = (await PostAsync(browser, "/Issues/AllForGrid", new() { ["page"] = "1", ["pageSize"] = "10", ["sort"] = $"IssueStatusId-{direction}",
                ["filter"] = $"Id~eq~'{first}'~or~Id~eq~'{second}'" })).RootElement.GetProperty("Data").EnumerateArray().ToList();
            names.Add(string.Join("|", rows.Select(x => x.GetProperty("IssueStatusId").GetString())));
        }
        var shown = names[0].Split('|');
        // Ascending order must equal the shown names sorted without regard to case, e.g.
        // "closed|In progress".
        Assert.Equal(shown.Order(StringComparer.OrdinalIgnoreCase), shown);
        // Descending must give the same names in reverse.
        Assert.Equal(string.Join("|", shown.Reverse()), names[1]);
    }

    /// <summary>
    /// Checks that the board's update answers only the moved card, that a user report's status
    /// group lists the issues it counts, that a type filter lists only its type's issues, and that
    /// an asset's issue tab lists only the issue related to it.
    /// </summary>
    [Fact]
    public async Task IssueGrid_OfATypeTheIdsAReportsGroupOrAnAssetsTab_ListsTheirIssuesAlone()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (incident, _, _) = await CreateIssueAsync(browser);
        // The task is made through the other test class's helper with the task type code in the
        // query, and no category.
        var task = await RulesKnowledgeBaseConsoleTests.CreateIssueAsync(browser, "", "Replace the toner", $"&issueTypeCode={Pelbefen.Shared.IssueTypeCode.Task}");
        var taskType = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Task)["Id"];
        async Task<List<string?>> Ids(string url) => (await PostAsync(browser, url, new() { ["page"] = "1", ["pageSize"] = "1000" })).RootElement.GetProperty("Data").EnumerateArray().Select(x => x.GetProperty("Id").GetString()).ToList();

        // The incident's card moved to "In progress" on the board: the board's update answers that card alone.
        var inProgress = await ScalarAsync<Guid>($"SELECT \"Id\" FROM \"IssueStatus\" WHERE \"SystemStatusCode\" = '{Pelbefen.Shared.SystemIssueStatusCode.InProgress}'");
        // The update takes the issue's id and new status in the query and answers with the grid
        // data of that one issue.
        Assert.Equal([incident], await Ids($"/Issues/Update?Id={incident}&IssueStatusNumericId={inProgress}"));

        // A user-defined report of the issues by status, made through its dialog; its "In progress" group opened as the issue list.
        var page = await browser.GetStringAsync("/Reports/Create?module=0&businessObject=0");
        var form = DashboardsReportsConsoleTests.FormFields(page);
        foreach (var (key, value) in DashboardsReportsConsoleTests.TranslationFields(page, "Name", "Issues by status"))
            form[key] = value;
        form["ReportDefinitionTypeSystemCode"] = Pelbefen.Shared.SystemReportDefinitionTypeCode.UserDefined.ToString();
        form["Configuration.CategoryField"] = "IssueStatusId";
        // The report's Configuration.CategoryField groups issues by status; the create answer
        // carries its id.
        var report = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/Reports/Create", form)).Value<string>("id");
        // The chart's count for the In progress group is read from the report data action.
        var counted = (await PostAsync(browser, "/Issues/AllReportData?categoryField=IssueStatusId&metricsItem=Issue", new() { ["page"] = "1", ["pageSize"] = "50" })).RootElement
            .GetProperty("Data").EnumerateArray().Single(x => x.GetProperty("GroupingObjectId").GetString() == inProgress.ToString()).GetProperty("Data").GetDouble();
        var group = await Ids($"/Issues/AllForGrid?reportId={report}&reportGroupingObjectId={inProgress}");
        // The group's list must hold the incident, not the task, and as many issues as the chart
        // counted.
        Assert.True(group.Contains(incident) && !group.Contains(task) && group.Count == counted, string.Join(",", group));
        var ofTask = await Ids($"/Issues/AllForGrid?issueTypeId={taskType}");
        Assert.True(ofTask.Contains(task) && !ofTask.Contains(incident), string.Join(",", ofTask));

        // An asset made behind the licence, the task related to it: the asset's issue tab lists the task alone.
        var (asset, assetType) = (Guid.Empty, Guid.Empty);
        foreach (var type in Newtonsoft.Json.Linq.JToken.FromObject(Assert.IsType<JsonResult>(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, Pelbefen.Shared.AssetCIType.Asset))).Value!))
        {
            var assetForm = (WebConsole::Pelbefen.Web.Console.Models.CMDB.Asset.AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(type["Id"]!.ToObject<Guid>()))).Model!;
            var nameAttribute = assetForm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetName);
            if (nameAttribute == null || assetForm.Attributes.Any(x => x.Required && x != nameAttribute)) continue;
            nameAttribute.StringValue = "Printer " + Guid.NewGuid().ToString("N")[..6];
            asset = Newtonsoft.Json.Linq.JToken.FromObject(Assert.IsType<JsonResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetForm))).Value!)["AssetId"]!.ToObject<Guid>();
            assetType = type["Id"]!.ToObject<Guid>();
            break;
        }
        var assignForm = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/AssignAsset?issueId={task}"))).Body);
        Set(assignForm, "AssetTypeId", assetType.ToString());
        Set(assignForm, "AssetId", asset.ToString());
        Assert.True((await PostAsync(browser, "/Issues/AssignAsset", assignForm)).RootElement.GetProperty("success").GetBoolean());
        // The asset's issue tab model holds an AJAX data source whose route data carries the
        // AssetId the grid is asked with.
        var tab = (WebConsole::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.AjaxGridDataSource)((RelatedIssueGridVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.GetIssuesGridView(asset))).Model!).DataSource;
        // Only the task related to the asset may be listed.
        Assert.Equal([task], await Ids($"/Issues/AllForGrid?assetId={((IDictionary<string, object?>)tab.RouteData)["AssetId"]}"));
    }

    /// <summary>
    /// Creates a category under a new parent and checks that a flat-list search by its name finds
    /// just it, without opening the parent's node.
    /// </summary>
    [Fact]
    public async Task IssueCategorySearch_WithNoNodeOpen_FindsACategoryNestedUnderAnother()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var parent = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "Scanners");
        var type = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => x["Id"]!.ToString() == parent)["IssueTypeId"]!.ToString();
        var name = "Feeder" + Guid.NewGuid().ToString("N")[..6];
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/IssueCategories/Create?parentId={parent}&issueTypeId={type}", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = name, ["IssueCategory.Name.Entries[1].Text"] = name, ["IssueCategory.IssueTypeId"] = type, ["IssueCategory.ParentId"] = parent,
        });

        // flatList=true asks for matches as one list instead of a tree.
        var found = (await GetJsonAsync(browser, $"/IssueCategories/GetNodeRead?nameFilter={name}&flatList=true")).RootElement;
        Assert.Equal(new[] { name }, found.EnumerateArray().Select(x => x.GetProperty("TitleTranslated").GetString()));
    }

    /// <summary>
    /// Creates a service category and checks the flat hierarchy's nodes carry its name in
    /// TranslatedName as a string.
    /// </summary>
    [Fact]
    public async Task ServiceCategoryTree_NamesEachCategoryByItsTranslatedName()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Hardware " + Guid.NewGuid().ToString("N")[..6];
        var form = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/ServiceCategories/Create"))).Body);
        foreach (var field in form.Where(f => f.Key.EndsWith("].Text")).ToList())
            Set(form, field.Key, name);
        Assert.DoesNotContain(":false", (await PostAsync(browser, "/ServiceCategories/Create", form)).RootElement.GetRawText());

        // The category tree's nodes carry the name as the text the tree shows.
        var nodes = (await PostAsync(browser, "/ServiceCategories/GetNodeFlatHierarchy", new() { ["page"] = "1", ["pageSize"] = "500" })).RootElement.GetProperty("Data").EnumerateArray();
        Assert.Contains(nodes, n => n.GetProperty("TranslatedName").ValueKind == JsonValueKind.String && n.GetProperty("TranslatedName").GetString() == name);
    }

    /// <summary>
    /// Saves an issue template whose description holds a pasted data-URI image, then reads the
    /// stored description from the database and checks the image is a cid link and no base64 data
    /// remains.
    /// </summary>
    [Fact]
    public async Task IssueTemplate_WithAnImagePastedInItsDescription_KeepsTheImageAsAnAttachmentLink()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Screenshot " + Guid.NewGuid().ToString("N")[..6];

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/IssueTemplates/SelectBaseParams"));
        var form = Form(page);
        Set(form, "Name", name);
        var issueType = Form((await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body).Single(f => f.Key == "IssueTypeId").Value;
        Set(form, "IssueTypeId", issueType);
        Assert.True((await PostAsync(browser, "/IssueTemplates/SelectBaseParams", form)).RootElement.GetProperty("Success").GetBoolean());
        (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", name + " topic");
        // The description is HTML holding a small PNG as a data URI, as pasting an image into the
        // editor would give.
        SetAttribute(page, form, "Description", "StringValue", "<p>See the screen:<img src=\"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==\"></p>");
        Set(form, "Name", name);
        var saved = await PostAsync(browser, "/IssueTemplates/Create", form);
        Assert.True(saved.RootElement.TryGetProperty("Succeed", out var succeed) && succeed.GetBoolean(), saved.RootElement.ToString());

        // The stored description points at the uploaded image instead of holding its data.
        var description = await ScalarAsync<string>($"SELECT i.\"Description\" FROM \"Issue\" i JOIN \"IssueTemplate\" t ON t.\"IssueId\" = i.\"Id\" WHERE t.\"Name\" = '{name}'");
        Assert.Contains("cid:", description);
        Assert.DoesNotContain("base64", description);
    }

    /// <summary>
    /// Creates an issue with two reporters as the parent of an existing issue, and checks one
    /// parent issue is made for each reporter and none is listed among the child's children.
    /// </summary>
    [Fact]
    public async Task Issue_ForTwoReportersAddedAsParentOfAnother_IsMadeForEachAsItsParent()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (child, _, _) = await CreateIssueAsync(browser);
        var other = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Olga", ["LastName"] = "Reporter" })).Value<string>("id")!;
        var subject = "Outage " + Guid.NewGuid().ToString("N")[..8];

        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        var form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", subject);
        SetAttribute(page, form, "Description", "StringValue", "Both lost the network.");
        // The reporter attribute's "Attributes[n]" prefix is found by its hidden Attribute.Name
        // value.
        var reporter = form.Single(f => f.Key.EndsWith(".Attribute.Name") && f.Value == "IssueReporter").Key.Replace(".Attribute.Name", "");
        // Add, not Set, adds a second IdValueList value next to the signed-in reporter, so both
        // are posted.
        form.Add(new(reporter + ".IdValueList", other));
        Set(form, "IssueParentId", child);
        // AddAsParent makes the new issue the parent of the existing one named by IssueParentId.
        Set(form, "AddAsParent", "true");
        var answer = await PostAsync(browser, "/Issues/Create", form);
        Assert.True(answer.RootElement.TryGetProperty("success", out var success) && success.GetBoolean(), answer.RootElement.ToString());

        var parents = await PostAsync(browser, $"/Issues/AllRelatedParentIssues?issueId={child}", new() { ["page"] = "1", ["pageSize"] = "10" });
        // Two parent issues with the subject show one was made for each reporter.
        Assert.Equal(2, parents.RootElement.GetProperty("Data").EnumerateArray().Count(row => row.GetProperty("Subject").GetString() == subject));
        var children = await PostAsync(browser, $"/Issues/AllRelatedIssues?issueId={child}", new() { ["page"] = "1", ["pageSize"] = "10" });
        Assert.DoesNotContain(children.RootElement.GetProperty("Data").EnumerateArray(), row => row.GetProperty("Subject").GetString() == subject);
    }

    /// <summary>Opens the new-issue form (default type), fills in its topic and description and posts it.</summary>
    private static async Task<(string Id, string Subject, string PersonId)> CreateIssueAsync(HttpClient browser)
    {
        // The random suffix makes the subject unique, so tests can find the issue by it.
        var subject = "Printer jams " + Guid.NewGuid().ToString("N")[..8];
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"));
        Assert.Equal(HttpStatusCode.OK, status);
        var form = Form(page);
        SetAttribute(page, form, "Topic", "StringValue", subject);
        SetAttribute(page, form, "Description", "StringValue", "It jams on every page.");

        var answer = await PostAsync(browser, "/Issues/Create", form);
        Assert.True(answer.RootElement.TryGetProperty("success", out var success) && success.GetBoolean(), answer.RootElement.ToString());
        // The third value is the form's IssueLoggedReporterId, the signed-in person's id, which
        // tests use as a person to relate.
        return (answer.RootElement.GetProperty("id").GetString()!, subject, form.Single(field => field.Key == "IssueLoggedReporterId").Value);
    }


    /// <summary>Logs work on an issue through its work-log dialog, the service desk settings allowing work beyond a new issue's age.</summary>
    internal static async Task LogWorkAsync(WebConsoleFixture console, HttpClient browser, string issueId, string workLogTypeId, string workTime)
    {
        // The setting is switched on before each entry, so work longer than a new issue's age is
        // accepted.
        await console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            var settings = await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Configuration.GetIssueGeneralConfiguration();
            settings.AllowWorkLogEntryExceedingIssueDuration = true;
            return await c.IssueGeneral(settings);
        });
        // The dialog's form is scraped so its hidden issue fields are posted with the time and
        // type.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/IssueWorkLogs/Create?issueId={issueId}"));
        var form = Form(page);
        Set(form, "WorkTimeStr", workTime);
        Set(form, "WorklogTypeId", workLogTypeId);
        var saved = await PostAsync(browser, "/IssueWorkLogs/Create", form);
        Assert.True(saved.RootElement.GetProperty("Status").GetBoolean(), saved.RootElement.ToString());
    }

    /// <summary>
    /// Reads an issue's grid row; include is appended after "?", e.g. "includeComments=true", and
    /// an empty include leaves "/Issues/AllForGrid?". Single fails unless the issue is in the first
    /// 500 rows of the grid's default order.
    /// </summary>
    private static async Task<JsonElement> GridRowAsync(HttpClient browser, string id, string include = "")
    {
        var grid = await PostAsync(browser, "/Issues/AllForGrid?" + include, new() { ["page"] = "1", ["pageSize"] = "500" });
        return grid.RootElement.GetProperty("Data").EnumerateArray().Single(row => row.GetProperty("Id").GetString() == id);
    }

    /// <summary>The grid request's filter text ("Member~operator~value~and~...") of a stored filter.</summary>
    private static string KendoFilter(string json)
    {
        var filter = JsonDocument.Parse(json).RootElement;
        // Joins the stored filter's conditions with its logic, e.g.
        // {"logic":"and","filters":[{"field":"ClosedDate","operator":"isnull","value":""}]} gives
        // "ClosedDate~isnull~''". Only the top level is read, so each entry must be a field
        // condition.
        return string.Join($"~{filter.GetProperty("logic").GetString()}~", filter.GetProperty("filters").EnumerateArray().Select(f =>
        {
            var value = f.GetProperty("value");
            // String values are quoted with inner quotes doubled, e.g. O'Hara becomes 'O''Hara';
            // numbers and booleans go in as raw JSON, e.g. 0 stays 0.
            var text = value.ValueKind == JsonValueKind.String ? $"'{value.GetString()!.Replace("'", "''")}'" : value.GetRawText();
            return $"{f.GetProperty("field").GetString()}~{f.GetProperty("operator").GetString()}~{text}";
        }));
    }

    /// <summary>
    /// Posts a filter and sort to a grid action and returns the listed ids in the order returned,
    /// from a page of up to 500 rows.
    /// </summary>
    private static async Task<List<string>> GridIdsAsync(HttpClient browser, string url, string filter, string sort)
    {
        var grid = await PostAsync(browser, url, new() { ["page"] = "1", ["pageSize"] = "500", ["filter"] = filter, ["sort"] = sort });
        return grid.RootElement.GetProperty("Data").EnumerateArray().Select(x => x.GetProperty("Id").GetString()!).ToList();
    }

    /// <summary>SQL condition: the issue i has the person (any person when null) as its assignee.</summary>
    private static string AssigneeIs(string? person) => "EXISTS (SELECT 1 FROM \"IssueRelation\" r JOIN \"IssueRelationContext\" c ON c.\"Id\" = r.\"IssueRelationContextId\" WHERE r.\"IssueId\" = i.\"Id\""
        + $" AND c.\"SystemCode\" = '{Pelbefen.Shared.IssuePersonRelationContextCode.Assignee}'" + (person == null ? " AND r.\"PersonId\" IS NOT NULL)" : $" AND r.\"PersonId\" = '{person}')");

    /// <summary>The ids of the issues (no templates) the SQL condition on issue i holds for, oldest first.</summary>
    private async Task<List<string>> IssueIdsAsync(string condition)
        => (await RowsAsync($"SELECT i.\"Id\" FROM \"Issue\" i WHERE NOT i.\"IsTemplate\" AND {condition} ORDER BY i.\"CreatedDate\"")).Select(r => r[0].ToString()!).ToList();

    /// <summary>
    /// Runs a query on the test database and returns every row as an array of column values, in the
    /// reader's order.
    /// </summary>
    private async Task<List<object[]>> RowsAsync(string sql)
    {
        // A new connection is opened for each query and closed when the method ends.
        await using var connection = new Npgsql.NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        await using var reader = await new Npgsql.NpgsqlCommand(sql, connection).ExecuteReaderAsync();
        var rows = new List<object[]>();
        while (await reader.ReadAsync())
        {
            var row = new object[reader.FieldCount];
            // GetValues fills the array with the row's values; a database null comes back as
            // DBNull.
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>
    /// Casts the first column of the first row to T; a query with no rows fails with an index
    /// error.
    /// </summary>
    private async Task<T> ScalarAsync<T>(string sql) => (T)(await RowsAsync(sql))[0][0];

    /// <summary>Opens a status form (close, resume, ...) as the details page does and posts it unchanged.</summary>
    private static async Task PostStatusFormAsync(HttpClient browser, string formUrl, string postUrl)
    {
        // The form must open with 200 and hold a form element, or the failure message shows the
        // page.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
        Assert.True(status == HttpStatusCode.OK && page.Contains("<form"), $"{formUrl}: {status} {page}");
        // The form is posted as it was rendered, with no field changed.
        var answer = await PostAsync(browser, postUrl, Form(page));
        // The post fails the test only when the answer holds a Succeed that is false; an answer
        // with no Succeed passes.
        Assert.False(answer.RootElement.TryGetProperty("Succeed", out var succeed) && !succeed.GetBoolean(), answer.RootElement.ToString());
    }

    /// <summary>
    /// GETs a URL that answers JSON, asserting success and putting the body into the failure
    /// message.
    /// </summary>
    private static async Task<JsonDocument> GetJsonAsync(HttpClient browser, string url)
    {
        var response = await browser.GetAsync(url);
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{url}: {response.StatusCode} {body}");
        return JsonDocument.Parse(body);
    }

    /// <summary>
    /// Posts the fields as a URL-encoded form, asserts success and parses the body as JSON; the
    /// list form lets one key repeat.
    /// </summary>
    private static async Task<JsonDocument> PostAsync(HttpClient browser, string url, IEnumerable<KeyValuePair<string, string>> fields)
    {
        var response = await browser.PostAsync(url, new FormUrlEncodedContent(fields));
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{url}: {response.StatusCode} {body}");
        return JsonDocument.Parse(body);
    }

    /// <summary>
    /// The dictionary overload lets call sites write new() { ["key"] = "value" } and passes the
    /// pairs on to the list overload.
    /// </summary>
    private static async Task<JsonDocument> PostAsync(HttpClient browser, string url, Dictionary<string, string> fields) =>
        await PostAsync(browser, url, (IEnumerable<KeyValuePair<string, string>>)fields);

    /// <summary>The fields a page's form posts, in their order: inputs (checked boxes only), text areas and selects.</summary>
    private static List<KeyValuePair<string, string>> Form(string page)
    {
        var fields = new List<KeyValuePair<string, string>>();
        // The form is cut from the first "<form" up to the first "</form>", so only a page's first
        // form is read, and a page without one throws.
        var form = page[page.IndexOf("<form", StringComparison.Ordinal)..page.IndexOf("</form>", StringComparison.Ordinal)];
        // Each input, textarea or select tag is matched; a textarea's content is captured as its
        // value.
        foreach (Match element in Regex.Matches(form, "<(input|textarea|select)\\b([^>]*)>(?:([^<]*)</textarea>)?"))
        {
            var attributes = element.Groups[2].Value;
            var name = Regex.Match(attributes, "name=[\"']([^\"']*)[\"']");
            // Elements without a name are skipped, as are checkboxes not marked checked, since a
            // browser posts only checked boxes.
            if (!name.Success || (Regex.IsMatch(attributes, "type=[\"']checkbox") && !attributes.Contains("checked")))
                continue;
            // For inputs and selects the value attribute on the tag itself is taken, or an empty
            // string when there is none; option elements aren't read.
            var value = element.Groups[1].Value == "textarea" ? element.Groups[3].Value : Regex.Match(attributes, "value=[\"']([^\"']*)[\"']").Groups[1].Value;
            // Names and values are HTML-decoded, as attribute text holds entities such as &amp;.
            fields.Add(new(WebUtility.HtmlDecode(name.Groups[1].Value), WebUtility.HtmlDecode(value)));
        }
        return fields;
    }

    /// <summary>
    /// Replaces the first field with the given name, or appends one when none has it; later fields
    /// of the same name stay as they are.
    /// </summary>
    private static void Set(List<KeyValuePair<string, string>> form, string name, string value)
    {
        var index = form.FindIndex(field => field.Key == name);
        if (index < 0)
            form.Add(new(name, value));
        else
            form[index] = new(name, value);
    }

    /// <summary>Sets the value of the form attribute whose label reads <paramref name="label"/>.</summary>
    private static void SetAttribute(string page, List<KeyValuePair<string, string>> form, string label, string valueField, string value)
    {
        // The index comes from the label whose for attribute is "Attributes_n__value" and whose
        // text begins with the label; e.g. label "Topic" on Attributes_0__value sets
        // "Attributes[0].StringValue" for the valueField "StringValue".
        var index = Regex.Match(page, $"<label for=\"Attributes_(\\d+)__value\"[^>]*>{Regex.Escape(label)}").Groups[1].Value;
        // A missing label fails with its name, rather than posting a field named "Attributes[]".
        Assert.False(string.IsNullOrEmpty(index), $"no attribute labelled {label}");
        Set(form, $"Attributes[{index}].{valueField}", value);
    }

    /// <summary>
    /// Opens the issue board with a new random view id, which no view definition has, and checks
    /// the board still answers 200.
    /// </summary>
    [Fact]
    public async Task IssueKanban_OpenedForAViewThatNoLongerExists_ShowsTheBoard()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        var response = await browser.GetAsync($"/Issues/Kanban?viewDefinitionId={Guid.NewGuid()}");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
    }
}
