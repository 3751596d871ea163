/*
 * Drives the console's CMDB and asset-management screens end to end and checks that what one
 * screen saves is what another screen reads back. Most tests call a controller action directly
 * through the fixture's CallAsync, take the returned form model, fill it and send it back to the
 * matching POST action. The others use a signed-in HTTP client against real URLs and scrape the
 * returned HTML. The private helpers create assets, configuration items, relation types,
 * attributes and organizations, and Json turns each JsonResult into a JToken that is read by key.
 * Every created record gets a GUID-derived suffix so that later lookups by name match only that
 * record. The one organization is cached in a static field across tests, and PlaceAsync hands back
 * a closure that the caller must await in a finally block to put a type's form back.
 */
extern alias WebConsole;

using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Claims;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Xunit;
using WebConsole::Pelbefen.Web.Console.Controllers;
using WebConsole::Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using WebConsole::Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.Asset;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.AssetState;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.CIRelation;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using WebConsole::Pelbefen.Web.Console.Models.AssetManagement.Protocol;
using WebConsole::Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using WebConsole::Pelbefen.Web.Console.Models.AssetManagement.Configuration;
using WebConsole::Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using WebConsole::Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;

namespace Pelbefen.Tests;

/// <summary>
/// CMDB and asset management (jobs 8 and 9) through the console's own controllers: the screens sit
/// behind the CMDB and asset-management licence checks, so each job is done from behind them.
/// </summary>
[Collection("Web programs")]
public class CmdbAssetsConsoleTests
{
    /// <summary>
    /// The fixture given by xUnit to every class of the "Web programs" collection. It offers
    /// CallAsync, which runs an action on a console controller, and CreateSignedInBrowserAsync,
    /// which opens an HTTP client that is already signed in; tests choose per step which of the two
    /// they need.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit builds a fresh instance for each test, so instance state never carries over between
    /// tests; only the static organizationId does.
    /// </summary>
    public CmdbAssetsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    /// <summary>
    /// The signed-in browser has no CMDB or asset-management licence, so each screen answers with a
    /// redirect; the null-forgiving Location turns a non-redirect answer into a
    /// NullReferenceException, which fails the test as well.
    /// </summary>
    [Fact]
    public async Task CmdbScreens_StayClosed_WithoutALicence()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Both the configuration-item list and the asset list are checked, because each sits
        // behind its own licence check.
        foreach (var screen in new[] { "/ConfigurationItems", "/Assets" })
        {
            var response = await browser.GetAsync(screen);
            Assert.Contains("/Accounts/AccessDenied", response.Headers.Location!.OriginalString);
        }
    }

    [Fact]
    public async Task ConfigurationItem_CreatedFromItsTypeForm_ShowsItsNameInDetails()
    {
        // The first configuration-item type that AllChildsForCIType lists; every CI test that
        // needs "some" type uses this one, so a change in seed order changes which type's form is
        // exercised.
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        // "N" formats the GUID as 32 hex digits without dashes, and [..8] keeps the first eight,
        // e.g. "CI 3f9a01bc", which keeps the name unique across runs of the shared database.
        var name = "CI " + Guid.NewGuid().ToString("N")[..8];

        var id = await CreateConfigurationItemAsync(ciTypeId, name);

        // Details answers a full ViewResult whose model carries the stored item, so the name is
        // compared after a save and reload rather than from the form that was posted.
        var details = await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Details(id));
        var model = Assert.IsType<ConfigurationItemDetailsVM>(Assert.IsType<ViewResult>(details).Model);
        Assert.Equal(name, model.ConfigurationItem.Name);
    }

    [Fact]
    public async Task CIRelation_BetweenTwoItems_IsListedWithTheParent()
    {
        // Parent and child are both of this one type, so a single permit letting the type relate
        // to itself is enough for the relation below.
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        var parent = await CreateConfigurationItemAsync(ciTypeId, "Parent " + Guid.NewGuid().ToString("N")[..8]);
        var child = await CreateConfigurationItemAsync(ciTypeId, "Child " + Guid.NewGuid().ToString("N")[..8]);
        // A fresh relation type so that the permit and the relation found later can only be the
        // ones this test made.
        var relationTypeId = await CreateRelationTypeAsync("Hosts " + Guid.NewGuid().ToString("N")[..6], "Runs on");

        // The GET form for a permit on the parent type; only the relation type and the allowed
        // child types are filled in before it is posted back.
        var permit = (CIRelationPermitFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationPermitsController, IActionResult>(c => c.Create(ciTypeId))).Model!;
        permit.CIRelationPermit.CIRelationTypeId = relationTypeId;
        permit.CIRelationPermit.ChildCITypeIds = [ciTypeId];
        // The permit's answer carries "success" while the relation's answer below carries
        // "succeed"; JObject lookups are case-sensitive, so each key must match what its action
        // returns.
        Assert.True(Json(await console.CallAsync<CIRelationPermitsController, IActionResult>(c => c.Create(permit)))["success"]!.Value<bool>());

        // The relation form opened from the parent item lists only the permits valid for the
        // parent's type, which is why the permit has to be saved first.
        var form = (CIRelationFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationsController, IActionResult>(c => c.Create(parent, null))).Model!;
        // The permit grid is read only to serve as the failure message of the next assertion, so a
        // missing permit shows what the type does hold.
        var permits = Json(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.AllRelationPermits(new DataSourceRequest { Page = 1, PageSize = 50 }, ciTypeId)));
        Assert.True(form.CIRelationPermits.Any(x => x.CIRelationTypeId == relationTypeId), permits.ToString());
        form.RelationTypeId = relationTypeId;
        form.ChildCIId = child;
        Assert.True(Json(await console.CallAsync<CIRelationsController, IActionResult>(c => c.Create(form)))["succeed"]!.Value<bool>());

        // The parent's relation grid is read, and a row counts as the new relation when its JSON
        // text holds the child's id anywhere.
        var relations = Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.AllRelations(new DataSourceRequest { Page = 1, PageSize = 50 }, parent)));
        Assert.Contains(relations["Data"]!, x => x.ToString().Contains(child.ToString()));
    }

    [Fact]
    public async Task CIRelationPermit_IsNotAdded_ByALoginThatMayOnlyManageRelations()
    {
        // The admin browser is handed to the helper, which uses it to set up the second login.
        using var admin = await console.CreateSignedInBrowserAsync();
        // A login that holds only the right to manage relations, not the right to edit relation
        // permits.
        using var browser = await UsersAccessConsoleTests.SignInWithOnlyAsync(console, admin, PermissionCode.FullAccessToCIRelations);
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        var tag = Guid.NewGuid().ToString("N")[..6];
        var relationTypeId = await CreateRelationTypeAsync("Permits " + tag, "Permitted by " + tag);

        // The form is posted as the limited login over HTTP, so the console's permission filters
        // run; the response is not read, and the outcome is judged only by the grid below.
        await browser.PostAsync("/CIRelationPermits/Create", new FormUrlEncodedContent(new Dictionary<string, string> { ["CIRelationPermit.ParentCITypeId"] = ciTypeId.ToString(), ["CIRelationPermit.CIRelationTypeId"] = relationTypeId.ToString(), ["CIRelationPermit.ChildCITypeIds"] = ciTypeId.ToString() }));

        // Read through the fixture with a page of 500 so that every permit of the type is in the
        // text; the new relation type's id must be absent from all of it.
        Assert.DoesNotContain(relationTypeId.ToString(), Json(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.AllRelationPermits(new DataSourceRequest { Page = 1, PageSize = 500 }, ciTypeId))).ToString());
    }

    [Fact]
    public async Task Asset_CreatedFromItsTypeForm_ShowsItsNameInDetails_AndGetsAHandoverProtocolNamingItAndItsPerson()
    {
        var name = "Asset " + Guid.NewGuid().ToString("N")[..8];
        // CreateAssetAsync picks an asset type whose form asks for nothing but the name.
        var id = await CreateAssetAsync(name);

        // Details takes fourteen optional filter arguments after the id; all are left null here
        // and in every other Details call of this class.
        var details = await console.CallAsync<AssetsController, IActionResult>(c => c.Details(id, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        Assert.Equal(name, Assert.IsType<AssetDetailsVM>(Assert.IsType<ViewResult>(details).Model).Asset!.Name);
        var personId = await AdminPersonIdAsync();
        // The handover protocol below names the person the asset is handed to, so the admin's
        // person is first set as the asset's user.
        Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignPerson(new SelectAssetChildPersonVM { AssetIds = [id], PersonId = personId, Type = AssestAssigneePersonType.UsedBy })))["success"]!.Value<bool>());

        // The protocol definitions for assets, read as grid rows; the first one whose Type is
        // Handover is used.
        var protocols = Json(await console.CallAsync<ProtocolDefinitionsController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 50 }, ProtocolDataType.Asset)))["Data"]!;
        var protocolId = protocols.First(x => x["Type"]!.Value<int>() == (int)ProtocolType.Handover)["Id"]!.Value<Guid>();
        // Generate takes the object ids as one string; with a single asset it is just that id, and
        // the answer lists the new PDF ids under "guidPdf".
        var generated = Json(await console.CallAsync<ProtocolDefinitionsController, IActionResult>(c => c.Generate(protocolId, LanguageCode.EN_US, id.ToString(), null)));
        var fileId = generated["guidPdf"]!.First!.Value<Guid>();
        // DownloadProtocol may answer with bytes in memory or with a stream; both are FileResult,
        // and the stream case is copied out by ReadAll.
        var pdf = Assert.IsAssignableFrom<FileResult>(await console.CallAsync<ProtocolDefinitionsController, ActionResult>(c => c.DownloadProtocol(fileId, "protocol.pdf")));
        var bytes = pdf is FileContentResult content ? content.FileContents : ReadAll(((FileStreamResult)pdf).FileStream);
        // The first four bytes of any PDF are the ASCII header "%PDF", so this checks that a real
        // PDF came back before it is parsed.
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
        // The page's text (its content stream) names the asset and the person it is handed to.
        var text = System.Text.Encoding.Latin1.GetString(new iTextSharp.text.pdf.PdfReader(bytes).GetPageContent(1));
        // Latin1 maps every byte to one character, so the raw content stream always decodes and
        // text written into it as literal strings can be searched with Contains.
        Assert.Contains(name, text);
        Assert.Contains("Handed to: Admin Admin", text);
    }

    [Fact]
    public async Task PersonRecordCard_IsListedUnderThePersonKind_AndGeneratedForTwoPersons_NamesBoth()
    {
        // This test goes through HTTP so that the person form and the protocol grid are read as
        // the browser gets them.
        using var browser = await console.CreateSignedInBrowserAsync();
        // Two persons with the same first name and different random last names, so that the
        // generated card can be checked for each of them separately.
        var names = new[] { "Card" + Guid.NewGuid().ToString("N")[..6], "Card" + Guid.NewGuid().ToString("N")[..6] };
        var ids = new List<string>();
        foreach (var lastName in names)
        {
            // Every input of the create page becomes a field, so hidden values the page sets are
            // posted back unchanged.
            var fields = InputFields(await browser.GetStringAsync("/Persons/Create"));
            (fields["FirstName"], fields["LastName"]) = ("Anna", lastName);
            // The create answer is JSON holding the new person's id under "id"; the ids are
            // collected in creation order.
            ids.Add((string)JToken.Parse(await (await browser.PostAsync("/Persons/Create", new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync())["id"]!);
        }

        // The protocol grid is posted with paging in the form body and the data type on the query
        // string, as the grid itself asks for it.
        var grid = await browser.PostAsync("/ProtocolDefinitions/All?protocolDataType=Person", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "50" }));
        // Exactly one Report definition must exist for persons; Single throws on none or several.
        var cardId = (string)JToken.Parse(await grid.Content.ReadAsStringAsync())["Data"]!.Single(x => (int)x["Type"]! == (int)ProtocolType.Report)["Id"]!;
        // Both person ids go into one request, joined with commas, so a single generated card has
        // to cover both persons.
        var generated = JToken.Parse(await browser.GetStringAsync($"/ProtocolDefinitions/Generate?protocolId={cardId}&languageCode=EN_US&objectIds={string.Join(",", ids)}"));
        // The first id in "guidPdf" is put into the download address; the answer body is the PDF
        // itself.
        var bytes = await browser.GetByteArrayAsync($"/ProtocolDefinitions/DownloadProtocol?id={generated["guidPdf"]?.First}&name=card.pdf");

        var pdf = new iTextSharp.text.pdf.PdfReader(bytes);
        // The content streams of all pages are joined, so the test passes whether the two persons
        // land on one page or on separate pages.
        var text = string.Concat(Enumerable.Range(1, pdf.NumberOfPages).Select(p => System.Text.Encoding.Latin1.GetString(pdf.GetPageContent(p))));
        Assert.Contains("Anna " + names[0], text);
        Assert.Contains("Anna " + names[1], text);
    }

    [Fact]
    public async Task Asset_WithoutARequiredAttribute_IsRefused_AndItsFormComesBack()
    {
        // The first asset type, whose seeded form is expected to hold a required attribute; the
        // next assertion checks that precondition before relying on it.
        var assetTypeId = await FirstTypeAsync(AssetCIType.Asset);
        var form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetTypeId))).Model!;
        Assert.Contains(form.Attributes, x => x.Required);

        // The form goes back exactly as the GET returned it, so the required attribute is still
        // empty.
        var refused = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(form)));

        // Asset actions answer "Succeed" with a capital S; a refusal answers false and sends the
        // form's HTML back under "Html" so the page can show it again.
        Assert.False(refused["Succeed"]!.Value<bool>());
        Assert.Contains("<form", refused["Html"]!.Value<string>());
    }

    [Fact]
    public async Task AssetStatesVendorsLicenceTypesAndSoftwareProducts_Created_AreListed()
    {
        var suffix = Guid.NewGuid().ToString("N")[..8];

        // The asset state form comes from its GET action so that the translatable Name object is
        // already built.
        var state = (AssetStateVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetStatesController, IActionResult>(c => c.Create())).Model!;
        // SetAllTranslations puts the text into every language, and NameId is then tied to that
        // object's Id; the same two steps recur for every translatable name in this class.
        state.Name!.SetAllTranslations("State " + suffix);
        state.NameId = state.Name.Id;
        // The create answers of these four lookups are not read; each is judged only by finding
        // its name in its own grid, read with a page of 200.
        await console.CallAsync<AssetStatesController, IActionResult>(c => c.Create(state));
        Assert.Contains("State " + suffix, Json(await console.CallAsync<AssetStatesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());

        // Vendors, licence types and software products are posted as new view models, without a
        // GET form first.
        await console.CallAsync<AssetVendorsController, ActionResult>(c => c.Create(new AssetVendorVM { Name = "Vendor " + suffix }));
        Assert.Contains("Vendor " + suffix, Json(await console.CallAsync<AssetVendorsController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());

        await console.CallAsync<LicenseTypesController, IActionResult>(c => c.Create(new LicenseTypeFormVM { Name = "Type " + suffix }));
        Assert.Contains("Type " + suffix, Json(await console.CallAsync<LicenseTypesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());

        await console.CallAsync<SoftwareProductsController, ActionResult>(c => c.Create(new SoftwareProductVM { SoftName = "Product " + suffix }));
        Assert.Contains("Product " + suffix, Json(await console.CallAsync<SoftwareProductsController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());
    }

    [Fact]
    public async Task SoftwareProducts_CreatedThroughTheirForm_AndALicenceOfOne_AreListed()
    {
        // Through HTTP, so the product and licence forms are posted as a browser would post them.
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..8];
        // Each product form is submitted with only SoftName set; the answer must hold success
        // equal to true, and a missing key compares null with true and fails.
        foreach (var product in new[] { "Office " + suffix, "Visio " + suffix })
            Assert.Equal(true, (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/SoftwareProducts/Create", "/SoftwareProducts/Create", new() { ["SoftName"] = product }))["success"]?.Value<bool>());
        var products = await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/SoftwareProducts/All");
        Assert.Contains(products, x => (string?)x["SoftName"] == "Office " + suffix);
        // Visio's row gives the product id, which the licence below must point to.
        var visio = products.Single(x => (string?)x["SoftName"] == "Visio " + suffix)["Id"]!.ToString();

        // A licence of the second product, of the first seeded licence type.
        var type = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/LicenseTypes/All")).First()["Id"]!.ToString();
        var licence = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/Licenses/Create", "/Licenses/Create",
            new() { ["LicenseName"] = "Visio seats " + suffix, ["LicenseTypeId"] = type, ["SoftwareProductId"] = visio });
        // The licence form answers with a serialized tuple whose first item, "Item1", carries the
        // outcome.
        Assert.Equal(true, licence["Item1"]?.Value<bool>());
        // A matching row has to hold both the licence name and Visio's product id, so a licence
        // tied to some other product would not count.
        Assert.Contains(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/Licenses/All"), x => (string?)x["LicenseName"] == "Visio seats " + suffix && (string?)x["SoftwareProductId"] == visio);
    }

    [Fact]
    public async Task PhysicalInventory_Opened_IsListed()
    {
        var name = "Inventory " + Guid.NewGuid().ToString("N")[..8];

        // An inventory over an empty list of locations, started now.
        var opened = Json(await console.CallAsync<PhysicalInventoriesController, IActionResult>(c => c.CreateInventory(new PhysicalInventoryVM { Name = name, InventoryStart = DateTime.Now, LocationStructures = [] })));

        // The full answer is the failure message, so a refusal shows the controller's reason.
        Assert.True(opened["Succeed"]!.Value<bool>(), opened.ToString());
        Assert.Contains(name, Json(await console.CallAsync<PhysicalInventoriesController, JsonResult>(c => c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 50 }))).ToString());
    }

    [Fact]
    public async Task Asset_AssignedToAPerson_AndRenamedInItsEditForm_ShowsBothInDetails_HistoryAndTheIssuanceReport()
    {
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        var personId = await AdminPersonIdAsync();

        // The admin's person becomes the asset's user, which is what the issuance report below
        // lists.
        var assigned = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignPerson(new SelectAssetChildPersonVM { AssetIds = [id], PersonId = personId, Type = AssestAssigneePersonType.UsedBy })));
        Assert.True(assigned["success"]!.Value<bool>(), assigned.ToString());
        // The edit form of the asset, with all its attributes already filled from the stored
        // values.
        var form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(id, null))).Model!;
        var newName = "Renamed " + Guid.NewGuid().ToString("N")[..8];
        // The name is changed only through the attribute bound to the AssetName system code; the
        // rest of the form goes back as loaded.
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = newName;
        // The second argument of Edit is not used by this test and is passed as null.
        Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(form, null!)))["Succeed"]!.Value<bool>());

        var asset = Assert.IsType<AssetDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Details(id, null, null, null, null, null, null, null, null, null, null, null, null, null, null))).Model).Asset!;
        // Name and user are compared as one tuple, so a failure shows both values together.
        Assert.Equal((newName, personId), (asset.Name, asset.UsedById));
        // The asset's history grid must hold the new name, i.e. the rename wrote a history row.
        Assert.Contains(newName, Json(await console.CallAsync<AssetsController, JsonResult>(c => c.GetAssetHistory(new DataSourceRequest(), id))).ToString());
        // The issuance report lists the asset once a person has been assigned to it.
        Assert.Contains(id.ToString(), Json(await console.CallAsync<HardwareIssuancesReportController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());

        // A multi select (7) and a single select (6) over "Computer case size" placed on the asset's type form: filled with Big, then edited to Small,
        // the multi select is read back as Small, and the details page and the asset read give the single select's text.
        var dictionary = Json(await console.CallAsync<DictionaryDefinitionsController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 })))["Data"]!.Single(x => (string)x["Name"]! == "Computer case size");
        // Its values keyed by text, e.g. sizes["Big"] gives the id of the "Big" value, so the loop
        // below can pick values by name.
        var sizes = dictionary["Values"]!.ToDictionary(x => (string)x["Value"]!, x => x["Id"]!.Value<Guid>());
        var sizeName = "Size" + Guid.NewGuid().ToString("N")[..6];
        // Creates a dictionary-value attribute over that dictionary with the given control type
        // and returns its id, looked up by its unique name.
        async Task<Guid> CreateSizeAsync(string name, int controlType)
        {
            var attribute = (AttributeDefinitionFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetAttributesController, IActionResult>(c => c.Create())).Model!;
            (attribute.Attribute.Name, attribute.Attribute.DataTypeId, attribute.Attribute.ControlTypeId, attribute.Attribute.DictionaryDefinitionId) = (name, AttributeDataType.DictionaryValue, controlType, dictionary["Id"]!.Value<Guid>());
            attribute.Attribute.Label!.SetAllTranslations(name);
            attribute.Attribute.LabelId = attribute.Attribute.Label.Id;
            Assert.True(Json(await console.CallAsync<AssetAttributesController, IActionResult>(c => c.Create(attribute)))["success"]!.Value<bool>());
            // The paging is given on the request's query string, with an empty DataSourceRequest;
            // 500 rows are asked for so that the new attribute is among them.
            return Json(await console.CallAsync<AssetAttributesController, IActionResult>(c => { c.HttpContext.Request.QueryString = new QueryString("?page=1&pageSize=500"); return c.All(new DataSourceRequest(), null); }))["Data"]!.Single(x => (string)x["Name"]! == name)["Id"]!.Value<Guid>();
        }
        // The tuple's elements are awaited left to right, so the multi select is created before
        // the single select.
        var (attributeId, singleId) = (await CreateSizeAsync(sizeName, 7), await CreateSizeAsync(sizeName + "One", 6));
        // The asset's type is taken from the edit form's CITypeId, and its details give the form
        // id and the attributes already placed on it.
        var type = (AssetCITypeDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Details(form.CITypeId!.Value))).Model!;
        // The full list is sent: the current attributes first, then the two new ones in section 1
        // at orders 99 and 100.
        var placed = type.Attributes.Append(new FormAttributeVM { Attribute = new AttributeDefinitionVM { Id = attributeId }, Label = sizeName, LayoutSectionNumber = 1, LayoutOrderIndex = 99 })
            .Append(new FormAttributeVM { Attribute = new AttributeDefinitionVM { Id = singleId }, Label = sizeName + "One", LayoutSectionNumber = 1, LayoutOrderIndex = 100 }).ToList();
        // The controller's Url is set to a helper over its own context before the call, and the
        // return address is the type's details page; this placement is not undone afterwards.
        await console.CallAsync<AssetCITypeFormAttributesController, IActionResult>(c => { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(type.FormId, null, placed, "/AssetCITypes/Details", null, ""); });
        // Two rounds: Big first, then Small, each through a freshly loaded edit form, so the
        // second save replaces the first.
        foreach (var size in new[] { "Big", "Small" })
        {
            form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(id, null))).Model!;
            // Both selects take a list of value ids; each gets one value here.
            form.Attributes.Single(x => x.Attribute.Id == attributeId).DictionaryValueIds = [sizes[size]];
            form.Attributes.Single(x => x.Attribute.Id == singleId).DictionaryValueIds = [sizes[size]];
            Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(form, null!)))["Succeed"]!.Value<bool>());
        }
        form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(id, null))).Model!;
        // After the Small save the multi select holds only Small's id, not Big and Small together.
        Assert.Equal([sizes["Small"]], form.Attributes.Single(x => x.Attribute.Id == attributeId).DictionaryValueIds);
        var details = Assert.IsType<AssetDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Details(id, null, null, null, null, null, null, null, null, null, null, null, null, null, null))).Model);
        // The details page shows the single select's value as text under its label, e.g. "Small".
        Assert.Equal("Small", details.AssetAttributes!.Single(x => x.Label == sizeName + "One").StringValue);
        // The asset is also read straight from Web.API, with attribute values and their
        // definitions included.
        var read = await console.CallAsync<AssetsController, Pelbefen.Web.DTO.CMDB.Asset.AssetDto>(c =>
            Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>(c.HttpContext.RequestServices).Assets.WithAttributeValuesAndDefinitions().GetAsync(id));
        // Web.API gives the single select's text in StringValue as well.
        Assert.Equal("Small", read.AttributeValues.Single(x => x.AttributeId == singleId).StringValue);
    }

    [Fact]
    public async Task AssetTimeline_ReadAtTheAddressItsPartialNames_ListsTheAssetsOwnHistoryRow_NotAnotherAssets()
    {
        // Two distinct names: one for the asset under test and one for a second asset whose
        // history must not leak into the first asset's timeline.
        var (first, second) = ("Timeline " + Guid.NewGuid().ToString("N")[..8], "Timeline " + Guid.NewGuid().ToString("N")[..8]);
        // Only this first asset's id is kept; the second asset exists only inside the loop below.
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        // Each asset renamed in its edit form, which gives it a history row naming the new name.
        foreach (var (asset, name) in new[] { (id, first), (await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]), second) })
        {
            // Each asset is renamed through its edit form, which records a history row naming the
            // new name.
            var form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(asset, null))).Model!;
            form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = name;
            Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(form, null!)))["Succeed"]!.Value<bool>());
        }
        // The timeline partial is rendered inside the controller so that its HTML can be searched
        // for the address it reads the timeline from.
        var partial = await console.CallAsync<AssetsController, string>(async c =>
        {
            var result = Assert.IsType<PartialViewResult>(await c.GetAssetHistoryTimelineView(id));
            using var body = new MemoryStream();
            // The response body is swapped for a memory stream so that the rendered view can be
            // read back after execution.
            c.HttpContext.Response.Body = body;
            await result.ExecuteResultAsync(c.ControllerContext);
            return System.Text.Encoding.UTF8.GetString(body.ToArray());
        });

        // The timeline read at the address the partial names: the action's parameters take the query values given under their names.
        var url = Regex.Match(System.Net.WebUtility.HtmlDecode(partial), "/Assets/\\w+\\?[^\"]*").Value;
        // The query part, parsed into values keyed by parameter name.
        var query = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(url.Split('?')[1]);
        // Splitting "/Assets/Action" on '/' gives "", "Assets" and "Action", so index 2 is the
        // action's method name.
        var action = typeof(AssetsController).GetMethod(url.Split('?')[0].Split('/')[2])!;
        // Each parameter is filled by its name: a DataSourceRequest gets a new one, any other
        // parameter gets its query value converted to its type (e.g. a Guid from its text), and
        // parameters absent from the query get null.
        var arguments = action.GetParameters().Select(p => p.ParameterType == typeof(DataSourceRequest) ? new DataSourceRequest()
            : query.TryGetValue(p.Name!, out var value) ? System.ComponentModel.TypeDescriptor.GetConverter(p.ParameterType).ConvertFromInvariantString(value!) : null).ToArray();
        var timeline = Json(await console.CallAsync<AssetsController, IActionResult>(async c =>
        {
            // The method is invoked by reflection, and the returned Task is awaited as a plain
            // Task.
            var task = (Task)action.Invoke(c, arguments)!;
            await task;
            // The awaited task's Result is read by reflection because its generic type is only
            // known at run time.
            return (IActionResult)task.GetType().GetProperty("Result")!.GetValue(task)!;
        })).ToString();
        // The first asset's new name must be in its timeline and the second asset's name must not.
        Assert.Contains(first, timeline);
        Assert.DoesNotContain(second, timeline);
    }

    [Fact]
    public async Task LicenceInventory_CreatedWithAKeyWithoutPassword_IsListed_AndEditedWithAKeyAddedInTheForm()
    {
        var name = "Office " + Guid.NewGuid().ToString("N")[..8];
        // The licence inventory form from its GET action, with its attributes already built.
        var form = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Create())).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue = name;
        // Two user seats; the grid must show this same number.
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerUsers).NumericValue = 2;
        // One key and no password.
        form.Keys = [new LicenseInventoryKeyInLineGridVM { Key = "KEY-1" }];
        Assert.True(Json(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Create(form)))["Succeed"]!.Value<bool>());

        // The seven false flags are passed unchanged to the grid action; the row is found by the
        // unique name.
        var row = Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 200 }, false, false, false, false, false, false, false)))["Data"]!.Single(x => (string)x["Name"]! == name);
        Assert.Equal(2, row["QuantityPerUsers"]!.Value<int>());
        var id = row["Id"]!.Value<Guid>();

        // The edit form reloads the stored key, so the new key is added next to it.
        var edit = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Edit(id))).Model!;
        edit.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue = name + " Pro";
        // The second key carries a password, which must come back unchanged when the form is
        // reopened.
        edit.Keys.Add(new LicenseInventoryKeyInLineGridVM { Key = "KEY-2", UserPassword = "secret" });
        // This edit answers under "Content", not "Succeed".
        Assert.True(Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Edit(edit)))["Content"]!.Value<bool>());

        var edited = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Edit(id))).Model!;
        // The keys are sorted before comparison, so the order in which the form lists them does
        // not matter.
        Assert.Equal(["KEY-1", "KEY-2"], edited.Keys.Select(x => x.Key).Order());
        Assert.Equal("secret", edited.Keys.Single(x => x.Key == "KEY-2").UserPassword);
        Assert.Equal(name + " Pro", edited.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue);
    }

    [Fact]
    public async Task ConfigurationItem_Renamed_HasItsNotesAndDiagram_AndItsHistory()
    {
        // The item is created on the first CI type with a random name, then renamed below.
        var id = await CreateConfigurationItemAsync(await FirstTypeAsync(AssetCIType.ConfigurationItem), "CI " + Guid.NewGuid().ToString("N")[..8]);
        var form = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Edit(id))).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.CIName).StringValue = "Renamed CI";
        // The CI edit answers "success" in lower case.
        Assert.True(Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Edit(form)))["success"]!.Value<bool>());
        // The history grid must hold the new name, i.e. the rename was recorded.
        Assert.Contains("Renamed CI", Json(await console.CallAsync<ConfigurationItemsController, JsonResult>(c => c.GetConfigurationItemHistoryForGrid(new DataSourceRequest { Page = 1, PageSize = 20 }, id))).ToString());

        // CINoteFormVM is built around the item's id; the create answer is not read.
        await console.CallAsync<ConfigurationItemNotesController, IActionResult>(c => c.Create(new CINoteFormVM(id) { Content = "First note" }));
        // The item is new, so the widget must list exactly one note, whose id is taken for the
        // edit.
        var noteId = Json(await console.CallAsync<ConfigurationItemNotesController, JsonResult>(c => c.AllRelatedNotesForWidget(new DataSourceRequest(), id)))["Data"]!.Single()["Id"]!.Value<Guid>();
        await console.CallAsync<ConfigurationItemNotesController, IActionResult>(c => c.Edit(new CINoteFormVM(id) { Id = noteId, Content = "Edited note" }));
        Assert.Contains("Edited note", Json(await console.CallAsync<ConfigurationItemNotesController, JsonResult>(c => c.AllRelatedNotesForWidget(new DataSourceRequest(), id))).ToString());

        // Create for a diagram answers without a Task, so it is wrapped in Task.FromResult to fit
        // CallAsync.
        var diagram = (ConfigurationItemDiagramVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemDiagramsController, IActionResult>(c => Task.FromResult(c.Create(id)))).Model!;
        diagram.Name = "Rack view";
        Assert.True(Json(await console.CallAsync<ConfigurationItemDiagramsController, IActionResult>(c => c.Create(diagram)))["success"]!.Value<bool>());
        // The item's diagram views must list the new name.
        Assert.Contains("Rack view", Json(await console.CallAsync<ConfigurationItemDiagramsController, IActionResult>(c => c.AllViewsForCIList(new DataSourceRequest(), id, null, false))).ToString());
    }

    [Fact]
    public async Task PhysicalInventoryTeam_AndSoftwareLicence_Created_AreListed_WithTheSeededCountingStates()
    {
        var suffix = Guid.NewGuid().ToString("N")[..8];
        // The team needs at least one worker; the admin's person is used.
        var personId = await AdminPersonIdAsync();
        Assert.True(Json(await console.CallAsync<PhysicalInventoriesController, IActionResult>(c => c.CreateTeam(new PhysicalInventoryTeamVM { Name = "Team " + suffix, WorkerIds = [personId] })))["Succeed"]!.Value<bool>());
        Assert.Contains("Team " + suffix, Json(await console.CallAsync<PhysicalInventoriesController, JsonResult>(c => c.AllTeams(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());
        // Counting states are only expected to be present already, none is created here.
        Assert.NotEmpty(Json(await console.CallAsync<PhysicalInventoryAssetStatesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 50 })))["Data"]!);

        // A licence with only its name set; the answer is not read, the grid is checked instead.
        await console.CallAsync<LicensesController, ActionResult>(c => c.Create(new LicenseVM { LicenseName = "Licence " + suffix }));
        Assert.Contains("Licence " + suffix, Json(await console.CallAsync<LicensesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());
    }

    [Fact]
    public async Task RelationAttribute_Created_IsAttachedToARelationType()
    {
        var name = "RelAttr" + Guid.NewGuid().ToString("N")[..6];
        // The form for attributes of CI relations, from their own controller, not the asset or CI
        // attribute controllers.
        var attribute = (AttributeDefinitionFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationAttributesController, IActionResult>(c => c.Create())).Model!;
        attribute.Attribute.Name = name;
        attribute.Attribute.DataTypeId = AttributeDataType.String;
        attribute.Attribute.Label!.SetAllTranslations(name);
        attribute.Attribute.LabelId = attribute.Attribute.Label.Id;
        Assert.True(Json(await console.CallAsync<CIRelationAttributesController, IActionResult>(c => c.Create(attribute)))["success"]!.Value<bool>());
        // A fresh relation type to attach the attribute to.
        var relationTypeId = await CreateRelationTypeAsync("Backs up " + Guid.NewGuid().ToString("N")[..6], "Backed up by");

        // The attach form for the relation type lists the attributes that can be attached; the new
        // one is picked by its unique name.
        var form = (CIRelationTypeAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationTypeAttributesController, IActionResult>(c => c.Create(relationTypeId))).Model!;
        form.AttributeId = form.Attributes.Single(x => x.Name == name).Id;
        Assert.True(Json(await console.CallAsync<CIRelationTypeAttributesController, IActionResult>(c => c.Create(form)))["success"]!.Value<bool>());
        // The relation type's attribute grid must hold the name.
        Assert.Contains(name, Json(await console.CallAsync<CIRelationTypesController, JsonResult>(c => c.AllAttributes(new DataSourceRequest { Page = 1, PageSize = 50 }, relationTypeId))).ToString());
    }

    [Fact]
    public async Task CIAttribute_PlacedOnItsTypesForm_IsFilledOnAConfigurationItem_AndDictionarySelectsOnTheCIAndAssetTypeForms_GiveTheirTextInTheirGrids()
    {
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        var name = "CIAttr" + Guid.NewGuid().ToString("N")[..6];
        // A string attribute for configuration items that the test fills with "rack 7" below.
        var attributeId = await CreateAttributeAsync<CIAttributesController>(name, AttributeDataType.String);
        // A single (6) and a multi select (7) over "Computer case size" on each type's form.
        var sizes = (await console.CallAsync<AssetsController, List<Pelbefen.Web.DTO.Settings.Dictionary.DictionaryDefinitionDto>>(c =>
            c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().CachedDictionaryDefinitions.GetAllAsync())).Single(x => x.Name == "Computer case size");
        // The id of a dictionary value by its text, e.g. Size("Medium").
        Guid Size(string value) => sizes.Values.Single(x => x.Value == value).Id!.Value;
        // Sorts a comma-separated list so that the order stored does not matter: "Small,Big"
        // becomes "Big,Small"; null stays null.
        string? Sorted(string? text) => text is null ? null : string.Join(",", text.Split(',').Order());
        // Creates a single select (6) and a multi select (7) over the dictionary through the given
        // attribute controller; with kind "CI" the names end in "CIOne" and "CIMany".
        async Task<(Guid, Guid)> SelectsAsync<TController>(string kind) where TController : AttributeDefinitionsController<Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries.GetAttributeDefinitionListQuery> =>
            (await CreateAttributeAsync<TController>(name + kind + "One", AttributeDataType.DictionaryValue, 6, sizes.Id), await CreateAttributeAsync<TController>(name + kind + "Many", AttributeDataType.DictionaryValue, 7, sizes.Id));
        var (ciOne, ciMany) = await SelectsAsync<CIAttributesController>("CI");
        var (assetOne, assetMany) = await SelectsAsync<AssetAttributesController>("Asset");
        // The asset type is taken from an asset made by CreateAssetAsync, so it is a type whose
        // form asks only for the name.
        var assetTypeId = (await AssetAsync(await CreateAssetAsync("Asset " + name))).AssetTypeId!.Value;
        // Both forms are changed here; each returned closure puts one form back, and both are
        // awaited in the finally block whether or not the assertions pass.
        var restore = new[] { await PlaceAsync(ciTypeId, attributeId, ciOne, ciMany), await PlaceAsync(assetTypeId, assetOne, assetMany) };
        try
        {
            var form = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(ciTypeId, null))).Model!;
            form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.CIName).StringValue = "CI " + name;
            form.Attributes.Single(x => x.Attribute.Id == attributeId).StringValue = "rack 7";
            (form.Attributes.Single(x => x.Attribute.Id == ciOne).DictionaryValueId, form.Attributes.Single(x => x.Attribute.Id == ciMany).DictionaryValueIds) = (Size("Medium"), [Size("Big"), Size("Small")]);
            // The CI create answer gives the new id under "newConfigurationItemId".
            var id = Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(form)))["newConfigurationItemId"]!.Value<Guid>();
            var edit = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Edit(id))).Model!;
            // The string value comes back in the edit form as saved.
            Assert.Equal("rack 7", edit.Attributes.Single(x => x.Attribute.Id == attributeId).StringValue);
            // The configuration items as Web.API lists them with their attributes to the console.
            var listed = (await console.CallAsync<ConfigurationItemsController, List<Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemDto>>(c =>
            {
                // The Web.API client's configuration items, with attribute values and their
                // attribute definitions added to the read.
                var items = c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().ConfigurationItems;
                items.AddWith("AttributeValues");
                items.AddWith("AttributeValues.Attribute");
                return items.GetAllAsync();
            })).Single(x => x.Id == id).AttributeValues;
            // The single select reads back as its value's text, the multi select as a
            // comma-separated list, sorted here before comparison.
            Assert.Equal(("Medium", "Big,Small"), (listed.Single(x => x.AttributeId == ciOne).StringValue, Sorted(listed.Single(x => x.AttributeId == ciMany).StringValue)));

            // An asset of the type, in the assets grid.
            var assetForm = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetTypeId))).Model!;
            assetForm.Attributes.Single(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = "Sized " + name;
            (assetForm.Attributes.Single(x => x.Attribute.Id == assetOne).DictionaryValueId, assetForm.Attributes.Single(x => x.Attribute.Id == assetMany).DictionaryValueIds) = (Size("Medium"), [Size("Big"), Size("Small")]);
            // The asset create answer gives the new id under "AssetId".
            var asset = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetForm)))["AssetId"]!.ToString();
            // The asset's row in the grid holds its attribute values under "Values", keyed by
            // attribute name.
            var values = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 500 })))["Data"]!.Single(x => x["Id"]!.ToString() == asset)["Values"]!;
            // The keys follow SelectsAsync's naming, e.g. name + "AssetOne"; the same text as for
            // the CI is expected.
            Assert.Equal(("Medium", "Big,Small"), ((string?)values[name + "AssetOne"]!["StringValue"], Sorted((string?)values[name + "AssetMany"]!["StringValue"])));
        }
        finally
        {
            // Each form is put back in the order it was placed.
            foreach (var back in restore)
                await back();
        }
    }

    [Fact]
    public async Task ConfigurationItem_WithAStringListAttribute_OpensForEditWithItsValue()
    {
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        var name = "CIList" + Guid.NewGuid().ToString("N")[..6];
        // A string attribute shown as a single select (6): its own list, over no dictionary.
        var attributeId = await CreateAttributeAsync<CIAttributesController>(name, AttributeDataType.String, 6);
        // The attribute is placed on the CI type's form, and the returned closure puts the form
        // back in the finally block.
        var restore = await PlaceAsync(ciTypeId, attributeId);
        try
        {
            var form = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(ciTypeId, null))).Model!;
            form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.CIName).StringValue = "CI " + name;
            // A single select over a string keeps its value as a list, so "rack 7" is set through
            // StringValueList.
            form.Attributes.Single(x => x.Attribute.Id == attributeId).StringValueList = ["rack 7"];
            var id = Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(form)))["newConfigurationItemId"]!.Value<Guid>();
            var edit = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Edit(id))).Model!;
            // On reopening, the value is read back through StringValue instead.
            Assert.Equal("rack 7", edit.Attributes.Single(x => x.Attribute.Id == attributeId).StringValue);
        }
        finally
        {
            await restore();
        }
    }

    /// <summary>Creates an attribute of the data type (a select of the control type over the dictionary, where given) through the screen's form; gives its id.</summary>
    private async Task<Guid> CreateAttributeAsync<TController>(string name, AttributeDataType dataType, int? controlType = null, Guid? dictionaryId = null)
        where TController : AttributeDefinitionsController<Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries.GetAttributeDefinitionListQuery>
    {
        // The form model comes from the controller's GET Create, so the Label translation object
        // already exists.
        var attribute = (AttributeDefinitionFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<TController, IActionResult>(c => c.Create())).Model!;
        (attribute.Attribute.Name, attribute.Attribute.DataTypeId, attribute.Attribute.ControlTypeId, attribute.Attribute.DictionaryDefinitionId) = (name, dataType, controlType ?? attribute.Attribute.ControlTypeId, dictionaryId);
        attribute.Attribute.Label!.SetAllTranslations(name);
        // LabelId has to point at the Label object that was just filled.
        attribute.Attribute.LabelId = attribute.Attribute.Label.Id;
        Assert.True(Json(await console.CallAsync<TController, IActionResult>(c => c.Create(attribute)))["success"]!.Value<bool>());
        // Paging is put on the query string with an empty DataSourceRequest, and the attribute is
        // found by its name, so names must be unique among the first 500 rows.
        return Json(await console.CallAsync<TController, IActionResult>(c => { c.HttpContext.Request.QueryString = new QueryString("?page=1&pageSize=500"); return c.All(new DataSourceRequest(), null); }))["Data"]!.Single(x => (string)x["Name"]! == name)["Id"]!.Value<Guid>();
    }

    /// <summary>Places the attributes on the form of the type (behind the licence check); gives what puts its form back.</summary>
    private async Task<Func<Task>> PlaceAsync(Guid typeId, params Guid[] attributeIds)
    {
        // The type's details are read once; the list of attributes in them is both the base for
        // placing and what the closure saves back later.
        var type = (AssetCITypeDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Details(typeId))).Model!;
        // Saves a full list of attributes as the type's form, through the same SaveAttributes call
        // and return address each time.
        Task Save(List<FormAttributeVM> placed) => console.CallAsync<AssetCITypeFormAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(type.FormId, null, placed, "/AssetCITypes/Details", null, ""); });
        // New attributes are labelled "A0", "A1" and so on, in section 1 at orders 99, 100 and so
        // on, after the attributes already on the form.
        await Save(type.Attributes.Concat(attributeIds.Select((id, i) => new FormAttributeVM { Attribute = new AttributeDefinitionVM { Id = id }, Label = "A" + i, LayoutSectionNumber = 1, LayoutOrderIndex = 99 + i })).ToList());
        // The closure saves the list as it was read before placing, which takes the added
        // attributes off the form again.
        return () => Save(type.Attributes);
    }

    [Fact]
    public async Task RelationType_OpenedForEdit_IsRenamed()
    {
        var id = await CreateRelationTypeAsync("Feeds " + Guid.NewGuid().ToString("N")[..6], "Fed by");
        // The edit form of the new relation type.
        var form = (CIRelationTypeVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationTypesController, IActionResult>(c => c.Edit(id))).Model!;
        var name = "Powers " + Guid.NewGuid().ToString("N")[..6];
        // Only the name is changed; the inverse name stays as created.
        form.Name.SetAllTranslations(name);
        // The edit answer is not read; the grid below is checked instead.
        await console.CallAsync<CIRelationTypesController, IActionResult>(c => c.Edit(form));
        Assert.Contains(name, Json(await console.CallAsync<CIRelationTypesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }, null))).ToString());
    }

    [Fact]
    public async Task ReturnedAsset_IsInTheReturnsReport_AndAProtocolAndACountingStateAreAdded()
    {
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        var personId = await AdminPersonIdAsync();
        // A person is assigned first so that there is a handover to return.
        await console.CallAsync<AssetsController, IActionResult>(c => c.AssignPerson(new SelectAssetChildPersonVM { AssetIds = [id], PersonId = personId, Type = AssestAssigneePersonType.UsedBy }));
        // The return answers "Succeed", and the asset must then show in the returns report.
        Assert.True(Json(await console.CallAsync<AssetsController, ActionResult>(c => c.Return(new ReturnAssetsVM { AssetIds = [id] })))["Succeed"]!.Value<bool>());
        Assert.Contains(id.ToString(), Json(await console.CallAsync<HardwareReturnsReportController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());

        var suffix = Guid.NewGuid().ToString("N")[..8];
        // The protocol form is opened for the asset data type; the action answers without a Task,
        // hence Task.FromResult.
        var protocol = (ProtocolDefinitionVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ProtocolDefinitionsController, IActionResult>(c => Task.FromResult(c.Create(ProtocolDataType.Asset)))).Model!;
        (protocol.Name, protocol.Type, protocol.Mask) = ("Protocol " + suffix, ProtocolType.Handover, "P/{0}");
        await console.CallAsync<ProtocolDefinitionsController, IActionResult>(c => c.Create(protocol));
        Assert.Contains("Protocol " + suffix, Json(await console.CallAsync<ProtocolDefinitionsController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 50 }, ProtocolDataType.Asset))).ToString());

        // The counting state's Name is translatable, so NameId is tied to it after filling, as for
        // asset states.
        var state = (PhysicalInventoryAssetStateVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PhysicalInventoryAssetStatesController, IActionResult>(c => c.Create())).Model!;
        state.Name!.SetAllTranslations("Counted " + suffix);
        state.NameId = state.Name.Id;
        await console.CallAsync<PhysicalInventoryAssetStatesController, IActionResult>(c => c.Create(state));
        Assert.Contains("Counted " + suffix, Json(await console.CallAsync<PhysicalInventoryAssetStatesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }))).ToString());
    }

    [Fact]
    public async Task Asset_GetsAServiceCompany()
    {
        // The shared organization serves as the service company.
        var organizationId = await CreateOrganizationAsync();
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        // The assignment answers "success" in lower case.
        Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignOrganization(new SelectAssetChildOrganizationVM { AssetId = id, OrganizationId = organizationId })))["success"]!.Value<bool>());
        // The asset's service-company grid must hold the organization's id.
        Assert.Contains(organizationId.ToString(), Json(await console.CallAsync<AssetsController, JsonResult>(c => c.AllRelatedServiceCompanies(new DataSourceRequest(), id))).ToString());
    }

    [Fact]
    public async Task Asset_OfATypeAskingForItsOrganizationalStructure_KeepsIt_AndChangesItsState()
    {
        // The asset is created with a required organizational structure, whose id is kept for the
        // comparison below.
        var (id, structureId) = await CreateAssetInAnOrganizationalStructureAsync();

        var edit = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(id, null))).Model!;
        // The structure is stored as the id value of the attribute bound to the
        // AssetOrganizationalStructure system code.
        Assert.Equal(structureId, edit.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure).IdValue);
        // The state is found by its translated name "In use".
        var stateId = await AssetStateIdAsync("In use");
        await ChangeStateAsync(edit, stateId);

        // The asset is read back and must hold the new state.
        Assert.Equal(stateId, (await AssetAsync(id)).AssetStateId);
    }

    [Fact]
    public async Task Asset_SetToTheArchivedState_IsArchivedByItsSeededRule()
    {
        // Only the asset id is needed here; the structure id is discarded.
        var (id, _) = await CreateAssetInAnOrganizationalStructureAsync();
        var edit = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(id, null))).Model!;

        // Setting the "Archived" state is the only change made; the archiving date must then
        // appear on the asset.
        await ChangeStateAsync(edit, await AssetStateIdAsync("Archived"));

        Assert.NotNull((await AssetAsync(id)).ArchivingDate);
    }

    // An asset of the first type whose form asks for the organizational structure (and the name) besides nothing else.
    private async Task<(Guid Id, Guid StructureId)> CreateAssetInAnOrganizationalStructureAsync(string? typeName = null)
    {
        // The organization is shared across all tests, but a new structure is made in it each
        // time.
        var organizationId = await CreateOrganizationAsync();
        var structure = Json(await console.CallAsync<OrganizationalStructuresController, ActionResult>(c => c.Create(new OrganizationalStructureVM { OrganizationId = organizationId, Name = "IT " + Guid.NewGuid().ToString("N")[..6] })));
        // The structure's id comes back under "uosCenterId".
        var structureId = structure["uosCenterId"]!.Value<Guid>();
        // Asset types are tried in the order listed; with a typeName only the type of that exact
        // name is tried.
        foreach (var type in Json(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, AssetCIType.Asset))).Where(x => typeName == null || (string)x["Name"]! == typeName))
        {
            var form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(type["Id"]!.Value<Guid>()))).Model!;
            // A type is skipped unless its form requires the organizational structure and requires
            // nothing besides that and the name.
            if (!form.Attributes.Any(x => x.Required && x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure)
                || form.Attributes.Any(x => x.Required && x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetOrganizationalStructure && x.Attribute.SystemAttributeCode != SystemAttributeCode.AssetName)) continue;
            form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = "Asset " + Guid.NewGuid().ToString("N")[..8];
            form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure).IdValue = structureId;
            var created = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(form)));
            Assert.True(created["Succeed"]!.Value<bool>(), created.ToString());
            // The first type that fits is used, and its asset id is returned with the structure's
            // id.
            return (created["AssetId"]!.Value<Guid>(), structureId);
        }
        // Reached when no type fits, so the failure names the missing kind of form.
        throw new InvalidOperationException("No asset type form asks for the organizational structure.");
    }

    /// <summary>
    /// The state's id by its exact translated name; the first such row among 50 is taken.
    /// </summary>
    private async Task<Guid> AssetStateIdAsync(string name) =>
        Json(await console.CallAsync<AssetStatesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 50 }, false)))["Data"]!.First(x => (string)x["NameTranslated"]! == name)["Id"]!.Value<Guid>();

    private async Task ChangeStateAsync(AssetFormVM form, Guid stateId)
    {
        // The form must hold exactly one attribute bound to the AssetState system code; its id
        // value is the state's id.
        form.Attributes.Single(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetState).IdValue = stateId;
        var edited = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Edit(form, null!)));
        // The full answer is the failure message.
        Assert.True(edited["Succeed"]!.Value<bool>(), edited.ToString());
    }

    /// <summary>
    /// The stored asset, read from its details page.
    /// </summary>
    private async Task<AssetVM> AssetAsync(Guid id) =>
        Assert.IsType<AssetDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Details(id, null, null, null, null, null, null, null, null, null, null, null, null, null, null))).Model).Asset!;

    [Fact]
    public async Task Asset_FileAttachedFromItsDetails_IsListedWithIt()
    {
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        // The attach form supplies the repository type and the id the upload below needs.
        var form = (SelectAssetChildFileAttachmentsVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignAttachments(id))).Model!;
        // An eight-byte file named "warranty.txt"; the length matches the eight bytes of
        // "warranty". Headers is set first because FormFile's ContentType setter writes into
        // Headers.
        var file = new FormFile(new MemoryStream("warranty"u8.ToArray()), 0, 8, "fileList", "warranty.txt") { Headers = new HeaderDictionary(), ContentType = "text/plain" };
        // The upload answers the new file's id under "fileId".
        var uploaded = Json(await console.CallAsync<AssetsController, ActionResult>(c => c.UploadImage([file], form.FileRepositoryType, form.DralaDexId, null)));

        // The uploaded file is then attached through the same form's POST.
        form.FileResourceIds = [uploaded["fileId"]!.Value<Guid>()];
        Assert.True(Json(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignAttachments(form)))["success"]!.Value<bool>());

        // The asset's attachment grid must list the file name.
        Assert.Contains("warranty.txt", Json(await console.CallAsync<AssetsController, JsonResult>(c => c.AllRelatedAttachments(new DataSourceRequest(), id))).ToString());
    }

    [Fact]
    public async Task LicenceInventory_EditedWithAKeyRemovedInTheForm_KeepsTheOtherKey()
    {
        var name = "Suite " + Guid.NewGuid().ToString("N")[..8];
        var form = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Create())).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue = name;
        // One user seat, with two keys.
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerUsers).NumericValue = 1;
        form.Keys = [new LicenseInventoryKeyInLineGridVM { Key = "KEY-A" }, new LicenseInventoryKeyInLineGridVM { Key = "KEY-B" }];
        var created = Json(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Create(form)));
        Assert.True(created["Succeed"]!.Value<bool>(), created.ToString());
        // The row is found by the unique name to get the inventory id.
        var id = Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 200 }, false, false, false, false, false, false, false)))["Data"]!.Single(x => (string)x["Name"]! == name)["Id"]!.Value<Guid>();

        var edit = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Edit(id))).Model!;
        // The first key is removed from the reloaded form; the second one stays.
        edit.Keys.RemoveAll(x => x.Key == "KEY-A");
        Assert.True(Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Edit(edit)))["Content"]!.Value<bool>());

        var edited = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Edit(id))).Model!;
        // After reopening, only the kept key is left.
        Assert.Equal(["KEY-B"], edited.Keys.Select(x => x.Key));
    }

    [Fact]
    public async Task AssetType_CreatedFromItsForm_IsListed_AndOffersItsAssetForm()
    {
        var name = "Scanner " + Guid.NewGuid().ToString("N")[..8];
        // The type form for an asset type with no parent.
        var form = (AssetCITypePageVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Create(null, AssetCIType.Asset))).Model!;
        form.CIType.Name.SetAllTranslations(name);
        // NameId is tied to the filled Name object, as for other translatable names.
        form.CIType.NameId = form.CIType.Name.Id;
        var created = Json(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Create(form)));
        Assert.True(created["success"]!.Value<bool>(), created.ToString());

        // The new type's id, found by its name among the asset types.
        var id = Json(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, AssetCIType.Asset))).Single(x => (string)x["Name"]! == name)["Id"]!.Value<Guid>();
        // The attributes that can be put on the type's form; the one bound to AssetName is chosen.
        var offered = (SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetCITypeFormAttributesController, IActionResult>(c => c.AssignAttribute(id, null, null, null))).Model!;
        // The name attribute is placed as required, first in section 1.
        var nameAttribute = new FormAttributeVM { Attribute = offered.Attributes.Single(x => x.SystemAttributeCode == SystemAttributeCode.AssetName), Label = "Name", Required = true, LayoutSectionNumber = 1, LayoutOrderIndex = 1 };
        var type = (AssetCITypeDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Details(id))).Model!;
        // Saved with the type's current attributes followed by the name attribute.
        await console.CallAsync<AssetCITypeFormAttributesController, IActionResult>(c => { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(type.FormId, null, type.Attributes.Append(nameAttribute).ToList(), "/AssetCITypes/Details", null, ""); });

        // An asset can now be created on the new type by filling only its name.
        var assetForm = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(id))).Model!;
        assetForm.Attributes.Single(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName).StringValue = "Scanned " + name;
        var asset = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(assetForm)));
        Assert.True(asset["Succeed"]!.Value<bool>(), asset.ToString());
    }

    [Fact]
    public async Task PhysicalInventorySheet_SentByTheCountingApp_IsListedWithItsCountedAsset()
    {
        var assetId = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        var organizationId = await CreateOrganizationAsync();
        // A location under the shared organization, from the location form's GET action.
        var location = (LocationStructureFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LocationStructuresController, ActionResult>(c => c.Create(organizationId, null))).Model!;
        location.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureName).StringValue = "Room " + Guid.NewGuid().ToString("N")[..6];
        // The location's id comes back under "id".
        var locationId = Json(await console.CallAsync<LocationStructuresController, ActionResult>(c => c.Create(location)))["id"]!.Value<Guid>();
        var name = "Count " + Guid.NewGuid().ToString("N")[..8];
        // An inventory over the new location, found in the grid by its name below.
        Assert.True(Json(await console.CallAsync<PhysicalInventoriesController, IActionResult>(c => c.CreateInventory(new PhysicalInventoryVM { Name = name, InventoryStart = DateTime.Now, LocationStructures = [locationId] })))["Succeed"]!.Value<bool>());
        var inventoryId = Json(await console.CallAsync<PhysicalInventoriesController, JsonResult>(c => c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 200 })))["Data"]!.Single(x => (string)x["Name"]! == name)["Id"]!.Value<Guid>();
        // The first counting state in the list is used for the counted item.
        var stateId = Json(await console.CallAsync<PhysicalInventoryAssetStatesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 50 })))["Data"]!.First!["Id"]!.Value<Guid>();

        // The counted item carries the asset's own type.
        var assetTypeId = Assert.IsType<AssetDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Details(assetId, null, null, null, null, null, null, null, null, null, null, null, null, null, null))).Model).Asset!.AssetTypeId;
        // One sheet for the location with one counted item that names the asset, its type and the
        // counting state.
        var sheet = new PhysicalInventorySheetHeaderDto { InventoryStart = DateTime.UtcNow, LocationStructureId = locationId, Items = [new PhysicalInventorySheetItemDto { AssetId = assetId, AssetTypeId = assetTypeId, AssetName = "counted", AssetInventoryNo = "", PhysicalInventoryAssetStateId = stateId }] };
        // The sheet is posted straight to Web.API through the console's client, as the counting
        // app would send it.
        var sent = await console.CallAsync<PhysicalInventoriesController, ApiResponse>(c => c.HttpContext.RequestServices.GetRequiredService<WebApiClient>().PostAsync("api/cmdb/PhysicalInventories/SendPhysicalInventorySheets", new SendPhysicalInventorySheetsCommand { Sheets = [sheet] }));
        // Any status below 300 counts as accepted.
        Assert.True((int)sent.StatusCode < 300, sent.StatusCode.ToString());

        // An empty form is set on the request so that any read of Request.Form inside the action
        // finds a form instead of throwing on a request without form content type. The inventory
        // must then hold exactly one sheet header.
        var header = Json(await console.CallAsync<PhysicalInventoriesController, JsonResult>(c => { c.HttpContext.Request.Form = new FormCollection([]); return c.AllHeaders(new DataSourceRequest(), inventoryId); }))["Data"]!.Single();
        var items = Json(await console.CallAsync<PhysicalInventoriesController, JsonResult>(c => { c.HttpContext.Request.Form = new FormCollection([]); return c.AllItems(new DataSourceRequest(), header["Id"]!.Value<Guid>()); }));
        // The header's items must name the counted asset.
        Assert.Contains(assetId.ToString(), items.ToString());
        // Closing the inventory must succeed.
        Assert.True(Json(await console.CallAsync<PhysicalInventoriesController, IActionResult>(c => c.CloseInventory()))["Succeed"]!.Value<bool>());
    }

    [Fact]
    public async Task AssetConfiguration_SavedFromItsForm_IsReadBack()
    {
        // The general asset settings form as the console shows it.
        var form = (AssetsGeneralConfigurationVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetConfigurationController, IActionResult>(c => c.GetOthersGeneralView())).Model!;
        // The flag is flipped, so every run saves a value different from the stored one.
        var inherit = !form.InheritingPersonCostCenterWhenAssigningAssetEnabled;
        form.InheritingPersonCostCenterWhenAssigningAssetEnabled = inherit;

        // The save answer is not read.
        await console.CallAsync<AssetConfigurationController, IActionResult>(c => c.AssetOthersGeneralView(form));

        // The form is reopened, and the flag must hold the flipped value.
        var saved = (AssetsGeneralConfigurationVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetConfigurationController, IActionResult>(c => c.GetOthersGeneralView())).Model!;
        Assert.Equal(inherit, saved.InheritingPersonCostCenterWhenAssigningAssetEnabled);
    }

    [Fact]
    public async Task CIRelationForm_CreatedFromItsForm_IsListedWithTheRelationForms()
    {
        var name = "Relation form " + Guid.NewGuid().ToString("N")[..8];
        // Create answers without a Task, hence Task.FromResult.
        var form = (CIRelationTypeFormDefinitionVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationFormDefinitionsController, IActionResult>(c => Task.FromResult(c.Create()))).Model!;
        // Only the form definition's name is set.
        form.FormDefinition = new() { Name = name };

        // This create answers "Succeed" with a capital S.
        Assert.True(Json(await console.CallAsync<CIRelationFormDefinitionsController, IActionResult>(c => c.Create(form)))["Succeed"]!.Value<bool>());

        // The relation forms' grid asks for the CMDB module's CI relation forms.
        Assert.Contains(name, Json(await console.CallAsync<FormDefinitionsController, IActionResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }, (int)Pelbefen.Shared.Common.MHModule.CMDB, (int)Pelbefen.Shared.Common.BusinessObjectType.CIRelation))).ToString());
    }

    [Fact]
    public async Task CIRelationFormDesigner_OpensFromTheFormsList_AndAnAttributeAddedThereIsSavedOnIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The first row of the forms list for these module and business-object numbers is taken as
        // the relation form to open.
        var formId = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/FormDefinitions/All?module=1&businessObject=10"))[0]["Id"]!.ToString();
        // The designer page is read as HTML and must offer the address for adding attributes.
        var designer = await browser.GetStringAsync($"/CIRelationFormDefinitions/Details?id={formId}");
        Assert.Contains("/CIRelationAttributes/AssignAttribute", designer);

        var name = "Relation" + Guid.NewGuid().ToString("N")[..6];
        // A relation attribute created through its form, with the label given in two entries.
        Assert.True((await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/CIRelationAttributes/Create", "/CIRelationAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.DataTypeId"] = "3", ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
        }))["success"]!.Value<bool>());
        // The new attribute's id, found by its name in the grid.
        var attributeId = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/CIRelationAttributes/All")).Single(a => (string?)a["Name"] == name)["Id"]!.ToString();

        // "Add attribute" answers the attribute's row, which is saved with the designer's own fields.
        var next = Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        // The add call answers the new row's HTML under "html".
        var row = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/CIRelationAttributes/AssignAttribute?parentId={formId}&controllerName=CIRelationAttributes", "/CIRelationAttributes/AssignAttribute", new() { ["index"] = next.ToString(), ["AttributeIds"] = attributeId });
        // All of the designer's fields are taken first, so the attributes already on the form are
        // posted back with the new one.
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        // The new row's fields are laid over the designer's, so its index-4 fields join the list.
        foreach (var (field, value) in DashboardsReportsConsoleTests.FormFields(string.Concat(row["html"]!.Select(h => (string)h!))))
            fields[field] = value;
        // A successful save answers with a redirect.
        Assert.Equal(System.Net.HttpStatusCode.Redirect, (await browser.PostAsync("/CIRelationAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);

        // The reloaded designer must hold an attribute-id input whose value is the new attribute's
        // id.
        Assert.Matches($"name=\"Attributes\\[\\d+\\]\\.Attribute\\.Id\" value=\"{attributeId}\"", await browser.GetStringAsync($"/CIRelationFormDefinitions/Details?id={formId}"));
    }

    [Fact]
    public async Task Asset_Removed_IsNoLongerListed()
    {
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);

        // Removal answers with no content.
        Assert.IsType<NoContentResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Remove(id)));

        // The asset's id must be absent from the first 500 rows of the asset grid.
        Assert.DoesNotContain(id.ToString(), Json(await console.CallAsync<AssetsController, IActionResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 500 }))).ToString());
    }

    [Fact]
    public async Task VendorLicenceTypeAndAssetState_Removed_AreNoLongerListed()
    {
        var suffix = Guid.NewGuid().ToString("N")[..8];
        // One request object is reused for every grid read below.
        var page = new DataSourceRequest { Page = 1, PageSize = 200 };
        await console.CallAsync<AssetVendorsController, ActionResult>(c => c.Create(new AssetVendorVM { Name = "Vendor " + suffix }));
        await console.CallAsync<LicenseTypesController, IActionResult>(c => c.Create(new LicenseTypeFormVM { Name = "Type " + suffix }));
        var state = (AssetStateVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetStatesController, IActionResult>(c => c.Create())).Model!;
        state.Name!.SetAllTranslations("State " + suffix);
        state.NameId = state.Name.Id;
        await console.CallAsync<AssetStatesController, IActionResult>(c => c.Create(state));

        // The ids are read back by name, since the create actions are not asked for them.
        var vendorId = Json(await console.CallAsync<AssetVendorsController, JsonResult>(c => c.All(page)))["Data"]!.Single(x => (string)x["Name"]! == "Vendor " + suffix)["Id"]!.Value<Guid>();
        var typeId = Json(await console.CallAsync<LicenseTypesController, JsonResult>(c => c.All(page)))["Data"]!.Single(x => (string)x["Name"]! == "Type " + suffix)["Id"]!.Value<Guid>();
        // The state's id comes from the same lookup helper the state tests use.
        var stateId = await AssetStateIdAsync("State " + suffix);
        await console.CallAsync<AssetVendorsController, IActionResult>(c => c.Remove(vendorId));
        await console.CallAsync<LicenseTypesController, IActionResult>(c => c.Remove(typeId));
        await console.CallAsync<AssetStatesController, IActionResult>(c => c.Remove(stateId));

        // The three grids are read after removal, joined into one text, and the suffix must be
        // absent from all of them; the state grid is read with true as its second argument.
        Assert.DoesNotContain(suffix, Json(await console.CallAsync<AssetVendorsController, JsonResult>(c => c.All(page))).ToString() + Json(await console.CallAsync<LicenseTypesController, JsonResult>(c => c.All(page))) + Json(await console.CallAsync<AssetStatesController, JsonResult>(c => c.All(page, true))));
    }

    [Fact]
    public async Task Asset_DocumentAssignedFromItsDetails_IsListedWithIt()
    {
        var id = await CreateAssetAsync("Asset " + Guid.NewGuid().ToString("N")[..8]);
        // A new document is made first to be assigned.
        var documentId = await CreateDocumentAsync("Warranty " + Guid.NewGuid().ToString("N")[..6]);
        // The assignment form is opened from the asset and given the document's id.
        var form = (SelectAssetChildDocumentVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignDocument(id))).Model!;
        form.DocumentIds = [documentId];

        var assigned = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.AssignDocument(form)));

        Assert.True(assigned["success"]!.Value<bool>(), assigned.ToString());
        // The asset's document grid must hold the id.
        Assert.Contains(documentId.ToString(), Json(await console.CallAsync<AssetsController, JsonResult>(c => c.AllRelatedDocuments(new DataSourceRequest(), id))).ToString());
    }

    private async Task<Guid> CreateDocumentAsync(string name)
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var page = await browser.GetStringAsync("/Documents/Create");
        // The page's inputs are scraped into fields and posted back with the changes below.
        var fields = InputFields(page);
        // The index of the DocumentName attribute is read from the page, with an optional
        // type="hidden" between name and value; its StringValue field receives the name.
        fields[$"Attributes[{Regex.Match(page, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" (?:type=\"hidden\" )?value=\"DocumentName\"").Groups[1].Value}].StringValue"] = name;
        // The first document type that the type list answers.
        fields["DocumentTypeId"] = (string)JToken.Parse(await browser.GetStringAsync("/DocumentTypes/GetAll"))[0]!["Id"]!;
        var created = JToken.Parse(await (await browser.PostAsync("/Documents/Create", new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync());
        // Documents answer "Success" with a capital S and the new id under "Id".
        Assert.True(created["Success"]!.Value<bool>(), created.ToString());
        return Guid.Parse((string)created["Id"]!);
    }

    [Fact]
    public async Task CIType_TabAddedToItsForm_IsOfferedOnTheConfigurationItemForm()
    {
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        // The type's details give the id of its form, which the tab is added to.
        var type = (AssetCITypeDetailsVM)Assert.IsType<ViewResult>(await console.CallAsync<AssetCITypesController, IActionResult>(c => c.Details(ciTypeId))).Model!;
        var name = "Network " + Guid.NewGuid().ToString("N")[..6];
        // The tab's model is named in full through the alias, since it lives under the help-desk
        // models.
        var tab = (WebConsole::Pelbefen.Web.Console.Models.HelpDesk.FormAttributeTab.FormAttributeTabVM)Assert.IsType<PartialViewResult>(await console.CallAsync<FormAttributeTabsController, IActionResult>(c => c.Create(type.FormId))).Model!;
        tab.Label!.SetAllTranslations(name);
        // LabelId is tied to the filled Label object.
        tab.LabelId = tab.Label.Id;

        Assert.True(Json(await console.CallAsync<FormAttributeTabsController, IActionResult>(c => c.Create(tab)))["Succeed"]!.Value<bool>());

        var form = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(ciTypeId, null))).Model!;
        // The CI create form of the type must offer a tab with the new label.
        Assert.Contains(form.Tabs, x => x.LabelTranslated == name);
    }

    [Fact]
    public async Task LicenceInventory_AssignedToAnAsset_CountsAComputerLicenceInUse()
    {
        var name = "Antivirus " + Guid.NewGuid().ToString("N")[..8];
        var form = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Create())).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue = name;
        // Two computer seats, and no keys.
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerComputers).NumericValue = 2;
        form.Keys = [];
        Assert.True(Json(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Create(form)))["Succeed"]!.Value<bool>());
        // The inventory's id comes from its grid row.
        var inventoryId = (await LicenceInventoryRowAsync(name))["Id"]!.Value<Guid>();
        // An asset of the type named "Workstation", created in an organizational structure.
        var (assetId, _) = await CreateAssetInAnOrganizationalStructureAsync("Workstation");

        // SelectAssets answers the pairs of inventory and asset under "Values", which are assigned
        // as they are.
        var pairs = Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.SelectAssets(new SelectLicenseChildAssetsVM { LicenseInventoryIds = [inventoryId], AssetIds = [assetId] })))["Values"]!.ToObject<List<LicenseInventoryAssetRelationPairVM>>()!;
        await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.AssignAssets(pairs));

        // One seat of two is in use after the assignment.
        Assert.Equal(1, (await LicenceInventoryRowAsync(name))["QuantityPerComputersInUse"]!.Value<int>());
    }

    [Fact]
    public async Task LicenceInventory_AssignedToAPerson_CountsAUserLicenceInUse()
    {
        var name = "Office " + Guid.NewGuid().ToString("N")[..8];
        var form = (LicenseInventoryFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.Create())).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryName).StringValue = name;
        // One user seat.
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.LicenseInventoryQuantityPerUsers).NumericValue = 1;
        form.Keys = [];
        Assert.True(Json(await console.CallAsync<LicenseInventoriesController, ActionResult>(c => c.Create(form)))["Succeed"]!.Value<bool>());
        var inventoryId = (await LicenceInventoryRowAsync(name))["Id"]!.Value<Guid>();
        var personId = await AdminPersonIdAsync();

        // The assignment answer is not read; the in-use count is checked instead.
        await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.AssignPersons(new SelectLicenseChildPersonsVM { LicenseInventoryIds = [inventoryId], PersonIds = [personId] }));

        Assert.Equal(1, (await LicenceInventoryRowAsync(name))["QuantityPerUsersInUse"]!.Value<int>());
    }

    /// <summary>
    /// The inventory's grid row by its unique name; Single throws if none or more match.
    /// </summary>
    private async Task<JToken> LicenceInventoryRowAsync(string name) =>
        Json(await console.CallAsync<LicenseInventoriesController, IActionResult>(c => c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 200 }, false, false, false, false, false, false, false)))["Data"]!.Single(x => (string)x["Name"]! == name);

    [Fact]
    public async Task ConfigurationItem_Created_IsListedInItsTypesGrid()
    {
        var ciTypeId = await FirstTypeAsync(AssetCIType.ConfigurationItem);
        var name = "Listed CI " + Guid.NewGuid().ToString("N")[..8];
        var id = await CreateConfigurationItemAsync(ciTypeId, name);

        var grid = Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c =>
        {
            // The paging is put both into the request's form and into the DataSourceRequest.
            c.HttpContext.Request.Form = new FormCollection(new() { ["page"] = "1", ["pageSize"] = "500" });
            // The grid is read for the single CI type, and the new id must appear in it.
            return c.AllForGrid(new DataSourceRequest { Page = 1, PageSize = 500 }, null, ciTypeId);
        }));

        Assert.Contains(id.ToString(), grid.ToString());
    }

    [Fact]
    public async Task AssetSpreadsheet_ImportedAgain_IdentifiedByNameAndManufacturer_UpdatesItsAsset()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        // Each call uploads the same one-row spreadsheet, maps its columns and runs the import;
        // the identifiers say which columns identify an existing asset.
        async Task<JToken> ImportAsync(params (string Column, int Index)[] identifiers)
        {
            // The columns are Name, full type path and Manufacturer, and the row names a
            // "Workstation" asset with tagged name and manufacturer.
            var fileId = await DashboardsReportsConsoleTests.UploadSpreadsheetAsync(browser, ["Name", "Asset type - full path", "Manufacturer"], ["Made " + tag, "Workstation", "Maker " + tag]);
            // The mapping form's fields for the uploaded file, with each column already mapped.
            var form = DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync($"/DataFileImport/Create?dataFileId={fileId}&module=3&businessObject=1"));
            // Maps each source column id to its destination attribute id for the three columns, so
            // identifiers can be paired with their destinations.
            var mapped = Enumerable.Range(0, 3).ToDictionary(i => form[$"Import.FieldsMapping.Mappings[{i}].SourceAttributeId"], i => form[$"Import.FieldsMapping.Mappings[{i}].DestinationAttributeId"]);
            foreach (var (column, index) in identifiers)
                (form["Import.Identification.NoIdentification"], form[$"Import.Identification.IdentificationAttributes[{index}].SourceAttributeId"], form[$"Import.Identification.IdentificationAttributes[{index}].DestinationAttributeId"]) = ("false", column, mapped[column]);
            // Creating the import answers its id under "DataFileImportId".
            var import = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/DataFileImport/Create", form)).Value<string>("DataFileImportId");
            // The import must answer the text "true".
            Assert.Equal("true", await browser.GetStringAsync($"/DataFileImport/DoImport?importId={import}&modelId={Guid.Empty}"));
            var imports = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/DataFileImport/All?module=3&businessObjects=1", new() { ["page"] = "1", ["pageSize"] = "50" });
            // The import's own row gives its result, with the numbers of records created and
            // updated.
            return imports["Data"]!.Single(x => x.Value<string>("Id") == import)["ImportResult"]!;
        }

        // The first import has no identifiers, so the row creates one asset.
        Assert.Equal(1, (await ImportAsync()).Value<int>("NumberOfRecordsCreated"));
        // The row names its asset by both columns: one match, so the asset is updated.
        var again = await ImportAsync(("0", 0), ("2", 1));
        // The second run matches the asset from the first run, so nothing is created and one
        // record is updated.
        Assert.Equal((0, 1), (again.Value<int>("NumberOfRecordsCreated"), again.Value<int>("NumberOfRecordsUpdated")));
    }

    [Fact]
    public async Task ScanFilterTree_ExpandingAStructure_MarksItsSubStructureWithChildrenAsExpandable()
    {
        var organizationId = await CreateOrganizationAsync();
        // A structure in the shared organization, under the given parent or at the top when null;
        // its id comes from "uosCenterId".
        async Task<Guid> StructureAsync(Guid? parentId) => Json(await console.CallAsync<OrganizationalStructuresController, ActionResult>(c => c.Create(new OrganizationalStructureVM { OrganizationId = organizationId, ParentId = parentId, Name = "Unit " + Guid.NewGuid().ToString("N")[..6] })))["uosCenterId"]!.Value<Guid>();
        // Three levels: top, middle under top, and a third unit under middle.
        var top = await StructureAsync(null);
        var middle = await StructureAsync(top);
        await StructureAsync(middle);

        // The scan screens' organisation tree, opened at the top unit: the middle unit has a unit below it.
        var nodes = Json(await console.CallAsync<ScanHardwareController, JsonResult>(c => c.OrganisationStructureTreeViewItems(top, 1)));
        // The middle unit must be marked as having children, so the tree offers to expand it.
        Assert.True(nodes.Single(n => n["id"]!.Value<Guid>() == middle)["hasChildren"]!.Value<bool>());
    }

    /// <summary>
    /// Static, so it survives the new instance xUnit makes for each test; the tests of the class
    /// run one after another, so it is set once.
    /// </summary>
    private static Guid? organizationId;

    // Made once: a second organization with the same NIP is refused.
    private async Task<Guid> CreateOrganizationAsync() => organizationId ??= await CreateOrganizationThroughItsFormAsync();

    /// <summary>
    /// The organization form is read, filled and posted through HTTP.
    /// </summary>
    private async Task<Guid> CreateOrganizationThroughItsFormAsync()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var form = await browser.GetStringAsync("/Organizations/Create");
        // Every input is taken as posted, so the page's own hidden values go back unchanged.
        var fields = InputFields(form);
        // The first option whose value has the 36-character shape of a GUID becomes the
        // organization type.
        fields["OrganizationTypeId"] = Regex.Match(form, "<option value=\"([0-9a-f-]{36})\">").Groups[1].Value;
        foreach (var (attribute, value) in new[] { ("OrganizationName", "Service " + Guid.NewGuid().ToString("N")[..6]), ("OrganizationNIP", "PL1234563218") })
            fields[$"Attributes[{Regex.Match(form, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" type=\"hidden\" value=\"{attribute}\"").Groups[1].Value}].StringValue"] = value;
        var organization = JToken.Parse(await (await browser.PostAsync("/Organizations/Create", new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync());
        // The new organization's id comes back under "localId".
        return Guid.Parse((string)organization["localId"]!);
    }

    private static Dictionary<string, string> InputFields(string html)
    {
        var fields = new Dictionary<string, string>();
        // Only input tags are read; selects and text areas are not, which is why callers set such
        // fields by hand.
        foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            // The first input of a name wins, and unchecked checkboxes are skipped. A checked
            // checkbox followed by a hidden input of the same name gives the checkbox's value; an
            // unchecked one leaves the hidden input's value.
            if (name.Length > 0 && !fields.ContainsKey(name) && (!input.Value.Contains("type=\"checkbox\"") || input.Value.Contains("checked")))
                fields[name] = System.Net.WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        return fields;
    }

    private async Task<Guid> AdminPersonIdAsync()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The person grid is posted with a page of 500.
        var persons = await browser.PostAsync("/Persons/All", new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        // The first person whose first name is exactly "Admin".
        return Guid.Parse((string)JToken.Parse(await persons.Content.ReadAsStringAsync())["Data"]!.First(x => (string)x["FirstName"]! == "Admin")["Id"]!);
    }

    internal async Task<Guid> CreateAssetAsync(string name)
    {
        // The first asset type whose form asks for nothing but the name (the seeded forms of the
        // other types require an organizational structure, which the seed data holds none of).
        foreach (var type in Json(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, AssetCIType.Asset))))
        {
            var form = (AssetFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(type["Id"]!.Value<Guid>()))).Model!;
            var nameAttribute = form.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName);
            // A type is skipped when its form has no name attribute or requires anything else; the
            // check compares with the name attribute by reference.
            if (nameAttribute == null || form.Attributes.Any(x => x.Required && x != nameAttribute)) continue;
            nameAttribute.StringValue = name;
            var created = Json(await console.CallAsync<AssetsController, IActionResult>(c => c.Create(form)));
            // The full answer is the failure message.
            Assert.True(created["Succeed"]!.Value<bool>(), created.ToString());
            return created["AssetId"]!.Value<Guid>();
        }
        // Reached when no asset type fits.
        throw new InvalidOperationException("No asset type form asks for the name alone.");
    }

    private static byte[] ReadAll(Stream stream)
    {
        using var copy = new MemoryStream();
        // The stream is copied from its current position to its end.
        stream.CopyTo(copy);
        return copy.ToArray();
    }

    private async Task<Guid> CreateConfigurationItemAsync(Guid ciTypeId, string name)
    {
        // The CI create form of the given type.
        var form = (ConfigurationItemFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(ciTypeId, null))).Model!;
        form.Attributes.First(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.CIName).StringValue = name;
        var created = Json(await console.CallAsync<ConfigurationItemsController, IActionResult>(c => c.Create(form)));
        // CIs answer "success" in lower case and the new id under "newConfigurationItemId".
        Assert.True(created["success"]!.Value<bool>(), created.ToString());
        return created["newConfigurationItemId"]!.Value<Guid>();
    }

    private async Task<Guid> CreateRelationTypeAsync(string name, string inverseName)
    {
        var form = (CIRelationTypeVM)Assert.IsType<PartialViewResult>(await console.CallAsync<CIRelationTypesController, IActionResult>(c => c.Create())).Model!;
        // Both the name and the inverse name are filled in every language, and each id is then
        // tied to its object.
        form.Name.SetAllTranslations(name);
        form.InverseName.SetAllTranslations(inverseName);
        form.NameId = form.Name.Id;
        form.InverseNameId = form.InverseName.Id;
        Assert.True(Json(await console.CallAsync<CIRelationTypesController, IActionResult>(c => c.Create(form)))["success"]!.Value<bool>());
        var all = Json(await console.CallAsync<CIRelationTypesController, JsonResult>(c => c.All(new DataSourceRequest { Page = 1, PageSize = 200 }, null)));
        // The id of the first type whose translated name equals the given one, among the first
        // 200.
        return all["Data"]!.First(x => x["NameTranslated"]!.Value<string>() == name)["Id"]!.Value<Guid>();
    }

    /// <summary>
    /// The answer is a JSON array, and the first element's id is taken; an empty list makes First
    /// null and the lookup throws.
    /// </summary>
    private async Task<Guid> FirstTypeAsync(AssetCIType kind) =>
        Json(await console.CallAsync<AssetCITypesController, JsonResult>(c => c.AllChildsForCIType(null, kind))).First!["Id"]!.Value<Guid>();

    /// <summary>
    /// The JsonResult's value is serialized by Newtonsoft's default serializer, so keys keep the
    /// property names of the controller's objects, e.g. "success" or "Succeed" as each action
    /// writes them. Any other result fails the test.
    /// </summary>
    private static JToken Json(IActionResult result) => JToken.FromObject(Assert.IsType<JsonResult>(result).Value!);

}
