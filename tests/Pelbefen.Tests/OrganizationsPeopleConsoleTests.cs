/*
 * Drives the web console as a signed-in admin over HttpClient. A test GETs a form, collects the
 * form's own input and select values with regular expressions, overrides some of them, posts, and
 * reads the result back from a grid data action that answers JSON with a Data array. PostFormAsync
 * checks the success flag on top of PostFormRawAsync. Attribute turns an attribute's name into the
 * index-based field name that the form renders for it. AssertGridSortsAndFiltersAsync replays the
 * sorts and filters that a grid's data-options offer. A few tests skip HTTP and call console
 * controllers through CallAsync, or call API services from console.Api, to check client or
 * background behavior.
 */
extern alias WebConsole;

using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Specifications.Persons;
using Xunit;

namespace Pelbefen.Tests;

// Organizations and people (job 11), done through the console as the signed-in admin does them:
// open the form, post it with its own fields, read the item back from the grid's data action.
[Collection("Web programs")]
public class OrganizationsPeopleConsoleTests
{
    /// <summary>
    /// Collection fixture shared by every test in the "Web programs" collection. Data a test makes
    /// stays in the running application, which is why name lookups with Single take a random
    /// suffix.
    /// </summary>
    private readonly WebConsoleFixture console;

    public OrganizationsPeopleConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task Persons_AreListedCreatedEditedAndShownInDetails()
    {
        // An HttpClient carrying the admin's signed-in session; disposing it at the end of the
        // test ends that client.
        using var browser = await console.CreateSignedInBrowserAsync();
        // The list page itself must render before its data action is used.
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync("/Persons")).StatusCode);

        // The seeded admin is in the grid: its data-access level (any organization) is granted.
        Assert.Contains(await RowsAsync(browser, "/Persons/All"), p => p.GetProperty("FirstName").GetString() == "Admin");

        // Creating a person answers JSON whose "id" property holds the new id as a string.
        var created = await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Anna", ["LastName"] = "Nowak" });
        var id = created.GetProperty("id").GetString()!;
        // The grid's FullName must be the two posted names joined by one space.
        Assert.Contains(await RowsAsync(browser, "/Persons/All"), p => p.GetProperty("Id").GetString() == id && p.GetProperty("FullName").GetString() == "Anna Nowak");

        // Only LastName is overridden. FirstName and every other field are posted as the edit form
        // renders them, which the details check below relies on.
        await PostFormAsync(browser, $"/Persons/Edit?id={id}", "/Persons/Edit", new() { ["LastName"] = "Nowakowska" });
        // WebConsoleTests.FollowAsync gives the status and body to check for the details request.
        var (status, details) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Persons/Details?id={id}"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("Anna Nowakowska", details);
        // The details page must also render the avatar element.
        Assert.Contains("person-avatar", details);
    }

    [Fact]
    public async Task Person_EndOfEmploymentDate_IsSaved_ShownOnItsForm_AndKeptByASecondEdit()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The end-date attribute's index differs between forms, so it is found on each page: if
        // its hidden Name input is Attributes[3], the field is Attributes[3].DateTimeValue.
        static string DateField(string form) => $"Attributes[{Regex.Match(form, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"PersonEmploymentEndDate\"").Groups[1].Value}].DateTimeValue";
        var created = await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new()
        {
            ["FirstName"] = "Ewa", ["LastName"] = "Koniec", [DateField(await browser.GetStringAsync("/Persons/Create"))] = "2027-03-31",
        });
        var id = created.GetProperty("id").GetString()!;
        var edit = await browser.GetStringAsync($"/Persons/Edit?id={id}");
        // A date posted without a time is expected back in the datetime-local input with a
        // midnight time appended.
        var shown = $"name=\"{DateField(edit)}\" type=\"datetime-local\" value=\"2027-03-31T00:00\"";
        Assert.Contains(shown, edit);

        // The form posted back as shown keeps the date.
        await PostFormAsync(browser, $"/Persons/Edit?id={id}", "/Persons/Edit", new() { ["LastName"] = "Koniec-Nowak" });
        // Read from a fresh GET, so the date comes from storage and not from the previous
        // response.
        Assert.Contains(shown, await browser.GetStringAsync($"/Persons/Edit?id={id}"));
    }

    [Fact]
    public async Task Organizations_AreCreatedEditedWithStructuresLocationsAndPersons()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        // Regex.Match takes the first option whose value is a 36-character GUID; that option is
        // used as the organization type.
        var type = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value;

        var organization = await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = type,
            [Attribute(form, "OrganizationName")] = "Firma Testowa",
            [Attribute(form, "OrganizationNIP")] = "PL5260250274",
        });
        // Organization create answers the id under "localId", not "id".
        var organizationId = organization.GetProperty("localId").GetString()!;
        Assert.Contains(await RowsAsync(browser, "/Organizations/All"), o => o.GetProperty("Id").GetString() == organizationId && o.GetProperty("Name").GetString() == "Firma Testowa");
        // The edit form is fetched on its own because its attribute indexes may differ from those
        // of the create form.
        var editForm = await browser.GetStringAsync($"/Organizations/Edit?id={organizationId}");
        await PostFormAsync(browser, $"/Organizations/Edit?id={organizationId}", "/Organizations/Edit", new() { [Attribute(editForm, "OrganizationName")] = "Firma Testowa SA" });
        // Details must show the name set by the edit, not the original one.
        Assert.Contains("Firma Testowa SA", await browser.GetStringAsync($"/Organizations/Details?id={organizationId}"));

        // The organization is passed in the query string, so the structure form carries it among
        // its own fields.
        await PostFormAsync(browser, $"/OrganizationalStructures/Create?organizationId={organizationId}", "/OrganizationalStructures/Create", new() { ["Name"] = "Dział IT" });
        Assert.Contains("Dział IT", await browser.GetStringAsync($"/OrganizationalStructures/GetTree?organizationId={organizationId}"));

        var locationForm = await browser.GetStringAsync($"/LocationStructures/Create?organizationId={organizationId}");
        await PostFormAsync(browser, $"/LocationStructures/Create?organizationId={organizationId}", "/LocationStructures/Create", new() { [Attribute(locationForm, "LocationStructureName")] = "Budynek A" });
        Assert.Contains("Budynek A", await browser.GetStringAsync($"/LocationStructures/GetTree?organizationId={organizationId}"));

        // A person made here, then linked to the organization with a job title through the
        // OrganizationPersons form.
        var person = await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Piotr", ["LastName"] = "Zięba" });
        var personId = person.GetProperty("id").GetString()!;
        var opForm = await browser.GetStringAsync($"/OrganizationPersons/Create?personId={personId}");
        await PostFormAsync(browser, $"/OrganizationPersons/Create?personId={personId}", "/OrganizationPersons/Create", new()
        {
            ["OrganizationId"] = organizationId,
            [Attribute(opForm, "OrganizationPersonJobtitle")] = "Inżynier",
        });
        // The person's assignment grid must show the organization's edited name and the posted job
        // title.
        Assert.Contains(await RowsAsync(browser, $"/OrganizationPersons/All?id={personId}"), op => op.GetProperty("OrganizationName").GetString() == "Firma Testowa SA" && op.GetProperty("JobTitle").GetString() == "Inżynier");
    }

    [Fact]
    public async Task OrganizationForm_OffersAddAttribute_AndAnAttributeAddedThereShowsOnTheOrganizationForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The one form definition of type 5, whose designer this test expects to offer
        // OrganizationAttributes.
        var formId = (await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 5).GetProperty("Id").GetString();
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        Assert.Contains("/OrganizationAttributes/AssignAttribute", designer);

        // Six random hex characters make the name unique, so Single by name finds only this
        // attribute.
        var name = "Region" + Guid.NewGuid().ToString("N")[..6];
        await PostFormAsync(browser, "/OrganizationAttributes/Create", "/OrganizationAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        });
        var attributeId = (await RowsAsync(browser, "/OrganizationAttributes/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;

        // "Add attribute" answers the attribute's row, which is saved with the designer's own fields.
        var dialog = await browser.GetStringAsync($"/OrganizationAttributes/AssignAttribute?parentId={formId}&controllerName=OrganizationAttributes");
        // The new row's index is the count of rows the designer already has. With four rows,
        // Attributes[0] to [3], the new one becomes Attributes[4] and overwrites none of them.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        // AssignAttribute answers JSON whose "html" is an array of fragments. They are joined
        // below before their fields are read.
        var row = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/OrganizationAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId })).RootElement;
        // The designer's own fields form the base. The dialog's row fields are added or overwrite
        // same-named keys, and the whole set is saved as the designer would save it.
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        foreach (var (field, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row.GetProperty("html").EnumerateArray().Select(h => h.GetString()))))
            fields[field] = value;
        // SaveAttributes answers a redirect on success rather than JSON.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/OrganizationAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        // Attribute asserts the field is found, so this call alone fails the test when the form
        // lacks the new attribute.
        Attribute(await browser.GetStringAsync("/Organizations/Create"), name);
    }

    [Fact]
    public async Task PersonForm_AddAttributeRefusesAnEmptyChoice_AndAnAttributeAddedThereShowsOnThePersonForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The form definition of type 7, whose designer this test expects to offer
        // PersonAttributes.
        var formId = (await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 7).GetProperty("Id").GetString();
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        Assert.Contains("/PersonAttributes/AssignAttribute", designer);

        var name = "Badge" + Guid.NewGuid().ToString("N")[..6];
        await PostFormAsync(browser, "/PersonAttributes/Create", "/PersonAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        });
        var attributeId = (await RowsAsync(browser, "/PersonAttributes/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;

        var dialog = await browser.GetStringAsync($"/PersonAttributes/AssignAttribute?parentId={formId}&controllerName=PersonAttributes");
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        // Posting the dialog without AttributeIds must be refused with its validation message.
        var refused = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/PersonAttributes/AssignAttribute", new() { ["index"] = next.ToString() })).RootElement;
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.Contains("Attribute is required.", refused.GetProperty("html").GetString());

        // The same dialog posted again, now with the attribute chosen, answers the row to add.
        var row = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/PersonAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId })).RootElement;
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        foreach (var (field, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row.GetProperty("html").EnumerateArray().Select(h => h.GetString()))))
            fields[field] = value;
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/PersonAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        Attribute(await browser.GetStringAsync("/Persons/Create"), name);
    }

    [Fact]
    public async Task ContactAttributes_AreCreatedAndRenamed_AndTheContactFormDesignerAddsOne()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Random suffix keeps the name unique among contact attributes made by other tests.
        var name = "Phone" + Guid.NewGuid().ToString("N")[..6];
        await PostFormAsync(browser, "/ContactAttributes/Create", "/ContactAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        });
        var attributeId = (await RowsAsync(browser, "/ContactAttributes/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // This edit action takes the id in the path, not in the query string. Both label entries
        // are changed.
        await PostFormAsync(browser, $"/ContactAttributes/Edit/{attributeId}", "/ContactAttributes/Edit", new() { ["Attribute.Label.Entries[0].Text"] = "Desk phone", ["Attribute.Label.Entries[1].Text"] = "Desk phone" });
        // LabelTranslated must show the new label text.
        Assert.Equal("Desk phone", (await RowsAsync(browser, "/ContactAttributes/All")).Single(a => a.GetProperty("Id").GetString() == attributeId).GetProperty("LabelTranslated").GetString());
        var (_, editForm) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/ContactAttributes/Edit/{attributeId}"));
        // An empty Attribute.Name in values replaces the form's own name input, because
        // PostFormRawAsync skips form fields that values overrides.
        var emptyName = JsonDocument.Parse(await PostFormRawAsync(browser, editForm, "/ContactAttributes/Edit", new() { ["Attribute.Name"] = "" })).RootElement;
        Assert.False(emptyName.GetProperty("success").GetBoolean());
        Assert.Contains("Name is required!", emptyName.GetProperty("html").GetString());

        // The form definition of type 6, the one the contact form uses here.
        var formId = (await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 6).GetProperty("Id").GetString();
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        var dialog = await browser.GetStringAsync($"/ContactAttributes/AssignAttribute?parentId={formId}&controllerName=ContactAttributes");
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        // An empty choice is refused on this dialog too.
        var refused = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/ContactAttributes/AssignAttribute", new() { ["index"] = next.ToString() })).RootElement;
        Assert.Contains("Attribute is required.", refused.GetProperty("html").GetString());
        var row = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/ContactAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId })).RootElement;
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        foreach (var (field, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row.GetProperty("html").EnumerateArray().Select(h => h.GetString()))))
            fields[field] = value;
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/ContactAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);
        // The contact create form must now carry the attribute.
        Attribute(await browser.GetStringAsync("/Contacts/Create"), name);
    }

    [Fact]
    public async Task OrganizationTypesCostCentersAndContacts_AreCreated()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // Organization types post a plain Name field, not an attribute field.
        await PostFormAsync(browser, "/OrganizationTypes/Create", "/OrganizationTypes/Create", new() { ["Name"] = "Partner" });
        Assert.Contains(await RowsAsync(browser, "/OrganizationTypes/All"), t => t.GetProperty("Name").GetString() == "Partner");

        var costCenterForm = await browser.GetStringAsync("/CostCenters/Create");
        // Cost centers and contacts keep their name and number as attributes, so their field names
        // come from Attribute on the fetched form.
        await PostFormAsync(browser, "/CostCenters/Create", "/CostCenters/Create", new()
        {
            [Attribute(costCenterForm, "CostCenterNumber")] = "CC-7",
            [Attribute(costCenterForm, "CostCenterName")] = "Centrum kosztów 7",
        });
        Assert.Contains(await RowsAsync(browser, "/CostCenters/All"), c => c.GetProperty("Name").GetString() == "Centrum kosztów 7");

        var contactForm = await browser.GetStringAsync("/Contacts/Create");
        await PostFormAsync(browser, "/Contacts/Create", "/Contacts/Create", new()
        {
            [Attribute(contactForm, "ContactName")] = "Recepcja",
            [Attribute(contactForm, "ContactEmailAddress")] = "recepcja@example.com",
        });
        Assert.Contains(await RowsAsync(browser, "/Contacts/All"), c => c.GetProperty("Name").GetString() == "Recepcja");
    }

    [Fact]
    public async Task AbsencesDutiesAndTheirTypes_AreRecordedAndEditedForAPerson()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The seeded admin person; First is used because no other row is expected to match the
        // name.
        var admin = (await RowsAsync(browser, "/Persons/All")).First(p => p.GetProperty("FirstName").GetString() == "Admin").GetProperty("Id").GetString()!;

        await PostFormAsync(browser, "/PersonAbsenceTypes/Create", "/PersonAbsenceTypes/Create", new() { ["Name.Entries[0].Text"] = "Szkolenie", ["Name.Entries[1].Text"] = "Training" });
        // Name is a translated object, so the element's JSON text is searched for the second
        // entry's text.
        var type = (await RowsAsync(browser, "/PersonAbsenceTypes/All")).Single(t => t.GetProperty("Name").ToString().Contains("Training")).GetProperty("Id").GetString()!;

        await PostFormAsync(browser, "/PersonAbsences/Create", "/PersonAbsences/Create", new() { ["PersonId"] = admin, ["AbsenceTypeId"] = type, ["Comment"] = "kurs" });
        // The absence is found by its comment to get its id for the edit.
        var absence = (await RowsAsync(browser, "/PersonAbsences/All")).Single(a => a.GetProperty("Comment").GetString() == "kurs").GetProperty("Id").GetString();
        await PostFormAsync(browser, $"/PersonAbsences/Edit?id={absence}", "/PersonAbsences/Edit", new() { ["Comment"] = "kurs zaawansowany" });
        // The edited comment must replace the original in the grid.
        Assert.Contains(await RowsAsync(browser, "/PersonAbsences/All"), a => a.GetProperty("Comment").GetString() == "kurs zaawansowany");

        await PostFormAsync(browser, "/PersonDuties/Create", "/PersonDuties/Create", new() { ["PersonId"] = admin, ["Comment"] = "dyżur nocny" });
        Assert.Contains(await RowsAsync(browser, "/PersonDuties/All"), d => d.GetProperty("Comment").GetString() == "dyżur nocny");
    }

    [Fact]
    public async Task PersonsWithAbsences_ListedByPage_LeaveThePersonsClientToReadAPersonAfterwards()
    {
        // Runs inside a console PersonsController. A paged list call with page size 1 and then a
        // single read both go through the same ApiContext.Persons client.
        var (listed, read) = await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.PersonsController, (Guid, Guid?)>(async c =>
        {
            var persons = c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Persons;
            // The list call reads paging from this request's query string.
            c.Request.QueryString = new Microsoft.AspNetCore.Http.QueryString("?page=1&pageSize=1");
            var id = (await persons.GetAllWithAbsences(c.Request, null, null, DateTime.Now, DateTime.Now, null)).Content.First().Person.Id;
            // Content is null when the read yields nothing; that gives a null id, which then
            // differs from the listed one.
            return (id, (await persons.GetWithResponseAsync(id)).Content?.Id);
        });

        Assert.Equal(listed, read);
    }

    [Fact]
    public async Task TemporaryDeputy_LeftFromAnEarlierAbsence_IsRemovedByTheAbsenceMarking_WhileInheritingPermissionsIsOff()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two new persons; their ids are parsed to Guid because the deputy row takes Guids.
        var manager = Guid.Parse((await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Marek", ["LastName"] = "Kierownik" })).GetProperty("id").GetString()!);
        var deputy = Guid.Parse((await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Zofia", ["LastName"] = "Zastepca" })).GetProperty("id").GetString()!);
        var tenantId = await console.Api.GetDefaultTenantIdAsync();
        // Contexts are made per tenant from the API's DAOContextFactory, so the row below is
        // written straight to storage, bypassing the console.
        var contexts = console.Api.Services.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>();
        // A temporary deputy as the service made it while inheriting was on; the setting is off (its default) now.
        using (var context = contexts.CreateContextForHorizon(tenantId))
        {
            // IsTemporal marks the row as a temporary deputy, the kind the marking service is
            // expected to clear.
            await context.DeputyManagerRepository.TryAddAsync(new() { Id = Guid.NewGuid(), DralaDexId = tenantId, ManagerId = manager, DeputyId = deputy, IsTemporal = true });
            // Commit before disposing, so the marking service sees the row.
            await context.CommitAsync();
        }

        // Runs the marking service's work with the host type from IntegrationsConsoleTests and no
        // cancellation.
        await console.Api.Services.GetRequiredService<Pelbefen.Web.API.Services.PersonAbsentMarkingService>().DoWorkAsync(CancellationToken.None, new IntegrationsConsoleTests.OnePassHost());

        // A new context reads the state after the service's pass.
        using (var context = contexts.CreateContextForHorizon(tenantId))
        {
            // No temporary deputy may remain for this manager.
            Assert.DoesNotContain((await context.DeputyManagerRepository.GetAllTemporal(new Pelbefen.Utilities.DataQueries.DataQuery())).Data, x => x.ManagerId == manager);
        }
    }

    [Fact]
    public async Task AbsenceType_MadeThroughItsForm_IsRemoved_WhileASeededOneIsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A browser posts the code list's first choice when none is selected.
        var form = await browser.GetStringAsync("/PersonAbsenceTypes/Create");
        // Takes the value of the first option inside the SystemTypeCode select; an option without
        // a value attribute leaves the match empty.
        var code = Regex.Match(form, "name=\"SystemTypeCode\"[^>]*>\\s*<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        await PostFormAsync(browser, "/PersonAbsenceTypes/Create", "/PersonAbsenceTypes/Create", new() { ["SystemTypeCode"] = code, ["Name.Entries[0].Text"] = "Delegacja", ["Name.Entries[1].Text"] = "Delegation" });
        var rows = await RowsAsync(browser, "/PersonAbsenceTypes/All");
        var made = rows.Single(t => t.GetProperty("Name").ToString().Contains("Delegation")).GetProperty("Id").GetString();
        // Any predefined type serves as the seeded one.
        var seeded = rows.First(t => t.GetProperty("IsPredefined").GetBoolean()).GetProperty("Id").GetString();

        // Removal is a GET answering NoContent on success.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/PersonAbsenceTypes/Remove?id={made}")).StatusCode);
        // A predefined type answers BadRequest instead.
        Assert.Equal(HttpStatusCode.BadRequest, (await browser.GetAsync($"/PersonAbsenceTypes/Remove?id={seeded}")).StatusCode);
        rows = await RowsAsync(browser, "/PersonAbsenceTypes/All");
        Assert.DoesNotContain(rows, t => t.GetProperty("Id").GetString() == made);
        // The refused type must still be listed.
        Assert.Contains(rows, t => t.GetProperty("Id").GetString() == seeded);
    }

    [Fact]
    public async Task BillingRatesAndUnitMultipliers_AreCreatedForAnOrganization()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The multiplier is posted as text, as a browser would post it.
        await PostFormAsync(browser, "/OrganizationContractBillingRateUnitMultiplier/Create", "/OrganizationContractBillingRateUnitMultiplier/Create", new() { ["Code"] = "NOC", ["Multiplier"] = "1.5" });
        Assert.Contains(await RowsAsync(browser, "/OrganizationContractBillingRateUnitMultiplier/GetAllForList"), m => m.GetProperty("Code").GetString() == "NOC");

        var form = await browser.GetStringAsync("/Organizations/Create");
        // A new organization to hang the rate on, created inline with its own tax id.
        var organizationId = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Klient abonamentowy",
            [Attribute(form, "OrganizationNIP")] = "PL7251801126",
        })).GetProperty("localId").GetString()!;
        // The rate form takes its organizations from the organizationIds query value.
        await PostFormAsync(browser, $"/OrganizationContractsBillingRate/Create?organizationIds={organizationId}", "/OrganizationContractsBillingRate/Create", new()
        {
            ["ContractBillingRate.Name"] = "Abonament",
            ["ContractBillingRate.SubscriptionAmount"] = "1000",
        });
        Assert.Contains(await RowsAsync(browser, $"/OrganizationContractsBillingRate/AllForGrid?organizationId={organizationId}"), r => r.GetProperty("Name").GetString() == "Abonament");
    }

    [Fact]
    public async Task UnitBasedBillingRate_KeepsItsUnitDuration_InEditAndInTheOrganizationsBilling()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organizationId = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Klient jednostkowy",
            [Attribute(form, "OrganizationNIP")] = "PL5261040828",
        })).GetProperty("localId").GetString()!;
        // BillingKind 4 is posted with a 30-minute unit duration.
        await PostFormAsync(browser, $"/OrganizationContractsBillingRate/Create?organizationIds={organizationId}", "/OrganizationContractsBillingRate/Create", new()
        {
            ["ContractBillingRate.Name"] = "Pakiet półgodzinny",
            ["ContractBillingRate.BillingKind"] = "4",
            ["ContractBillingRate.UnitDurationInMinutes"] = "30",
        });
        // The organization is new, so its grid holds exactly this one rate.
        var rate = (await RowsAsync(browser, $"/OrganizationContractsBillingRate/AllForGrid?organizationId={organizationId}")).Single();
        Assert.Equal(30, rate.GetProperty("UnitDurationInMinutes").GetInt32());
        var edit = await browser.GetStringAsync($"/OrganizationContractsBillingRate/Edit?id={rate.GetProperty("Id").GetString()}&organizationId={organizationId}");
        // The edit form must render the stored 30 in the unit-duration input.
        Assert.Matches("name=\"ContractBillingRate.UnitDurationInMinutes\"[^>]*value=\"30\"", edit);

        // Report rows for billing kind 4 in the current year and month, with billingPeriod and
        // quarter set to 0.
        var billing = await RowsAsync(browser, $"/OrganizationContractsBillingRate/AllForDataReport?billingKind=4&billingPeriod=0&year={DateTime.Now.Year}&quarter=0&month={DateTime.Now.Month}");
        // The report row of this organization carries the same unit duration.
        Assert.Equal(30, billing.Single(r => r.GetProperty("OrganizationName").GetString() == "Klient jednostkowy").GetProperty("UnitBasedUnitDurationInMinutes").GetInt32());
    }

    [Fact]
    public async Task UnitBasedBilling_CountsTheMinutesLoggedOnTheOrganizationsClosedIssue_InItsUnits()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organizationId = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Klient rozliczany w minutach",
            [Attribute(form, "OrganizationNIP")] = "PL7771234509",
        })).GetProperty("localId").GetString()!;
        // Subscription limit 2 and 30-minute units set up the unit totals checked at the end.
        await PostFormAsync(browser, $"/OrganizationContractsBillingRate/Create?organizationIds={organizationId}", "/OrganizationContractsBillingRate/Create", new()
        {
            ["ContractBillingRate.Name"] = "Pakiet minutowy", ["ContractBillingRate.BillingKind"] = "4", ["ContractBillingRate.UnitDurationInMinutes"] = "30",
            ["ContractBillingRate.SubscriptionAmount"] = "100", ["ContractBillingRate.SubscriptionHoursLimit"] = "2", ["ContractBillingRate.HourlyAmountOvertime"] = "40",
        });
        // OrganizationId posted with the person ties the person to the organization at creation.
        var person = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Jan", ["LastName"] = "Płatnik", ["OrganizationId"] = organizationId })).GetProperty("id").GetString()!;

        // An issue of the organization's person, 5 + 7 minutes logged through the work-log dialog, then closed.
        var issueForm = await browser.GetStringAsync("/Issues/CreateForm");
        // Issue attributes render their hidden Name input with the value right after the name,
        // unlike the Attribute helper's pattern. Field returns the prefix, for example
        // Attributes[1], and callers append the value kind.
        string Field(string attribute) => $"Attributes[{Regex.Match(issueForm, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" value=\"{attribute}\"").Groups[1].Value}]";
        // The create form comes from CreateForm, but the post goes to Create.
        var issue = (await PostFormAsync(browser, "/Issues/CreateForm", "/Issues/Create", new()
        {
            [Field("IssueSubject") + ".StringValue"] = "Rozliczenie minut", [Field("IssueReporter") + ".IdValueList"] = person,
        })).GetProperty("id").GetString()!;
        // Turns on the general issue setting that allows work-log entries beyond the issue's
        // duration. The work logs below are posted after it.
        await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.ConfigurationsController, Microsoft.AspNetCore.Mvc.IActionResult>(async c =>
        {
            var settings = await Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>(c.HttpContext.RequestServices).Configuration.GetIssueGeneralConfiguration();
            settings.AllowWorkLogEntryExceedingIssueDuration = true;
            return await c.IssueGeneral(settings);
        });
        // Work time goes as hours:minutes text, so these two entries are 5 and 7 minutes. Each
        // answer must carry "Status":true.
        foreach (var minutes in new[] { "0:05", "0:07" })
            Assert.Contains("\"Status\":true", await PostFormRawAsync(browser, await browser.GetStringAsync($"/IssueWorkLogs/Create?issueId={issue}"), "/IssueWorkLogs/Create", new() { ["WorkTimeStr"] = minutes }));
        await browser.GetAsync($"/Issues/AssignToMe?issueId={issue}");
        // Closing posts only the close form's own fields.
        await PostFormAsync(browser, $"/Issues/CloseIssueForm?issueId={issue}", "/Issues/CloseIssueForm", new());

        // 12 minutes in 30-minute units are 0.4 units, 1.6 left of the limit of 2.
        var billing = (await RowsAsync(browser, $"/OrganizationContractsBillingRate/AllForDataReport?billingKind=4&billingPeriod=0&year={DateTime.Now.Year}&quarter=0&month={DateTime.Now.Month}"))
            .Single(r => r.GetProperty("OrganizationName").GetString() == "Klient rozliczany w minutach");
        // GetDecimal with a decimal literal compares the units exactly, with no float rounding.
        Assert.Equal(0.4m, billing.GetProperty("UnitBasedTotalUnits").GetDecimal());
        Assert.Equal(1.6m, billing.GetProperty("UnitBasedUnitsRemainingInLimit").GetDecimal());
    }

    [Fact]
    public async Task OrganizationalAndLocationTrees_ListTheirRows_WhenTheGridPostsNoFilter()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organizationId = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Firma z drzewami",
            [Attribute(form, "OrganizationNIP")] = "PL8881234505",
        })).GetProperty("localId").GetString()!;
        await PostFormAsync(browser, $"/OrganizationalStructures/Create?organizationId={organizationId}", "/OrganizationalStructures/Create", new() { ["Name"] = "Pion drzewa" });
        // The top unit's id is read back from the grid, to be posted as the child's ParentId.
        var parent = (await RowsAsync(browser, $"/OrganizationalStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Pion drzewa").GetProperty("Id").GetString()!;
        await PostFormAsync(browser, $"/OrganizationalStructures/Create?organizationId={organizationId}", "/OrganizationalStructures/Create", new() { ["Name"] = "Dział drzewa", ["ParentId"] = parent });
        var locationForm = await browser.GetStringAsync($"/LocationStructures/Create?organizationId={organizationId}");
        await PostFormAsync(browser, $"/LocationStructures/Create?organizationId={organizationId}", "/LocationStructures/Create", new() { [Attribute(locationForm, "LocationStructureName")] = "Budynek drzewa" });

        // As a Kendo data source posts them: empty sort, group and filter fields.
        foreach (var (tree, names) in new[] { ("OrganizationalStructures", new[] { "Pion drzewa", "Dział drzewa" }), ("LocationStructures", new[] { "Budynek drzewa" }) })
        {
            // Kendo data sources post empty sort, group and filter values; the read must still
            // answer 200 and list the rows.
            var response = await browser.PostAsync($"/{tree}/All?organizationId={organizationId}", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "100", ["sort"] = "", ["group"] = "", ["filter"] = "" }));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var rows = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().Select(x => x.GetProperty("Name").GetString()).ToList();
            // Every expected name must be among the listed rows; other rows may appear too.
            Assert.All(names, name => Assert.Contains(name, rows));
        }
        var child = (await RowsAsync(browser, $"/OrganizationalStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Dział drzewa");
        // The child keeps the parent posted for it.
        Assert.Equal(parent, child.GetProperty("ParentId").GetString());
    }

    [Fact]
    public async Task OrganizationalAndLocationUnits_MovedUnderTheirOwnChild_AreRefused_AndKeepTheirParent()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organizationId = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Firma z pętlą",
            [Attribute(form, "OrganizationNIP")] = "PL6760001238",
        })).GetProperty("localId").GetString()!;
        await PostFormAsync(browser, $"/OrganizationalStructures/Create?organizationId={organizationId}", "/OrganizationalStructures/Create", new() { ["Name"] = "Pion pętli" });
        var parent = (await RowsAsync(browser, $"/OrganizationalStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Pion pętli").GetProperty("Id").GetString()!;
        await PostFormAsync(browser, $"/OrganizationalStructures/Create?organizationId={organizationId}", "/OrganizationalStructures/Create", new() { ["Name"] = "Dział pętli", ["ParentId"] = parent });
        var child = (await RowsAsync(browser, $"/OrganizationalStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Dział pętli").GetProperty("Id").GetString()!;

        var locationForm = await browser.GetStringAsync($"/LocationStructures/Create?organizationId={organizationId}");
        await PostFormAsync(browser, $"/LocationStructures/Create?organizationId={organizationId}", "/LocationStructures/Create", new() { [Attribute(locationForm, "LocationStructureName")] = "Budynek pętli" });
        var building = (await RowsAsync(browser, $"/LocationStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Budynek pętli").GetProperty("Id").GetString()!;
        // Here the parent goes in the query string rather than as a posted field.
        await PostFormAsync(browser, $"/LocationStructures/Create?organizationId={organizationId}&parentId={building}", "/LocationStructures/Create", new() { [Attribute(locationForm, "LocationStructureName")] = "Piętro pętli" });
        var floor = (await RowsAsync(browser, $"/LocationStructures/All?organizationId={organizationId}")).Single(x => x.GetProperty("Name").GetString() == "Piętro pętli").GetProperty("Id").GetString()!;

        // Each parent, given its own child as parent, is refused and stays at the top.
        foreach (var (tree, unit, under) in new[] { ("OrganizationalStructures", parent, child), ("LocationStructures", building, floor) })
        {
            // Each unit's own edit form is posted with ParentId set to its own child.
            var answer = JsonDocument.Parse(await PostFormRawAsync(browser, await browser.GetStringAsync($"/{tree}/Edit?id={unit}"), $"/{tree}/Edit", new() { ["ParentId"] = under })).RootElement;
            // The answer is passed as the assertion message to show why the edit was not refused.
            Assert.False(answer.GetProperty("Succeed").GetBoolean(), answer.ToString());
            // A JSON null ParentId means the unit is still at the top of its tree.
            Assert.Equal(JsonValueKind.Null, (await RowsAsync(browser, $"/{tree}/All?organizationId={organizationId}")).Single(x => x.GetProperty("Id").GetString() == unit).GetProperty("ParentId").ValueKind);
        }
    }

    [Fact]
    public async Task CruContracts_AreCreatedEditedWithAChangeAndKeepTheirHistory()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The same party fields under two prefixes fill both our organization and the first other
        // party.
        var party = new Dictionary<string, string>();
        foreach (var prefix in new[] { "OurOrganization.", "Organizations[0]." })
        {
            foreach (var (field, value) in new[] { ("Name", "Strona"), ("NIP", "5260250274"), ("AddressCity", "Warszawa"), ("AddressZipCode", "00-001"), ("AddressStreet", "Prosta"), ("AddressPropertyNumber", "1"), ("AddressProvince", "mazowieckie"), ("AddressCommune", "Warszawa"), ("AddressCounty", "Warszawa"), ("AddressCountry", "PL") })
                party[prefix + field] = value;
        }
        // The other party's type is set separately, since only that party has one.
        party["Organizations[0].PartyType"] = "0";

        // new(party) copies the party fields, and the initializer adds the contract's own fields.
        // The new id comes back in "Data".
        var created = await PostFormAsync(browser, "/CRUContracts/Create", "/CRUContracts/Create", new(party) { ["Number"] = "U/7/2026", ["Subject"] = "Serwis", ["DateOfConclusion"] = "2026-12-01", ["SubjectValue"] = "1000", ["PeriodNumber"] = "12", ["PeriodUnitTime"] = "Month" });
        var id = created.GetProperty("Data").GetString()!;
        Assert.Contains(await RowsAsync(browser, "/CRUContracts/AllForGrid"), c => c.GetProperty("Id").GetString() == id && c.GetProperty("Subject").GetString() == "Serwis");
        // Details must show the contract number.
        Assert.Contains("U/7/2026", await browser.GetStringAsync($"/CRUContracts/Details?id={id}"));

        // An edit records a change of the contract and a new version of it.
        await PostFormAsync(browser, $"/CRUContracts/Edit?id={id}", "/CRUContracts/Edit", new()
        {
            ["Subject"] = "Serwis i naprawy",
            ["Changes[0].Index"] = "0", ["Changes[0].ChangeReason"] = "0", ["Changes[0].ChangeDate"] = "2026-12-10", ["Changes[0].Description"] = "Aneks", ["Changes[0].IsEdit"] = "true",
        });
        // The edit posted one change entry, Changes[0], marked IsEdit, together with the new
        // subject. The grid must show that subject.
        Assert.Contains(await RowsAsync(browser, "/CRUContracts/AllForGrid"), c => c.GetProperty("Id").GetString() == id && c.GetProperty("Subject").GetString() == "Serwis i naprawy");
        Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/CRUContracts/History?id={id}")).StatusCode);
        // Two history rows: the version made on create and the one the edit added.
        Assert.Equal(2, (await RowsAsync(browser, $"/CRUContracts/AllHistory?contractId={id}")).Count);

        // Withdrawing a contract that was never transferred to the registry is refused.
        var withdraw = await PostFormRawAsync(browser, await browser.GetStringAsync($"/CRUContracts/Withdraw?id={id}"), "/CRUContracts/Withdraw", new() { ["Reason"] = "Błąd" });
        // The withdraw dialog's answer must report failure.
        Assert.False(JsonDocument.Parse(withdraw).RootElement.GetProperty("Succeed").GetBoolean());
    }

    [Fact]
    public async Task CruContract_WithItsParties_Removed_AddsNoVersionToItsHistory()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Same contract shape as the previous test, built in one dictionary.
        var contract = new Dictionary<string, string> { ["Organizations[0].PartyType"] = "0", ["Number"] = "U/8/2026", ["Subject"] = "Najem", ["DateOfConclusion"] = "2026-12-01", ["SubjectValue"] = "500", ["PeriodNumber"] = "6", ["PeriodUnitTime"] = "Month" };
        foreach (var prefix in new[] { "OurOrganization.", "Organizations[0]." })
        {
            foreach (var (field, value) in new[] { ("Name", "Strona"), ("NIP", "5260250274"), ("AddressCity", "Warszawa"), ("AddressZipCode", "00-001"), ("AddressStreet", "Prosta"), ("AddressPropertyNumber", "1"), ("AddressProvince", "mazowieckie"), ("AddressCommune", "Warszawa"), ("AddressCounty", "Warszawa"), ("AddressCountry", "PL") })
                contract[prefix + field] = value;
        }
        var id = (await PostFormAsync(browser, "/CRUContracts/Create", "/CRUContracts/Create", contract)).GetProperty("Data").GetString()!;
        // A new contract has exactly one version.
        Assert.Single(await RowsAsync(browser, $"/CRUContracts/AllHistory?contractId={id}"));

        // The removal stamps alone are no change of the contract, so its history keeps the one version.
        Assert.True(JsonDocument.Parse(await browser.GetStringAsync($"/CRUContracts/Remove?id={id}&number=U%2F8%2F2026")).RootElement.GetProperty("Succeed").GetBoolean());
        // Still one version after the removal, which answered Succeed true.
        Assert.Single(await RowsAsync(browser, $"/CRUContracts/AllHistory?contractId={id}"));
    }

    [Fact]
    public async Task CruContractDisclosureDialog_AnswersItsFilledFields_AndAnEmptySubjectWithTheDialogAndItsMessage()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Query values prefill the dialog. Posting with no overrides sends back exactly those
        // values.
        var dialog = await browser.GetStringAsync("/CRUContracts/SelectDisclosure?subject=s87%20subject&type=1&otherDisclosureSubject=inne");

        var chosen = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/CRUContracts/SelectDisclosure", new())).RootElement;
        Assert.True(chosen.GetProperty("Succeed").GetBoolean(), chosen.ToString());
        // Compared as raw JSON text, so property order and spacing matter as well as the values.
        Assert.Equal("{\"Subject\":\"s87 subject\",\"Type\":1,\"OtherDisclosureSubject\":\"inne\"}", chosen.GetProperty("Data").GetRawText());

        // An empty Subject overrides the prefilled one and must be refused.
        var refused = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/CRUContracts/SelectDisclosure", new() { ["Subject"] = "" })).RootElement;
        Assert.False(refused.GetProperty("Succeed").GetBoolean());
        // The answer's Html carries the dialog again with the validation message in its span.
        Assert.Contains("data-valmsg-for=\"Subject\" data-valmsg-replace=\"true\">The Subject field is required.</span>", refused.GetProperty("Html").GetString());
    }

    [Fact]
    public async Task GridsOfAGroupAUserAndAnOrganization_AsTheirPagesReadThem_ListOnlyTheirOwnRows()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // One suffix names every group, condition and organization of this run.
        var suffix = Guid.NewGuid().ToString("N")[..6];

        // Two dynamic user groups, each with one condition (a role no one holds); the first gets a data-access group.
        var groups = new List<string>();
        foreach (var name in new[] { "A" + suffix, "B" + suffix })
        {
            // CreateWithNoSave answers the condition as a "model". Its raw JSON is embedded below
            // as the group condition's SerializedObject. A fresh random role id means no user
            // holds the role.
            var condition = await UsersAccessConsoleTests.PostJsonAsync(browser, "/UserConditionDefinitions/CreateWithNoSave",
                ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions.UserHasRoleConditionParamsVM"), ("Name", "Condition " + name), ("Operator", "IN"), ("RoleIds", Guid.NewGuid().ToString()));
            await UsersAccessConsoleTests.PostJsonAsync(browser, "/UserConditionalGroups/Create", ("Name", "Group " + name), ("CheckMode", "0"), ("Module", "0"),
                ("ConditionDefinitionForManipulationList[0].Name", "Condition " + name), ("ConditionDefinitionForManipulationList[0].SerializedObject", condition.GetProperty("model").GetRawText()));
            // groups[^1] is the id just added.
            groups.Add((await RowsAsync(browser, "/UserConditionalGroups/All")).Single(x => x.GetProperty("Name").GetString() == "Group " + name).GetProperty("Id").GetString()!);
            var details = await browser.GetStringAsync($"/UserConditionalGroups/Details/{groups[^1]}");
            // The group's details page gives its condition grid a read URL, and that grid must
            // list exactly this group's one condition.
            Assert.Equal("Condition " + name, Assert.Single(await RowsAsync(browser, GridRead(details, "GridUserConditionDefinition"))).GetProperty("Name").GetString());
        }
        // Only the first group gets a data-access group.
        await UsersAccessConsoleTests.PostJsonAsync(browser, "/UserConditionalDataAccessGroups/Create", ("Name", "Access " + suffix), ("AccessLevel", "4"), ("UserConditionalGroupId", groups[0]));
        var admin = (await RowsAsync(browser, "/UserIdentities/All")).Single(x => x.GetProperty("UserLoginName").GetString() == "admin").GetProperty("Id").GetString();
        // The admin's data-access groups, read through the grid on that page.
        var adminGroups = await RowsAsync(browser, GridRead(await browser.GetStringAsync($"/UserConditionalDataAccessGroups?userIdentity={admin}"), "GridUserConditionalDataAccessGroup"));
        Assert.NotEmpty(adminGroups);
        // The admin holds no role of the new condition, so the new access group must not be among
        // the admin's.
        Assert.DoesNotContain(adminGroups, x => x.GetProperty("Name").GetString() == "Access " + suffix);

        // Two organizations with a person each; the first person reports two issues, the second one.
        var form = await browser.GetStringAsync("/Organizations/Create");
        // Each tuple gives an organization name suffix, a tax id and how many issues its person
        // reports: 2, then 1.
        foreach (var (name, taxId, issues) in new[] { ("A" + suffix, "PL8111111126", 2), ("B" + suffix, "PL8111111132", 1) })
        {
            var organization = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
            {
                ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value, [Attribute(form, "OrganizationName")] = "Organization " + name, [Attribute(form, "OrganizationNIP")] = taxId,
            })).GetProperty("localId").GetString()!;
            var person = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Reporter", ["LastName"] = name })).GetProperty("id").GetString()!;
            // The raw post is used here, so its success flag is not checked.
            await PostFormRawAsync(browser, await browser.GetStringAsync($"/OrganizationPersons/Create?personId={person}"), "/OrganizationPersons/Create", new() { ["OrganizationId"] = organization });
            for (var i = 0; i < issues; i++)
            {
                var issueForm = (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Issues/CreateForm"))).Body;
                // Label ids follow the field names with brackets and dots replaced by underscores:
                // the label for Attributes_4__value belongs to Attributes[4].
                string Field(string label) => Regex.Match(issueForm, $"<label for=\"Attributes_(\\d+)__value\"[^>]*>{label}").Groups[1].Value;
                await PostFormRawAsync(browser, issueForm, "/Issues/Create", new() { [$"Attributes[{Field("Topic")}].StringValue"] = $"Issue {i} of {name}", [$"Attributes[{Field("Reporter")}].IdValueList"] = person });
            }

            var page = await browser.GetStringAsync($"/Organizations/Details/{organization}");
            // Subjects are ordered so they can be compared with the expected sequence, for example
            // Issue 0 and Issue 1 for the first organization.
            var listed = (await RowsAsync(browser, GridRead(page, "GridOrganizationIssues"))).Select(x => x.GetProperty("Subject").GetString()).Order();
            Assert.Equal(Enumerable.Range(0, issues).Select(i => $"Issue {i} of {name}"), listed);
            // The organization's person grid lists exactly its one linked person.
            Assert.Equal(person, Assert.Single(await RowsAsync(browser, GridRead(page, "GridOrganizationPersons"))).GetProperty("Id").GetString());
        }
    }

    [Fact]
    public async Task AnOrganizationWithAnInvalidTaxId_IsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        // Raw post, because a refusal is expected instead of success.
        var body = await PostFormRawAsync(browser, form, "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationName")] = "Zły NIP",
            [Attribute(form, "OrganizationNIP")] = "PL5260250275",
        });
        // The answer must carry the tax-id validation message.
        Assert.Contains("not valid VAT number", body);
        // The organization must not have been stored.
        Assert.DoesNotContain(await RowsAsync(browser, "/Organizations/All"), o => o.GetProperty("Name").GetString() == "Zły NIP");
    }

    [Fact]
    public async Task PersonEdit_KeepsContactsLoginsAndOrganization_AndStoresVIPEmploymentStartAndDeputy()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var deputy = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Olga", ["LastName"] = "Zastepca" })).GetProperty("id").GetString()!;
        var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Marek", ["LastName"] = "Relacja" })).GetProperty("id").GetString()!;
        var contactForm = await browser.GetStringAsync($"/PersonContacts/Create?personId={id}");
        await PostFormAsync(browser, $"/PersonContacts/Create?personId={id}", "/PersonContacts/Create", new() { [Attribute(contactForm, "ContactEmailAddress")] = "marek@example.com" });
        // The first listed role is enough for creating a login.
        var role = (await UsersAccessConsoleTests.RowsAsync(browser, "/Roles/All")).First().GetProperty("Id").GetString()!;
        // The login and its default identity are created for the person through one JSON post,
        // with the answer's Succeed checked.
        Assert.True((await UsersAccessConsoleTests.PostJsonAsync(browser, "/UserLogins/Create", ("PersonId", id), ("Login.Username", "mrelacja"), ("Login.Password", "Relacja!2345678"),
            ("Login.ProviderName", "Database"), ("Login.Roles", role), ("DefaultUserIdentity.Name", "#Default"), ("DefaultUserIdentity.PersonId", id))).GetProperty("Succeed").GetBoolean());
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organization = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value, [Attribute(form, "OrganizationName")] = "Firma Relacji", [Attribute(form, "OrganizationNIP")] = "PL1111111111",
        })).GetProperty("localId").GetString()!;
        // The person is linked to the new organization so the details page can list it.
        await PostFormAsync(browser, $"/OrganizationPersons/Create?personId={id}", "/OrganizationPersons/Create", new() { ["OrganizationId"] = organization });

        // The form posted as rendered, with the last name, VIP, employment start and a deputy given.
        var edit = await browser.GetStringAsync($"/Persons/Edit?id={id}");
        // The deputies attribute's value field, found by its hidden Name input on the edit form.
        var deputies = $"Attributes[{Regex.Match(edit, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"PersonDeputies\"").Groups[1].Value}].IdValueList";
        await PostFormAsync(browser, $"/Persons/Edit?id={id}", "/Persons/Edit", new() { ["LastName"] = "Relacyjny", ["IsVIP"] = "true", ["EmploymentStart"] = "2025-02-01T00:00", [deputies] = deputy });
        var details = await browser.GetStringAsync($"/Persons/Details?id={id}");
        Assert.Contains("marek@example.com", details);
        Assert.Contains("<td>mrelacja</td>", details);
        Assert.Contains("<td>Firma Relacji</td>", details);
        // The pattern runs without Singleline, so the IsVIP term and its value must be on one line
        // of the details markup. The lazy match stops at the first closing dd.
        Assert.Contains("<dd>True</dd>", Regex.Match(details, "IsVIP</dt>.*?</dd>").Value);
        // Only the year is checked in the employment start shown.
        Assert.Contains("2025", Regex.Match(details, "Employment start</dt>.*?</dd>").Value);
        Assert.Contains("Olga Zastepca", details);
    }

    [Fact]
    public async Task PersonLogin_KeepsThePersonsEmploymentStart()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Employment start is posted on create, in datetime-local format.
        var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Ewa", ["LastName"] = "Zatrudniona", ["EmploymentStart"] = "2025-03-01T00:00" })).GetProperty("id").GetString()!;
        var role = (await UsersAccessConsoleTests.RowsAsync(browser, "/Roles/All")).First().GetProperty("Id").GetString()!;
        Assert.True((await UsersAccessConsoleTests.PostJsonAsync(browser, "/UserLogins/Create", ("PersonId", id), ("Login.Username", "ezatrudniona"), ("Login.Password", "Zatrudniona!2345678"),
            ("Login.ProviderName", "Database"), ("Login.Roles", role), ("DefaultUserIdentity.Name", "#Default"), ("DefaultUserIdentity.PersonId", id))).GetProperty("Succeed").GetBoolean());

        var details = await browser.GetStringAsync($"/Persons/Details?id={id}");
        Assert.Contains("<td>ezatrudniona</td>", details);
        // The start date posted on create must still show after the login is added.
        Assert.Contains("2025", Regex.Match(details, "Employment start</dt>.*?</dd>").Value);
    }

    [Fact]
    public async Task OrganizationDetails_ListsItsContactsAndCostCenters()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        var organization = (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new()
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value, [Attribute(form, "OrganizationName")] = "Firma Paneli", [Attribute(form, "OrganizationNIP")] = "PL7770001111",
        })).GetProperty("localId").GetString()!;
        var contactForm = await browser.GetStringAsync($"/OrganizationContacts/Create?organizationId={organization}");
        // This create answers "areValid" instead of one of the success keys PostFormAsync knows,
        // so the raw answer is checked.
        Assert.Contains("\"areValid\":true", await PostFormRawAsync(browser, contactForm, "/OrganizationContacts/Create", new() { [Attribute(contactForm, "ContactName")] = "Sekretariat Paneli" }));
        var costCenterForm = await browser.GetStringAsync("/CostCenters/Create");
        var costCenter = (await PostFormAsync(browser, "/CostCenters/Create", "/CostCenters/Create", new()
        {
            [Attribute(costCenterForm, "CostCenterNumber")] = "CC-P1", [Attribute(costCenterForm, "CostCenterName")] = "Centrum Paneli",
        })).GetProperty("costCenterId").GetString()!;
        await PostFormAsync(browser, $"/Organizations/AssignCostCenter?organizationId={organization}", "/Organizations/AssignCostCenter", new() { ["CostCenterId"] = costCenter });

        var details = await browser.GetStringAsync($"/Organizations/Details?id={organization}");
        Assert.Contains("Sekretariat Paneli", details);
        // Cost centers show as name then number in brackets.
        Assert.Contains("Centrum Paneli [CC-P1]", details);
    }

    [Fact]
    public async Task AccessesTab_OfAPersonWithoutAConfigurationItem_AnswersAnEmptyGrid()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Bez", ["LastName"] = "Elementu" })).GetProperty("id").GetString()!;
        // A new person has no configuration item, and the read must still answer 200.
        var response = await browser.GetAsync($"/CIRelations/AllAccessPermissionsForGrid?personId={id}");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Empty(JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray());
    }

    // Persons are listed through the data-access levels a user is granted: none grants no one,
    // an "any organization" level grants everyone, an organization level only its members.
    [Fact]
    public void PersonAccess_FollowsTheGrantedOrganizationLevels()
    {
        // Plain entities, not stored: one with a membership in a random organization and one with
        // none.
        var member = new PersonEF { OrganizationPerson = [new OrganizationPersonEF { OrganizationId = Guid.NewGuid() }] };
        var outsider = new PersonEF { OrganizationPerson = [] };
        // The specification's expression is compiled and run on each entity in memory. [.. levels]
        // spreads the params array into the constructor's collection.
        bool Sees(params PersonDataAccessLevel[] levels) => new PersonAccessibleSpecification([.. levels]).ToExpression().Compile()(member);
        bool SeesOutsider(params PersonDataAccessLevel[] levels) => new PersonAccessibleSpecification([.. levels]).ToExpression().Compile()(outsider);

        // With no levels granted, even a member is not seen.
        Assert.False(Sees());
        var any = new PersonDataAccessLevel(Guid.NewGuid()) { OrganizationAccessLevel = new PersonWithOrganizationDataAccessLevelParams { AnyOrganization = true } };
        Assert.True(Sees(any) && SeesOutsider(any));
        // A level that allows only the member's own organization.
        var own = new PersonDataAccessLevel(Guid.NewGuid()) { OrganizationAccessLevel = new PersonWithOrganizationDataAccessLevelParams { AllowedOrganizations = [member.OrganizationPerson.First().OrganizationId!.Value] } };
        Assert.True(Sees(own));
        // The outsider belongs to no organization, so the organization level does not grant it.
        Assert.False(SeesOutsider(own));
    }

    [Fact]
    public async Task PersonsGrid_SortsAndFiltersOnEachColumnItOffers()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The tag keeps the last names, and so the organization names, unique to this run.
        var tag = Guid.NewGuid().ToString("N")[..6];
        var ids = new List<string>();
        // Two persons with opposite first letters, so an ascending and a descending sort order
        // them differently.
        foreach (var (first, last) in new[] { ("Aaron", "Alpha" + tag), ("Zoe", "Zulu" + tag) })
        {
            var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = first, ["LastName"] = last })).GetProperty("id").GetString()!;
            var opForm = await browser.GetStringAsync($"/OrganizationPersons/Create?personId={id}");
            await PostFormAsync(browser, $"/OrganizationPersons/Create?personId={id}", "/OrganizationPersons/Create", new()
            {
                ["OrganizationId"] = await CreateOrganizationAsync(browser, $"{last} org", $"{last} City"), [Attribute(opForm, "OrganizationPersonJobtitle")] = $"{first} engineer",
            });
            ids.Add(id);
        }
        // The grid helper asserts exactly two made rows, so made selects only the two ids created
        // here.
        await AssertGridSortsAndFiltersAsync(browser, "/Persons", row => ids.Contains(row.GetProperty("Id").GetString()!));
    }

    [Fact]
    public async Task OrganizationsGrid_SortsAndFiltersOnEachColumnItOffers()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        // Two organizations with names and cities at opposite ends of the alphabet.
        var ids = new[] { await CreateOrganizationAsync(browser, "Alpha" + tag, "Aachen"), await CreateOrganizationAsync(browser, "Zulu" + tag, "Zakopane") };
        await AssertGridSortsAndFiltersAsync(browser, "/Organizations", row => ids.Contains(row.GetProperty("Id").GetString()!));
    }

    [Fact]
    public async Task TranslationsAndContactsGrids_SortAndFilterOnEachColumnTheyOffer()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var ids = new List<string>();
        foreach (var word in new[] { "Alpha", "Zulu" })
        {
            // Translation create answers its id under "Value".
            ids.Add((await PostFormAsync(browser, "/Translations/Create", "/Translations/Create", new()
            {
                ["Key"] = $"{word}{tag}_Key", ["Entries[0].Text"] = $"{word} text", ["Entries[1].Text"] = $"{word} tekst",
            })).GetProperty("Value").GetString()!);
            var contactForm = await browser.GetStringAsync("/Contacts/Create");
            ids.Add((await PostFormAsync(browser, "/Contacts/Create", "/Contacts/Create", new()
            {
                [Attribute(contactForm, "ContactName")] = word + tag, [Attribute(contactForm, "ContactEmailAddress")] = $"{word}@example.com",
                [Attribute(contactForm, "ContactMobilePhone")] = word == "Alpha" ? "111" : "999", [Attribute(contactForm, "ContactAddressCity")] = word + " City",
            })).GetProperty("ContactId").GetString()!);
        }
        // ids holds four ids across two entity types, and each grid matches the two of its own.
        await AssertGridSortsAndFiltersAsync(browser, "/Translations", row => ids.Contains(row.GetProperty("Id").GetString()!));
        await AssertGridSortsAndFiltersAsync(browser, "/Contacts", row => ids.Contains(row.GetProperty("Id").GetString()!));
    }

    [Fact]
    public async Task CostCentersGrid_SortsAndFiltersOnItsAttributeColumn()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Region" + Guid.NewGuid().ToString("N")[..6];
        await PostFormAsync(browser, "/CostCenterAttributes/Create", "/CostCenterAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        });
        var attributeId = (await RowsAsync(browser, "/CostCenterAttributes/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // The form definition of type 4, used with the cost center attributes.
        var formId = (await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 4).GetProperty("Id").GetString();
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        var dialog = await browser.GetStringAsync($"/CostCenterAttributes/AssignAttribute?parentId={formId}&controllerName=CostCenterAttributes");
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        var row = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/CostCenterAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId })).RootElement;
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        foreach (var (field, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row.GetProperty("html").EnumerateArray().Select(h => h.GetString()))))
            fields[field] = value;
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/CostCenterAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        var ids = new List<string>();
        // Created in reverse order, so rows that merely came back in creation order would fail the
        // ascending sort.
        foreach (var word in new[] { "Zulu", "Alpha" })
        {
            var form = await browser.GetStringAsync("/CostCenters/Create");
            ids.Add((await PostFormAsync(browser, "/CostCenters/Create", "/CostCenters/Create", new()
            {
                [Attribute(form, "CostCenterNumber")] = word + name, [Attribute(form, "CostCenterName")] = word + name, [Attribute(form, name)] = word + " region",
            })).GetProperty("costCenterId").GetString()!);
        }
        // Run while only two made cost centers exist, because the helper requires exactly two.
        await AssertGridSortsAndFiltersAsync(browser, "/CostCenters", row => ids.Contains(row.GetProperty("Id").GetString()!));
        var empty = await browser.GetStringAsync("/CostCenters/Create");
        // A third cost center with no value for the attribute, index 2 in ids, for the empty and
        // null filters.
        ids.Add((await PostFormAsync(browser, "/CostCenters/Create", "/CostCenters/Create", new() { [Attribute(empty, "CostCenterNumber")] = name, [Attribute(empty, "CostCenterName")] = name }))
            .GetProperty("costCenterId").GetString()!);
        // Each filter as the grid sends it, and which of Zulu (0), Alpha (1) and the one left empty (2) it lists.
        foreach (var (filter, expected) in new[] { ("contains~'zULU REGION'", "0"), ("startswith~'REGION'", ""), ("startswith~'zulu'", "0"), ("endswith~'ZULU'", ""), ("endswith~'REGION'", "01"),
            ("isempty~''", "2"), ("isnull~null", "2"), ("isnotempty~''", "01"), ("isnotnull~null", "01") })
        {
            // The filter targets the attribute's value inside Values. The expected digits show
            // that matching ignores case: endswith~'REGION' lists both Zulu region and Alpha
            // region as "01", while startswith~'REGION' lists neither.
            var filtered = await browser.PostAsync("/CostCenters/All", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "0", ["filter"] = $"Values.{name}.Value~{filter}" }));
            // Each listed row becomes its index in ids. Rows other tests made give -1 and are
            // dropped.
            var listed = JsonDocument.Parse(await filtered.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().Select(r => ids.IndexOf(r.GetProperty("Id").GetString()!)).Where(i => i >= 0);
            // The sorted indexes joined as digits must equal the expected string, for example "2"
            // for the empty one alone.
            Assert.True(expected == string.Concat(listed.Order()), $"{filter} listed {string.Concat(listed.Order())}");
        }
    }

    [Fact]
    public async Task ContactForm_MultiSelectDictionaryAttribute_KeepsBothValuesOnCreate_AndOnEachEditThroughItsForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A multi-select (7) attribute over the seeded "Computer case size", placed on the contact form in its designer.
        var name = "CaseSizes" + Guid.NewGuid().ToString("N")[..6];
        // The seeded dictionary, found by name; its values are mapped from value text to id below.
        var dictionaryId = (await RowsAsync(browser, "/DictionaryDefinitions/All")).Single(d => d.GetProperty("Name").GetString() == "Computer case size").GetProperty("Id").GetString()!;
        var sizes = JsonDocument.Parse(await browser.GetStringAsync($"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).RootElement.EnumerateArray()
            .ToDictionary(x => x.GetProperty("Value").GetString()!, x => x.GetProperty("Id").GetString()!);
        await PostFormAsync(browser, "/ContactAttributes/Create", "/ContactAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "5", ["Attribute.ControlTypeId"] = "7", ["Attribute.DictionaryDefinitionId"] = dictionaryId,
            ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        });
        // The new attribute's id, read back by its unique name.
        var attributeId = (await RowsAsync(browser, "/ContactAttributes/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        var formId = (await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 6).GetProperty("Id").GetString();
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        var dialog = await browser.GetStringAsync($"/ContactAttributes/AssignAttribute?parentId={formId}&controllerName=ContactAttributes");
        // Index of the new row, counted as in the other designer tests.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        var row = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/ContactAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId })).RootElement;
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        foreach (var (key, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row.GetProperty("html").EnumerateArray().Select(h => h.GetString()))))
            fields[key] = value;
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/ContactAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        // The form with the given sizes picked in the attribute's list, and the sizes the form shows picked.
        var form = await browser.GetStringAsync("/Contacts/Create");
        // Pattern for this attribute's DictionaryValueIds select, capturing its options. The
        // select's index comes from the attribute's hidden Name input.
        var list = $"<select[^>]*name=\"Attributes\\[{Regex.Match(form, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"{name}\"").Groups[1].Value}\\]\\.DictionaryValueIds\"[^>]*>(.*?)</select>";
        // Rebuilds every option tag of that select, keeping only its value and adding selected to
        // the picked sizes. Options selected before lose their mark, so the page carries exactly
        // the given picks.
        string Pick(string page, string[] picked) => Regex.Replace(page, list, select => Regex.Replace(select.Value, "<option value=\"([^\"]*)\"[^>]*>",
            option => $"<option value=\"{option.Groups[1].Value}\"{(picked.Any(p => sizes[p] == option.Groups[1].Value) ? " selected" : "")}>"), RegexOptions.Singleline);
        // Reads the selected option values back as size names, ordered for comparison.
        string[] Picked(string page) => Regex.Matches(Regex.Match(page, list, RegexOptions.Singleline).Groups[1].Value, "<option value=\"([^\"]*)\" selected")
            .Select(m => sizes.Single(s => s.Value == m.Groups[1].Value).Key).Order().ToArray();

        // Big + Small on create; Medium + Small, then Big + Medium through the edit form, which the last edit posts unchanged.
        var created = JsonDocument.Parse(await PostFormRawAsync(browser, Pick(form, ["Big", "Small"]), "/Contacts/Create", new() { [Attribute(form, "ContactName")] = name })).RootElement;
        Assert.True(created.GetProperty("Succeed").GetBoolean(), created.ToString());
        var url = $"/Contacts/Edit?contactId={created.GetProperty("ContactId").GetString()}";
        var edit = await browser.GetStringAsync(url);
        // The stored picks must show on the edit form.
        Assert.Equal(["Big", "Small"], Picked(edit));
        // Each edit starts from the form as last rendered. The third pass repeats the second
        // pass's picks.
        foreach (var picked in new string[][] { ["Medium", "Small"], ["Big", "Medium"], ["Big", "Medium"] })
        {
            // The edit posts only the page's own fields, with the picks set by Pick.
            Assert.Contains("\"Succeed\":true", await PostFormRawAsync(browser, Pick(edit, picked), "/Contacts/Edit", new()));
            edit = await browser.GetStringAsync(url);
            // The picks of this pass must be what the form shows afterwards.
            Assert.Equal(picked, Picked(edit));
        }
    }

    [Fact]
    public async Task ContactsGridAtItsPagesAddress_CostCentrePersonAndOrganizationGrids_AndACostCentreRead_GiveTheirAttributesText_ASelectOverADictionaryItsValuesText()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var dictionaryId = (await RowsAsync(browser, "/DictionaryDefinitions/All")).Single(d => d.GetProperty("Name").GetString() == "Computer case size").GetProperty("Id").GetString()!;
        var sizes = JsonDocument.Parse(await browser.GetStringAsync($"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionaryId}")).RootElement.EnumerateArray()
            .ToDictionary(x => x.GetProperty("Value").GetString()!, x => x.GetProperty("Id").GetString()!);
        // A text attribute, then attributes over the size dictionary: multi-select by default (7)
        // and control types 6 and 8, added to the contact, cost center, person and organization
        // forms.
        await AddAttributeToTheFormAsync(browser, "ContactAttributes", 6, "Note" + tag);
        await AddAttributeToTheFormAsync(browser, "ContactAttributes", 6, "Sizes" + tag, dictionaryId);
        await AddAttributeToTheFormAsync(browser, "ContactAttributes", 6, "Size" + tag, dictionaryId, "6");
        await AddAttributeToTheFormAsync(browser, "ContactAttributes", 6, "Radio" + tag, dictionaryId, "8");
        await AddAttributeToTheFormAsync(browser, "CostCenterAttributes", 4, "CcSizes" + tag, dictionaryId);
        await AddAttributeToTheFormAsync(browser, "CostCenterAttributes", 4, "CcSize" + tag, dictionaryId, "6");
        await AddAttributeToTheFormAsync(browser, "PersonAttributes", 7, "PeSize" + tag, dictionaryId, "6");
        await AddAttributeToTheFormAsync(browser, "OrganizationAttributes", 5, "OrSize" + tag, dictionaryId, "6");
        // Field name for picking a dictionary value. A negative index gives the single-value
        // Attributes[N].DictionaryValueId; otherwise Attributes[N].DictionaryValueIds[i], for
        // example Attributes[5].DictionaryValueIds[1].
        string Picked(string form, string name, int index) => $"Attributes[{Regex.Match(form, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"{name}\"").Groups[1].Value}].DictionaryValueId" + (index < 0 ? "" : $"s[{index}]");
        // Posts page 1 with page size 0 to a read action, finds the row by id and returns the
        // StringValue of the named attribute in its Values.
        async Task<string?> Text(string read, string id, string name) => JsonDocument.Parse(await (await browser.PostAsync(read, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "0" }))).Content.ReadAsStringAsync())
            .RootElement.GetProperty("Data").EnumerateArray().Single(r => r.GetProperty("Id").GetString() == id).GetProperty("Values").GetProperty(name).GetProperty("StringValue").GetString();

        // A contact holding a text, a size and two sizes, read at the address the contacts page gives its grid.
        var form = await browser.GetStringAsync("/Contacts/Create");
        var contact = (await PostFormAsync(browser, "/Contacts/Create", "/Contacts/Create", new()
        {
            [Attribute(form, "ContactName")] = "bravo" + tag, [Attribute(form, "Note" + tag)] = "bravo north", [Picked(form, "Sizes" + tag, 0)] = sizes["Big"], [Picked(form, "Sizes" + tag, 1)] = sizes["Medium"], [Picked(form, "Size" + tag, -1)] = sizes["Medium"], [Picked(form, "Radio" + tag, -1)] = sizes["Small"],
        })).GetProperty("ContactId").GetString();
        // Read at the URL that the contacts page gives its GridContacts grid.
        var values = (await RowsAsync(browser, GridRead(await browser.GetStringAsync("/Contacts"), "GridContacts"))).Single(c => c.GetProperty("Id").GetString() == contact).GetProperty("Values");
        Assert.Equal("bravo north", values.GetProperty("Note" + tag).GetProperty("Value").GetString());
        // A multi-select's text lists the values separated by commas, in no checked order, so it
        // is split and ordered.
        Assert.Equal(["Big", "Medium"], values.GetProperty("Sizes" + tag).GetProperty("StringValue").GetString()!.Split(',').Order());
        Assert.Equal("Medium", values.GetProperty("Size" + tag).GetProperty("StringValue").GetString());
        Assert.Equal("Small", values.GetProperty("Radio" + tag).GetProperty("StringValue").GetString());

        // A cost centre holding a size and two sizes, in its grid and as Web.API answers its read to the console.
        form = await browser.GetStringAsync("/CostCenters/Create");
        var costCenter = (await PostFormAsync(browser, "/CostCenters/Create", "/CostCenters/Create", new()
        {
            [Attribute(form, "CostCenterNumber")] = "CC-" + tag, [Attribute(form, "CostCenterName")] = "Sizes " + tag, [Picked(form, "CcSizes" + tag, 0)] = sizes["Big"], [Picked(form, "CcSizes" + tag, 1)] = sizes["Small"],
            [Picked(form, "CcSize" + tag, -1)] = sizes["Medium"],
        })).GetProperty("costCenterId").GetString()!;
        Assert.Equal("Medium", await Text("/CostCenters/All", costCenter, "CcSize" + tag));
        // Reads the cost center through the console's API client with attribute values included,
        // as the console itself would read it.
        var read = await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.CostCentersController, Pelbefen.Web.DTO.Core.CostCenter.CostCenterDto>(c =>
            Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>(c.HttpContext.RequestServices).CostCenters.WithAttributeValues().GetAsync(Guid.Parse(costCenter)));
        Assert.Equal(["Big", "Small"], read.AttributeValues.Single(v => v.Attribute?.Name == "CcSizes" + tag).StringValue!.Split(',').Order());
        Assert.Equal("Medium", read.AttributeValues.Single(v => v.Attribute?.Name == "CcSize" + tag).StringValue);

        // A person and an organization holding a size, in their grids, and the person's on its details page.
        form = await browser.GetStringAsync("/Persons/Create");
        var person = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Pat", ["LastName"] = "Size" + tag, [Picked(form, "PeSize" + tag, -1)] = sizes["Medium"] })).GetProperty("id").GetString()!;
        Assert.Equal("Medium", await Text("/Persons/All", person, "PeSize" + tag));
        // Details render the attribute as a term and its value text.
        Assert.Contains($"<dt>PeSize{tag}</dt><dd>Medium</dd>", await browser.GetStringAsync($"/Persons/Details?id={person}"));
        // Extra values are merged into the organization form; the dictionary pick is the
        // organization's size.
        var organization = await CreateOrganizationAsync(browser, "Sizes " + tag, "Sizes City", new() { [Picked(await browser.GetStringAsync("/Organizations/Create"), "OrSize" + tag, -1)] = sizes["Medium"] });
        Assert.Equal("Medium", await Text("/Organizations/All", organization, "OrSize" + tag));
    }

    [Fact]
    public async Task OrganizationAssignmentPicker_OfAPersonWithTwoAssignments_AnswersTheChosenOne_AndWithNoneChosenItsFormWithItsMessage()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Jan", ["LastName"] = "Dwuetatowy" })).GetProperty("id").GetString()!;
        foreach (var name in new[] { "Firma Pierwszego Etatu", "Firma Drugiego Etatu" })
            await PostFormAsync(browser, $"/OrganizationPersons/Create?personId={id}", "/OrganizationPersons/Create", new() { ["OrganizationId"] = await CreateOrganizationAsync(browser, name, "Radom") });
        var assignments = await RowsAsync(browser, $"/OrganizationPersons/All?id={id}");
        Assert.Equal(2, assignments.Count);
        // The second assignment is chosen, so returning the first would fail.
        var chosen = assignments[1].GetProperty("Id").GetString()!;
        var picker = $"/OrganizationPersons/SelectOrganizationPerson?personId={id}";

        // The picker answers the chosen assignment's id.
        Assert.Equal(chosen, (await PostFormAsync(browser, picker, "/OrganizationPersons/SelectOrganizationPerson", new() { ["SelectedOrganizationPersonId"] = chosen })).GetProperty("organizationPersonId").GetString());
        // An empty post, with nothing chosen, must be refused with the form's message in
        // "partialView".
        var refused = JsonDocument.Parse(await PostFormRawAsync(browser, await browser.GetStringAsync(picker), "/OrganizationPersons/SelectOrganizationPerson", new())).RootElement;
        Assert.False(refused.GetProperty("succeed").GetBoolean());
        Assert.Contains("Organization is required!", refused.GetProperty("partialView").GetString());
    }

    [Fact]
    public async Task OrganizationDesigner_DefaultValueDialogOpens_AndTheDefaultItAnswers_StoredWithTheDesigner_ShowsOnTheOrganizationForm()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Bar" + Guid.NewGuid().ToString("N")[..6];
        await AddAttributeToTheFormAsync(browser, "OrganizationAttributes", 5, name);
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={(await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 5).GetProperty("Id").GetString()}");
        // Captures the attribute row's id and the name of the field that keeps its default. The
        // doubled braces give a literal {36} in the interpolated pattern.
        var button = Regex.Match(designer, $"setDefaultValue\\('([0-9a-f-]{{36}})','{name}','([^']*)'\\)");

        // The dialog's answer is what the designer keeps in the row's DefaultValue field and saves.
        var dialog = await browser.GetStringAsync($"/OrganizationAttributes/SelectDefaultValue?id={button.Groups[1].Value}");
        // The dialog answers the default value for the designer to store.
        var answer = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/OrganizationAttributes/SelectDefaultValue", new() { ["Attribute.StringValue"] = "bar ac default" })).RootElement;
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        // The answer goes into the designer field named by the button, and the designer is saved.
        fields[button.Groups[2].Value] = answer.GetProperty("defaultValue").GetString()!;
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/OrganizationAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        var form = await browser.GetStringAsync("/Organizations/Create");
        // Regex.Escape is needed because the field name's brackets and dot are regex
        // metacharacters. The input must carry the stored default.
        Assert.Contains("value=\"bar ac default\"", Regex.Match(form, $"<input[^>]*name=\"{Regex.Escape(Attribute(form, name))}\"[^>]*>").Value);
    }

    [Fact]
    public async Task OrganizationDesigner_ControlOptionsDialogOpens_AndPostedAsRendered_AnswersReadOnlyAndMaxLength()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Opt" + Guid.NewGuid().ToString("N")[..6];
        await AddAttributeToTheFormAsync(browser, "OrganizationAttributes", 5, name);
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={(await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == 5).GetProperty("Id").GetString()}");
        // The attribute row's id, from the designer's control-options button.
        var id = Regex.Match(designer, $"setControlOptions\\('([0-9a-f-]{{36}})','{name}',").Groups[1].Value;

        var dialog = await browser.GetStringAsync($"/OrganizationAttributes/SelectControlOptions?id={id}");
        var answer = JsonDocument.Parse(await PostFormRawAsync(browser, dialog, "/OrganizationAttributes/SelectControlOptions", new() { ["ReadOnly"] = "true", ["MaxLength"] = "20" })).RootElement;
        // controlOptions is JSON inside a JSON string, so it is parsed a second time.
        var options = JsonDocument.Parse(answer.GetProperty("controlOptions").GetString()!).RootElement;
        Assert.True(options.GetProperty("ReadOnly").GetBoolean());
        Assert.Equal(20, options.GetProperty("MaxLength").GetInt32());
    }

    [Fact]
    public async Task ContactsValueMapper_AnswersOnlyTheContactsItIsAskedFor()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var ids = new List<string>();
        foreach (var word in new[] { "Mapped", "Other" })
        {
            var contactForm = await browser.GetStringAsync("/Contacts/Create");
            ids.Add((await PostFormAsync(browser, "/Contacts/Create", "/Contacts/Create", new()
            {
                [Attribute(contactForm, "ContactName")] = word + tag, [Attribute(contactForm, "ContactEmailAddress")] = $"{word}{tag}@example.com",
            })).GetProperty("ContactId").GetString()!);
        }

        // Asks for the first contact only; the second exists so that an answer listing extra
        // contacts fails.
        var mapped = JsonDocument.Parse(await browser.GetStringAsync($"/Contacts/ValueMapper?values={ids[0]}")).RootElement;
        // The answer must hold exactly the requested id.
        Assert.Equal(new[] { ids[0] }, mapped.EnumerateArray().Select(c => c.GetProperty("Id").GetString()));
    }

    [Fact]
    public async Task OrganizationChart_WithNoPersonChosen_ListsThePersonsOfTheOrganization()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var id = (await PostFormAsync(browser, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "Ewa", ["LastName"] = "Wykresowa" })).GetProperty("id").GetString()!;
        var organization = await CreateOrganizationAsync(browser, "Firma Wykresu " + Guid.NewGuid().ToString("N")[..6], "Radom");
        await PostFormAsync(browser, $"/OrganizationPersons/Create?personId={id}", "/OrganizationPersons/Create", new() { ["OrganizationId"] = organization });

        // Called on the controller directly, with an empty Kendo request and a null person.
        var chart = await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.OrganizationPersonsController, Microsoft.AspNetCore.Mvc.JsonResult>(c =>
            c.GetOrganizationPersonsChart(new Kendo.Mvc.UI.DataSourceRequest(), Guid.Parse(organization), null));

        // The JSON result wraps a Kendo DataSourceResult whose Data holds chart person rows.
        var rows = ((Kendo.Mvc.UI.DataSourceResult)chart.Value!).Data.Cast<Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationChartPersonDto>();
        Assert.Contains(rows, row => row.Person.Id == Guid.Parse(id));
    }

    /// <summary>Creates a text attribute, or a select (multi, 7, unless told) over the given dictionary, through the screen's form and adds it to the default form of the type in its designer.</summary>
    internal static async Task AddAttributeToTheFormAsync(HttpClient browser, string screen, int formType, string name, string? dictionaryId = null, string controlType = "7")
    {
        // Text attribute by default, with both label entries set to the name.
        var attribute = new Dictionary<string, string> { ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name };
        // With a dictionary, data type 5, the control type and the dictionary are set in one tuple
        // assignment.
        if (dictionaryId != null)
            (attribute["Attribute.DataTypeId"], attribute["Attribute.ControlTypeId"], attribute["Attribute.DictionaryDefinitionId"]) = ("5", controlType, dictionaryId);
        await PostFormAsync(browser, $"/{screen}/Create", $"/{screen}/Create", attribute);
        var attributeId = (await RowsAsync(browser, $"/{screen}/All")).Single(a => a.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // The designer of the one form definition of the given type.
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={(await RowsAsync(browser, "/FormDefinitions/All")).Single(f => f.GetProperty("Type").GetInt32() == formType).GetProperty("Id").GetString()}");
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        // Unlike the dialog path in the tests above, the row is written straight into the designer
        // fields at the next free index, with its label and layout section 1.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        (fields[$"Attributes[{next}].Attribute.Id"], fields[$"Attributes[{next}].Label"], fields[$"Attributes[{next}].LayoutSectionNumber"]) = (attributeId, name, "1");
        // Saving the designer must answer a redirect.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync($"/{screen}/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);
    }

    internal static async Task<string> CreateOrganizationAsync(HttpClient browser, string name, string city, Dictionary<string, string>? values = null)
    {
        // The create form supplies the type option and the attribute field names.
        var form = await browser.GetStringAsync("/Organizations/Create");
        string nip;
        // Draws 9 digits and weights them 6,5,7,2,3,4,5,6,7. A draw is rejected when the weighted
        // sum mod 11 is 10, because that check digit would take two characters. 123456789 sums to
        // 230, and 230 mod 11 is 10, so it is drawn again.
        do nip = Random.Shared.Next(100000000, 999999999).ToString(); while (nip.Select((c, i) => (c - '0') * new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 }[i]).Sum() % 11 == 10);
        // Caller values are copied first, and the organization's own fields override the same
        // keys. The tax id appends the remainder as the tenth digit: 100000000 sums to 6, giving
        // PL1000000006.
        return (await PostFormAsync(browser, "/Organizations/Create", "/Organizations/Create", new(values ?? new())
        {
            ["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value,
            [Attribute(form, "OrganizationNIP")] = "PL" + nip + nip.Select((c, i) => (c - '0') * new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 }[i]).Sum() % 11,
            [Attribute(form, "OrganizationName")] = name, [Attribute(form, "OrganizationAddressCity")] = city, [Attribute(form, "OrganizationAddressStreet")] = name + " street",
        })).GetProperty("localId").GetString()!;
    }

    /// <summary>
    /// Opens the page and posts to its grid's data action, as the grid does, a sort each way on each sortable column and a
    /// filter with each operator the grid offers on each filterable column (its data-options). Each answers 200; the rows
    /// the test made come in the order of what the column shows, and a text, yes/no or equality filter holds those of them
    /// whose column shows what it asks.
    /// </summary>
    internal static async Task AssertGridSortsAndFiltersAsync(HttpClient browser, string page, Func<JsonElement, bool> made, int grid = 0)
    {
        // Every data-options attribute is HTML-decoded, and only JSON objects with "columns" are
        // kept. grid selects one of them, 0 being the first grid on the page.
        var options = Regex.Matches(await browser.GetStringAsync(page), "data-options=\"([^\"]*)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value))
            .Where(o => o.StartsWith('{') && o.Contains("\"columns\"")).Select(o => JsonDocument.Parse(o).RootElement).ElementAt(grid);
        // The data source names the read URL and the model's field types.
        var source = options.GetProperty("dataSource");
        // Posts page 1 with page size 0, plus one sort or filter entry, to the grid's read URL,
        // and keeps only made rows. The dotted field is followed through nested objects:
        // Values.Region.Value reads row.Values.Region.Value. A missing step yields an empty
        // string.
        async Task<List<string>> Shown(string field, string? name = null, string? value = null)
        {
            var request = new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "0" };
            if (name != null) request[name] = value!;
            var response = await browser.PostAsync(source.GetProperty("read").GetProperty("url").GetString(), new FormUrlEncodedContent(request));
            // The message names the page, request and status for a failed read.
            Assert.True(response.StatusCode == HttpStatusCode.OK, $"{page}: {name} {value} answered {response.StatusCode}");
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().Where(made)
                .Select(row => field.Split('.').Aggregate((JsonElement?)row, (v, part) => v is { ValueKind: JsonValueKind.Object } o && o.TryGetProperty(part, out var inner) ? inner : null)?.ToString() ?? "").ToList();
        }
        // Compares as numbers when both sides parse as doubles, so 9 sorts before 10. Otherwise it
        // compares case-insensitively.
        var byValue = Comparer<string>.Create((a, b) => double.TryParse(a, out var x) && double.TryParse(b, out var y) ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase));
        // Maps the operator names in the grid's options to the operator codes sent in the filter
        // string.
        var kendo = new Dictionary<string, string> { ["contains"] = "contains", ["doesNotContain"] = "doesnotcontain", ["isEqualTo"] = "eq", ["isNotEqualTo"] = "neq",
            ["isGreaterThanOrEqualTo"] = "gte", ["isLessThanOrEqualTo"] = "lte", ["isNull"] = "isnull", ["isNotNull"] = "isnotnull" };
        // Only columns bound to a field; command or template columns have none.
        foreach (var column in options.GetProperty("columns").GetProperty("items").EnumerateArray().Where(c => c.TryGetProperty("field", out _)))
        {
            var field = column.GetProperty("field").GetString()!;
            var all = await Shown(field);
            // Each column must list exactly the two made rows.
            Assert.Equal(2, all.Count);
            if (column.GetProperty("sortable").GetBoolean())
            {
                // Sorts by field-asc. Empty cells and "-" are left out, so rows without a value
                // don't constrain the order.
                var ascending = (await Shown(field, "sort", field + "-asc")).Where(s => s is not ("" or "-")).ToList();
                Assert.True(ascending.SequenceEqual(ascending.Order(byValue)), $"{page}: {field} ascending {string.Join(" | ", ascending)}");
                var descending = (await Shown(field, "sort", field + "-desc")).Where(s => s is not ("" or "-")).ToList();
                Assert.True(descending.SequenceEqual(descending.OrderDescending(byValue)), $"{page}: {field} descending {string.Join(" | ", descending)}");
            }
            // A column with filterable false is skipped; otherwise filterable is an object with
            // operators.
            if (column.GetProperty("filterable").ValueKind == JsonValueKind.False)
                continue;
            // The model's type for the field; a field the model doesn't list counts as String.
            var type = options.GetProperty("dataSource").GetProperty("model").GetProperty("fields").TryGetProperty(field, out var t) ? t.GetProperty("type").GetString() : "String";
            // Columns with fixed values filter as enums; a Nullable`1 type is taken as a date, and
            // any other type as a number.
            var kind = column.TryGetProperty("values", out _) ? "enums" : type switch { "String" => "string", "Boolean" => "boolean", "Nullable`1" => "date", _ => "number" };
            // The column's own string operators, if it lists any.
            var own = column.GetProperty("filterable").GetProperty("operators").GetProperty("string").EnumerateObject().Select(o => o.Name).ToList();
            // String columns with their own operators use those. Other columns use the grid's
            // operators for their kind, or only isEqualTo when the grid offers none.
            var operators = kind == "string" && own.Count > 0 ? own : options.GetProperty("filterable").GetProperty("operators").TryGetProperty(kind, out var offered)
                ? offered.EnumerateObject().Select(o => o.Name).ToList() : ["isEqualTo"];
            // The first non-empty made value is the sample used by every filter on this column.
            var sample = all.FirstOrDefault(s => s is not ("" or "-")) ?? "";
            // Only the first line, trimmed, is used as filter text, since a cell may show several
            // lines.
            var text = sample.Split('\n')[0].Trim();
            foreach (var op in operators.Select(o => kendo[o]))
            {
                // Null operators send the literal null. Strings are quoted with inner quotes
                // doubled, so a'b becomes 'a''b'. Booleans always ask for true. Dates use the
                // sample when it parses and a fixed date otherwise. Numbers go unquoted when the
                // sample parses.
                var value = op is "isnull" or "isnotnull" ? "null" : kind switch
                {
                    "string" => $"'{text.Replace("'", "''")}'",
                    "boolean" => "true",
                    "date" => $"datetime'{(DateTime.TryParse(sample, out var date) ? date : new DateTime(2026, 1, 1)):yyyy-MM-ddTHH-mm-ss}'",
                    _ => double.TryParse(sample, out _) ? sample : $"'{sample}'",
                };
                // The filtered made rows, ordered for comparison.
                var answer = (await Shown(field, "filter", $"{field}~{op}~{value}")).Order().ToList();
                // The expected rows are recomputed for text contains and does-not-contain, true
                // booleans (JSON booleans read as "True"), and enum or number equality. Every
                // other case takes the answer itself, so only its 200 status is checked.
                var expected = (kind, op) switch
                {
                    ("string", "contains") when text.Length > 0 => all.Where(s => s.Contains(text, StringComparison.OrdinalIgnoreCase)),
                    ("string", "doesnotcontain") when text.Length > 0 => all.Where(s => !s.Contains(text, StringComparison.OrdinalIgnoreCase)),
                    ("boolean", _) => all.Where(s => s == "True"),
                    ("enums" or "number", "eq") when sample.Length > 0 => all.Where(s => s == sample),
                    _ => answer,
                };
                // The message shows the filter and the values it answered.
                Assert.True(expected.Order().SequenceEqual(answer), $"{page}: {field}~{op}~{value} gave {string.Join(" | ", answer)}");
            }
        }
    }

    /// <summary>
    /// Two steps: the index from the attribute's hidden Name input, then the input of that index
    /// that ends in one of the four value kinds.
    /// </summary>
    private static string Attribute(string form, string attributeName)
    {
        var index = Regex.Match(form, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"{attributeName}\"").Groups[1].Value;
        var valueField = Regex.Match(form, $"name=\"(Attributes\\[{index}\\]\\.(StringValue|IdValue|DateTimeValue|NumericValue))\"").Groups[1].Value;
        // An empty result means the form lacks the attribute, and the assertion fails here rather
        // than in a later post.
        Assert.NotEmpty(valueField);
        return valueField;
    }

    /// <summary>The data action that a grid of the page reads, as its data-source options name it.</summary>
    internal static string GridRead(string page, string grid)
        => JsonDocument.Parse(WebUtility.HtmlDecode(Regex.Match(page, $"data-options=\"([^\"]*)\" data-role=\"grid\" id=\"{grid}\"").Groups[1].Value)).RootElement
            .GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;

    /// <summary>
    /// Reads the first page with up to 500 rows and requires a 200 answer.
    /// </summary>
    private static async Task<List<JsonElement>> RowsAsync(HttpClient browser, string dataAction)
    {
        var response = await browser.PostAsync(dataAction, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().ToList();
    }

    // Opens the form, posts its own fields with the given values and expects the action's success.
    internal static async Task<JsonElement> PostFormAsync(HttpClient browser, string formUrl, string action, Dictionary<string, string> values)
    {
        // The form must open with 200 before its fields are collected.
        var (status, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
        Assert.Equal(HttpStatusCode.OK, status);
        var answer = JsonDocument.Parse(await PostFormRawAsync(browser, form, action, values)).RootElement;
        // Actions name their success flag differently; the first property with one of these names
        // is taken, and First throws when there is none.
        var succeeded = answer.EnumerateObject().First(p => p.Name is "succeeded" or "Succeed" or "succeed" or "success" or "result" or "Succeeded").Value;
        // The whole answer is the assertion message, so a refusal shows its validation content.
        Assert.True(succeeded.GetBoolean(), answer.ToString());
        return answer;
    }

    /// <summary>
    /// Rebuilds the post a browser would send from the rendered form: named inputs, checked
    /// checkboxes and selected options. Values the test gives replace same-named form fields.
    /// Textareas are not read, so their fields go only when values gives them.
    /// </summary>
    private static async Task<string> PostFormRawAsync(HttpClient browser, string form, string action, Dictionary<string, string> values)
    {
        // A list, not a dictionary, so one name may repeat, as with a multi-select.
        var fields = new List<KeyValuePair<string, string>>();
        // Only the tag's attribute text is captured, and each attribute is matched inside it.
        foreach (Match input in Regex.Matches(form, "<input\\b([^>]*)>"))
        {
            var name = Regex.Match(input.Groups[1].Value, "name=\"([^\"]*)\"").Groups[1].Value;
            var type = Regex.Match(input.Groups[1].Value, "type=\"([^\"]*)\"").Groups[1].Value;
            // Fields without a name, fields that values replaces, and unchecked checkboxes are not
            // sent.
            if (name.Length == 0 || values.ContainsKey(name) || (type == "checkbox" && !input.Value.Contains("checked")))
                continue;
            // Values are HTML-decoded as a browser would send them, so &amp; becomes &.
            fields.Add(new(name, WebUtility.HtmlDecode(Regex.Match(input.Groups[1].Value, "value=\"([^\"]*)\"").Groups[1].Value)));
        }
        // Singleline lets the options span lines up to the closing select tag.
        foreach (Match select in Regex.Matches(form, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            var name = Regex.Match(select.Groups[1].Value, "name=\"([^\"]*)\"").Groups[1].Value;
            // Only options marked selected count, so a select with none contributes nothing and
            // one with several sends each.
            var selected = Regex.Matches(select.Groups[2].Value, "<option\\b[^>]*\\bselected\\b[^>]*>").Select(o => Regex.Match(o.Value, "value=\"([^\"]*)\""));
            if (name.Length == 0 || values.ContainsKey(name))
                continue;
            fields.AddRange(selected.Select(s => new KeyValuePair<string, string>(name, s.Groups[1].Value)));
        }
        // Test values go last, after the form's own fields.
        fields.AddRange(values);
        var response = await browser.PostAsync(action, new FormUrlEncodedContent(fields));
        // The action must answer 200; success or refusal is read from the returned body.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }
}
