/*
 * End-to-end tests drive the web console over HTTP as the signed-in admin, covering announcements,
 * dashboards and their widgets, widget definitions, reports, data-file imports and a few issue
 * settings. Each test takes its own client from the shared fixture, fetches a rendered page,
 * scrapes its fields with regular expressions, changes some of them and posts them back, then
 * checks the JSON, HTML, status code or exported workbook that comes back. FormFields rebuilds
 * what a browser would post from a form, and TranslationFields fills every language of an inline
 * translation editor. PostFormAsync and GetJsonAsync send the requests, require status 200 and
 * parse the body as JSON. The tests share one database, so many of them find their own rows by a
 * unique name, often one with a short random suffix.
 */
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Job 15 through Web.Console as the signed-in admin: announcements, dashboards and their widgets,
/// widget definitions, reports (run and exported).
/// </summary>
[Collection("Web programs")]
public class DashboardsReportsConsoleTests
{
    /// <summary>
    /// The shared fixture: it hands each test a signed-in client, and through its Api member it
    /// gives the database name that the agent report test queries directly.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit injects the fixture through the constructor, so anything stored through it, such as
    /// database rows, outlives each test and is seen by the other tests in the collection.
    /// </summary>
    public DashboardsReportsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task Announcement_CreatedThroughItsForm_IsListedAndShownInItsWidget()
    {
        // The using disposes this test's client when the test ends; other tests get their own
        // signed-in clients.
        using var browser = await console.CreateSignedInBrowserAsync();
        // Takes the first announcement widget definition in the list; indexing [0] throws if the
        // list is empty, so at least one such definition must already exist.
        var widgetId = (await GetJsonAsync(browser, "/WidgetDefinitions/AllForList?widgetType=AnnouncementWidget"))["Data"]![0]!.Value<string>("Id")!;

        // The form comes from the rendered create page, so its hidden translation ids match what
        // the server issued; the widget id ties the announcement to that widget.
        var created = await PostFormAsync(browser, "/Announcements/Create", await AnnouncementFormAsync(browser, "Maintenance tonight", widgetId));
        Assert.True(created.Value<bool>("Succeed"), created.ToString());

        // The whole JSON page is searched as text, so the title may appear in any field of any row
        // among the first 50.
        Assert.Contains("Maintenance tonight", (await PostFormAsync(browser, "/Announcements/All", new() { ["page"] = "1", ["pageSize"] = "50" })).ToString());
        // The widget's own data action must return the announcement, which shows that the
        // WidgetDefinitionId posted with the form was stored.
        var shown = await PostFormAsync(browser, $"/Announcements/GetForWidget?widgetDefinitionId={widgetId}", new() { ["page"] = "1", ["pageSize"] = "50" });
        Assert.Contains("Maintenance tonight", shown.ToString());
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/Dashboards/WidgetPartial?widgetDefinitionId={widgetId}")).StatusCode);
    }

    [Fact]
    public async Task Announcement_WithoutContent_IsRefusedWithItsFormAgain()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await AnnouncementFormAsync(browser, "No content", null);
        // The keys are copied with ToList before the loop writes, so the loop never writes into
        // the dictionary it is enumerating; every language's content text is blanked, not just the
        // first.
        foreach (var key in form.Keys.Where(x => x.StartsWith("Content.Entries") && x.EndsWith(".Text")).ToList())
        {
            form[key] = "";
        }

        // PostFormAsync still requires status 200, so the refusal arrives as a successful response
        // whose JSON reports failure.
        var refused = await PostFormAsync(browser, "/Announcements/Create", form);

        Assert.False(refused.Value<bool>("Succeed"));
        // The returned Html is the form rendered again, and it names the first content entry,
        // which shows that the validation error is bound to that field.
        Assert.Contains("Content.Entries[0].Text", refused.Value<string>("Html"));
    }

    [Fact]
    public async Task Dashboard_CreatedAndGivenAWidget_IsServedWithIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var widgetId = (await GetJsonAsync(browser, "/WidgetDefinitions/AllForList?widgetType=AnnouncementWidget"))["Data"]![0]!.Value<string>("Id")!;

        // This create action reports "success" in lower case, while the announcement actions use
        // "Succeed".
        var created = await PostFormAsync(browser, "/Dashboards/Create", new() { ["Module"] = "HelpDesk", ["Name"] = "Board of the DHJ test", ["Description"] = "mine" });
        Assert.True(created.Value<bool>("success"), created.ToString());
        // Dashboards/All returns a bare JSON array, hence the cast; First takes the earliest entry
        // with this fixed name, so a board left by an earlier run with the same name would be
        // picked instead.
        var dashboard = ((JArray)await GetJsonAsync(browser, "/Dashboards/All?module=HelpDesk")).First(x => x.Value<string>("Name") == "Board of the DHJ test");
        var dashboardId = dashboard.Value<string>("Id");

        // CreateWidget returns the new widget's JSON under "widget" but does not attach it to the
        // dashboard; the next two steps do that.
        var widget = await PostFormAsync(browser, "/Dashboards/CreateWidget", new() { ["DefinitionId"] = widgetId, ["Module"] = "HelpDesk", ["DashboardId"] = dashboardId! });
        Assert.True(widget.Value<bool>("success"));
        // The widget becomes the dashboard's only widget, and the whole dashboard object goes back
        // as one JSON string in the "config" field.
        dashboard["Widgets"] = new JArray(widget["widget"]!);
        var saved = await PostFormAsync(browser, "/Dashboards/SaveConfig", new() { ["config"] = dashboard.ToString() });
        Assert.True(saved.Value<bool>("Succeed"));

        // GetOrCreate with an existing id must return that dashboard with exactly one widget,
        // which Single checks, pointing at the chosen definition.
        var served = await GetJsonAsync(browser, $"/Dashboards/GetOrCreate?id={dashboardId}&module=HelpDesk");
        Assert.Equal(dashboardId, served.Value<string>("Id"));
        Assert.Equal(widgetId, served["Widgets"]!.Single().Value<string>("DefinitionId"));
    }

    [Fact]
    public async Task DashboardBusinessObjectDialog_OffersIssueAndIssueWorkLog_AndAnswersTheChosenOne()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var dialog = await browser.GetStringAsync("/Dashboards/SelectBusinessObject?module=HelpDesk");
        // Only options whose value is all digits are captured, each as a (value, label) pair in
        // page order.
        var offered = Regex.Matches(dialog, "<option[^>]*value=\"(\\d+)\">([^<]*)</option>").Select(m => (m.Groups[1].Value, m.Groups[2].Value));
        var workLog = ((int)Pelbefen.Shared.Common.BusinessObjectType.WorkLog).ToString();
        // The dialog must offer exactly two options, in this order: the Issue type and then the
        // work-log type, with their display labels.
        Assert.Equal([(((int)Pelbefen.Shared.Common.BusinessObjectType.Issue).ToString(), "Issue"), (workLog, "Issue work log")], offered);

        // The collection initializer copies the dialog's own fields and then overwrites
        // BusinessObject with the work-log type, as a user changing the select would.
        var chosen = await PostFormAsync(browser, "/Dashboards/SelectBusinessObject", new(FormFields(dialog)) { ["BusinessObject"] = workLog });
        Assert.True(chosen.Value<bool>("success"));
        // The chosen type comes back as a string of its number.
        Assert.Equal(workLog, chosen.Value<string>("BusinessObject"));
    }

    [Fact]
    public async Task Announcement_RequiringConfirmation_IsShownToTheUserUntilConfirmed()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Six hex characters from a new Guid make the title unique, so the Single below finds only
        // this test's row in the shared database.
        var title = "Confirm me " + Guid.NewGuid().ToString("N")[..6];
        Assert.True((await PostFormAsync(browser, "/Announcements/Create", await AnnouncementFormAsync(browser, title, null))).Value<bool>("Succeed"));
        // Single throws if no row or more than one row contains the title; the id is then used by
        // every confirmation call.
        var id = (await PostFormAsync(browser, "/Announcements/All", new() { ["page"] = "1", ["pageSize"] = "100" }))["Data"]!
            .Single(x => x.ToString().Contains(title)).Value<string>("Id");

        // AnnouncementFormAsync sets ConfirmationRequired to true, so a new announcement starts
        // with a confirmation pending for the admin.
        Assert.True((await GetJsonAsync(browser, $"/Announcements/HasPendingConfirmation?announcementId={id}")).Value<bool>("Result"));
        Assert.Contains(title, await browser.GetStringAsync("/Announcements/Confirmations"));
        // The order matters: the announcement is pending and listed first, then confirming it must
        // clear the pending flag that the next line checks.
        Assert.True((await GetJsonAsync(browser, $"/Announcements/Confirm?announcementId={id}")).Value<bool>("Succeed"));
        Assert.False((await GetJsonAsync(browser, $"/Announcements/HasPendingConfirmation?announcementId={id}")).Value<bool>("Result"));
    }

    [Fact]
    public async Task Announcement_EditedThroughItsForm_AndRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var title = "Edit me " + Guid.NewGuid().ToString("N")[..6];
        Assert.True((await PostFormAsync(browser, "/Announcements/Create", await AnnouncementFormAsync(browser, title, null))).Value<bool>("Succeed"));
        var id = (await PostFormAsync(browser, "/Announcements/All", new() { ["page"] = "1", ["pageSize"] = "100" }))["Data"]!.Single(x => x.ToString().Contains(title)).Value<string>("Id");

        // The edit page gives back every stored field, including the translation ids, so only the
        // title texts need changing before posting.
        var form = FormFields(await browser.GetStringAsync($"/Announcements/Edit?id={id}"));
        foreach (var key in form.Keys.Where(x => x.StartsWith("Title.Entries") && x.EndsWith(".Text")).ToList())
        {
            form[key] = title + " (moved)";
        }
        // This edit action reports its outcome under "result" in lower case.
        Assert.True((await PostFormAsync(browser, "/Announcements/Edit", form)).Value<bool>("result"));
        Assert.Contains(title + " (moved)", (await PostFormAsync(browser, "/Announcements/All", new() { ["page"] = "1", ["pageSize"] = "100" })).ToString());

        // Remove is a GET that answers 204 No Content on success; afterwards the original title
        // must be gone from the list, including as a prefix of the moved title.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/Announcements/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(title, (await PostFormAsync(browser, "/Announcements/All", new() { ["page"] = "1", ["pageSize"] = "100" })).ToString());
    }

    [Theory]
    [InlineData("IssuesListWidget", "WidgetIssuesListParametersVM", "ViewTemplate", "")]
    [InlineData("ClientIssuesListWidget", "WidgetIssuesListParametersVM", "ViewTemplate", "")]
    [InlineData("KnowledgeBasePostsWidget", "WidgetKnowledgeBasePostsParametersVM", "KnowledgeBaseId", "")]
    [InlineData("ClientQuickAccessWidget", "WidgetClientQuickAccessParametersVM", "MainText", "How can we help?")]
    [InlineData("ReportWidget", "WidgetReportParametersVM", "ReportId", "")]
    [InlineData("CounterWidget", "WidgetCounterParametersVM", "CounterType", "NewIssues")]
    [InlineData("NavigationButtonWidget", "WidgetNavigationButtonParametersVM", "Text", "Knowledge")]
    [InlineData("ServicedeskNavigationPanelWidget", "WidgetServicedeskNavigationPanelParametersVM", "", "")]
    [InlineData("IssueCategoryQuickAccessNavigationPanelWidget", "WidgetIssueCategoryQuickAccessNavigationPanelParametersVM", "", "")]
    [InlineData("AssetManagementNavigationPanelWidget", "WidgetAssetManagementNavigationPanelParametersVM", "", "")]
    [InlineData("MobileDeviceNavigationPanelWidget", "WidgetMobileDeviceNavigationPanelParametersVM", "", "")]
    [InlineData("CreateIssueButtonWidget", "WidgetCreateIssueButtonParametersVM", "ButtonText", "Report a fault")]
    [InlineData("ReservationsCalendarWidget", "WidgetReservationsCalendarParametersVM", "", "")]
    [InlineData("IssueDetailsPanelWidget", "WidgetIssueDetailsPanelParametersVM", "PanelType", "DescriptionView")]
    [InlineData("ClientShortcutsWidget", "WidgetClientShortcutsParametersVM", "MainText", "Shortcuts")]
    [InlineData("FavouriteKnowledgeBasePostsWidget", "WidgetFavouriteKnowledgeBasePostsParametersVM", "", "")]
    [InlineData("PersonDutyWidget", "WidgetPersonDutyParametersVM", "", "")]
    public async Task WidgetOfEachKind_IsDefinedAndPlacedOnADashboard(string type, string parameters, string parameter, string value)
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The title translation fields of the create page form the base; the parameter fields of
        // the chosen widget type are merged over them.
        var form = TranslationFields(await browser.GetStringAsync("/WidgetDefinitions/Create"), "Title", type + " of the DH test");
        // ParametersPartial renders the type-specific parameter fields, and their default values
        // are copied in unchanged.
        foreach (var (key, field) in FormFields(await browser.GetStringAsync($"/WidgetDefinitions/ParametersPartial?widgetType={type}")))
        {
            form[key] = field;
        }
        form["Type"] = type;
        // The full class name of the parameters model is posted so the server knows which
        // parameters type to bind, as the rendered form would.
        form["Parameters.Type"] = "Pelbefen.Web.Console.Models.Core.WidgetDefinition." + parameters;
        // An empty parameter name means the type needs no set parameter. Otherwise a given value
        // is used as it is; with an empty value, KnowledgeBaseId takes the first stored knowledge
        // base (throwing if there is none), ReportId takes a new random Guid, and any other
        // parameter is left empty.
        if (parameter.Length > 0) form["Parameters." + parameter] = value.Length > 0 ? value : parameter switch
        {
            "KnowledgeBaseId" => (await PostFormAsync(browser, "/KnowledgeBases/All", new() { ["page"] = "1", ["pageSize"] = "1" }))["Data"]![0]!.Value<string>("Id")!,
            "ReportId" => Guid.NewGuid().ToString(),
            _ => "",
        };
        var created = await PostFormAsync(browser, "/WidgetDefinitions/Create", form);
        Assert.True(created.Value<bool>("success"), created.ToString());
        // The create action returns the new definition's id under lower-case "id".
        var widgetId = created.Value<string>("id")!;

        Assert.True((await PostFormAsync(browser, "/Dashboards/Create", new() { ["Module"] = "HelpDesk", ["Name"] = type + " board", ["Description"] = "" })).Value<bool>("success"));
        // Last picks the final board with this name in the returned order, since this fixed name
        // can match boards left by earlier runs of the same case.
        var dashboard = ((JArray)await GetJsonAsync(browser, "/Dashboards/All?module=HelpDesk")).Last(x => x.Value<string>("Name") == type + " board");
        var widget = await PostFormAsync(browser, "/Dashboards/CreateWidget", new() { ["DefinitionId"] = widgetId, ["Module"] = "HelpDesk", ["DashboardId"] = dashboard.Value<string>("Id")! });
        dashboard["Widgets"] = new JArray(widget["widget"]!);
        Assert.True((await PostFormAsync(browser, "/Dashboards/SaveConfig", new() { ["config"] = dashboard.ToString() })).Value<bool>("Succeed"));

        var served = await GetJsonAsync(browser, $"/Dashboards/GetOrCreate?id={dashboard.Value<string>("Id")}&module=HelpDesk");
        Assert.Equal(widgetId, served["Widgets"]!.Single().Value<string>("DefinitionId"));
        // editable=true asks for the partial in its editing form, which must also render for every
        // widget type.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/Dashboards/WidgetPartial?widgetDefinitionId={widgetId}&editable=true")).StatusCode);
    }

    [Fact]
    public async Task WidgetDefinition_CreatedThroughItsForm_IsOfferedForDashboards()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var page = await browser.GetStringAsync("/WidgetDefinitions/Create");
        // Only the title translation fields are taken from the page here; the type and its
        // parameters are set by hand instead of read from the parameters partial.
        var form = TranslationFields(page, "Title", "Counter of the DHJ test");
        form["Type"] = "CounterWidget";
        form["Parameters.Type"] = "Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetCounterParametersVM";
        form["Parameters.CounterType"] = "NewIssues";

        var created = await PostFormAsync(browser, "/WidgetDefinitions/Create", form);

        Assert.True(created.Value<bool>("success"), created.ToString());
        var listed = await GetJsonAsync(browser, "/WidgetDefinitions/AllForList?widgetType=CounterWidget");
        // The list must hold a row with both the new id and the title exactly as posted.
        Assert.Contains(listed["Data"]!, x => x.Value<string>("Id") == created.Value<string>("id") && x.Value<string>("Title") == "Counter of the DHJ test");
        // The edit page is addressed by a widgetId query parameter and must render for the new
        // definition.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/WidgetDefinitions/Edit?widgetId={created.Value<string>("id")}")).StatusCode);
    }

    [Fact]
    public async Task CounterWidget_OfNewIssues_FollowsTheIssuesInTheNewStatus()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = TranslationFields(await browser.GetStringAsync("/WidgetDefinitions/Create"), "Title", "New issues of the DHJ test");
        form["Type"] = "CounterWidget";
        form["Parameters.Type"] = "Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetCounterParametersVM";
        form["Parameters.CounterType"] = "NewIssues";
        var widgetId = (await PostFormAsync(browser, "/WidgetDefinitions/Create", form)).Value<string>("id");
        // Reads the counter's rendered number and the label under it; if the markup does not
        // match, the groups are empty and the int.Parse calls below throw.
        async Task<Match> ShownAsync() => Regex.Match(await browser.GetStringAsync($"/Dashboards/WidgetPartial?widgetDefinitionId={widgetId}"), "<div class=\"h2\">(\\d+)</div>\\s*<div>([^<]*)</div>");

        // The issue is created before the first reading, so the difference between the readings
        // comes only from the status change.
        var issueId = await CreateIssueAsync(browser, "Counted issue");
        var before = await ShownAsync();
        // Finds the status whose translated name is exactly "New"; Single throws if there is not
        // exactly one such row in the first 100.
        var statusNew = (await PostFormAsync(browser, "/IssueStatuses/All", new() { ["page"] = "1", ["pageSize"] = "100" }))["Data"]!.Single(x => x.Value<string>("NameTranslated") == "New").Value<string>("Id");
        // ChangeIssueStatus is a GET that must answer 200 before the counter is read again.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/Issues/ChangeIssueStatus?issueId={issueId}&statusId={statusNew}")).StatusCode);
        var after = await ShownAsync();

        // The issue put in the status New is counted.
        Assert.Equal(int.Parse(before.Groups[1].Value) + 1, int.Parse(after.Groups[1].Value));
        // The label shows the counter type's code, the CounterType that was posted.
        Assert.Equal("NewIssues", after.Groups[2].Value);
    }

    [Fact]
    public async Task Report_CreatedThroughItsForm_IsListedAndRuns()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The create page is opened for this module, so it renders the report definition types
        // offered there.
        var page = await browser.GetStringAsync("/Reports/Create?module=DesktopAgents");
        var form = TranslationFields(page, "Name", "Agents by vendor");
        form["Module"] = "DesktopAgents";
        // The first option of the report type select is taken; the regex expects the option to
        // follow the select's name attribute and closing bracket directly, and with other markup
        // the value would be empty.
        form["ReportDefinitionTypeSystemCode"] = Regex.Match(page, "name=\"ReportDefinitionTypeSystemCode\"><option value=\"([^\"]+)\"").Groups[1].Value;
        form["ChartType"] = "Pie";
        form["Configuration.MetricsItem"] = "Agent";
        form["Configuration.CategoryField"] = "Vendor";

        var created = await PostFormAsync(browser, "/Reports/Create", form);
        // Report creation reports "succeed" in lower case and returns the id under "id".
        Assert.True(created.Value<bool>("succeed"), created.ToString());
        var reportId = created.Value<string>("id");

        var listed = await PostFormAsync(browser, "/Reports/All?module=DesktopAgents", new() { ["page"] = "1", ["pageSize"] = "50" });
        Assert.Contains(listed["Data"]!, x => x.Value<string>("Id") == reportId && x.Value<string>("NameTranslated") == "Agents by vendor");
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/Reports/Details?id={reportId}")).StatusCode);

        // The chart's data action counts the stored agents (other tests store agents in the shared database).
        var run = await PostFormAsync(browser, "/Agents/AllReportData?categoryField=Vendor&metricsItem=Agent&module=DesktopAgents", new() { ["page"] = "1", ["pageSize"] = "50" });
        // A direct PostgreSQL connection to the database named by the fixture gives the true agent
        // count to compare with the report's total.
        await using var connection = new Npgsql.NpgsqlConnection($"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={console.Api.DatabaseName}");
        await connection.OpenAsync();
        // ExecuteScalarAsync returns the count as an object, which Convert.ToInt32 turns into an
        // int to compare with the "Total" of the report data.
        Assert.Equal(Convert.ToInt32(await new Npgsql.NpgsqlCommand("SELECT count(*) FROM \"Agent\"", connection).ExecuteScalarAsync()), run.Value<int>("Total"));
    }

    [Fact]
    public async Task IssueReport_RunsOverAStoredIssue_AndExportsItsResultAsASpreadsheet()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // At least one issue is stored before the report runs, so the data sum below can reach
        // one.
        await CreateIssueAsync(browser, "Report source");

        var page = await browser.GetStringAsync("/Reports/Create?module=Issues");
        var form = TranslationFields(page, "Name", "Issues by day");
        form["Module"] = "Issues";
        form["ReportDefinitionTypeSystemCode"] = "32542464-0e48-4bce-9242-8ab48ba0d65b"; // user defined
        form["ChartType"] = "Pie";
        form["Configuration.MetricsItem"] = "Issue";
        form["Configuration.CategoryField"] = "CreatedDate";
        var created = await PostFormAsync(browser, "/Reports/Create", form);
        Assert.True(created.Value<bool>("succeed"), created.ToString());

        // The chart's data action counts the issue; the export holds the report's title and counts.
        var run = await PostFormAsync(browser, "/Issues/AllReportData?categoryField=CreatedDate&metricsItem=Issue", new() { ["page"] = "1", ["pageSize"] = "50" });
        // Only the total over all days is checked, at least one, since issues from other tests are
        // counted too.
        Assert.True(run["Data"]!.Sum(x => x.Value<double>("Data")) >= 1, run.ToString());
        var export = await browser.GetAsync($"/Reports/ExportExcel?id={created.Value<string>("id")}");
        // The export must come back as an Excel Open XML workbook, which is then opened in memory
        // from the response stream.
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", export.Content.Headers.ContentType?.MediaType);
        using var workbook = new ClosedXML.Excel.XLWorkbook(await export.Content.ReadAsStreamAsync());
        var sheet = workbook.Worksheet(1);
        // The report's name is written in the first cell of the first sheet.
        Assert.Equal("Issues by day", sheet.Cell(1, 1).GetString());
        // Row 3 holds the column headers; the column headed "Data" is found by its text, and
        // Single requires exactly one such header.
        var dataColumn = sheet.Row(3).CellsUsed().Single(x => x.GetString() == "Data").Address.ColumnNumber;
        // The topmost used cell of that column is skipped, and the rest are parsed and summed; the
        // total must be at least one.
        Assert.True(sheet.Column(dataColumn).CellsUsed().Skip(1).Sum(x => double.Parse(x.GetString())) >= 1);
    }

    [Fact]
    public async Task WorkTimeReport_GroupedByPersonAndTypeThroughItsDialog_ShowsTheMinutesAndHoursLogged()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two new work-log types, so that their rows hold this test's work alone.
        var names = new[] { "Repair " + Guid.NewGuid().ToString("N")[..6], "Travel " + Guid.NewGuid().ToString("N")[..6] };
        // The ids of the two new work-log types, in the same order as names.
        var types = new List<string>();
        foreach (var name in names)
        {
            var dialog = await browser.GetStringAsync("/WorkLogTypes/Create");
            // The dialog's own fields are the base, and the Name translation fields are written
            // over them.
            var type = FormFields(dialog);
            foreach (var (key, value) in TranslationFields(dialog, "Name", name))
            {
                type[key] = value;
            }
            Assert.True((await PostFormAsync(browser, "/WorkLogTypes/Create", type)).Value<bool>("Succeed"));
            // GetAll returns a bare JSON array; the new type's id is found by its translated name,
            // which is unique thanks to the suffix.
            types.Add(JArray.Parse(await browser.GetStringAsync("/WorkLogTypes/GetAll")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString());
        }
        var issue = await CreateIssueAsync(browser, "Work time report");
        // Type 0 gets 4 and 3 minutes, 7 in all, and type 1 gets 2 minutes; these sums drive the
        // expected values below.
        await ServiceDeskConsoleTests.LogWorkAsync(console, browser, issue, types[0], "0:04");
        await ServiceDeskConsoleTests.LogWorkAsync(console, browser, issue, types[1], "0:02");
        await ServiceDeskConsoleTests.LogWorkAsync(console, browser, issue, types[0], "0:03");

        // Unit "1" expects minutes (7 and 2). Unit "2" expects hours to two places: 7/60 is about
        // 0.117, so 0.12, and 2/60 is about 0.033, so 0.03.
        foreach (var (unit, expected) in new[] { ("1", new[] { 7.0, 2.0 }), ("2", new[] { 0.12, 0.03 }) })
        {
            // The work-log report dialog offers the grouping by person and type and the unit.
            var page = await browser.GetStringAsync("/Reports/Create?module=0&businessObject=116");
            var form = FormFields(page);
            foreach (var (key, value) in TranslationFields(page, "Name", "Work time in " + unit))
            {
                form[key] = value;
            }
            foreach (var (field, value) in new[] { ("AggregateField", "15"), ("SubAggregateField", "14"), ("UnitType", unit) })
            {
                // Before a value is set, the matching select must offer it as an option, so the
                // test fails if the dialog stops offering that grouping or unit.
                Assert.Contains($"value=\"{value}\"", Regex.Match(page, $"name=\"Configuration.{field}\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value);
                form["Configuration." + field] = value;
            }
            var created = await PostFormAsync(browser, "/Reports/Create", form);
            Assert.True(created.Value<bool>("succeed"), created.ToString());

            // Details charts with the stored unit; the chart's data and the export give each type's minutes or hours.
            var details = await browser.GetStringAsync($"/Reports/Details?id={created.Value<string>("id")}");
            // The details page writes the stored unit into its script as "unitType = N;", and that
            // number is reused for the data request.
            var stored = Regex.Match(details, "unitType = (\\d+);").Groups[1].Value;
            Assert.Equal(unit, stored);
            // reportType is whatever report type FormFields took from the dialog's select, so the
            // data request matches the report that was created.
            var run = await PostFormAsync(browser, $"/IssueWorkLogs/AllBuiltInReportData?reportType={form["ReportDefinitionTypeSystemCode"]}&aggregateField=15&subAggregateField=14&unitType={stored}",
                new() { ["page"] = "1", ["pageSize"] = "50" });
            // Exactly one row per new type is expected, since the types are new and only this test
            // logged work on them.
            var rows = names.Select(name => run["Data"]!.Single(x => x.Value<string>("WorkType") == name)).ToList();
            Assert.Equal(expected, rows.Select(x => x.Value<double>("Time")));
            // Every row's person label must end with "(admin)", because all the work was logged by
            // the signed-in admin.
            Assert.All(rows, x => Assert.EndsWith("(admin)", x.Value<string>("Person")));
            var export = await browser.GetAsync($"/Reports/ExportExcel?id={created.Value<string>("id")}");
            using var workbook = new ClosedXML.Excel.XLWorkbook(await export.Content.ReadAsStreamAsync());
            // In the export, the row whose second cell holds the type's name must hold the same
            // value in its fourth cell, for both units.
            Assert.Equal(expected, names.Select(name => workbook.Worksheet(1).RowsUsed().Single(x => x.Cell(2).GetString() == name).Cell(4).GetString()).Select(double.Parse));
        }
    }

    [Fact]
    public async Task TranslationSpreadsheet_ImportedThroughTheImportScreens_StoresItsRows()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A one-row workbook: a translation key followed by its English and Polish texts.
        var fileId = await UploadSpreadsheetAsync(browser, ["Key", "EN", "PL"], ["DHJ.Import.Greeting", "Hello", "Cześć"]);
        // Opening the import form for the uploaded file must answer 200 before the import is
        // posted.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/DataFileImport/Create?dataFileId={fileId}&module=10&businessObject=117")).StatusCode);
        // Only the module, business object and file id are posted; no field mapping is sent.
        var import = await PostFormAsync(browser, "/DataFileImport/Create", new() { ["Import.Module"] = "10", ["Import.BusinessObject"] = "117", ["Import.ImportFileId"] = fileId! });
        Assert.True(import.Value<bool>("Succeed"), import.ToString());
        var importId = import.Value<string>("DataFileImportId");
        // A login without import rights is refused the run.
        using (var other = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, Pelbefen.Shared.PermissionCode.AccessToPreviewAttributeList))
            Assert.Contains("/Accounts/AccessDenied", (await other.GetAsync($"/DataFileImport/DoImport?importId={importId}&modelId={Guid.Empty}")).Headers.Location?.OriginalString);
        // The admin runs the same import, and DoImport answers with the plain text true.
        Assert.Equal("true", await browser.GetStringAsync($"/DataFileImport/DoImport?importId={importId}&modelId={Guid.Empty}"));

        var imports = await PostFormAsync(browser, "/DataFileImport/All?module=10&businessObjects=117", new() { ["page"] = "1", ["pageSize"] = "50" });
        // The import is found in the list by its id; Single throws if it is missing or doubled.
        var done = imports["Data"]!.Single(x => x.Value<string>("Id") == importId);
        Assert.Equal(2, done.Value<int>("Status"));
        // The one data row of the sheet must give exactly one created record.
        Assert.Equal(1, done["ImportResult"]!.Value<int>("NumberOfRecordsCreated"));
    }

    [Fact]
    public async Task AssetImport_PostedByALoginHoldingOnlyTheCmdbImportRight_IsRefused_AsItsFormIs()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The suffix keeps the asset name unique, and the second column names the asset type.
        var fileId = await UploadSpreadsheetAsync(browser, ["Name", "Asset type - full path"], ["Refused " + Guid.NewGuid().ToString("N")[..6], "Workstation"]);
        // The admin renders the form first, so the other login posts a complete form and is
        // refused for rights, not for missing fields.
        var form = FormFields(await browser.GetStringAsync($"/DataFileImport/Create?dataFileId={fileId}&module=3&businessObject=1"));
        using var other = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport);
        Assert.Contains("/Accounts/AccessDenied", (await other.GetAsync($"/DataFileImport/Create?dataFileId={fileId}&module=3&businessObject=1")).Headers.Location?.OriginalString);
        // Both the GET and the POST of the form must redirect the narrower login to the
        // access-denied page.
        Assert.Contains("/Accounts/AccessDenied", (await other.PostAsync("/DataFileImport/Create", new FormUrlEncodedContent(form))).Headers.Location?.OriginalString);
    }

    [Fact]
    public async Task UserGroupSpreadsheet_ImportedWithItsFieldMappings_StoresTheGroup()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Imported group " + Guid.NewGuid().ToString("N")[..6];
        // The three headers match the group's field names, and "admin" fills the members column.
        var fileId = await UploadSpreadsheetAsync(browser, ["Name", "Description", "Members"], [name, "From a spreadsheet", "admin"]);

        // Structures (2), user groups (133): the form maps the file's columns to the group's fields by their names.
        var form = FormFields(await browser.GetStringAsync($"/DataFileImport/Create?dataFileId={fileId}&module=2&businessObject=133"));
        // All three columns must get a non-empty destination attribute from the form's own
        // defaults; the form is posted unchanged.
        Assert.Equal(3, form.Keys.Count(x => x.EndsWith("].DestinationAttributeId") && x.Contains("FieldsMapping") && form[x].Length > 0));
        var import = await PostFormAsync(browser, "/DataFileImport/Create", form);
        Assert.True(import.Value<bool>("Succeed"), import.ToString());
        // The import is created and then run in two calls, and DoImport must answer with the plain
        // text true.
        Assert.Equal("true", await browser.GetStringAsync($"/DataFileImport/DoImport?importId={import.Value<string>("DataFileImportId")}&modelId={Guid.Empty}"));

        var groups = await PostFormAsync(browser, "/UserGroups/All", new() { ["page"] = "1", ["pageSize"] = "200" });
        // The stored group is found by its unique name, and its description must be the one from
        // the sheet.
        Assert.Equal("From a spreadsheet", groups["Data"]!.Single(x => x.Value<string>("Name") == name).Value<string>("Description"));
    }

    [Fact]
    public async Task InfoPanel_ChosenInTheIssueSettings_IsShownAfterAnIssueIsCreated()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The id of the first notification template; indexing [0] throws if no template is stored.
        var template = (await PostFormAsync(browser, "/NotificationTemplates/All", new() { ["page"] = "1", ["pageSize"] = "1" }))["Data"]![0]!.Value<string>("Id")!;
        // The current settings are kept in settings so the finally block can restore them.
        var settings = FormFields(await browser.GetStringAsync("/Configurations/IssueGeneral"));
        const string agentPanel = "ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId", clientPanel = "ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId";
        // A copy of the current settings with both the agent and the non-agent info-panel template
        // set to the same template.
        var chosen = new Dictionary<string, string>(settings) { [agentPanel] = template, [clientPanel] = template };
        // The settings are global and shared by every test, so the finally block restores them
        // even when an assertion fails.
        try
        {
            // This settings page answers a plain status, so PostAsync is used directly instead of
            // PostFormAsync, which would parse JSON.
            Assert.Equal(HttpStatusCode.OK, (await browser.PostAsync("/Configurations/IssueGeneral", new FormUrlEncodedContent(chosen))).StatusCode);
            var issueId = await CreateIssueAsync(browser, "Panel source");

            // With a template chosen, the console must ask for the info panel after an issue is
            // created.
            Assert.True((await GetJsonAsync(browser, "/InfoPanels/ShowInfoPanelAfterIssueCreate")).Value<bool>("value"));
            // The rendered panel must mention the issue's topic.
            Assert.Contains("Panel source", await browser.GetStringAsync($"/InfoPanels/GetInfoPanelAfterIssueCreate?issueId={issueId}"));
        }
        finally
        {
            // The restore's response is not checked.
            await browser.PostAsync("/Configurations/IssueGeneral", new FormUrlEncodedContent(settings));
        }
        // Without a chosen template the panel is not offered.
        Assert.False((await GetJsonAsync(browser, "/InfoPanels/ShowInfoPanelAfterIssueCreate")).Value<bool>("value"));
    }

    [Fact]
    public async Task IssuesListWidget_DataAction_ListsAnIssueWithItsNewCommentFlag()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A fresh issue that no one has commented on.
        var issueId = await CreateIssueAsync(browser, "Widget row");

        // The issue list widget reads its rows with the new-comment flag, which no stored column holds.
        var rows = await PostFormAsync(browser, "/Issues/AllForGrid?includeServiceCompanies=true&includeSLA=true&includeHasNewComment=true", new() { ["page"] = "1", ["pageSize"] = "500" });
        // The new issue must be on this page, and its new-comment flag must be false.
        Assert.False(rows["Data"]!.Single(x => x.Value<string>("Id") == issueId).Value<bool>("HasNewComment"));
    }

    /// <summary>An issue created through the issue form, with its topic and description set; its id.</summary>
    private static async Task<string> CreateIssueAsync(HttpClient browser, string topic, string query = "")
    {
        // FollowAsync follows the response's redirects; Item2 is the final page's HTML, from which
        // the form is built.
        var page = (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm" + query))).Item2;
        // All fields the rendered form would post, before the topic and description are filled in.
        var issue = FormFields(page);
        foreach (var label in new[] { "Topic", "Description" })
        {
            // The attribute index comes from the label whose text starts with "Topic" or
            // "Description", and both attributes get the same text.
            issue[$"Attributes[{Regex.Match(page, $"<label for=\"Attributes_(\\d+)__value\"[^>]*>{label}").Groups[1].Value}].StringValue"] = topic;
        }
        // The optional query, such as an issueCategoryId, only changes the form that is fetched;
        // the create post itself takes no query.
        var created = await PostFormAsync(browser, "/Issues/Create", issue);
        Assert.True(created.Value<bool>("success"), created.ToString());
        return created.Value<string>("id")!;
    }

    /// <summary>
    /// Writes a workbook with the headers in row 1 and one data row in row 2, uploads it and
    /// returns the id the server gives the file; row must have at least as many cells as header.
    /// </summary>
    internal static async Task<string> UploadSpreadsheetAsync(HttpClient browser, string[] header, string[] row)
    {
        using var workbook = new ClosedXML.Excel.XLWorkbook();
        var sheet = workbook.AddWorksheet("Sheet1");
        // Column i+1 gets both the header and the value at the same index, so the columns line up
        // by position.
        for (var i = 0; i < header.Length; i++)
        {
            sheet.Cell(1, i + 1).Value = header[i];
            sheet.Cell(2, i + 1).Value = row[i];
        }
        using var stream = new MemoryStream();
        // The workbook is saved to memory and sent as bytes, so no file is written to disk.
        workbook.SaveAs(stream);
        var file = new ByteArrayContent(stream.ToArray());
        file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        // The file goes under the multipart field "dataFileList" with the name data.xlsx and the
        // Excel media type.
        var upload = await browser.PostAsync("/DataFileImport/UploadDataFile?type=DataBase", new MultipartFormDataContent { { file, "dataFileList", "data.xlsx" } });
        // The upload's JSON reply names the stored file under "fileId".
        return JObject.Parse(await upload.Content.ReadAsStringAsync()).Value<string>("fileId")!;
    }

    /// <summary>The fields a rendered form posts: inputs (checked boxes only), text areas and each select's option.</summary>
    internal static Dictionary<string, string> FormFields(string page)
    {
        // Keys are the fields' name attributes and values are the decoded strings to post.
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            // The first input of each name wins. A checked checkbox is kept, and an unchecked one
            // is skipped, so a later input with the same name, such as a hidden false, supplies
            // the value.
            if (name.Length > 0 && !form.ContainsKey(name) && !(input.Value.Contains("type=\"checkbox\"") && !input.Value.Contains("checked")))
            {
                // An input without a value attribute posts an empty string, because the failed
                // match yields an empty group.
                form[name] = WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
        }
        // A newline right after the opening tag is dropped, as browsers do; Singleline lets the
        // content span several lines.
        foreach (Match area in Regex.Matches(page, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>\n?(.*?)</textarea>", RegexOptions.Singleline))
        {
            // Text areas overwrite any input of the same name found earlier.
            form[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value);
        }
        foreach (Match select in Regex.Matches(page, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // As a browser posts it: the selected option, else the first; a select without options posts nothing.
            var option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            option = option.Success ? option : Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (option.Success)
            {
                // The option value is posted as it stands, with no HTML decoding, unlike inputs
                // and text areas.
                form[select.Groups[1].Value] = option.Groups[1].Value;
            }
        }
        return form;
    }

    private static async Task<Dictionary<string, string>> AnnouncementFormAsync(HttpClient browser, string title, string? widgetId)
    {
        // The translation ids and entry names come from the page, so the form matches the
        // languages configured on the server.
        var page = await browser.GetStringAsync("/Announcements/Create");
        var form = TranslationFields(page, "Title", title);
        // The content editor's fields are merged into the title editor's fields, and every
        // language gets the same fixed text.
        foreach (var (key, value) in TranslationFields(page, "Content", "Servers are down at ten."))
        {
            form[key] = value;
        }
        form["SelectedVisibility"] = "Default";
        // Every announcement built here requires confirmation, which the confirmation test relies
        // on.
        form["ConfirmationRequired"] = "true";
        // Without a widget id, no WidgetDefinitionId field is posted at all.
        if (widgetId != null)
        {
            form["WidgetDefinitionId"] = widgetId;
        }
        return form;
    }

    /// <summary>The hidden fields of an inline translation editor, with every language's text set.</summary>
    internal static Dictionary<string, string> TranslationFields(string page, string prefix, string text)
    {
        // Keys are field names such as "Title.Id" and "Title.Entries[0].Text".
        var form = new Dictionary<string, string>();
        // Matches only hidden inputs whose name is the prefix plus "Id", or the prefix plus a dot
        // and more, so other editors on the page are left out.
        foreach (Match field in Regex.Matches(page, $"<input type=\"hidden\"[^>]*name=\"({Regex.Escape(prefix)}(?:Id|\\.[^\"]+))\"[^>]*>"))
        {
            var value = Regex.Match(field.Value, "value=\"([^\"]*)\"");
            // A hidden field without a value attribute is posted as an empty string.
            form[field.Groups[1].Value] = value.Success ? value.Groups[1].Value : "";
        }
        // The translation id is copied to the prefix + "Id" name as well, for example from
        // "Title.Id" to "TitleId"; the indexer throws if the page has no "Title.Id" field.
        form[prefix + "Id"] = form[prefix + ".Id"];
        // Any element named like an entry's text is set, hidden or not, so every language gets the
        // same text.
        foreach (Match entry in Regex.Matches(page, $"name=\"({Regex.Escape(prefix)}\\.Entries\\[\\d+\\]\\.Text)\""))
        {
            form[entry.Groups[1].Value] = text;
        }
        return form;
    }

    internal static async Task<JToken> GetJsonAsync(HttpClient browser, string url)
    {
        // Any status other than 200, including a redirect, fails the test before the body is
        // parsed.
        var response = await browser.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // JToken is returned because some actions answer with a bare array, as Dashboards/All
        // does.
        return JToken.Parse(await response.Content.ReadAsStringAsync());
    }

    internal static async Task<JObject> PostFormAsync(HttpClient browser, string url, Dictionary<string, string> form)
    {
        // The dictionary is sent URL-encoded, as a browser posts a form.
        var response = await browser.PostAsync(url, new FormUrlEncodedContent(form));
        var body = await response.Content.ReadAsStringAsync();
        // The failure message holds the URL, the numeric status and the body, so a server error
        // page shows in the test output.
        Assert.True(response.StatusCode == HttpStatusCode.OK, $"{url}: {(int)response.StatusCode} {body}");
        // The body must be a JSON object; an array or HTML throws while parsing.
        return JObject.Parse(body);
    }

    [Fact]
    public async Task IssueReport_WithADateSeries_LabelsEachRowWithItsDay()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two issues make sure the series has rows to check.
        await CreateIssueAsync(browser, "Dated series");
        await CreateIssueAsync(browser, "Dated series too");

        // The series is bucketed by day like a date category, so every row's Field is a day, not "-".
        var run = await PostFormAsync(browser, "/Issues/AllReportData?categoryField=IssueCategoryId&field=CreatedDate&metricsItem=Issue", new() { ["page"] = "1", ["pageSize"] = "500" });
        Assert.NotEmpty(run["Data"]!);
        // Every row's Field must be a date written as year.month.day with dots.
        Assert.All(run["Data"]!, x => Assert.Matches(@"^\d{4}\.\d{2}\.\d{2}$", x.Value<string>("Field")));
    }

    [Fact]
    public async Task IssueReport_FilteredToOneCategoryThroughItsDialog_ChartsAndExportsThatCategoryOnly()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Report category " + Guid.NewGuid().ToString("N")[..6];
        // The id of the issue type whose system code is the incident code; Single requires exactly
        // one.
        var incident = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Incident)["Id"]!.ToString();
        // The category gets the same name in the first two languages and belongs to the incident
        // type.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = name, ["IssueCategory.Name.Entries[1].Text"] = name, ["IssueCategory.IssueTypeId"] = incident,
        });
        var category = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        // Two issues go into the new category and one outside it, so the expected count of 2 shows
        // the filter works.
        await CreateIssueAsync(browser, "In the report", $"?issueCategoryId={category}");
        await CreateIssueAsync(browser, "In the report too", $"?issueCategoryId={category}");
        await CreateIssueAsync(browser, "Outside the report");

        // The dialog as rendered, grouped by category and filtered to the new one.
        var page = await browser.GetStringAsync("/Reports/Create?module=0&businessObject=0");
        // The dialog's defaults, including the aggregate select that the data request reads below,
        // come from the rendered page.
        var form = FormFields(page);
        foreach (var (key, value) in TranslationFields(page, "Name", "Issues of " + name))
        {
            form[key] = value;
        }
        form["ReportDefinitionTypeSystemCode"] = "32542464-0e48-4bce-9242-8ab48ba0d65b"; // user defined
        form["ChartType"] = "Column";
        form["Configuration.CategoryField"] = "IssueCategoryId";
        // The filter is stored as JSON with an "and" logic and one equality on the category id,
        // for example
        // {"logic":"and","filters":[{"field":"HorizonFilter.IssueCategoryId","operator":"eq","value":"<id>"}]}.
        form["Configuration.Filters"] = $"{{\"logic\":\"and\",\"filters\":[{{\"field\":\"HorizonFilter.IssueCategoryId\",\"operator\":\"eq\",\"value\":\"{category}\"}}]}}";
        var created = await PostFormAsync(browser, "/Reports/Create", form);
        Assert.True(created.Value<bool>("succeed"), created.ToString());

        // The chart's data, asked for with the stored aggregate and filter, counts the category's two issues alone.
        var run = await PostFormAsync(browser, $"/Issues/AllReportData?categoryField=IssueCategoryId&field=IssueCategoryId&metricsItem=Issue&aggregateFunctionType={form["Configuration.Aggregate"]}",
            new() { ["page"] = "1", ["pageSize"] = "50", ["filter"] = $"HorizonFilter.IssueCategoryId~eq~'{category}'" });
        // The one row, labelled with the category's name, must count both issues in the category.
        Assert.Equal(2, run["Data"]!.Single(x => x.Value<string>("CategoryField") == name).Value<double>("Data"));
        Assert.Single(run["Data"]!);

        // The export holds that group alone, under a header naming the filter's category.
        var export = await browser.GetAsync($"/Reports/ExportExcel?id={created.Value<string>("id")}");
        using var workbook = new ClosedXML.Excel.XLWorkbook(await export.Content.ReadAsStreamAsync());
        var sheet = workbook.Worksheet(1);
        // Row 2 of the sheet holds the header that names the filter's category.
        Assert.Contains(name, sheet.Cell(2, 1).GetString());
        var dataColumn = sheet.Row(3).CellsUsed().Single(x => x.GetString() == "Data").Address.ColumnNumber;
        // Below its header, the Data column must hold a single cell with the text 2.
        Assert.Equal(new[] { "2" }, sheet.Column(dataColumn).CellsUsed().Skip(1).Select(x => x.GetString()));
    }

    [Fact]
    public async Task WorkTimeReport_GroupedByPerson_ItsGroupOfOnePersonOpenedAsTheWorkLogList_ListsThatPersonsWorkLogsAlone()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The admin's work on one issue, a new person's on it and on another.
        var person = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Ola", ["LastName"] = "Worker" })).Value<string>("id")!;
        var issues = new[] { await CreateIssueAsync(browser, "Worked by two"), await CreateIssueAsync(browser, "Worked by one") };
        // The admin logs 5 minutes on the first issue with no work type; these minutes must not
        // appear in the person's list.
        await ServiceDeskConsoleTests.LogWorkAsync(console, browser, issues[0], "", "0:05");
        foreach (var (issue, time) in new[] { (issues[0], "0:03"), (issues[1], "0:07") })
        {
            // The new person logs 3 minutes on the first issue and 7 on the second.
            var logged = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/IssueWorkLogs/Create?issueId={issue}", "/IssueWorkLogs/Create", new() { ["WorkTimeStr"] = time, ["PersonId"] = person });
            Assert.True(logged.Value<bool>("Status"), logged.ToString());
        }

        // A work-time report grouped by person, made through its dialog.
        var page = await browser.GetStringAsync("/Reports/Create?module=0&businessObject=116");
        var form = FormFields(page);
        foreach (var (key, value) in TranslationFields(page, "Name", "Work time per person"))
        {
            form[key] = value;
        }
        // Only the aggregate field is set; everything else keeps the dialog's defaults.
        form["Configuration.AggregateField"] = "15";
        var created = await PostFormAsync(browser, "/Reports/Create", form);
        Assert.True(created.Value<bool>("succeed"), created.ToString());

        // The person's group opened as the work-log list; its grid's rows are that person's two work logs.
        var list = await browser.GetStringAsync($"/IssueWorkLogs/Index?reportId={created.Value<string>("id")}&reportGroupingObjectId={person}");
        var rows = await PostFormAsync(browser, Regex.Match(list, "/IssueWorkLogs/AllForGrid\\?reportId[^&\"]*").Value.Replace("\\u0026", "&"), new() { ["page"] = "1", ["pageSize"] = "500" });
        // Ordered, the minutes must be exactly 3 and 7, so the admin's 5 minutes are not among
        // them.
        Assert.Equal(new[] { 3, 7 }, rows["Data"]!.Select(x => x.Value<int>("WorkTime")).Order());
        Assert.All(rows["Data"]!, x => Assert.Equal(person, x.Value<string>("PersonId")));
    }
}
