/*
 * Drives the Web.Console application through signed-in HTTP clients from the shared fixture. Each
 * step follows the same pattern: load a page, scrape its inputs and selects into a name-to-value
 * dictionary with Fields, change a few entries, post the form back, then read the result from a
 * grid data action (GridAsync) or a JSON action. Screens that the licence check locks over HTTP
 * are reached by calling their controllers in process through the fixture's CallAsync. Their views
 * are rendered with RenderAsync after WithSessionAsync restores the admin, or their grid's read
 * action is invoked by reflection in GridRowsAsync. All tests write to the same server data. Names
 * therefore carry random suffixes, and tests that change shared settings put them back in finally
 * blocks.
 */
extern alias WebConsole;

using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.Asset;
using WebConsole::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using AssetsController = WebConsole::Pelbefen.Web.Console.Controllers.AssetsController;
using DocumentsController = WebConsole::Pelbefen.Web.Console.Controllers.DocumentsController;
using ManageDocumentsController = WebConsole::Pelbefen.Web.Console.Controllers.ManageDocumentsController;

namespace Pelbefen.Tests;

/// <summary>
/// Forms, attributes, dictionaries, translations, UI views, files and documents (jobs 13 and 14),
/// done through Web.Console as the signed-in admin; the document screens behind the licence check
/// are run through the console's own controller and services.
/// </summary>
[Collection("Web programs")]
public class FormsDocumentsConsoleTests
{
    /// <summary>
    /// The collection fixture that xUnit injects for the "Web programs" collection. It hands out
    /// signed-in clients and runs controller actions inside the console's own service scope.
    /// </summary>
    private readonly WebConsoleFixture console;

    public FormsDocumentsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task Dictionary_CreatedThroughItsForm_IsListed_AndAnEditAddsAValue()
    {
        // Each test gets its own signed-in client, and the using declaration disposes it when the
        // test ends.
        using var browser = await console.CreateSignedInBrowserAsync();
        // Six hex characters from a new GUID make the name unique per run, so the Single lookups
        // by name below cannot pick up rows left by earlier runs.
        var name = "Colours" + Guid.NewGuid().ToString("N")[..6];

        // FollowAsync follows any redirects, and the list page must end with 200 OK before the
        // create form is loaded.
        Assert.Equal(HttpStatusCode.OK, (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/DictionaryDefinitions"))).Status);
        // Fields turns the rendered create form into what a browser would post. Values[0].Value is
        // the first row of the dictionary's value list.
        var form = Fields(await Page(browser, "/DictionaryDefinitions/Create"));
        form["Name"] = name;
        form["Values[0].Value"] = "Red";
        await AssertPostSucceedsAsync(browser, "/DictionaryDefinitions/Create", form);

        // Single fails if the name appears twice or not at all, which is why the name needs the
        // suffix.
        var created = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == name);
        var id = created.GetProperty("Id").GetString();

        // The edit page renders the stored Red as Values[0], so filling Values[1] adds Green
        // alongside it instead of replacing it. The read-back below expects both.
        form = Fields(await Page(browser, $"/DictionaryDefinitions/Edit?id={id}"));
        form["Values[1].Value"] = "Green";
        await AssertPostSucceedsAsync(browser, "/DictionaryDefinitions/Edit", form);

        var values = await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={id}");
        // The texts are sorted before comparing, so the order in which the action returns values
        // does not matter.
        Assert.Equal(new[] { "Green", "Red" }, values.EnumerateArray().Select(x => x.GetProperty("Value").GetString()).Order());

        // A value left blank is refused by the dictionary's own rule.
        form["Values[1].Value"] = "";
        // The same edit form, now with its second value blank. PostSucceedsAsync returns false
        // both for an error status and for a JSON reply whose success flag is false.
        Assert.False(await PostSucceedsAsync(browser, "/DictionaryDefinitions/Edit", form));

        // Remove is a plain GET that answers 204 No Content. The grid read afterwards proves the
        // row is gone.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/DictionaryDefinitions/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(await GridAsync(browser, "/DictionaryDefinitions/All"), x => x.GetProperty("Name").GetString() == name);
    }

    [Fact]
    public async Task Translation_CreatedAndEdited_IsReadBackFromTheGrid()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // An eight-character suffix on a fixed prefix keeps the key unique, and the grid filter
        // below matches it exactly.
        var key = "GTest_" + Guid.NewGuid().ToString("N")[..8];

        var form = Fields(await Page(browser, "/Translations/Create"));
        form["Key"] = key;
        // Every field whose name ends in .Text is filled, whichever entries the page renders, so
        // no translation text is posted empty. ToList copies the keys first because the loop
        // writes to the same dictionary.
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Hello";
        // Create answers JSON with a lowercase success flag and the new translation's id under
        // Value.
        var created = await PostJsonAsync(browser, "/Translations/Create", form);
        Assert.True(created.GetProperty("success").GetBoolean());
        var id = created.GetProperty("Value").GetString();

        form = Fields(await Page(browser, $"/Translations/Edit?id={id}"));
        // Only the first .Text entry is changed. The grid check below looks for that one changed
        // text among the entries.
        var first = form.Keys.First(k => k.EndsWith(".Text"));
        form[first] = "Changed";
        await AssertPostSucceedsAsync(browser, "/Translations/Edit", form);

        // The extra query is sent in Kendo's field~operator~'value' filter syntax, in the same
        // form body as the paging values.
        var row = (await GridAsync(browser, "/Translations/All", $"filter=Key~eq~'{key}'")).Single();
        Assert.Contains(row.GetProperty("Entries").EnumerateArray(), e => e.GetProperty("Text").GetString() == "Changed");

        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/Translations/Remove?id={id}")).StatusCode);
        Assert.Empty(await GridAsync(browser, "/Translations/All", $"filter=Key~eq~'{key}'"));
    }

    [Fact]
    public async Task TranslationSpreadsheet_WithoutAKeyColumn_IsListedAsFailedWithItsReason()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A helper from another test class uploads a sheet whose header row is Name and EN with
        // one data row. There is no Key column, which is the failure being checked.
        var fileId = await DashboardsReportsConsoleTests.UploadSpreadsheetAsync(browser, ["Name", "EN"], ["GTest.NoKey", "Hello"]);
        // Settings (10), translations (117).
        var import = await PostJsonAsync(browser, "/DataFileImport/Create", new() { ["Import.Module"] = "10", ["Import.BusinessObject"] = "117", ["Import.ImportFileId"] = fileId });
        var importId = import.GetProperty("DataFileImportId").GetString();
        // DoImport runs the import with an empty model id. The page must still load with 200 OK
        // even though the import itself fails.
        await Page(browser, $"/DataFileImport/DoImport?importId={importId}&modelId={Guid.Empty}");

        // The module and business object are given in the query string, while GridAsync posts the
        // paging in the body. The row is found by the import id returned when it was created.
        var row = (await GridAsync(browser, "/DataFileImport/All?module=10&businessObjects=117")).Single(x => x.GetProperty("Id").GetString() == importId);
        Assert.Equal(3, row.GetProperty("Status").GetInt32()); // Error
        // The failure reason is kept as exact text in ImportResult.ExceptionString, so a change of
        // wording breaks this check.
        Assert.Equal("Key column not found in the import file.", row.GetProperty("ImportResult").GetProperty("ExceptionString").GetString());
    }

    [Fact]
    public async Task AttributeDefinition_CreatedThroughItsForm_IsListed_AndADictionaryTypeNeedsADictionary()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GSerial" + Guid.NewGuid().ToString("N")[..6];

        var form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        form["Attribute.Name"] = name;
        // Data type 3 is the text attribute also used by AddAttributeToTheDocumentFormAsync. It
        // needs no dictionary, so the create post must succeed.
        form["Attribute.DataTypeId"] = "3";
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Serial";
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", form);
        Assert.Contains(await GridAsync(browser, "/DocumentAttributes/All"), x => x.GetProperty("Name").GetString() == name);

        // A dictionary-value attribute without a dictionary definition is refused.
        form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        form["Attribute.Name"] = name + "D";
        // Data type 5 needs a dictionary. The form posts whatever the page rendered for the
        // dictionary field, and the create must be refused.
        form["Attribute.DataTypeId"] = "5";
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Kind";
        Assert.False(await PostSucceedsAsync(browser, "/DocumentAttributes/Create", form));
    }

    [Fact]
    public async Task OrganizationPersonAttribute_IsKeptFromALoginThatMayOnlyViewAttributes_AndRemovedByTheAdmin()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..6];
        // Both the create and the edit form are loaded while the admin is signed in, because the
        // restricted login is refused those pages and could not scrape them itself.
        var form = Fields(await Page(browser, "/OrganizationPersonAttributes/Create"));
        form["Attribute.Name"] = "GRank" + suffix;
        form["Attribute.DataTypeId"] = "3";
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Rank";
        await AssertPostSucceedsAsync(browser, "/OrganizationPersonAttributes/Create", form);
        var id = (await GridAsync(browser, "/OrganizationPersonAttributes/All")).Single(x => x.GetProperty("Name").GetString() == "GRank" + suffix).GetProperty("Id").GetString();
        var edit = Fields(await Page(browser, $"/OrganizationPersonAttributes/Edit?id={id}"));

        // The viewer is a second client that holds only the preview permission. It is disposed
        // when the block ends, and the admin's browser is used again after that.
        using (var viewer = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, PermissionCode.AccessToPreviewAttributeList))
        {
            // The create and edit forms are both renamed to a marker. If either post had been
            // accepted, a row with the marker name would appear in the checks after the block.
            form["Attribute.Name"] = edit["Attribute.Name"] = "GRankViewed" + suffix;
            // A refused post answers a redirect whose Location contains AccessDenied. A missing
            // Location header gives null and also fails the check.
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/OrganizationPersonAttributes/Create", new FormUrlEncodedContent(form))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/OrganizationPersonAttributes/Edit", new FormUrlEncodedContent(edit))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.GetAsync($"/OrganizationPersonAttributes/Remove?id={id}")).Headers.Location?.OriginalString);
        }
        // The attribute is still listed, so the refused Remove did not delete it. The next line
        // shows that the marker name was never stored by create or edit.
        Assert.Contains(await GridAsync(browser, "/OrganizationPersonAttributes/All"), x => x.GetProperty("Id").GetString() == id);
        Assert.DoesNotContain(await GridAsync(browser, "/OrganizationPersonAttributes/All"), x => x.GetProperty("Name").GetString() == "GRankViewed" + suffix);

        // Only the admin's Remove goes through, answering 204 No Content.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/OrganizationPersonAttributes/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(await GridAsync(browser, "/OrganizationPersonAttributes/All"), x => x.GetProperty("Id").GetString() == id);
    }

    [Fact]
    public async Task DocumentAttribute_IsKeptFromALoginThatMayOnlyViewDocumentAttributes_AndRemovedByTheAdmin()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        form["Attribute.Name"] = "GShelf" + suffix;
        form["Attribute.DataTypeId"] = "3";
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Shelf";
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", form);
        var id = (await GridAsync(browser, "/DocumentAttributes/All")).Single(x => x.GetProperty("Name").GetString() == "GShelf" + suffix).GetProperty("Id").GetString();
        var edit = Fields(await Page(browser, $"/DocumentAttributes/Edit?id={id}"));

        // The same refusal checks as for person attributes, here with the preview permission for
        // document attributes.
        using (var viewer = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, PermissionCode.AccessToPreviewDocumentAttributeList))
        {
            form["Attribute.Name"] = edit["Attribute.Name"] = "GShelfViewed" + suffix;
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/DocumentAttributes/Create", new FormUrlEncodedContent(form))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/DocumentAttributes/Edit", new FormUrlEncodedContent(edit))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.GetAsync($"/DocumentAttributes/Remove?id={id}")).Headers.Location?.OriginalString);
        }
        Assert.Contains(await GridAsync(browser, "/DocumentAttributes/All"), x => x.GetProperty("Id").GetString() == id);
        Assert.DoesNotContain(await GridAsync(browser, "/DocumentAttributes/All"), x => x.GetProperty("Name").GetString() == "GShelfViewed" + suffix);

        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/DocumentAttributes/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(await GridAsync(browser, "/DocumentAttributes/All"), x => x.GetProperty("Id").GetString() == id);
    }

    [Fact]
    public async Task FormTab_CreatedOnAForm_ShowsOnTheFormDesigner_AndAConditionTypeIsChosen()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var label = "Tab" + Guid.NewGuid().ToString("N")[..6];
        // The seeded document form (form type 3).
        var DocumentFormId = (await GridAsync(browser, "/FormDefinitions/All")).First(x => x.GetProperty("Type").GetInt32() == 3).GetProperty("Id").GetString();

        // The create dialog takes the form's id from the query, and Fields carries it back in the
        // posted form.
        var form = Fields(await Page(browser, $"/FormAttributeTabs/Create?formId={DocumentFormId}"));
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = label;
        await AssertPostSucceedsAsync(browser, "/FormAttributeTabs/Create", form);

        // This designer HTML is kept and reused below: for the tab label, for the designer's
        // fields, for the next attribute index, for the first attribute's id and for the new tab's
        // id.
        var designer = await Page(browser, $"/FormDefinitions/Details?id={DocumentFormId}");
        Assert.Contains(label, designer);

        // An attribute added in the designer is saved on the form.
        var name = "GField" + Guid.NewGuid().ToString("N")[..6];
        var attribute = Fields(await Page(browser, "/DocumentAttributes/Create"));
        attribute["Attribute.Name"] = name;
        attribute["Attribute.DataTypeId"] = "3";
        foreach (var text in attribute.Keys.Where(k => k.EndsWith(".Text")).ToList())
            attribute[text] = name;
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", attribute);
        var attributeId = (await GridAsync(browser, "/DocumentAttributes/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();
        var fields = Fields(designer);
        // Counting the Attributes[n].Attribute.Id inputs gives the next free index. With rows 0 to
        // 3 rendered it is 4, so the new row is appended. The whole designer form is posted, so
        // the existing rows are kept.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        fields[$"Attributes[{next}].Attribute.Id"] = attributeId!;
        fields[$"Attributes[{next}].Label"] = name;
        fields[$"Attributes[{next}].LayoutSectionNumber"] = "1";
        var saved = await browser.PostAsync("/DocumentAttributes/SaveAttributes", new FormUrlEncodedContent(fields));
        // SaveAttributes answers with a redirect on success rather than JSON, so the status code
        // is the success check here.
        Assert.Equal(HttpStatusCode.Redirect, saved.StatusCode);
        // The designer shows each placed attribute's name inside spaced parentheses, which is the
        // text looked for.
        Assert.Contains($"( {name} )", await Page(browser, $"/FormDefinitions/Details?id={DocumentFormId}"));

        // A document-type visibility condition on a form attribute, of the kind the type choice offers.
        var formAttributeId = Regex.Match(designer, "name=\"Attributes\\[0\\]\\.Id\" value=\"([^\"]+)\"").Groups[1].Value;
        var kinds = await Page(browser, $"/FormAttributeConditions/SelectType?formId={DocumentFormId}");
        // The type chooser must offer option 29, the condition type whose create dialog is opened
        // next.
        Assert.Contains("value=\"29\"", kinds);
        var condition = Fields(await Page(browser, $"/FormAttributeConditions/Create?conditionTypeId=29&formAttributeId={formAttributeId}"));
        condition["Name"] = "Contracts only";
        // The first document type that GetAll returns is used. Indexing the JSON array with [0]
        // fails if there are no types.
        condition["DocumentTypeIds"] = (await JsonAsync(browser, "/DocumentTypes/GetAll"))[0].GetProperty("Id").GetString()!;
        await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Create", condition);
        var conditionId = (await GridAsync(browser, $"/FormAttributeConditions/All?formAttributeId={formAttributeId}")).Single(x => x.GetProperty("Name").GetString() == "Contracts only").GetProperty("Id").GetString();
        // A login that may add conditions but not edit them is refused the remove; the condition stays.
        using (var viewer = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, PermissionCode.AccessToPreviewAttributeList))
            Assert.Contains("/Accounts/AccessDenied", (await viewer.GetAsync($"/FormAttributeConditions/Remove?id={conditionId}")).Headers.Location?.OriginalString);
        // The condition is still listed after the restricted login's Remove, so the refusal left
        // it in place.
        Assert.Contains(await GridAsync(browser, $"/FormAttributeConditions/All?formAttributeId={formAttributeId}"), x => x.GetProperty("Id").GetString() == conditionId);
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/FormAttributeConditions/Remove?id={conditionId}")).StatusCode);
        // Empty expects this first attribute to have had no other conditions, so only the one
        // created here was removed.
        Assert.Empty(await GridAsync(browser, $"/FormAttributeConditions/All?formAttributeId={formAttributeId}"));

        // SelectType with a chosen condition type answers JSON that echoes conditionTypeId.
        // Without SelectedConditionTypeId the same post must not succeed.
        var chosen = await PostJsonAsync(browser, "/FormDefinitionConditions/SelectType", new() { ["Type"] = "Issue", ["SelectedConditionTypeId"] = "13" });
        Assert.Equal(13, chosen.GetProperty("conditionTypeId").GetInt32());
        Assert.False(await PostSucceedsAsync(browser, "/FormDefinitionConditions/SelectType", new() { ["Type"] = "Issue" }));

        // The tab is renamed and removed from the designer's tab list.
        var tabId = Regex.Match(designer, $"data-id=\"([^\"]+)\">\\s*<td>{label}</td>").Groups[1].Value;
        // Tab edit takes its id as a route segment, not as a query value.
        var tab = Fields(await Page(browser, $"/FormAttributeTabs/Edit/{tabId}"));
        foreach (var text in tab.Keys.Where(k => k.EndsWith(".Text")).ToList())
            tab[text] = label + "Renamed";
        await AssertPostSucceedsAsync(browser, "/FormAttributeTabs/Edit", tab);
        Assert.Contains(label + "Renamed", await Page(browser, $"/FormDefinitions/Details?id={DocumentFormId}"));
        // Remove identifies the tab by the tabId query parameter.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/FormAttributeTabs/Remove?tabId={tabId}")).StatusCode);
        // The renamed label starts with the original label, so its absence shows that the renamed
        // tab itself was removed.
        Assert.DoesNotContain(label, await Page(browser, $"/FormDefinitions/Details?id={DocumentFormId}"));
    }

    [Fact]
    public async Task SeededReservationCondition_OpensWithItsValues_AndSavingKeepsThem()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The reservation form's date field is shown by the seeded "AllDay" condition (all day ticked).
        var formId = Fields(await Page(browser, "/Issues/CreateForm?issueTypeCode=C5F23935-86E9-40CC-AF6B-19806BE4FA68"))["FormId"];
        // The designer row whose text ends in (IssueReservationDate) gives that form attribute's
        // id.
        var formAttributeId = Regex.Match(await Page(browser, $"/FormDefinitions/Details?id={formId}"), "data-id=\"([^\"]+)\">[^<]*\\(IssueReservationDate\\)").Groups[1].Value;
        var conditions = $"/FormAttributeConditions/All?formAttributeId={formAttributeId}";
        // Exactly one seeded condition is expected on the date field. Assert.Single fails on none
        // or on several.
        var seeded = Assert.Single(await GridAsync(browser, conditions));

        var form = Fields(await Page(browser, $"/FormAttributeConditions/Edit?id={seeded.GetProperty("Id").GetString()}"));
        // The edit dialog must render the stored name and value. The tuple compares both in one
        // assertion.
        Assert.Equal(("AllDay", "true"), (form["Name"], form["Value"]));
        // The form is posted back unchanged, and the stored condition must come out exactly as
        // seeded.
        await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Edit", form);
        var saved = Assert.Single(await GridAsync(browser, conditions));
        // After saving, the right operand is stored as the JSON object {"Value":true}. The left
        // operand names the attribute code followed by its type in parentheses.
        Assert.Equal(("AllDay", "{\"Value\":true}", "IssueAllDayReservation(Boolean)"),
            (saved.GetProperty("Name").GetString(), saved.GetProperty("RightOperandValue").GetString(), saved.GetProperty("LeftOperandValue").GetString()));
    }

    [Fact]
    public async Task FormDefinitionCondition_OnAnIssueForm_IsCreatedEditedAndRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GCond" + Guid.NewGuid().ToString("N")[..6];
        // The first form whose Type is 0 gets the condition, and its grid is read by form id.
        var formId = (await GridAsync(browser, "/FormDefinitions/All")).First(x => x.GetProperty("Type").GetInt32() == 0).GetProperty("Id").GetString();
        // The first issue type gives the id that the condition lists.
        var issueTypeId = (await GridAsync(browser, "/IssueTypes/All"))[0].GetProperty("Id").GetString()!;
        var conditions = $"/FormDefinitionConditions/All?formId={formId}";

        var form = Fields(await Page(browser, $"/FormDefinitionConditions/Create?conditionTypeId=13&formId={formId}"));
        form["Name"] = name;
        form["IssueTypeIds"] = issueTypeId;
        await AssertPostSucceedsAsync(browser, "/FormDefinitionConditions/Create", form);
        var id = (await GridAsync(browser, conditions)).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();

        form = Fields(await Page(browser, $"/FormDefinitionConditions/Edit?id={id}"));
        form["Name"] = name + "Edited";
        // IssueTypeIds is set again on the edit post so that the post carries it whatever the edit
        // page renders for that field.
        form["IssueTypeIds"] = issueTypeId;
        await AssertPostSucceedsAsync(browser, "/FormDefinitionConditions/Edit", form);
        // The stored right operand is text that must contain the issue type id, checked together
        // with the new name.
        Assert.Contains(await GridAsync(browser, conditions), x => x.GetProperty("Name").GetString() == name + "Edited" && x.GetProperty("RightOperandValue").GetString()!.Contains(issueTypeId));

        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/FormDefinitionConditions/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(await GridAsync(browser, conditions), x => x.GetProperty("Id").GetString() == id);
    }

    [Fact]
    public async Task UIViewDefinition_CreatedForAGrid_IsListedForItsViewCode_AndKeepsAUserConfiguration()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GView" + Guid.NewGuid().ToString("N")[..6];

        // The create form for a view of the documents grid, with viewType 0.
        var form = Fields(await Page(browser, "/UIViewDefinitions/Create?viewCode=GridDocuments&viewType=0"));
        form["UIViewDefinition.Name"] = name;
        await AssertPostSucceedsAsync(browser, "/UIViewDefinitions/Create", form);

        // With forList=true, AllForViewCode answers a JSON array of views, and the new one is
        // found by its unique name.
        var views = await JsonAsync(browser, "/UIViewDefinitions/AllForViewCode?viewCode=GridDocuments&forList=true");
        var id = views.EnumerateArray().Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/UIViewDefinitions/Edit?id={id}")).StatusCode);

        // The configuration is saved under the key GridSettings for this view, and the data is a
        // JSON text sent as a form field.
        var saved = await browser.PostAsync($"/UserUIConfigurations/AddOrUpdate?key=GridSettings&viewDefinitionId={id}", new FormUrlEncodedContent(new Dictionary<string, string> { ["data"] = "{\"pageSize\":25}" }));
        Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
        // GetByViewDefinition is queried with the view id as key and answers a JSON string, so
        // GetString on the root gives the saved text.
        Assert.Contains("pageSize", (await JsonAsync(browser, $"/UserUIConfigurations/GetByViewDefinition?key={id}")).GetString());
        // A second save updates the configuration, which stays on its view.
        await browser.PostAsync($"/UserUIConfigurations/AddOrUpdate?key=GridSettings&viewDefinitionId={id}", new FormUrlEncodedContent(new Dictionary<string, string> { ["data"] = "{\"pageSize\":50}" }));
        // The second save's page size must be what is read back now, so AddOrUpdate replaced the
        // configuration rather than adding one.
        Assert.Contains("50", (await JsonAsync(browser, $"/UserUIConfigurations/GetByViewDefinition?key={id}")).GetString());
    }

    [Fact]
    public async Task File_Uploaded_IsPreviewed_AttachedToADocument_AndDownloaded()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var documentId = await CreateDocumentAsync(browser, "DOC-" + Guid.NewGuid().ToString("N")[..6]);

        // The upload posts one file part named fileList with the file name note.txt. The helper
        // UploadAsync builds the same part.
        using var upload = new MultipartFormDataContent { { new StringContent("hello file"), "fileList", "note.txt" } };
        var uploadResponse = await browser.PostAsync("/FileUpload/UploadImage?type=0", upload);
        var uploadReply = await uploadResponse.Content.ReadAsStringAsync();
        // If the upload fails, the message shows the status and at most 800 characters of the
        // reply.
        Assert.True(uploadResponse.IsSuccessStatusCode, $"{(int)uploadResponse.StatusCode} {uploadReply[..Math.Min(uploadReply.Length, 800)]}");
        var uploaded = JsonDocument.Parse(uploadReply).RootElement;
        var fileId = uploaded.GetProperty("fileId").GetString();
        // The preview renders the text file's content, and the file id comes from the upload's
        // JSON reply.
        Assert.Contains("hello file", await Page(browser, $"/FileResources/FilePreview?id={fileId}&name=note.txt"));

        // The attachment is linked through ParentDocumentId and FileResourceIds, then found in the
        // document's attachment grid by file id.
        await AssertPostSucceedsAsync(browser, "/Documents/AssignAttachments", new() { ["ParentDocumentId"] = documentId, ["FileResourceIds"] = fileId! });
        Assert.Contains(await GridAsync(browser, $"/Documents/AllRelatedFileAttachments?documentId={documentId}"), x => x.GetProperty("Id").GetString() == fileId);
        // Download answers the stored bytes themselves, so the body equals the uploaded text.
        Assert.Equal("hello file", await (await browser.GetAsync($"/Documents/DownloadFile?id={fileId}&name=note.txt")).Content.ReadAsStringAsync());

        // A file removed from the upload is gone.
        var removed = await UploadAsync(browser, "removed file");
        // RemoveImage takes the file id in the fileList field. After that, Download no longer
        // answers the text. Only its absence is checked, since the reply can be an error page.
        Assert.Equal(HttpStatusCode.OK, (await browser.PostAsync("/FileUpload/RemoveImage?type=0", new FormUrlEncodedContent(new Dictionary<string, string> { ["fileList"] = removed }))).StatusCode);
        Assert.DoesNotContain("removed file", await (await browser.GetAsync($"/Documents/DownloadFile?id={removed}&name=note.txt")).Content.ReadAsStringAsync());

        // The first repository's edit page must render its Name input.
        var repositories = await GridAsync(browser, "/FileRepository/GetAll");
        var repository = repositories.First().GetProperty("Id").GetString();
        Assert.Contains("name=\"Name\"", await Page(browser, $"/FileRepository/Edit?id={repository}"));
    }

    [Fact]
    public async Task DocumentStatusAndType_CreatedThroughTheirForms_AreStored()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var status = "Draft" + Guid.NewGuid().ToString("N")[..6];

        // The status is posted directly without first loading its form, with a name and a hex
        // colour.
        await AssertPostSucceedsAsync(browser, "/DocumentStatuses/Create", new() { ["Name"] = status, ["Color"] = "#00ff00" });
        Assert.Contains(await GridAsync(browser, "/DocumentStatuses/All"), x => x.GetProperty("Name").GetString() == status);

        var form = Fields(await Page(browser, "/DocumentTypes/Create"));
        form["DocumentType.Name"] = "Contract" + Guid.NewGuid().ToString("N")[..6];
        // Only the create post's success is checked for the type. The type is not read back.
        await AssertPostSucceedsAsync(browser, "/DocumentTypes/Create", form);
    }

    [Fact]
    public async Task Documents_StayLockedWithoutALicence_AndTheirScreensWorkBehindTheCheck()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Over HTTP, the licence check answers both document list pages with a redirect to
        // AccessDenied. The same screens are then reached in process below.
        foreach (var locked in new[] { "/Documents", "/ManageDocuments" })
        {
            var response = await browser.GetAsync(locked);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Contains("/Accounts/AccessDenied", response.Headers.Location!.OriginalString);
        }

        var name = "DOC-" + Guid.NewGuid().ToString("N")[..6];
        var documentId = await CreateDocumentAsync(browser, name);

        // CallAsync builds the controller inside the console. WithSessionAsync restores the
        // signed-in admin before Index runs, and RenderAsync writes the view to HTML.
        var index = await console.CallAsync<DocumentsController, string>(c => WithSessionAsync(c, "Index", () => RenderAsync(c, c.Index(null, null))));
        Assert.Contains("GridDocuments", index);
        // ManageDocuments Index returns its result without a Task, so it is wrapped in
        // Task.FromResult to fit the same rendering path.
        Assert.NotEmpty(await console.CallAsync<ManageDocumentsController, string>(c => WithSessionAsync(c, "Index", () => RenderAsync(c, Task.FromResult(c.Index(null))))));

        // The rendered details view of the document created above must show its name.
        var details = await console.CallAsync<DocumentsController, string>(c => WithSessionAsync(c, "Details", () => RenderAsync(c, c.Details(Guid.Parse(documentId), null))));
        Assert.Contains(name, details);

        // The document's own screens open on it: its attachment and assignment dialogs.
        Assert.Contains("fileList", await Page(browser, $"/Documents/AssignAttachments?parentDocumentId={documentId}"));
        // Unlike the list pages, these dialog actions answer 200 OK over HTTP, as Page asserts.
        Assert.Contains("PersonId", await Page(browser, $"/Documents/AssignPerson?parentDocumentId={documentId}"));
        Assert.Contains("GridDocumentHistory", await Page(browser, $"/Documents/GetDocumentHistoryGridView?id={documentId}"));
    }

    [Fact]
    public async Task DataFilter_OfAParentDocumentAttribute_IsSavedAndShownBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        string? attributeId = null;
        // Every document form designer is searched. The loop does not stop early, so if several
        // forms match, the last one wins.
        foreach (var documentForm in (await GridAsync(browser, "/FormDefinitions/All")).Where(x => x.GetProperty("Type").GetInt32() == 3))
        {
            var designer = await Page(browser, $"/FormDefinitions/Details?id={documentForm.GetProperty("Id").GetString()}");
            // The row is found by a Label input whose value contains DocumentParentDocument. Its
            // index then selects the matching Attributes[n].Id input.
            var index = Regex.Match(designer, "name=\"Attributes\\[(\\d+)\\]\\.Label\" value=\"[^\"]*DocumentParentDocument");
            if (index.Success)
                attributeId = Regex.Match(designer, $"name=\"Attributes\\[{index.Groups[1].Value}\\]\\.Id\" value=\"([^\"]+)\"").Groups[1].Value;
        }
        Assert.NotNull(attributeId);

        var url = $"/FormAttributeConditions/Details?attributeId={attributeId}";
        var form = Fields(await Page(browser, url));
        // DataFilters takes Kendo's filter JSON, with the logic and a list of field, operator and
        // value entries.
        form["DataFilters"] = "{\"logic\":\"and\",\"filters\":[{\"field\":\"HorizonFilter.Name\",\"operator\":\"contains\",\"value\":\"GParent\"}]}";
        // The filter is saved by posting to the same Details address, which answers 200 OK.
        Assert.Equal(HttpStatusCode.OK, (await browser.PostAsync(url, new FormUrlEncodedContent(form))).StatusCode);
        // The stored filter comes back HTML-encoded in the input's value attribute, so it is
        // decoded before looking for the text.
        Assert.Contains("GParent", WebUtility.HtmlDecode(Regex.Match(await Page(browser, url), "name=\"DataFilters\" value=\"([^\"]*)\"").Groups[1].Value));
    }

    [Fact]
    public async Task Document_EditedThroughItsForm_StoresTheValue_AndItsHistoryListsTheChange()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "DOC-" + Guid.NewGuid().ToString("N")[..6];
        var documentId = await CreateDocumentAsync(browser, name);

        var page = await Page(browser, $"/Documents/Edit?id={documentId}");
        var form = Fields(page);
        // AttributeField gives the Attributes[n] prefix of the DocumentName row, and .StringValue
        // is the input that holds the text.
        form[AttributeField(page, "DocumentName") + ".StringValue"] = name + "-renamed";
        // Edit answers JSON with a capitalised Success flag, unlike some other actions in this
        // class.
        var edited = await PostJsonAsync(browser, "/Documents/Edit", form);
        Assert.True(edited.GetProperty("Success").GetBoolean());

        Assert.Contains($"value=\"{name}-renamed\"", await Page(browser, $"/Documents/Edit?id={documentId}"));
        var history = await GridAsync(browser, $"/Documents/GetDocumentHistoryForGrid?documentId={documentId}");
        // The history grid must hold one row with the old and the new name as its OldValueText and
        // NewValueText.
        Assert.Contains(history, x => x.GetProperty("OldValueText").GetString() == name && x.GetProperty("NewValueText").GetString() == name + "-renamed");

        // A type whose own form holds the name, a single select (6) and a multi select (7) over "Computer case size": its document made with Medium and
        // Big + Small, edited to Big and Medium with a new name, shows Medium in its Attributes panel and the new name in its edit form.
        var size = "GSize" + name[4..];
        var typeId = await CreateDocumentTypeAsync(browser, "Sizes " + name);
        form = Fields(await Page(browser, "/DocumentFormDefinitions/Create"));
        (form["FormDefinition.Name"], form["DocumentTypeIds"]) = ("Sizes form " + name, typeId);
        await AssertPostSucceedsAsync(browser, "/DocumentFormDefinitions/Create", form);
        // Filtering by module 5 and business object 2 lists the document form definitions, and the
        // new form is found by its unique name.
        var formId = (await GridAsync(browser, "/FormDefinitions/All?module=5&businessObject=2")).Single(x => x.GetProperty("Name").GetString() == "Sizes form " + name).GetProperty("Id").GetString();
        // The seeded dictionary "Computer case size" must exist. Its Big, Medium and Small values
        // are looked up by text below.
        var dictionaryId = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == "Computer case size").GetProperty("Id").GetString()!;
        form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        (form["Attribute.Name"], form["Attribute.DataTypeId"], form["Attribute.ControlTypeId"], form["Attribute.DictionaryDefinitionId"]) = (size, "5", "6", dictionaryId);
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = size;
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", form);
        // These are the designer fields of the new form, which has no attribute rows yet.
        var designer = Fields(await Page(browser, $"/FormDefinitions/Details?id={formId}"));
        // Row 0 gets the DocumentName attribute id scraped from the earlier edit page, and row 1
        // gets the new single select. Each row gets its label and layout section 1.
        foreach (var (i, attributeId, label) in new[] { (0, Regex.Match(page, $"name=\"{Regex.Escape(AttributeField(page, "DocumentName"))}\\.Attribute\\.Id\" value=\"([^\"]+)\"").Groups[1].Value, "Name"),
            (1, (await GridAsync(browser, "/DocumentAttributes/All")).Single(x => x.GetProperty("Name").GetString() == size).GetProperty("Id").GetString()!, size) })
            (designer[$"Attributes[{i}].Attribute.Id"], designer[$"Attributes[{i}].Label"], designer[$"Attributes[{i}].LayoutSectionNumber"]) = (attributeId, label, "1");
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/DocumentAttributes/SaveAttributes", new FormUrlEncodedContent(designer))).StatusCode);
        // The helper's default control type 7 adds the multi select named size+"s" to this form.
        // It counts the rows of a freshly loaded designer, so the new row lands after the two just
        // saved.
        await AddAttributeToTheDocumentFormAsync(browser, size + "s", dictionaryId, formId);
        // This maps each dictionary text to its value id. ToDictionary throws if two values share
        // a text.
        var sizes = (await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).EnumerateArray().ToDictionary(x => x.GetProperty("Value").GetString()!, x => x.GetProperty("Id").GetString()!);
        // Fills the type, the name and the single select's DictionaryValueId. It removes the
        // scraped multi select field and posts one indexed DictionaryValueIds[i] entry per value,
        // so Big and Small give [0] for Big's id and [1] for Small's.
        async Task<JsonElement> SaveSizedAsync(string url, string sizedPage, string sizedName, string single, params string[] multi)
        {
            var fields = Fields(sizedPage);
            (fields["DocumentTypeId"], fields[AttributeField(sizedPage, "DocumentName") + ".StringValue"], fields[AttributeField(sizedPage, size) + ".DictionaryValueId"]) = (typeId, sizedName, sizes[single]);
            fields.Remove(AttributeField(sizedPage, size + "s") + ".DictionaryValueIds");
            foreach (var (value, i) in multi.Select((x, i) => (x, i)))
                fields[$"{AttributeField(sizedPage, size + "s")}.DictionaryValueIds[{i}]"] = sizes[value];
            return await PostJsonAsync(browser, url, fields);
        }
        // The create page's query parameter is spelled documenTypeId, and Create answers the new
        // document's Id.
        var sized = (await SaveSizedAsync("/Documents/Create", await Page(browser, $"/Documents/Create?documenTypeId={typeId}"), name + "-sized", "Medium", "Big", "Small")).GetProperty("Id").GetString()!;
        // The document is edited to Big in the single select and Big plus Medium in the multi
        // select, under a new name.
        Assert.True((await SaveSizedAsync("/Documents/Edit", await Page(browser, $"/Documents/Edit?id={sized}"), name + "-resized", "Big", "Medium")).GetProperty("Success").GetBoolean());
        // The Attributes panel is rendered in process. Its JsonResult value holds the panel HTML
        // under Html.
        var attributes = await console.CallAsync<DocumentsController, JsonResult>(c => c.WidgetPartial(Guid.Parse(sized), true, Pelbefen.Shared.Dashboards.Widgets.DocumentPanelType.Attributes, null!));
        // The pattern allows any whitespace between the dt label and its dd value.
        Assert.Matches($"<dt>{size}s</dt>\\s*<dd>Medium</dd>", JsonDocument.Parse(JsonSerializer.Serialize(attributes.Value)).RootElement.GetProperty("Html").GetString()!);
        Assert.Contains($"value=\"{name}-resized\"", await Page(browser, $"/Documents/Edit?id={sized}"));
        // The documents list of its type (the SLA contracts grid's source) gives both selects their text.
        var listed = await console.CallAsync<DocumentsController, JsonResult>(c => { c.Request.Form = new FormCollection(new() { ["page"] = "1", ["pageSize"] = "500" }); return c.All(new DataSourceRequest { Page = 1, PageSize = 500 }, null, Guid.Parse(typeId)); });
        // The All result is serialized with Newtonsoft and re-read. Each row's Values object is
        // keyed by attribute name, and StringValue holds the dictionary text.
        var values = JsonDocument.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(listed.Value)).RootElement.GetProperty("Data").EnumerateArray().Single(x => x.GetProperty("Id").GetString() == sized).GetProperty("Values");
        Assert.Equal(("Big", "Medium"), (values.GetProperty(size).GetProperty("StringValue").GetString(), values.GetProperty(size + "s").GetProperty("StringValue").GetString()));
    }

    [Fact]
    public async Task DocumentHistoryAssetHistoryAndSLAContractGrids_ReadBehindTheLicence_ListTheirOwnItemsRows()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "DOC-" + Guid.NewGuid().ToString("N")[..6];
        // The SLA contract type is found by comparing SystemDocumentTypeCode as text with the
        // enum's name, so this matches only when the reply carries the name.
        var slaType = (await JsonAsync(browser, "/DocumentTypes/GetAll")).EnumerateArray().Single(x => x.GetProperty("SystemDocumentTypeCode").ToString() == DocumentTypeCode.SLAContract.ToString()).GetProperty("Id").GetString()!;
        var contract = await CreateDocumentAsync(browser, name, slaType);
        // A document of another type is created so that the SLA grid's type filter has something
        // to exclude. The All check below depends on it.
        await CreateDocumentAsync(browser, name + "-other", await CreateDocumentTypeAsync(browser, "Type " + name));
        var page = await Page(browser, $"/Documents/Edit?id={contract}");
        var form = Fields(page);
        form[AttributeField(page, "DocumentName") + ".StringValue"] = name + "-renamed";
        Assert.True((await PostJsonAsync(browser, "/Documents/Edit", form)).GetProperty("Success").GetBoolean());

        // GridRowsAsync calls the history screen in process and then invokes the data action that
        // its grid reads.
        var history = await GridRowsAsync<DocumentsController>(c => c.GetDocumentHistoryGridView(Guid.Parse(contract)));
        Assert.Contains(history, x => x.GetProperty("OldValueText").GetString() == name && x.GetProperty("NewValueText").GetString() == name + "-renamed");
        var contracts = await GridRowsAsync<DocumentsController>(c => c.SLAContracts(null, null));
        Assert.Contains(contracts, x => x.GetProperty("Id").GetString() == contract);
        // Every SLA row must have the SLA type, so the other type's document is left out.
        Assert.All(contracts, x => Assert.Equal(slaType, x.GetProperty("DocumentTypeId").GetString()));

        // A helper of the CMDB test class creates an asset under this name.
        var asset = await new CmdbAssetsConsoleTests(console).CreateAssetAsync(name);
        // The asset's Edit answers a partial view whose model is the form. That model is changed
        // in memory and passed back to Edit in process.
        var assetForm = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(asset, null))).Model!;
        assetForm.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = name + "-renamed";
        await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(assetForm, null!));
        // The history rows are joined into one string, each JsonElement written as its raw JSON,
        // and searched for the new name.
        Assert.Contains(name + "-renamed", string.Join(" ", await GridRowsAsync<AssetsController>(c => c.GetAssetHistoryGridView(asset))));
    }

    [Fact]
    public async Task Document_OfATypeWhoseFormHoldsASeededContractAttribute_StoresItsValue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The seeded contract attribute "Subject", as the seeded contract form holds it.
        string? subjectId = null;
        // Every type's create form is scanned. The last one whose form has DocumentSubject gives
        // the attribute id.
        foreach (var type in (await JsonAsync(browser, "/DocumentTypes/GetAll")).EnumerateArray())
        {
            var typePage = await Page(browser, $"/Documents/Create?documenTypeId={type.GetProperty("Id").GetString()}");
            // The property pattern skips forms without the attribute, for which AttributeField
            // returns an empty prefix.
            if (AttributeField(typePage, "DocumentSubject") is { Length: > 0 } field)
                subjectId = Regex.Match(typePage, $"name=\"{Regex.Escape(field)}\\.Attribute\\.Id\" value=\"([^\"]+)\"").Groups[1].Value;
        }
        Assert.NotNull(subjectId);

        // A type of its own whose form holds only that attribute.
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var typeId = await CreateDocumentTypeAsync(browser, "GSubject" + suffix);
        var form = Fields(await Page(browser, "/DocumentFormDefinitions/Create"));
        form["FormDefinition.Name"] = "GSubjectForm" + suffix;
        form["DocumentTypeIds"] = typeId;
        await AssertPostSucceedsAsync(browser, "/DocumentFormDefinitions/Create", form);
        var formId = (await GridAsync(browser, "/FormDefinitions/All?module=5&businessObject=2")).Single(x => x.GetProperty("Name").GetString() == "GSubjectForm" + suffix).GetProperty("Id").GetString();
        var fields = Fields(await Page(browser, $"/FormDefinitions/Details?id={formId}"));
        // The new form has no rows yet, so the subject attribute is placed at index 0.
        fields["Attributes[0].Attribute.Id"] = subjectId;
        fields["Attributes[0].Label"] = "Subject";
        fields["Attributes[0].LayoutSectionNumber"] = "1";
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/DocumentAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        var page = await Page(browser, $"/Documents/Create?documenTypeId={typeId}");
        var document = Fields(page);
        document[AttributeField(page, "DocumentSubject") + ".StringValue"] = "GSubject of " + suffix;
        // DocumentTypeId is set explicitly so the document is of the new type, whatever the page
        // posted.
        document["DocumentTypeId"] = typeId;
        var created = await PostJsonAsync(browser, "/Documents/Create", document);
        Assert.True(created.GetProperty("Success").GetBoolean());

        Assert.Contains($"value=\"GSubject of {suffix}\"", await Page(browser, $"/Documents/Edit?id={created.GetProperty("Id").GetString()}"));
    }

    [Fact]
    public async Task Document_RelatedDocumentAndPerson_AreAssignedListedAndRemoved_AndOperatsAreAdded()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var parent = await CreateDocumentAsync(browser, "DOC-" + Guid.NewGuid().ToString("N")[..6]);
        var child = await CreateDocumentAsync(browser, "DOC-" + Guid.NewGuid().ToString("N")[..6]);
        // A person of the directory (system persons such as the administrator are not related to documents).
        var personId = (await GridAsync(browser, "/Persons/All")).First(x => x.GetProperty("FullName").GetString() == "User User").GetProperty("Id").GetString()!;

        // The child document and the person are linked to the parent through ParentDocumentId plus
        // the field of each assign action.
        await AssertPostSucceedsAsync(browser, "/Documents/AssignDocument", new() { ["ParentDocumentId"] = parent, ["DocumentIds"] = child });
        await AssertPostSucceedsAsync(browser, "/Documents/AssignPerson", new() { ["ParentDocumentId"] = parent, ["PersonId"] = personId });
        Assert.Contains(await GridAsync(browser, $"/Documents/AllRelatedDocuments?documentId={parent}"), x => x.GetProperty("Id").GetString() == child);
        Assert.Contains(await GridAsync(browser, $"/Documents/AllRelatedPersons?documentId={parent}"), x => x.GetProperty("Id").GetString() == personId);

        // Both links are removed by GET with the parent and the linked id, each answering 204 No
        // Content.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/Documents/RemoveDocumentAssignment?parentDocumentId={parent}&documentId={child}")).StatusCode);
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/Documents/RemovePersonAssignment?parentDocumentId={parent}&personId={personId}")).StatusCode);
        Assert.Empty(await GridAsync(browser, $"/Documents/AllRelatedDocuments?documentId={parent}"));
        Assert.Empty(await GridAsync(browser, $"/Documents/AllRelatedPersons?documentId={parent}"));

        // Operats 1 to 2 are added as copies of the document.
        var before = (await GridAsync(browser, "/Documents/AllForGrid")).Count;
        // Copies are numbered from DenominatorFrom to DenominatorTo inclusive, so 1 to 2 adds two
        // documents and the count grows by two.
        await AssertPostSucceedsAsync(browser, "/Documents/AddManyOperats", new() { ["DocumentId"] = parent, ["DenominatorFrom"] = "1", ["DenominatorTo"] = "2" });
        Assert.Equal(before + 2, (await GridAsync(browser, "/Documents/AllForGrid")).Count);
    }

    [Fact]
    public async Task UIItemTemplate_ForDocuments_StylesTheMatchingRowsOfTheDocumentGrid()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "DOC-" + Guid.NewGuid().ToString("N")[..6];
        var styled = await CreateDocumentAsync(browser, name);
        var plain = await CreateDocumentAsync(browser, name + "-plain");

        var form = Fields(await Page(browser, "/UIItemTemplates/Create"));
        form["Name"] = "GTemplate" + name;
        // The template is restricted to object type 2 and adds the class g-style.
        form["ObjectType"] = "2";
        form["Styles"] = "g-style";
        // The filter is a Kendo filter string matching Name exactly. The "-plain" document's name
        // differs, so it is not styled.
        form["FiltersMapped"] = $"Name~eq~'{name}'";
        await AssertPostSucceedsAsync(browser, "/UIItemTemplates/Create", form);
        var templateId = (await GridAsync(browser, "/UIItemTemplates/All")).Single(x => x.GetProperty("Name").GetString() == "GTemplate" + name).GetProperty("Id").GetString();
        // finally removes the template even if an assertion fails, so the documents grid stays
        // unstyled for other tests.
        try
        {
            var rows = await GridAsync(browser, "/Documents/AllForGrid");
            // A matching row's Styles is an array whose first entry is the template's style.
            Assert.Equal("g-style", rows.Single(x => x.GetProperty("Id").GetString() == styled).GetProperty("Styles")[0].GetString());
            // A row that matches no template has Styles as JSON null, not an empty array.
            Assert.Equal(JsonValueKind.Null, rows.Single(x => x.GetProperty("Id").GetString() == plain).GetProperty("Styles").ValueKind);
        }
        finally
        {
            await browser.GetAsync($"/UIItemTemplates/Remove?id={templateId}");
        }
    }

    [Fact]
    public async Task DocumentFormDefinition_CreatedForAType_IsUsedForItsDocuments_EditedClonedAndRemoved()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var typeId = await CreateDocumentTypeAsync(browser, "GType" + suffix);
        // Module 5 with business object 2 lists the document form definitions.
        const string DocumentForms = "/FormDefinitions/All?module=5&businessObject=2";

        var form = Fields(await Page(browser, "/DocumentFormDefinitions/Create"));
        form["FormDefinition.Name"] = "GForm" + suffix;
        form["DocumentTypeIds"] = typeId;
        await AssertPostSucceedsAsync(browser, "/DocumentFormDefinitions/Create", form);
        var formId = (await GridAsync(browser, DocumentForms)).Single(x => x.GetProperty("Name").GetString() == "GForm" + suffix).GetProperty("Id").GetString();
        // The type's create page must carry the new form's id in its FormId input, which shows the
        // form is used for that type.
        Assert.Contains($"name=\"FormId\" value=\"{formId}\"", await Page(browser, $"/Documents/Create?documenTypeId={typeId}"));

        form = Fields(await Page(browser, $"/DocumentFormDefinitions/Edit?id={formId}"));
        form["FormDefinition.Name"] = "GFormEdited" + suffix;
        // The edit form holds the form's document types, so it saves as it comes.
        await AssertPostSucceedsAsync(browser, "/DocumentFormDefinitions/Edit", form);
        // The edited name shows in the list, so the edit post kept the document types that the
        // page rendered.
        Assert.Contains(await GridAsync(browser, DocumentForms), x => x.GetProperty("Name").GetString() == "GFormEdited" + suffix);

        // Clone takes the object type and id in the query and an empty body. The copy's name
        // starts with the source name followed by " (".
        await AssertPostSucceedsAsync(browser, $"/DocumentFormDefinitions/Clone?objectType=Formdefinition&id={formId}", new());
        Assert.Contains(await GridAsync(browser, DocumentForms), x => x.GetProperty("Name").GetString()!.StartsWith("GFormEdited" + suffix + " ("));

        // A login that may only view the document forms is refused the create, the edit and the remove; the form stays as it was.
        var create = Fields(await Page(browser, "/DocumentFormDefinitions/Create"));
        // The create form is given a fresh type of its own before switching logins, since only the
        // admin can create types.
        create["DocumentTypeIds"] = await CreateDocumentTypeAsync(browser, "GTypeViewed" + suffix);
        using (var viewer = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, browser, PermissionCode.AccessToPreviewDocumentFormDefinitionList))
        {
            // The create and edit forms both carry the marker name, which the list must not show
            // afterwards.
            create["FormDefinition.Name"] = form["FormDefinition.Name"] = "GFormViewed" + suffix;
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/DocumentFormDefinitions/Create", new FormUrlEncodedContent(create))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.PostAsync("/DocumentFormDefinitions/Edit", new FormUrlEncodedContent(form))).Headers.Location?.OriginalString);
            Assert.Contains("/Accounts/AccessDenied", (await viewer.GetAsync($"/DocumentFormDefinitions/Remove?id={formId}")).Headers.Location?.OriginalString);
        }
        // The same id still has the edited name, so neither the refused edit nor the refused
        // remove changed it.
        Assert.Contains(await GridAsync(browser, DocumentForms), x => x.GetProperty("Id").GetString() == formId && x.GetProperty("Name").GetString() == "GFormEdited" + suffix);
        Assert.DoesNotContain(await GridAsync(browser, DocumentForms), x => x.GetProperty("Name").GetString() == "GFormViewed" + suffix);

        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/DocumentFormDefinitions/Remove?id={formId}")).StatusCode);
        Assert.DoesNotContain(await GridAsync(browser, DocumentForms), x => x.GetProperty("Id").GetString() == formId);
    }

    [Fact]
    public async Task UIViewDefinition_DocumentTypeDataFilter_NarrowsTheDocumentGrid()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var typeId = await CreateDocumentTypeAsync(browser, "GFiltered" + suffix);
        var kept = await CreateDocumentAsync(browser, "DOC-" + suffix, typeId);
        var other = await CreateDocumentAsync(browser, "DOC-other-" + suffix);

        var form = Fields(await Page(browser, "/UIViewDefinitions/Create?viewCode=GridDocuments&viewType=0"));
        form["UIViewDefinition.Name"] = "GFilter" + suffix;
        // The view's first data filter lists only the new type, so the view narrows the documents
        // grid to it.
        form["UIViewDefinition.DataFilters[0].DocumentTypeIds"] = typeId;
        await AssertPostSucceedsAsync(browser, "/UIViewDefinitions/Create", form);
        var viewId = (await JsonAsync(browser, "/UIViewDefinitions/AllForViewCode?viewCode=GridDocuments&forList=true")).EnumerateArray().Single(x => x.GetProperty("Name").GetString() == "GFilter" + suffix).GetProperty("Id").GetString();

        var filtered = await GridAsync(browser, $"/Documents/AllForGrid?viewDefinitionId={viewId}");
        // Only the kept document is of that type, so the filtered grid holds exactly that one id.
        Assert.Equal(new[] { kept }, filtered.Select(x => x.GetProperty("Id").GetString()));
        // Without the view id, the unfiltered grid still lists the other document.
        Assert.Contains(await GridAsync(browser, "/Documents/AllForGrid"), x => x.GetProperty("Id").GetString() == other);
    }

    [Fact]
    public async Task FileRepository_PathEdited_AndTheDatabaseMadeDefault_KeepsUploadedFiles()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var repositories = await GridAsync(browser, "/FileRepository/GetAll");
        // Single requires exactly one repository with Type 1, exactly one with Type 0 and exactly
        // one marked Default.
        var path = repositories.Single(x => x.GetProperty("Type").GetInt32() == 1).GetProperty("Id").GetString();
        var database = repositories.Single(x => x.GetProperty("Type").GetInt32() == 0).GetProperty("Id").GetString();
        var byDefault = repositories.Single(x => x.GetProperty("Default").GetBoolean()).GetProperty("Id").GetString();
        // A fresh temporary folder, stored with a trailing slash, as the repository path.
        var directory = Directory.CreateTempSubdirectory("pelbefen-files").FullName + "/";
        var form = Fields(await Page(browser, $"/FileRepository/Edit?id={path}"));
        // The old path is kept so that finally can put it back.
        var oldPath = form["PathConfiguration.Path"];
        try
        {
            form["PathConfiguration.Path"] = directory;
            await AssertPostSucceedsAsync(browser, "/FileRepository/Edit", form);
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/FileRepository/SetDefault?id={path}")).StatusCode);
            var onDisk = await UploadAsync(browser, "on disk");
            // The stored file's name starts with the file id, and exactly one such file must be on
            // disk.
            Assert.Single(Directory.GetFiles(directory, onDisk + "*"));

            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/FileRepository/SetDefault?id={database}")).StatusCode);
            // SetDefault moves the default to the other repository, and the grid must report it as
            // default.
            Assert.True((await GridAsync(browser, "/FileRepository/GetAll")).Single(x => x.GetProperty("Id").GetString() == database).GetProperty("Default").GetBoolean());
            var inDatabase = await UploadAsync(browser, "in the database");
            // After the switch, the new upload must not be written to the folder.
            Assert.Empty(Directory.GetFiles(directory, inDatabase + "*"));
            Assert.Equal("in the database", await (await browser.GetAsync($"/Documents/DownloadFile?id={inDatabase}&name=note.txt")).Content.ReadAsStringAsync());
            // The file stored on disk earlier is still downloadable after the default moved to the
            // other repository.
            Assert.Equal("on disk", await (await browser.GetAsync($"/Documents/DownloadFile?id={onDisk}&name=note.txt")).Content.ReadAsStringAsync());
        }
        finally
        {
            // The path and the earlier default are put back even after a failure. These restoring
            // calls are not checked.
            form["PathConfiguration.Path"] = oldPath;
            await browser.PostAsync("/FileRepository/Edit", new FormUrlEncodedContent(form));
            await browser.GetAsync($"/FileRepository/SetDefault?id={byDefault}");
        }
    }

    [Fact]
    public async Task FileRepository_PathToANewDirectory_StoresUploadedFilesInIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var repositories = await GridAsync(browser, "/FileRepository/GetAll");
        var path = repositories.Single(x => x.GetProperty("Type").GetInt32() == 1).GetProperty("Id").GetString();
        var byDefault = repositories.Single(x => x.GetProperty("Default").GetBoolean()).GetProperty("Id").GetString();
        // The path names a files subfolder that does not exist yet, with no trailing slash. The
        // upload below expects a file in it.
        var directory = Directory.CreateTempSubdirectory("pelbefen-files").FullName + "/files";
        var form = Fields(await Page(browser, $"/FileRepository/Edit?id={path}"));
        var oldPath = form["PathConfiguration.Path"];
        try
        {
            form["PathConfiguration.Path"] = directory;
            await AssertPostSucceedsAsync(browser, "/FileRepository/Edit", form);
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/FileRepository/SetDefault?id={path}")).StatusCode);
            var onDisk = await UploadAsync(browser, "on disk");
            Assert.Single(Directory.GetFiles(directory, onDisk + "*"));
        }
        finally
        {
            form["PathConfiguration.Path"] = oldPath;
            await browser.PostAsync("/FileRepository/Edit", new FormUrlEncodedContent(form));
            await browser.GetAsync($"/FileRepository/SetDefault?id={byDefault}");
        }
    }

    [Fact]
    public async Task NumericAttribute_WithADataFormat_ListsItsFormatString()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GWeight" + Guid.NewGuid().ToString("N")[..6];
        // The numeric format list offers NumericFormatPartial, and that partial renders the
        // DigitsAfterDot field.
        Assert.Contains("NumericFormatPartial", await Page(browser, "/DataFormats/GetFormats?dataType=Numeric"));
        Assert.Contains("DataFormat.DigitsAfterDot", await Page(browser, "/DataFormats/DataFormatPartial?formatName=NumericFormatPartial"));

        var form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        form["Attribute.Name"] = name;
        form["Attribute.DataTypeId"] = "2";
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = "Weight";
        // DataFormat.Type names the data format model's full type as the page posts it, followed
        // by its digit counts.
        form["DataFormat.Type"] = "Pelbefen.Web.Console.Models.CMDB.DataFormats.NumericFormatPrecisionVM";
        form["DataFormat.DigitsBeforeDot"] = "3";
        form["DataFormat.DigitsAfterDot"] = "2";
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", form);
        // Three digits before the dot and two after are listed as ###.##.
        Assert.Equal("###.##", (await GridAsync(browser, "/DocumentAttributes/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("DataFormat").GetString());
    }

    [Fact]
    public async Task AttributeValue_StoredOnADocument_IsOfferedAsAHint()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GSerial" + Guid.NewGuid().ToString("N")[..6];
        var attributeId = await AddAttributeToTheDocumentFormAsync(browser, name);
        // The document is created with the new text attribute set to SN- plus the attribute name.
        await CreateDocumentAsync(browser, "DOC-" + name, attribute: name, value: "SN-" + name);

        // The hint filter is SN- plus the first nine characters of the name. For GSerial1a2b3c
        // that is SN-GSerial1a, a prefix of the stored value.
        var hints = await JsonAsync(browser, $"/AttributeValues/AttributeHints?attributeId={attributeId}&strFilter=SN-{name[..9]}");
        // Exactly the stored value is offered, since the suffix keeps any other stored value from
        // sharing that prefix.
        Assert.Equal(new[] { "SN-" + name }, hints.EnumerateArray().Select(x => x.GetString()));
    }

    /// <summary>Creates a text attribute (or a select, multi (7) unless told, over the given dictionary) and adds it to the default document form (or the given one) in its designer; gives its id.</summary>
    private async Task<string> AddAttributeToTheDocumentFormAsync(HttpClient browser, string name, string? dictionaryId = null, string? formId = null, string controlType = "7")
    {
        var form = Fields(await Page(browser, "/DocumentAttributes/Create"));
        form["Attribute.Name"] = name;
        form["Attribute.DataTypeId"] = "3";
        // With a dictionary given, the data type becomes 5 and the control type and dictionary are
        // set. Otherwise the attribute stays text with data type 3.
        if (dictionaryId != null)
            (form["Attribute.DataTypeId"], form["Attribute.ControlTypeId"], form["Attribute.DictionaryDefinitionId"]) = ("5", controlType, dictionaryId);
        foreach (var text in form.Keys.Where(k => k.EndsWith(".Text")).ToList())
            form[text] = name;
        await AssertPostSucceedsAsync(browser, "/DocumentAttributes/Create", form);
        var attributeId = (await GridAsync(browser, "/DocumentAttributes/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();

        // ??= falls back to the first form of Type 3 only when no form id is given.
        formId ??= (await GridAsync(browser, "/FormDefinitions/All")).First(x => x.GetProperty("Type").GetInt32() == 3).GetProperty("Id").GetString();
        var designer = await Page(browser, $"/FormDefinitions/Details?id={formId}");
        var fields = Fields(designer);
        // The next index is the number of attribute rows already in the designer, so the new row
        // is appended and the posted form keeps the old ones.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        fields[$"Attributes[{next}].Attribute.Id"] = attributeId!;
        fields[$"Attributes[{next}].Label"] = name;
        fields[$"Attributes[{next}].LayoutSectionNumber"] = "1";
        // The redirect confirms the save. The attribute id is returned to the caller.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/DocumentAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);
        return attributeId!;
    }

    /// <summary>
    /// Creates the type through its form and returns its id, found by exact name in GetAll. The
    /// name must be unique or Single fails.
    /// </summary>
    private async Task<string> CreateDocumentTypeAsync(HttpClient browser, string name)
    {
        var form = Fields(await Page(browser, "/DocumentTypes/Create"));
        form["DocumentType.Name"] = name;
        await AssertPostSucceedsAsync(browser, "/DocumentTypes/Create", form);
        return (await JsonAsync(browser, "/DocumentTypes/GetAll")).EnumerateArray().Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
    }

    /// <summary>
    /// Uploads the text as note.txt, like the upload test, and returns the fileId from the reply.
    /// The status is not checked.
    /// </summary>
    private static async Task<string> UploadAsync(HttpClient browser, string text)
    {
        using var upload = new MultipartFormDataContent { { new StringContent(text), "fileList", "note.txt" } };
        var response = await browser.PostAsync("/FileUpload/UploadImage?type=0", upload);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("fileId").GetString()!;
    }

    /// <summary>Creates a document through its form (of the given type, or the first), naming it and filling one more attribute if given.</summary>
    private async Task<string> CreateDocumentAsync(HttpClient browser, string name, string? typeId = null, string? attribute = null, string? value = null)
    {
        // The type query is added only when a type is given. Otherwise the create page for the
        // default type is rendered.
        var page = await Page(browser, "/Documents/Create" + (typeId == null ? "" : $"?documenTypeId={typeId}"));
        var form = Fields(page);
        form[AttributeField(page, "DocumentName") + ".StringValue"] = name;
        if (attribute != null)
            form[AttributeField(page, attribute) + ".StringValue"] = value!;
        // DocumentTypeId is always overwritten: with the given type, or else with the first type
        // from GetAll.
        form["DocumentTypeId"] = typeId ?? (await JsonAsync(browser, "/DocumentTypes/GetAll"))[0].GetProperty("Id").GetString()!;
        var created = await PostJsonAsync(browser, "/Documents/Create", form);
        Assert.True(created.GetProperty("Success").GetBoolean());
        return created.GetProperty("Id").GetString()!;
    }

    /// <summary>The field prefix ("Attributes[n]") of the named attribute on a rendered document form.</summary>
    private static string AttributeField(string page, string attributeName)
        => Regex.Match(page, $"name=\"(Attributes\\[\\d+\\])\\.Attribute\\.Name\"[^>]*value=\"{attributeName}\"").Groups[1].Value;

    /// <summary>Runs an action's result as MVC does and gives the HTML it writes.</summary>
    private static async Task<string> RenderAsync(Controller controller, Task<IActionResult> action)
        => await RenderAsync(controller, await action);

    /// <summary>
    /// Gives the controller the signed-in admin as the console's cookie authentication does: the
    /// cookie names a session in the console's session store, whose ticket holds the user.
    /// </summary>
    private static async Task<T> WithSessionAsync<T>(Controller controller, string actionName, Func<Task<T>> action)
    {
        // The action name goes into route data because a view result with no view name is looked
        // up by the current action's name.
        controller.RouteData.Values["action"] = actionName;
        var services = controller.HttpContext.RequestServices;
        // These are the cookie options under the cookie scheme's name, which is where a session
        // store would be configured.
        var options = services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(CookieAuthenticationDefaults.AuthenticationScheme);
        // When a session store is used, the cookie handler puts this claim type on the principal,
        // naming the stored session.
        var sessionId = controller.HttpContext.User.FindFirst("Microsoft.AspNetCore.Authentication.Cookies-SessionId")?.Value;
        // Without a session id or a store, the controller keeps the user it already has and the
        // action runs unchanged.
        if (sessionId != null && options.SessionStore != null)
        {
            var ticket = await options.SessionStore.RetrieveAsync(sessionId, controller.HttpContext, CancellationToken.None);
            // The stored ticket's principal replaces the user. A ticket that cannot be found gives
            // null and throws here.
            controller.HttpContext.User = ticket!.Principal;
        }
        return await action();
    }

    private static async Task<string> RenderAsync(Controller controller, IActionResult result)
    {
        // Only view and partial view results produce HTML. The message names any other result
        // type.
        Assert.True(result is ViewResult or PartialViewResult, result.GetType().Name);
        using var body = new MemoryStream();
        // The response body is replaced by a memory stream so that the written page can be read
        // back.
        controller.HttpContext.Response.Body = body;
        // Links in the page are made by endpoint routing, as in a request the console routes.
        controller.HttpContext.SetEndpoint(new Endpoint(null, new EndpointMetadataCollection(), "test"));
        // Executing the result runs the view engine against the controller's context, as the MVC
        // pipeline would.
        await result.ExecuteResultAsync(controller.ControllerContext);
        // The page is read back as UTF-8 text from the buffered body.
        return System.Text.Encoding.UTF8.GetString(body.ToArray());
    }

    /// <summary>
    /// The rows of the grid that a screen behind the licence check builds, read as its data source reads them: its
    /// data action, each parameter given the value the grid sends under that parameter's name (else what a missing value binds to).
    /// </summary>
    private async Task<List<JsonElement>> GridRowsAsync<TController>(Func<TController, Task<IActionResult>> screen) where TController : Controller
    {
        // The screen is called first. Its view model must implement IGridReport, and its data
        // source must be an AjaxGridDataSource.
        var result = await console.CallAsync(screen);
        var source = (AjaxGridDataSource)((IGridReport)(result is ViewResult view ? view.Model : ((PartialViewResult)result).Model)!).DataSource;
        // The route values are copied into a dictionary keyed without regard to case, so parameter
        // names match whatever their casing.
        var values = new Dictionary<string, object?>(source.RouteData, StringComparer.OrdinalIgnoreCase);
        // The read action is looked up by name on the controller type. GetMethod throws if several
        // public methods share that name.
        var action = typeof(TController).GetMethod(source.ReadAction)!;
        var arguments = action.GetParameters().Select(p => p.ParameterType == typeof(DataSourceRequest) ? new DataSourceRequest { Page = 1, PageSize = 500 }
            : values.TryGetValue(p.Name!, out var value) ? value : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
        var rows = await console.CallAsync<TController, JsonResult>(c =>
        {
            // The form values are set as the grid posts them, for actions that read paging from
            // the request form.
            c.Request.Form = new FormCollection(new() { ["page"] = "1", ["pageSize"] = "500" });
            // The action is invoked by reflection and must return Task<JsonResult> for this cast
            // to hold.
            return (Task<JsonResult>)action.Invoke(c, arguments)!;
        });
        // Newtonsoft serializes the result value, and the rows are read from its Data array.
        return JsonDocument.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(rows.Value)).RootElement.GetProperty("Data").EnumerateArray().ToList();
    }

    private static async Task<string> Page(HttpClient browser, string url)
    {
        // FollowAsync of the HTTP test class follows any redirects and returns the final status
        // and body. Every page loaded here must end with 200 OK.
        var (status, body) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(url));
        Assert.Equal(HttpStatusCode.OK, status);
        return body;
    }

    /// <summary>The named fields of a rendered form, as a browser would post them (first value of a name wins).</summary>
    private static Dictionary<string, string> Fields(string html)
    {
        // Inputs are read first and selects afterwards. TryAdd then keeps an input's value over a
        // select of the same name.
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            // Nameless inputs, __Invariant, file inputs and names already seen are skipped, so a
            // repeated name keeps its first value.
            if (name.Length == 0 || name == "__Invariant" || fields.ContainsKey(name) || input.Value.Contains("type=\"file\""))
                continue;
            // An unchecked checkbox posts nothing in a browser, so it is left out. A checked one
            // posts its value.
            if (input.Value.Contains("type=\"checkbox\"") && !input.Value.Contains("checked"))
                continue;
            // Input values are HTML-decoded. An input with no value attribute gives an empty
            // string.
            fields[name] = WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        foreach (Match select in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // The selected option wins, otherwise the first option is used. A select with no
            // options is left out. Select values are not HTML-decoded.
            var selected = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            var first = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (selected.Success || first.Success)
                fields.TryAdd(select.Groups[1].Value, selected.Success ? selected.Groups[1].Value : first.Groups[1].Value);
        }
        return fields;
    }

    private static async Task<JsonElement> PostJsonAsync(HttpClient browser, string url, Dictionary<string, string> form)
    {
        // There is no status check: the reply is parsed as JSON whatever the status, and parsing
        // throws if it is not JSON.
        var response = await browser.PostAsync(url, new FormUrlEncodedContent(form));
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    /// <summary>Whether the action answered success (its JSON reply names it success, Succeed or isValid), with the reply.</summary>
    private static async Task<(bool Succeeded, string Reply)> PostAsync(HttpClient browser, string url, Dictionary<string, string> form)
    {
        var response = await browser.PostAsync(url, new FormUrlEncodedContent(form));
        var reply = await response.Content.ReadAsStringAsync();
        // Only a success status with a JSON object reply is examined, and the first property named
        // success, Succeed, isValid or Success decides the answer.
        if (response.IsSuccessStatusCode && reply.StartsWith('{'))
            foreach (var property in JsonDocument.Parse(reply).RootElement.EnumerateObject())
                if (property.Name is "success" or "Succeed" or "isValid" or "Success")
                    return (property.Value.GetBoolean(), reply);
        // Anything else counts as failure, and the reply is prefixed with the numeric status for
        // assertion messages.
        return (false, $"{(int)response.StatusCode} {reply}");
    }

    private static async Task<bool> PostSucceedsAsync(HttpClient browser, string url, Dictionary<string, string> form)
        => (await PostAsync(browser, url, form)).Succeeded;

    private static async Task AssertPostSucceedsAsync(HttpClient browser, string url, Dictionary<string, string> form)
    {
        var (succeeded, reply) = await PostAsync(browser, url, form);
        // The failure message names the address and at most 800 characters of the reply.
        Assert.True(succeeded, $"{url}: {reply[..Math.Min(reply.Length, 800)]}");
    }

    /// <summary>
    /// The page is loaded as usual, so it must be OK, and its body is parsed as JSON.
    /// </summary>
    private static async Task<JsonElement> JsonAsync(HttpClient browser, string url)
        => JsonDocument.Parse(await Page(browser, url)).RootElement;

    private static async Task<List<JsonElement>> GridAsync(HttpClient browser, string url, string query = "")
    {
        // The grid is read the way Kendo reads it: a form-encoded post of page 1 with 500 rows,
        // plus any filter query. Only that first page is returned.
        var response = await browser.PostAsync(url, new StringContent("page=1&pageSize=500" + (query.Length > 0 ? "&" + query : ""), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
        var reply = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        return reply.GetProperty("Data").EnumerateArray().ToList();
    }

    [Fact]
    public async Task IncidentFormConditions_OfACategoryAndOfAYesNoAttribute_MadeThroughTheirDialogs_HideTheAttributeOnTheCreateForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The incident form's id and the id of its IssueDescription row. Conditions on that row
        // hide or show Description.
        var (formId, description) = await IncidentFormAttributeAsync(browser, "IssueDescription");
        var conditions = $"/FormAttributeConditions/All?formAttributeId={description}";

        // A yes/no attribute of the administrator's, placed on the incident form in its designer (behind the licence check).
        var name = "GVip" + Guid.NewGuid().ToString("N")[..6];
        var attribute = Fields(await Page(browser, "/IssueAttributes/Create"));
        (attribute["Attribute.Name"], attribute["Attribute.DataTypeId"], attribute["Attribute.ControlTypeId"]) = (name, "0", "9");
        foreach (var text in attribute.Keys.Where(k => k.EndsWith(".Text")).ToList())
            attribute[text] = name;
        await AssertPostSucceedsAsync(browser, "/IssueAttributes/Create", attribute);
        // The designer's current attribute rows are read in process and kept, so finally can save
        // them back unchanged.
        var placed = ((WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model!).Attributes;
        // AssignAttribute's model lists the attributes that can be placed, and the new yes/no
        // attribute is taken from it by name.
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        // Save gives the controller a URL helper built on its own context, then calls
        // SaveAttributes with the form id and the full list of rows.
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The new row goes into section 1 with order index 99, after the existing rows, which are
        // all posted again.
        await Save(placed.Append(new() { Attribute = offered.Attributes.Single(a => a.Name == name), Label = name, LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        try
        {
            // "Category NOT IN [one]", its category picked from the list the dialog reads: Description is left off that category's form only.
            var dialog = await Page(browser, $"/FormAttributeConditions/Create?conditionTypeId=0&formAttributeId={description}");
            // The operator widget's data-options JSON must list NOT IN among its bindTo values.
            Assert.Contains("NOT IN", Options(dialog, "Operator").GetProperty("bindTo").EnumerateArray().Select(x => x.GetProperty("Value").GetString()));
            var categories = new List<string>();
            // Categories come from the address the category widget reads. Up to two whose create
            // form uses this incident form are kept, so at least two are needed.
            foreach (var category in await GridAsync(browser, ReadUrl(dialog, "IssueCategoryIds")))
                if (categories.Count < 2 && Fields(await Page(browser, $"/Issues/CreateForm?issueCategoryId={category.GetProperty("Id").GetString()}"))["FormId"] == formId.ToString())
                    categories.Add(category.GetProperty("Id").GetString()!);
            var condition = Fields(dialog);
            (condition["Name"], condition["Operator"], condition["IssueCategoryIds"]) = ("Not for one category", "NOT IN", categories[0]);
            await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Create", condition);
            // Description is missing from the first category's create form but still shown for the
            // second one.
            Assert.DoesNotContain("value=\"IssueDescription\"", await Page(browser, $"/Issues/CreateForm?issueCategoryId={categories[0]}"));
            Assert.Contains("value=\"IssueDescription\"", await Page(browser, $"/Issues/CreateForm?issueCategoryId={categories[1]}"));
            // Exactly one condition exists before it is removed. The next condition is tested on
            // its own.
            var categoryCondition = Assert.Single(await GridAsync(browser, conditions)).GetProperty("Id").GetString();
            Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/FormAttributeConditions/Remove?id={categoryCondition}")).StatusCode);

            // "The yes/no attribute IS yes", the attribute picked from the form's yes/no attributes the dialog reads.
            dialog = await Page(browser, $"/FormAttributeConditions/Create?conditionTypeId=20&formAttributeId={description}");
            condition = Fields(dialog);
            condition["Name"] = "For VIPs";
            // The left operand's choices are read from its widget's address, and the yes/no
            // attribute is picked by name.
            condition["LeftOperandAttributeId"] = (await JsonAsync(browser, ReadUrl(dialog, "LeftOperandAttributeId"))).EnumerateArray().Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
            condition["Value"] = "true";
            await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Create", condition);
            // The plain create form starts with the yes/no unticked, so the IS yes condition hides
            // Description.
            var page = await Page(browser, "/Issues/CreateForm");
            Assert.DoesNotContain("value=\"IssueDescription\"", page);
            // Ticked on the form, the attribute brings Description back.
            var form = Fields(page);
            // The BitValue field of the yes/no attribute's row, found by its Attribute.Name input.
            var ticked = Regex.Match(page, $"name=\"(Attributes\\[\\d+\\])\\.Attribute\\.Name\" value=\"{name}\"").Groups[1].Value + ".BitValue";
            form[ticked] = "true";
            // The visibility check gets the whole form with the changed field's name escaped in
            // the query. Its reply must list IssueDescription again.
            var shown = await browser.PostAsync($"/Issues/AttributesVisibility?changedField={Uri.EscapeDataString(ticked)}", new FormUrlEncodedContent(form));
            Assert.Contains("IssueDescription", await shown.Content.ReadAsStringAsync());
        }
        finally
        {
            // Every condition left on Description is removed, then the original attribute rows are
            // saved back.
            foreach (var left in await GridAsync(browser, conditions))
                await browser.GetAsync($"/FormAttributeConditions/Remove?id={left.GetProperty("Id").GetString()}");
            await Save(placed);
        }
    }

    [Fact]
    public async Task IssueForm_MultiSelectDictionaryAttribute_StoresBothPickedValues_AndTheEditFormShowsThem()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A dictionary of two sizes and a multi-select attribute of it, placed on the incident form in its designer (behind the licence check).
        var name = "Sizes" + Guid.NewGuid().ToString("N")[..6];
        var dictionary = Fields(await Page(browser, "/DictionaryDefinitions/Create"));
        (dictionary["Name"], dictionary["Values[0].Value"], dictionary["Values[1].Value"]) = (name, "Big", "Small");
        await AssertPostSucceedsAsync(browser, "/DictionaryDefinitions/Create", dictionary);
        var dictionaryId = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // The two value ids in the order the Values action returns them.
        var sizes = (await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).EnumerateArray().Select(x => x.GetProperty("Id").GetString()!).ToList();
        var attribute = Fields(await Page(browser, "/IssueAttributes/Create"));
        (attribute["Attribute.Name"], attribute["Attribute.DataTypeId"], attribute["Attribute.ControlTypeId"], attribute["Attribute.DictionaryDefinitionId"]) = (name, "5", "7", dictionaryId);
        foreach (var text in attribute.Keys.Where(k => k.EndsWith(".Text")).ToList())
            attribute[text] = name;
        await AssertPostSucceedsAsync(browser, "/IssueAttributes/Create", attribute);
        // The new-issue form's FormId gives the incident form, whose designer is changed in
        // process below.
        var formId = Guid.Parse(Fields(await Page(browser, "/Issues/CreateForm"))["FormId"]);
        var placed = ((WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model!).Attributes;
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        await Save(placed.Append(new() { Attribute = offered.Attributes.Single(a => a.Name == name), Label = name, LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        try
        {
            // Both sizes picked in the attribute's list, as the form names it.
            var page = await Page(browser, "/Issues/CreateForm");
            // The attribute's row index is found from its Attribute.Name input.
            var index = Regex.Match(page, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" value=\"{name}\"").Groups[1].Value;
            // The select's name ends in DictionaryValueId or DictionaryValueIds. The optional s
            // matches either.
            var field = Regex.Match(page, $"<select[^>]*name=\"(Attributes\\[{index}\\]\\.DictionaryValueIds?)\"").Groups[1].Value;
            var issue = Fields(page);
            // The scraped single value is removed, and one pair per size is added under the same
            // name below, as a multi select posts.
            issue.Remove(field);
            // The Topic field is found through its label's for attribute, which names the row
            // index.
            issue[$"Attributes[{Regex.Match(page, "<label for=\"Attributes_(\\d+)__value\"[^>]*>Topic").Groups[1].Value}].StringValue"] = "Two case sizes";
            // FormUrlEncodedContent accepts repeated keys, so both ids are posted under the
            // select's name.
            var reply = await (await browser.PostAsync("/Issues/Create", new FormUrlEncodedContent(issue.Concat(sizes.Select(x => KeyValuePair.Create(field, x)))))).Content.ReadAsStringAsync();
            // Issues Create answers JSON with a lowercase success flag and the new issue's
            // lowercase id.
            Assert.Contains("\"success\":true", reply);

            // IssueFormSubForm renders the issue's edit form, where each stored value is a
            // selected option.
            var edit = await Page(browser, $"/Issues/IssueFormSubForm?id={JsonDocument.Parse(reply).RootElement.GetProperty("id").GetString()}");
            var list = Regex.Match(edit, $"<select[^>]*name=\"{Regex.Escape(field)}\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // Each size id must appear as a selected option in the select.
            Assert.All(sizes, x => Assert.Matches($"<option value=\"{x}\" selected", list));
        }
        finally
        {
            await Save(placed);
        }
    }

    [Fact]
    public async Task IssueForm_SingleAndMultiSelectDictionaryValues_ChangedThroughTheEditForm_AreStoredWithTheOtherFieldsOfTheEdit_AndTheIssueGridAndReadGiveTheSingleSelectsText()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Data type 5 over the dictionary: names[0] is the single select (6) and names[1] the
        // multi select (7).
        var (sizes, names, restore) = await IncidentFormAttributesAsync(browser, "5", "6", "7");
        try
        {
            // A single select Big and a multi select Big + Small on create; Small and Medium + Small, with a new topic, through the edit form.
            var page = await Page(browser, "/Issues/CreateForm");
            // SaveIssueAsync replaces each named field with the given values. The multi select
            // posts two values under one name.
            var id = await SaveIssueAsync(browser, "/Issues/Create", page, (AttributeField(page, "Topic", "StringValue"), ["Case sizes"]),
                (AttributeField(page, names[0], "DictionaryValueId"), [sizes["Big"]]), (AttributeField(page, names[1], "DictionaryValueIds"), [sizes["Big"], sizes["Small"]]));
            var edit = await Page(browser, $"/Issues/IssueFormSubForm?id={id}");
            // The edit post changes the topic and both selects in one submit. Edit answers no id.
            await SaveIssueAsync(browser, "/Issues/Edit", edit, (AttributeField(edit, "Topic", "StringValue"), ["Case sizes changed"]),
                (AttributeField(edit, names[0], "DictionaryValueId"), [sizes["Small"]]), (AttributeField(edit, names[1], "DictionaryValueIds"), [sizes["Medium"], sizes["Small"]]));

            edit = await Page(browser, $"/Issues/IssueFormSubForm?id={id}");
            Assert.Equal("Case sizes changed", Fields(edit)[AttributeField(edit, "Topic", "StringValue")]);
            // Picked reads the selected option values of the select with that name.
            Assert.Equal([sizes["Small"]], Picked(edit, AttributeField(edit, names[0], "DictionaryValueId")));
            // Both sides are sorted, so the order of the selected options does not matter.
            Assert.Equal(new[] { sizes["Medium"], sizes["Small"] }.Order(), Picked(edit, AttributeField(edit, names[1], "DictionaryValueIds")).Order());

            // The issue grid with the dictionary texts, and the issue details' Attributes panel.
            var row = (await GridAsync(browser, "/Issues/All?includeAttributeDictionaryValues=true")).Single(x => x.GetProperty("Id").GetString() == id);
            // With includeAttributeDictionaryValues, the grid row's Values carry the single
            // select's dictionary text under its name.
            Assert.Equal("Small", row.GetProperty("Values").GetProperty(names[0]).GetProperty("StringValue").GetString());
            // The Attributes panel comes from GetWidget as JSON whose Html holds the rendered
            // panel.
            var panel = (await JsonAsync(browser, $"/Issues/GetWidget?elementId={id}&panelType=Attributes&elementIsActive=true")).GetProperty("Html").GetString()!;
            Assert.Contains("<dd>Small</dd>", panel);
            // The multi select's texts are joined by a comma in either order.
            Assert.Matches("<dd>(Medium,Small|Small,Medium)</dd>", panel);
        }
        finally
        {
            await restore();
        }
    }

    [Fact]
    public async Task IssueForm_TextAttributesWithTheSingleAndMultiSelectControl_StoreTheValuesGiven_KeepThemOnAnUnchangedEdit_AndStoreAChange()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Data type 3 makes text attributes that use the select controls 6 and 7 with the
        // dictionary's texts as choices.
        var (_, names, restore) = await IncidentFormAttributesAsync(browser, "3", "6", "7");
        try
        {
            // Picked from the lists the form offers for the text attributes: Big, and Big + Small, on create.
            var page = await Page(browser, "/Issues/CreateForm");
            // The single select posts StringValue and the multi select posts StringValueList.
            var (single, multi) = (AttributeField(page, names[0], "StringValue"), AttributeField(page, names[1], "StringValueList"));
            var id = await SaveIssueAsync(browser, "/Issues/Create", page, (AttributeField(page, "Topic", "StringValue"), ["Case size texts"]), (single, ["Big"]), (multi, ["Big", "Small"]));
            var edit = await Page(browser, $"/Issues/IssueFormSubForm?id={id}");
            // The stored texts come back as selected options on the edit form.
            Assert.Equal(["Big"], Picked(edit, single));
            Assert.Equal(["Big", "Small"], Picked(edit, multi).Order());

            // Saved as rendered, then changed to Small, and Medium + Small.
            await SaveIssueAsync(browser, "/Issues/Edit", edit, (single, Picked(edit, single)), (multi, Picked(edit, multi)));
            // After saving the edit form as rendered, the same texts must still be selected.
            edit = await Page(browser, $"/Issues/IssueFormSubForm?id={id}");
            Assert.Equal(["Big"], Picked(edit, single));
            Assert.Equal(["Big", "Small"], Picked(edit, multi).Order());
            // The second edit changes both selects, and the reload must show the new texts.
            await SaveIssueAsync(browser, "/Issues/Edit", edit, (single, ["Small"]), (multi, ["Medium", "Small"]));
            edit = await Page(browser, $"/Issues/IssueFormSubForm?id={id}");
            Assert.Equal(["Small"], Picked(edit, single));
            Assert.Equal(["Medium", "Small"], Picked(edit, multi).Order());
        }
        finally
        {
            await restore();
        }
    }

    [Fact]
    public async Task IssueForm_DictionaryAttributeDefaultedInItsDialogToTheReportersSingleSelect_PreselectsTheValueTheSignedInPersonHolds()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Only a single select (control 6) is placed, and it is the one given a default.
        var (sizes, names, restore) = await IncidentFormAttributesAsync(browser, "5", "6");
        try
        {
            // A single select person attribute over the same dictionary, on the person form; the signed-in admin's person holds Big.
            var personAttribute = "Reporter" + names[0];
            // The dictionary's name is names[0] with the Control6 ending stripped off.
            var dictionaryId = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == names[0].Replace("Control6", "")).GetProperty("Id").GetString()!;
            // Another class's helper places a single select over the same dictionary on the person
            // form.
            await OrganizationsPeopleConsoleTests.AddAttributeToTheFormAsync(browser, "PersonAttributes", 7, personAttribute, dictionaryId, "6");
            // The reporter's id is read from the new-issue form's IssueLoggedReporterId field.
            var issue = Fields(await Page(browser, "/Issues/CreateForm"));
            var person = await Page(browser, $"/Persons/Edit?id={issue["IssueLoggedReporterId"]}");
            // The reporter's person record is saved with Big in the new person attribute.
            await OrganizationsPeopleConsoleTests.PostFormAsync(browser, $"/Persons/Edit?id={issue["IssueLoggedReporterId"]}", "/Persons/Edit", new() { [AttributeField(person, personAttribute) + ".DictionaryValueId"] = sizes["Big"] });

            // The issue attribute's default-value dialog, opened from the designer, offers the reporter's attributes of its data type;
            // the person attribute picked there is written where the dialog's script writes it, and the answer stored as the default.
            var designer = await Page(browser, $"/HelpdeskFormDefinitions/Details?id={issue["FormId"]}");
            // The designer's setDefaultValue call for names[0] gives the dialog's id (group 1) and
            // the field its script writes (group 2).
            var opener = Regex.Match(designer, $"setDefaultValue\\('([^']*)','{names[0]}','([^']*)'");
            var dialog = await Page(browser, $"/IssueAttributes/SelectDefaultValue?id={opener.Groups[1].Value}");
            var answer = Fields(dialog);
            // The dialog offers the reporter's attributes from its widget's read address, and the
            // one with the new name is picked.
            answer["Attribute.DictionaryValueId"] = (await GridAsync(browser, ReadUrl(dialog, "PersonDictionaryValueId"))).Single(x => x.GetProperty("Name").GetString() == personAttribute).GetProperty("Id").GetString()!;
            // The designer's fields are read by another class's form reader.
            var fields = DashboardsReportsConsoleTests.FormFields(designer);
            // SelectDefaultValue answers defaultValue. It is written into the field that the
            // dialog's script would fill.
            fields[opener.Groups[2].Value] = (await PostJsonAsync(browser, "/IssueAttributes/SelectDefaultValue", answer)).GetProperty("defaultValue").GetString()!;
            // The designer is saved with that default, answering with a redirect.
            Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/IssueAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

            var page = await Page(browser, "/Issues/CreateForm");
            // The create form preselects Big, the value that the signed-in person holds.
            Assert.Equal([sizes["Big"]], Picked(page, AttributeField(page, names[0], "DictionaryValueId")));
        }
        finally
        {
            await restore();
        }
    }

    /// <summary>
    /// A dictionary of three case sizes (text to id) and, for each control type given, an attribute of the data type over
    /// it, placed on the incident form in its designer (behind the licence check); restore puts the form's attributes back.
    /// </summary>
    private async Task<(Dictionary<string, string> Sizes, List<string> Names, Func<Task> Restore)> IncidentFormAttributesAsync(HttpClient browser, string dataType, params string[] controlTypes)
    {
        var name = "CaseSize" + Guid.NewGuid().ToString("N")[..6];
        var dictionary = Fields(await Page(browser, "/DictionaryDefinitions/Create"));
        (dictionary["Name"], dictionary["Values[0].Value"], dictionary["Values[1].Value"], dictionary["Values[2].Value"]) = (name, "Big", "Medium", "Small");
        // The three values are posted as rows 0 to 2, and the create must succeed.
        await AssertPostSucceedsAsync(browser, "/DictionaryDefinitions/Create", dictionary);
        var dictionaryId = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // This maps each value text to its id, as used for posting and for Picked checks.
        var sizes = (await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).EnumerateArray().ToDictionary(x => x.GetProperty("Value").GetString()!, x => x.GetProperty("Id").GetString()!);
        // Each attribute is named after the dictionary plus its control type, for example
        // CaseSize1a2b3cControl6.
        var names = controlTypes.Select(x => $"{name}Control{x}").ToList();
        // Zip pairs each name with its control type, and each attribute is created with the given
        // data type.
        foreach (var (attributeName, controlType) in names.Zip(controlTypes))
        {
            var attribute = Fields(await Page(browser, "/IssueAttributes/Create"));
            (attribute["Attribute.Name"], attribute["Attribute.DataTypeId"], attribute["Attribute.ControlTypeId"], attribute["Attribute.DictionaryDefinitionId"]) = (attributeName, dataType, controlType, dictionaryId);
            foreach (var text in attribute.Keys.Where(k => k.EndsWith(".Text")).ToList())
                attribute[text] = attributeName;
            await AssertPostSucceedsAsync(browser, "/IssueAttributes/Create", attribute);
        }
        var formId = Guid.Parse(Fields(await Page(browser, "/Issues/CreateForm"))["FormId"]);
        // The original rows are kept for the restore closure.
        var placed = ((WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model!).Attributes;
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The new rows get order indexes 99, 100 and so on, so they follow the existing rows in
        // the given order.
        await Save(placed.Concat(names.Select((x, i) => new WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM { Attribute = offered.Attributes.Single(a => a.Name == x), Label = x, LayoutSectionNumber = 1, LayoutOrderIndex = 99 + i })).ToList());
        // Restore saves the original rows, which takes the added attributes off the form. The
        // attributes themselves stay defined.
        return (sizes, names, () => Save(placed));
    }

    /// <summary>The name under which the form's attribute of this label posts the given value.</summary>
    private static string AttributeField(string page, string label, string valueField)
        => $"Attributes[{Regex.Match(page, $"<label for=\"Attributes_(\\d+)__value\"[^>]*>{Regex.Escape(label)}").Groups[1].Value}].{valueField}";

    /// <summary>The values picked in the page's select of this name.</summary>
    private static List<string> Picked(string page, string name)
        => Regex.Matches(Regex.Match(page, $"<select[^>]*name=\"{Regex.Escape(name)}\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value, "<option value=\"([^\"]*)\" selected").Select(x => WebUtility.HtmlDecode(x.Groups[1].Value)).ToList();

    /// <summary>Posts the issue form as rendered with the given fields set, and answers the issue's id.</summary>
    private static async Task<string> SaveIssueAsync(HttpClient browser, string url, string page, params (string Name, List<string> Values)[] set)
    {
        // Every scraped field named in set is dropped, and then one pair per given value is added.
        // Two values post the same name twice.
        var fields = Fields(page).Where(x => !set.Any(y => y.Name == x.Key)).Concat(set.SelectMany(x => x.Values.Select(v => KeyValuePair.Create(x.Name, v))));
        var reply = await (await browser.PostAsync(url, new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync();
        // The reply must contain a lowercase success flag set to true.
        Assert.Contains("\"success\":true", reply);
        // Only a Create reply carries the new id. For Edit, an empty string is returned.
        return url.EndsWith("Create") ? JsonDocument.Parse(reply).RootElement.GetProperty("id").GetString()! : "";
    }

    [Fact]
    public async Task WorkLogTypeCondition_RenamedInItsEditDialog_IsStoredWithTheNewName()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (_, description) = await IncidentFormAttributeAsync(browser, "IssueDescription");
        var conditions = $"/FormAttributeConditions/All?formAttributeId={description}";
        // The create dialog for condition type 97 on the Description row.
        var dialog = await Page(browser, $"/FormAttributeConditions/Create?conditionTypeId=97&formAttributeId={description}");
        var condition = Fields(dialog);
        condition["Name"] = "Duty logs";
        // The first work log type is taken from the dialog's read address.
        condition["WorkLogTypeIds"] = (await JsonAsync(browser, ReadUrl(dialog, "WorkLogTypeIds")))[0].GetProperty("Id").GetString()!;
        await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Create", condition);
        var id = (await GridAsync(browser, conditions)).Single(x => x.GetProperty("Name").GetString() == "Duty logs").GetProperty("Id").GetString();
        // finally removes the condition even if an assertion fails.
        try
        {
            var form = Fields(await Page(browser, $"/FormAttributeConditions/Edit?id={id}"));
            form["Name"] = "Duty work logs";
            await AssertPostSucceedsAsync(browser, "/FormAttributeConditions/Edit", form);
            var renamed = Assert.Single(await GridAsync(browser, conditions));
            // The stored right operand is a JSON object with a WorkLogTypeIds array holding the
            // chosen id. The doubled braces are literal braces in the interpolated string.
            Assert.Equal(("Duty work logs", $"{{\"WorkLogTypeIds\":[\"{condition["WorkLogTypeIds"]}\"]}}"), (renamed.GetProperty("Name").GetString(), renamed.GetProperty("RightOperandValue").GetString()));
        }
        finally
        {
            await browser.GetAsync($"/FormAttributeConditions/Remove?id={id}");
        }
    }

    /// <summary>The incident form (the new-issue form's) and the id of the named attribute on it, as its designer lists them.</summary>
    private static async Task<(Guid FormId, string FormAttributeId)> IncidentFormAttributeAsync(HttpClient browser, string attributeName)
    {
        // The new-issue form's FormId names the incident form.
        var formId = Fields(await Page(browser, "/Issues/CreateForm"))["FormId"];
        var designer = await Page(browser, $"/FormDefinitions/Details?id={formId}");
        // The row id is read from the designer row whose text ends with the attribute name in
        // parentheses.
        return (Guid.Parse(formId), Regex.Match(designer, $"data-id=\"([^\"]+)\">[^<]*\\({attributeName}\\)").Groups[1].Value);
    }

    /// <summary>The options a dialog's widget of that name is rendered with.</summary>
    private static JsonElement Options(string html, string name)
        => JsonDocument.Parse(WebUtility.HtmlDecode(Regex.Match(html, $"data-options=\"([^\"]*)\"[^>]*name=\"{Regex.Escape(name)}\"").Groups[1].Value)).RootElement;

    /// <summary>The address a dialog's widget of that name reads its choices from.</summary>
    private static string ReadUrl(string html, string name)
        => Options(html, name).GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;

    [Fact]
    public async Task DocumentReport_ByADateTheDocumentsLack_CountsThemInOneDashRow()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two new documents with no posted date, so the dash row counts at least two.
        await CreateDocumentAsync(browser, "Unposted " + Guid.NewGuid().ToString("N")[..6]);
        await CreateDocumentAsync(browser, "Unposted " + Guid.NewGuid().ToString("N")[..6]);

        // The report groups documents by PostedDate and counts each group.
        var rows = await GridAsync(browser, "/Documents/AllReportData?categoryField=PostedDate&metricsItem=Document&aggregateFunctionType=Count");
        // Documents without the date are grouped under "-". The check allows at least two, because
        // other tests add such documents too.
        Assert.True(Assert.Single(rows, x => x.GetProperty("CategoryField").GetString() == "-").GetProperty("Data").GetDouble() >= 2);
    }

    [Fact]
    public async Task DocumentDetailsPanels_EachPanelType_ShowsTheDocumentsDataOfThatPanel()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "GPanel" + Guid.NewGuid().ToString("N")[..6];
        await AddAttributeToTheDocumentFormAsync(browser, name);
        // A type of its own, with no form of its own: its documents take the default document form.
        var documentId = await CreateDocumentAsync(browser, name, await CreateDocumentTypeAsync(browser, "Type " + name), name, "PV-" + name);
        // The document takes the default form, which has the new attribute. Its edit page gives
        // the DocumentName field.
        var page = await Page(browser, $"/Documents/Edit?id={documentId}");
        var form = Fields(page);
        form[AttributeField(page, "DocumentName") + ".StringValue"] = name + "-renamed";
        // The rename puts a change into the document's history.
        Assert.True((await PostJsonAsync(browser, "/Documents/Edit", form)).GetProperty("Success").GetBoolean());

        var child = await CreateDocumentAsync(browser, name + "-child");
        var fileId = await UploadAsync(browser, "panel file");
        // The first person in the directory listed under the seeded full name.
        var personId = (await GridAsync(browser, "/Persons/All")).First(x => x.GetProperty("FullName").GetString() == "User User").GetProperty("Id").GetString()!;
        page = await Page(browser, "/Organizations/Create");
        form = Fields(page);
        // The first option with a 36-character id value gives the organisation type.
        form["OrganizationTypeId"] = Regex.Match(page, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value;
        form[AttributeField(page, "OrganizationName") + ".StringValue"] = name + " organization";
        // A random nine-digit number after a fixed prefix makes the value differ between runs.
        form[AttributeField(page, "OrganizationNIP") + ".StringValue"] = "DE" + Random.Shared.Next(100000000, 999999999);
        // The organisation's create reply carries its id under localId.
        var organizationId = (await PostJsonAsync(browser, "/Organizations/Create", form)).GetProperty("localId").GetString()!;
        page = await Page(browser, "/CostCenters/Create");
        form = Fields(page);
        form[AttributeField(page, "CostCenterNumber") + ".StringValue"] = "CC-" + name;
        form[AttributeField(page, "CostCenterName") + ".StringValue"] = name + " cost centre";
        // The cost centre's create reply carries its id under costCenterId.
        var costCenterId = (await PostJsonAsync(browser, "/CostCenters/Create", form)).GetProperty("costCenterId").GetString()!;
        // Each assign action posts ParentDocumentId and its own id field.
        foreach (var (action, field, id) in new[] { ("AssignAttachments", "FileResourceIds", fileId), ("AssignDocument", "DocumentIds", child), ("AssignPerson", "PersonId", personId), ("AssignOrganization", "OrganizationId", organizationId), ("AssignCostCenter", "CostCenterId", costCenterId) })
            await AssertPostSucceedsAsync(browser, "/Documents/" + action, new() { ["ParentDocumentId"] = documentId, [field] = id });

        // Each panel shows the document's data of its kind, in its own content or in the rows its grid reads.
        var shown = new[] { name + "-renamed", fileId, child, personId, organizationId, costCenterId, "PV-" + name, name + "-renamed", "PV-" + name };
        // Panel types 0 to 8 are taken in order, and each is checked for the expected text at the
        // same index, so the array must follow the panel type order.
        for (var panelType = 0; panelType < shown.Length; panelType++)
        {
            var reply = await console.CallAsync<DocumentsController, JsonResult>(c => c.WidgetPartial(Guid.Parse(documentId), true, (Pelbefen.Shared.Dashboards.Widgets.DocumentPanelType)panelType, null!));
            // Html is read from the JsonResult value after serializing it with System.Text.Json.
            var html = JsonDocument.Parse(JsonSerializer.Serialize(reply.Value)).RootElement.GetProperty("Html").GetString()!;
            // A panel whose view is missing renders a "could not be found" message, which must not
            // appear.
            Assert.DoesNotContain("could not be found", html);
            // Panels with grids carry their read address in the options JSON. When one is found,
            // the rows it reads are searched instead of the HTML.
            var read = Regex.Match(WebUtility.HtmlDecode(html), "\"read\":\\{\"url\":\"([^\"]+)\"").Groups[1].Value;
            Assert.Contains(shown[panelType], read.Length > 0 ? string.Join(" ", await GridAsync(browser, read)) : html);
        }

        // A type whose own form holds a multi and a single select over "Computer case size": its document made with two sizes and one picked shows their text in its Attributes panel.
        var typeId = await CreateDocumentTypeAsync(browser, "Sizes " + name);
        form = Fields(await Page(browser, "/DocumentFormDefinitions/Create"));
        (form["FormDefinition.Name"], form["DocumentTypeIds"]) = ("Sizes form " + name, typeId);
        await AssertPostSucceedsAsync(browser, "/DocumentFormDefinitions/Create", form);
        var dictionaryId = (await GridAsync(browser, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == "Computer case size").GetProperty("Id").GetString()!;
        var sizesForm = (await GridAsync(browser, "/FormDefinitions/All?module=5&businessObject=2")).Single(x => x.GetProperty("Name").GetString() == "Sizes form " + name).GetProperty("Id").GetString();
        // The multi select is placed first with control type 7, then the single select with
        // control type 6.
        await AddAttributeToTheDocumentFormAsync(browser, name + "Sizes", dictionaryId, sizesForm);
        await AddAttributeToTheDocumentFormAsync(browser, name + "Size", dictionaryId, sizesForm, "6");
        page = await Page(browser, $"/Documents/Create?documenTypeId={typeId}");
        form = Fields(page);
        form["DocumentTypeId"] = typeId;
        // The scraped multi select field is dropped, and indexed DictionaryValueIds entries are
        // added for Big and Small.
        form.Remove(AttributeField(page, name + "Sizes") + ".DictionaryValueIds");
        foreach (var (size, i) in (await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).EnumerateArray()
            .Where(x => x.GetProperty("Value").GetString() is "Big" or "Small").Select((x, i) => (x.GetProperty("Id").GetString()!, i)))
            form[$"{AttributeField(page, name + "Sizes")}.DictionaryValueIds[{i}]"] = size;
        // The single select gets Medium's id.
        form[AttributeField(page, name + "Size") + ".DictionaryValueId"] = (await JsonAsync(browser, $"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).EnumerateArray()
            .Single(x => x.GetProperty("Value").GetString() == "Medium").GetProperty("Id").GetString()!;
        var sized = (await PostJsonAsync(browser, "/Documents/Create", form)).GetProperty("Id").GetString()!;
        var attributes = await console.CallAsync<DocumentsController, JsonResult>(c => c.WidgetPartial(Guid.Parse(sized), true, Pelbefen.Shared.Dashboards.Widgets.DocumentPanelType.Attributes, null!));
        var panel = JsonDocument.Parse(JsonSerializer.Serialize(attributes.Value)).RootElement.GetProperty("Html").GetString()!;
        // The multi select's texts may come in either order. The single select shows Medium.
        Assert.Matches($"<dt>{name}Sizes</dt>\\s*<dd>(Big,Small|Small,Big)</dd>", panel);
        Assert.Matches($"<dt>{name}Size</dt>\\s*<dd>Medium</dd>", panel);
    }
}
