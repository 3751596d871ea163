/*
 * Drives the console's warehouse, product, product type, location, document, asset and project
 * actions end to end against the shared web fixture. Most steps call controller actions directly;
 * where a screen must be rendered or posted as a browser does, a signed-in HttpClient is used
 * instead. CallAsync gives every direct call an admin principal, taken from a real sign-in and
 * cached in the admin field. Each test makes its own warehouse, product type and product under a
 * random six-character code, so lookups by code or name find only its rows. Documents go through
 * CreatedDocumentAsync and then ConfirmedDocumentAsync, and StockAsync reads the stock back for
 * one warehouse and product.
 */
extern alias WebConsole;

using System.Globalization;
using System.Net;
using System.Security.Claims;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using WebConsole::Pelbefen.Web.Console.Controllers;
using WebConsole::Pelbefen.Web.Console.Models.Product;
using WebConsole::Pelbefen.Web.Console.Models.Project;
using WebConsole::Pelbefen.Web.Console.Models.Warehouse;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Jobs 10 and 25 (warehouses, products, projects). Their screens stand behind the asset
/// management licence, so the console's actions are called with its own services as the admin.
/// </summary>
[Collection("Web programs")]
public class WarehousesConsoleTests
{
    /// <summary>
    /// The form view models are built with these two languages, so each translatable name or
    /// description they hold has one translation per language.
    /// </summary>
    private static readonly List<LanguageCode> Languages = [LanguageCode.EN_US, LanguageCode.PL_PL];
    private readonly WebConsoleFixture console;

    public WarehousesConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task GoodsReceivedNote_ForANewProductInANewWarehouse_IsCreatedAndConfirmedOnce()
    {
        // The quantity does not matter here. What is tested is the reply to a second
        // ConfirmDocuments on an id that ConfirmedReceiptAsync has already confirmed.
        var (_, _, documentId) = await ConfirmedReceiptAsync(3);

        // A confirmed document is confirmed once: a second confirmation is refused.
        Assert.False(Json(await CallAsync<WarehouseDocumentsController>(c => c.ConfirmDocuments([documentId]))).Succeeded());
    }

    [Fact]
    public async Task GoodsReceivedNote_Confirmed_RaisesTheStockByItsQuantity()
    {
        // ConfirmedReceiptAsync receives the goods at a net price of 10 each. The stock of 4 must
        // therefore show that price on the warehouse product grid.
        var (warehouseId, productId, _) = await ConfirmedReceiptAsync(4);

        Assert.Equal(4m, await StockAsync(warehouseId, productId));
        // The warehouse product screen shows the product at the price of its stock.
        Assert.Equal(10m, Rows(await CallAsync<WarehouseProductsController>(c => c.All(new DataSourceRequest()))).Single(x => x.Value<Guid>("Id") == productId).Value<decimal>("NetPrice"));
    }

    [Fact]
    public async Task SerialNumbers_ReceivedAtALocation_AreIssuedFromItWithTheDocument()
    {
        var (warehouseId, productId, productTypeId, code) = await NewWarehouseAndProductAsync();
        var locationId = await NewLocationAsync(warehouseId, code);

        // Two units arrive at the new location with their serial numbers on separate lines. After
        // confirmation, the location lists exactly one inventory relation, and the Single below
        // depends on that.
        await ConfirmedDocumentAsync(WarehouseDocumentType.GRN, warehouseId, code, new() { ProductId = productId, ProductName = "HDMI cable " + code, ProductTypeId = productTypeId, Quantity = 2, NetPrice = 10, NetValue = 20, SerialNumbers = "SN-1" + code + "\nSN-2" + code, WarehouseInventoryLocationId = locationId });
        var relationId = Rows(await CallAsync<WarehouseInventoryRelationsController>(c => c.AllForLocation(locationId, new DataSourceRequest()))).Single().Value<Guid>("Id");
        Assert.Equal(["SN-1" + code, "SN-2" + code], SerialNumbers(await CallAsync<WarehouseInventoryRelationsController>(c => c.GetById(relationId))));

        // The issue document names only the first serial number. The relation must drop from 2 to
        // 1 on hand and keep only the second number.
        await ConfirmedDocumentAsync(WarehouseDocumentType.IGIN, warehouseId, code, new() { ProductId = productId, ProductName = "HDMI cable " + code, ProductTypeId = productTypeId, Quantity = 1, SerialNumbers = "SN-1" + code, WarehouseInventoryLocationId = locationId });
        var relation = Json(await CallAsync<WarehouseInventoryRelationsController>(c => c.GetById(relationId)));
        Assert.Equal(1m, relation.Value<decimal>("QuantityOnHand"));
        Assert.Equal(["SN-2" + code], SerialNumbers(await CallAsync<WarehouseInventoryRelationsController>(c => c.GetById(relationId))));
        var inventoryId = relation.Value<Guid>("WarehouseInventoryId");
        // The same relation must also be reachable from the warehouse inventory it belongs to, as
        // that inventory's only relation.
        Assert.Equal(relationId, Rows(await CallAsync<WarehouseInventoryRelationsController>(c => c.AllForInventory(inventoryId, new DataSourceRequest()))).Single().Value<Guid>("Id"));
    }

    [Fact]
    public async Task SerialNumbersOfAnAssetProduct_BecomeAssetsAtTheirLocation_AndGoToTheRecipientOnIssue()
    {
        // The first CI type that GetCITypes returns for the Asset kind is used. Linking the
        // product type to it makes received serial numbers become assets.
        var assetTypeId = JArray.FromObject(Assert.IsType<JsonResult>(await CallAsync<AssetCITypesController>(c => c.GetCITypes(null, AssetCIType.Asset))).Value!).First().Value<Guid>("Id");
        var (warehouseId, productId, productTypeId, code) = await NewWarehouseAndProductAsync(assetTypeId);
        var locationId = await NewLocationAsync(warehouseId, code);
        // NetValue follows quantity times the unit price of 100, so two units are worth 200. Every
        // item also names the same location, so assets are created and looked for there.
        WarehouseDocumentItemFormVM Item(int quantity, string serialNumbers) => new() { ProductId = productId, ProductName = "Laptop " + code, ProductTypeId = productTypeId, AssetTypeId = assetTypeId, Quantity = quantity, NetPrice = 100, NetValue = 100 * quantity, SerialNumbers = serialNumbers, WarehouseInventoryLocationId = locationId };
        var receiptId = await ConfirmedDocumentAsync(WarehouseDocumentType.GRN, warehouseId, code, Item(2, "LA" + code + "\nLB" + code));
        // The location's details list the assets received there (the asset grid of the location).
        async Task<string[]> AtLocation() => Rows(await CallAsync<AssetsController>(c => c.AllForGrid(new DataSourceRequest(), warehouseInventoryLocationId: locationId))).Select(x => x.Value<string>("SerialNo")!).Order().ToArray();
        Assert.Equal(["LA" + code, "LB" + code], await AtLocation());

        using var browser = await console.CreateSignedInBrowserAsync();
        // The persons grid is posted through the signed-in browser for its first 50 rows. The
        // admin's person id is taken from the row whose first name is Admin, and First throws if
        // that row is not on this page.
        var persons = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/Persons/All", new() { ["page"] = "1", ["pageSize"] = "50" });
        var adminId = Guid.Parse(persons["Data"]!.First(x => x.Value<string>("FirstName") == "Admin").Value<string>("Id")!);
        // One asset is issued to the admin's person. Its serial number must leave the location's
        // asset list and show the admin as its user.
        await ConfirmedDocumentAsync(WarehouseDocumentType.IGIN, warehouseId, code, Item(1, "LA" + code), recipientId: adminId);
        Assert.Equal(["LB" + code], await AtLocation());
        var issued = Rows(await CallAsync<AssetsController>(c => c.AllForGrid(new DataSourceRequest()))).Single(x => x.Value<string>("SerialNo") == "LA" + code);
        Assert.Equal(adminId, issued["UsedBy"]!.Value<Guid>("Id"));
        // A document whose items carry serial numbers is not cancelled.
        Assert.False(Json(await CallAsync<WarehouseDocumentsController>(c => c.CancelDocuments([receiptId]))).Succeeded());
    }

    [Fact]
    public async Task InterbranchTransfer_Confirmed_MovesTheStockToTheTargetWarehouse()
    {
        var (warehouseId, productId, _) = await ConfirmedReceiptAsync(3);
        var code = "M" + Guid.NewGuid().ToString("N")[..6];
        var targetId = await NewWarehouseAsync(code);
        // Two of the three received units move to a new target warehouse. That leaves 3 − 2 = 1 at
        // the source and 2 at the target, each read from its own single stock row.
        await ConfirmedDocumentAsync(WarehouseDocumentType.Move, warehouseId, code, new() { ProductId = productId, ProductName = "cable", Quantity = 2, NetPrice = 10, NetValue = 20 }, targetWarehouseId: targetId);
        Assert.Equal((1m, 2m), (await StockAsync(warehouseId, productId), await StockAsync(targetId, productId)));
    }

    [Fact]
    public async Task Issue_OfMoreThanInStock_IsRefused_AndACancelledReceiptTakesItsStockBack()
    {
        var (warehouseId, productId, receiptId) = await ConfirmedReceiptAsync(2);
        // The issue of 3 units against a stock of 2 is only created, not confirmed. Its refused
        // confirmation must leave the stock at 2.
        var issueId = await CreatedDocumentAsync(WarehouseDocumentType.IGIN, warehouseId, "X" + Guid.NewGuid().ToString("N")[..6], new() { ProductId = productId, ProductName = "cable", Quantity = 3 });
        Assert.False(Json(await CallAsync<WarehouseDocumentsController>(c => c.ConfirmDocuments([issueId]))).Succeeded());
        Assert.Equal(2m, await StockAsync(warehouseId, productId));

        // The confirmed receipt can still be cancelled while the unconfirmed issue exists.
        // Cancelling returns its 2 units, so the stock reads 0.
        Assert.True(Json(await CallAsync<WarehouseDocumentsController>(c => c.CancelDocuments([receiptId]))).Succeeded());
        Assert.Equal(0m, await StockAsync(warehouseId, productId));
    }

    [Fact]
    public async Task GoodsIssuedToAPerson_TwoUnitsOfAProduct_ValueTheIssueDocumentAtTwiceTheUnitPrice()
    {
        var (warehouseId, productId, receiptId) = await ConfirmedReceiptAsync(3);
        // The product's single stock row in the new warehouse leads to its single inventory
        // relation. That relation's id is what IssueWarehouseGoods takes as the item to issue.
        var inventoryId = Rows(await CallAsync<WarehouseInventoriesController>(c => c.All(new DataSourceRequest(), warehouseId))).Single(x => x.Value<Guid>("ProductId") == productId).Value<Guid>("Id");
        var relationId = Rows(await CallAsync<WarehouseInventoryRelationsController>(c => c.AllForInventory(inventoryId, new DataSourceRequest()))).Single().Value<Guid>("Id");
        using var browser = await console.CreateSignedInBrowserAsync();
        var persons = await DashboardsReportsConsoleTests.PostFormAsync(browser, "/Persons/All", new() { ["page"] = "1", ["pageSize"] = "50" });
        var adminId = Guid.Parse(persons["Data"]!.First(x => x.Value<string>("FirstName") == "Admin").Value<string>("Id")!);

        // Two of the relation's three units go to the admin's person, with no assets named. This
        // must create an issue document and lower the stock from 3 to 1.
        var issued = Json(await CallAsync<AssetsController>(c => c.IssueWarehouseGoods(new WebConsole::Pelbefen.Web.Console.Models.AssetManagement.WarehouseGoodsIssueVM { PersonId = adminId, AssetIds = [], Inventoried = [new() { Id = relationId, Name = "cable", Quantity = 2 }] })));
        Assert.True(issued.Succeeded(), issued.ToString());
        Assert.Equal(1m, await StockAsync(warehouseId, productId));
        // Two units received at 10 each are issued: the issue document is worth 20.
        var issue = Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), productId))).Single(x => x.Value<Guid>("Id") != receiptId);
        Assert.Equal(20m, issue.Value<decimal>("NetValue"));
    }

    [Fact]
    public async Task InventoryLocation_EditedAndRemoved_IsListedThenGone()
    {
        var (warehouseId, _, _, code) = await NewWarehouseAndProductAsync();
        Assert.True(Json(await CallAsync<WarehouseInventoryLocationsController>(c => c.Create(new WarehouseInventoryLocationFormVM { WarehouseId = warehouseId, Code = "B1", Name = "Bin " + code }))).Succeeded());
        // The warehouse is new, so the bin just created is its only location.
        var locationId = Rows(await CallAsync<WarehouseInventoryLocationsController>(c => c.All(new DataSourceRequest(), warehouseId))).Single().Value<Guid>("Id");

        // Edit with an id returns a partial view whose model is the filled form. Changing that
        // model and passing it to the posting Edit overload saves the change.
        var form = (WarehouseInventoryLocationFormVM)Assert.IsType<PartialViewResult>(await CallAsync<WarehouseInventoryLocationsController>(c => c.Edit(locationId))).Model!;
        form.Name = "Bin 2 " + code;
        Assert.True(Json(await CallAsync<WarehouseInventoryLocationsController>(c => c.Edit(form))).Succeeded());
        Assert.Equal("Bin 2 " + code, Rows(await CallAsync<WarehouseInventoryLocationsController>(c => c.All(new DataSourceRequest(), warehouseId))).Single().Value<string>("Name"));

        // Remove answers with no content, after which the warehouse lists no locations.
        Assert.IsType<NoContentResult>(await CallAsync<WarehouseInventoryLocationsController>(c => c.Remove(locationId)));
        Assert.Empty(Rows(await CallAsync<WarehouseInventoryLocationsController>(c => c.All(new DataSourceRequest(), warehouseId))));
    }

    [Fact]
    public async Task DraftDocument_IsEditedAndRemoved_WhileAConfirmedOneIsNotEditable()
    {
        var (warehouseId, productId, confirmedId) = await ConfirmedReceiptAsync(1);
        // Asking for the edit form of a confirmed document returns a 403 ObjectResult instead of a
        // form.
        Assert.Equal(403, Assert.IsType<ObjectResult>(await CallAsync<WarehouseDocumentsController>(c => c.Edit(confirmedId))).StatusCode);

        var draft = new WarehouseDocumentFormVM(WarehouseDocumentType.GRN) { WarehouseId = warehouseId, DocumentDate = DateTime.Now, WarehouseDocumentItems = [new() { ProductId = productId, ProductName = "cable", Quantity = 1 }] };
        // The draft has no number and is only created, never confirmed. Its id is found as the
        // product's document that is not the confirmed one.
        Assert.True(Json(await CallAsync<WarehouseDocumentsController>(c => c.Create(draft))).Succeeded());
        var draftId = Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), productId))).Select(x => x.Value<Guid>("Id")).Single(x => x != confirmedId);
        var form = (WarehouseDocumentFormVM)Assert.IsType<PartialViewResult>(await CallAsync<WarehouseDocumentsController>(c => c.Edit(draftId))).Model!;
        form.Description = "edited";
        Assert.True(Json(await CallAsync<WarehouseDocumentsController>(c => c.Edit(form))).Succeeded());
        Assert.Equal("edited", Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), productId))).Single(x => x.Value<Guid>("Id") == draftId).Value<string>("Description"));

        // After the draft is removed, only the confirmed receipt is listed for the product.
        Assert.IsType<NoContentResult>(await CallAsync<WarehouseDocumentsController>(c => c.Remove(draftId)));
        Assert.Equal(confirmedId, Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), productId))).Single().Value<Guid>("Id"));
    }

    [Fact]
    public async Task GoodsReceivedNote_ItemsAddedThroughItsForm_OneASave_RaiseTheStock()
    {
        var (warehouseId, productId, _, code) = await NewWarehouseAndProductAsync();
        // The create form is rendered to HTML and read back as a field dictionary. Each post then
        // carries every field the view writes, just as a browser would send them.
        var form = await FormAsync("Create", c => c.Create(WarehouseDocumentType.GRN));
        form["WarehouseId"] = warehouseId.ToString();
        form["Number"] = "GRN/F/" + code;
        // The first save posts the create form with its empty row filled in, and the new document
        // is the product's only one.
        Assert.True(Json(await PostedAsync(WithItem(form, productId, 2), (c, model) => c.Create(model))).Succeeded());
        var documentId = Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), productId))).Single().Value<Guid>("Id");

        // The edit form shows the saved row and an empty one, which is left out unless ticked.
        form = await FormAsync("Edit", c => c.Edit(documentId));
        // Posting the edit form unchanged must succeed without adding a line, because the empty
        // row is not ticked.
        Assert.True(Json(await PostedAsync(form, (c, model) => c.Edit(model))).Succeeded());
        // WithItem fills and ticks the empty row of the edit form, adding a second line of 3 next
        // to the saved line of 2.
        Assert.True(Json(await PostedAsync(WithItem(form, productId, 3), (c, model) => c.Edit(model))).Succeeded());

        Assert.True(Json(await CallAsync<WarehouseDocumentsController>(c => c.ConfirmDocuments([documentId]))).Succeeded());
        // Each receipt line is a stock row of its own.
        var stock = Rows(await CallAsync<WarehouseInventoriesController>(c => c.All(new DataSourceRequest(), warehouseId)));
        // Two lines of 2 and 3 give two stock rows rather than one row of 5. StockAsync expects a
        // single row, so the rows are read here directly.
        Assert.Equal([2m, 3m], stock.Where(x => x.Value<Guid>("ProductId") == productId).Select(x => x.Value<decimal>("QuantityOnHand")).Order());
        // Every stock row of this warehouse is expected to carry VATRate.rate_23, although
        // WithItem sets no VAT field.
        Assert.All(stock, x => Assert.Equal((int)VATRate.rate_23, x.Value<int>("VATRate")));
    }

    /// <summary>The form's empty item row filled and ticked, as the user adds an item.</summary>
    private static Dictionary<string, string> WithItem(Dictionary<string, string> form, Guid productId, int quantity)
    {
        // The last row of the form is the empty one, so its index is the count of ProductName
        // fields minus one. A create form with one empty row gives 0; an edit form with a saved
        // row and an empty row gives 1.
        var index = form.Keys.Count(x => x.EndsWith("].ProductName")) - 1;
        // Model binding reads only the rows listed in Index, so listing 0 up to the new row ticks
        // it. An index of 1 gives "0,1". The same dictionary is changed and returned.
        form["WarehouseDocumentItems.Index"] = string.Join(",", Enumerable.Range(0, index + 1));
        form[$"WarehouseDocumentItems[{index}].ProductId"] = productId.ToString();
        form[$"WarehouseDocumentItems[{index}].Quantity"] = quantity.ToString();
        return form;
    }

    /// <summary>The fields of the form an action renders, as the browser posts them.</summary>
    private async Task<Dictionary<string, string>> FormAsync(string actionName, Func<WarehouseDocumentsController, Task<IActionResult>> action)
    {
        var html = "";
        // The action runs inside CallAsync so the view renders with the admin principal and the
        // fixture's services.
        await CallAsync<WarehouseDocumentsController>(async c =>
        {
            var result = await action(c);
            using var body = new MemoryStream();
            // The response body is swapped for a memory stream so the rendered HTML can be read
            // back.
            c.HttpContext.Response.Body = body;
            // A view result with no view name is looked up by the route's action value. That value
            // is not set when the action is called directly, so the caller supplies it.
            c.RouteData.Values["action"] = actionName;
            await result.ExecuteResultAsync(c.ControllerContext);
            // The HTML is read inside the lambda, before the stream is disposed at its end.
            html = System.Text.Encoding.UTF8.GetString(body.ToArray());
            return result;
        });
        return DashboardsReportsConsoleTests.FormFields(html);
    }

    /// <summary>Posts the form's fields to the action through MVC's model binding and validation.</summary>
    private Task<IActionResult> PostedAsync(Dictionary<string, string> form, Func<WarehouseDocumentsController, WarehouseDocumentFormVM, Task<IActionResult>> action)
        => CallAsync<WarehouseDocumentsController>(async c =>
        {
            var model = new WarehouseDocumentFormVM();
            // The Index field is split into one value per row index, the shape MVC's indexed
            // collection binding reads. Keys are matched without regard to case.
            var fields = form.ToDictionary(x => x.Key, x => x.Key == "WarehouseDocumentItems.Index" ? new StringValues(x.Value.Split(',')) : new StringValues(x.Value), StringComparer.OrdinalIgnoreCase);
            // The en-US culture makes decimals parse with a dot. The empty prefix binds names such
            // as WarehouseDocumentItems[0].Quantity straight onto the model, and any validation
            // errors land in ModelState, which the action then sees.
            await c.TryUpdateModelAsync(model, "", new FormValueProvider(BindingSource.Form, new FormCollection(fields), CultureInfo.GetCultureInfo("en-US")));
            return await action(c, model);
        });

    [Fact]
    public async Task ProductAttribute_AddedToItsTypesForm_IsOfferedOnItsProducts()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Colour" + Guid.NewGuid().ToString("N")[..6];
        // The create page is fetched through the browser and its fields are collected, so the post
        // carries everything the view renders.
        var attribute = DashboardsReportsConsoleTests.FormFields(await browser.GetStringAsync("/ProductAttributes/Create"));
        attribute["Attribute.Name"] = name;
        attribute["Attribute.DataTypeId"] = "3";
        // ToList copies the keys first, so the dictionary can be changed inside the loop. Every
        // translation text field gets the attribute's name.
        foreach (var text in attribute.Keys.Where(k => k.EndsWith(".Text")).ToList())
        {
            attribute[text] = name;
        }
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ProductAttributes/Create", attribute)).Value<bool>("success"));
        // The grid is read with up to 200 attributes, and the name's random suffix makes the match
        // unique.
        var attributeId = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ProductAttributes/All", new() { ["page"] = "1", ["pageSize"] = "200" }))["Data"]!
            .Single(x => x.Value<string>("Name") == name).Value<string>("Id")!;

        // The product type's form, in the form designer: the attribute is placed on it.
        var productType = new ProductTypeFormVM(Languages);
        productType.Name.SetAllTranslations("Paints " + name);
        // The product type's Create reply carries the new id under newProductTypeId, not Id.
        var productTypeId = Json(await CallAsync<ProductTypesController>(c => c.Create(productType))).Value<Guid>("newProductTypeId");
        await PlaceOnFormAsync(browser, productTypeId, (attributeId, name));

        // The product form of that type offers the attribute, and so does the edit form of a product made with it.
        var form = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Create(productTypeId))).Model!;
        form.Name.SetAllTranslations("Paint " + name);
        // A product form holds only the attributes placed on its type's form. Single therefore
        // throws if the new attribute is not offered.
        form.Attributes.Single(x => x.Attribute.Name == name).StringValue = "blue";
        var product = Json(await CallAsync<ProductsController>(c => c.Create(form)));
        Assert.True(product.Succeeded(), product.ToString());
        var edit = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Edit(product.Value<Guid>("Id")))).Model!;
        Assert.Single(edit.Attributes, x => x.Attribute.Name == name);

        // An attribute placed on a form is not removed.
        Assert.Equal(HttpStatusCode.BadRequest, (await browser.PostAsync($"/ProductAttributes/Remove?id={attributeId}", null)).StatusCode);
        Assert.Contains((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ProductAttributes/All", new() { ["page"] = "1", ["pageSize"] = "200" }))["Data"]!, x => x.Value<string>("Name") == name);
    }

    [Fact]
    public async Task WarehouseProductAndItsType_AreEditedThroughTheirFormsAndRemoved()
    {
        var (warehouseId, productId, productTypeId, code) = await NewWarehouseAndProductAsync();

        var warehouse = (WarehouseFormVM)Assert.IsType<PartialViewResult>(await CallAsync<WarehousesController>(c => c.Edit(warehouseId))).Model!;
        // The code gets an E appended, and the warehouse must then be listed under the new code.
        warehouse.Code = code + "E";
        Assert.True(Json(await CallAsync<WarehousesController>(c => c.Edit(warehouse))).Succeeded());
        Assert.Contains(Rows(await CallAsync<WarehousesController>(c => c.All(new DataSourceRequest()))), x => x.Value<string>("Code") == code + "E");

        var productType = (ProductTypeFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductTypesController>(c => c.Edit(productTypeId))).Model!;
        productType.Name.SetAllTranslations("Leads " + code);
        productType.RequireSerialNo = true;
        Assert.True(Json(await CallAsync<ProductTypesController>(c => c.Edit(productType))).Succeeded());
        // RequireSerialNo is read back from a fresh edit form, which proves it was stored rather
        // than kept on the edited model.
        Assert.True(((ProductTypeFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductTypesController>(c => c.Edit(productTypeId))).Model!).RequireSerialNo);
        // The new name is searched for anywhere in the row's JSON text rather than in one named
        // field.
        Assert.Contains("Leads " + code, Rows(await CallAsync<ProductTypesController>(c => c.All(new DataSourceRequest()))).Single(x => x.Value<Guid>("Id") == productTypeId).ToString());

        var product = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Edit(productId))).Model!;
        product.Name.SetAllTranslations("USB lead " + code);
        Assert.True(Json(await CallAsync<ProductsController>(c => c.Edit(product))).Succeeded());
        Assert.Contains("USB lead " + code, Rows(await CallAsync<ProductsController>(c => c.All(new DataSourceRequest()))).Single(x => x.Value<Guid>("Id") == productId).ToString());

        // Removal runs in reverse order of creation (product, then type, then warehouse), and each
        // step answers with no content.
        Assert.IsType<NoContentResult>(await CallAsync<ProductsController>(c => c.Remove(productId)));
        Assert.IsType<NoContentResult>(await CallAsync<ProductTypesController>(c => c.Remove(productTypeId)));
        Assert.IsType<NoContentResult>(await CallAsync<WarehousesController>(c => c.Remove(warehouseId)));
        Assert.DoesNotContain(Rows(await CallAsync<ProductsController>(c => c.All(new DataSourceRequest()))), x => x.Value<Guid>("Id") == productId);
        Assert.DoesNotContain(Rows(await CallAsync<WarehousesController>(c => c.All(new DataSourceRequest()))), x => x.Value<Guid>("Id") == warehouseId);
    }

    [Fact]
    public async Task Product_OfATypeWhoseFormHoldsItsSystemFields_StoresThemOnCreateAndEdit()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (_, _, productTypeId, code) = await NewWarehouseAndProductAsync();
        // The product's own fields are offered by the product attribute list of the form designer.
        var attributes = (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/ProductAttributes/All", new() { ["page"] = "1", ["pageSize"] = "200" }))["Data"]!;
        // Id looks up a product attribute's id by its name, and throws if the name is missing or
        // appears more than once.
        string Id(string n) => attributes.Single(x => x.Value<string>("Name") == n).Value<string>("Id")!;
        // The product's identifier, vendor and net price fields are placed on the type's form as
        // ordinary attributes with their own labels.
        await PlaceOnFormAsync(browser, productTypeId, (Id("ProductIdentifier"), "Identifier"), (Id("ProductVendor"), "Vendor"), (Id("ProductNetPrice"), "Net price"));

        var form = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Create(productTypeId))).Model!;
        form.Name.SetAllTranslations("Drill " + code);
        form.Attributes.Single(x => x.Attribute.Name == "ProductIdentifier").StringValue = "ID-" + code;
        form.Attributes.Single(x => x.Attribute.Name == "ProductVendor").StringValue = "Acme";
        form.Attributes.Single(x => x.Attribute.Name == "ProductNetPrice").DecimalValue = 99.5m;
        var productId = Json(await CallAsync<ProductsController>(c => c.Create(form))).Value<Guid>("Id");
        var row = Rows(await CallAsync<ProductsController>(c => c.All(new DataSourceRequest()))).Single(x => x.Value<Guid>("Id") == productId);
        // The values entered as attributes must appear in the product grid's own Identifier,
        // Vendor and NetPrice columns.
        Assert.Equal(("ID-" + code, "Acme", 99.5m), (row.Value<string>("Identifier"), row.Value<string>("Vendor"), row.Value<decimal>("NetPrice")));

        var edit = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Edit(productId))).Model!;
        // The edit form must read the vendor back as an attribute value, and changing it there
        // must update the grid column.
        Assert.Equal("Acme", edit.Attributes.Single(x => x.Attribute.Name == "ProductVendor").StringValue);
        edit.Attributes.Single(x => x.Attribute.Name == "ProductVendor").StringValue = "Globex";
        Assert.True(Json(await CallAsync<ProductsController>(c => c.Edit(edit))).Succeeded());
        Assert.Equal("Globex", Rows(await CallAsync<ProductsController>(c => c.All(new DataSourceRequest()))).Single(x => x.Value<Guid>("Id") == productId).Value<string>("Vendor"));
    }

    /// <summary>Places the attributes on the product type's form, in the form designer.</summary>
    private async Task PlaceOnFormAsync(HttpClient browser, Guid productTypeId, params (string Id, string Label)[] attributes)
    {
        // GetFormId returns the id of the product type's form under the key "id".
        var formId = Json(await CallAsync<ProductTypesController>(c => c.GetFormId(productTypeId))).Value<Guid>("id");
        var designer = await browser.GetStringAsync($"/FormDefinitions/Details?id={formId}");
        var fields = DashboardsReportsConsoleTests.FormFields(designer);
        // The count of attribute id inputs already on the designer page is the next free index,
        // provided the existing indices run from 0 up. With two placed attributes, the new ones
        // become Attributes[2], Attributes[3] and so on.
        var next = System.Text.RegularExpressions.Regex.Matches(designer, "name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Id\"").Count;
        foreach (var (id, label) in attributes)
        {
            fields[$"Attributes[{next}].Attribute.Id"] = id;
            fields[$"Attributes[{next}].Label"] = label;
            // The index is incremented only in the last of the three keys, so all three fields of
            // one attribute share an index.
            fields[$"Attributes[{next++}].LayoutSectionNumber"] = "1";
        }
        // SaveAttributes answers with a redirect when the save succeeds.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync("/ProductAttributes/SaveAttributes", new FormUrlEncodedContent(fields))).StatusCode);
    }

    /// <summary>
    /// The relation's serial numbers are split on newlines, and empty entries are dropped so a
    /// trailing newline yields no empty number.
    /// </summary>
    private static string[] SerialNumbers(IActionResult relation) => Json(relation).Value<string>("SerialNumbers")!.Split('\n', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>A new warehouse and product, and a goods received note of them, confirmed.</summary>
    private async Task<(Guid WarehouseId, Guid ProductId, Guid DocumentId)> ConfirmedReceiptAsync(int quantity)
    {
        var (warehouseId, productId, productTypeId, code) = await NewWarehouseAndProductAsync();
        // Each unit is priced at a net 10 and a gross 12.3, and the values follow the quantity. A
        // quantity of 3 gives a NetValue of 30 and a GrossValue of 36.9.
        var documentId = await ConfirmedDocumentAsync(WarehouseDocumentType.GRN, warehouseId, code,
            new() { ProductId = productId, ProductName = "HDMI cable " + code, ProductTypeId = productTypeId, Quantity = quantity, Unit = WarehouseProductUnit.A, NetPrice = 10, GrossPrice = 12.3m, NetValue = 10 * quantity, GrossValue = 12.3m * quantity });
        return (warehouseId, productId, documentId);
    }

    private async Task<(Guid WarehouseId, Guid ProductId, Guid ProductTypeId, string Code)> NewWarehouseAndProductAsync(Guid? assetTypeId = null)
    {
        // The code is W followed by six hex digits of a fresh Guid. It goes into the warehouse
        // code and the type and product names, which keeps this test's rows apart from those of
        // other tests.
        var code = "W" + Guid.NewGuid().ToString("N")[..6];
        var warehouseId = await NewWarehouseAsync(code);

        // With no asset type id, the product type is a plain one; passing an id makes its products
        // assets.
        var productType = new ProductTypeFormVM(Languages) { AssetTypeId = assetTypeId };
        productType.Name.SetAllTranslations("Cables " + code);
        var productTypeCreated = Json(await CallAsync<ProductTypesController>(c => c.Create(productType)));
        Assert.True(productTypeCreated.Succeeded(), productTypeCreated.ToString());
        var productTypeId = productTypeCreated.Value<Guid>("newProductTypeId");

        // Create with a type id returns the empty product form of that type. The form is named,
        // posted, and the product's id is read from the reply.
        var form = (ProductFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProductsController>(c => c.Create(productTypeId))).Model!;
        form.Name.SetAllTranslations("HDMI cable " + code);
        var product = Json(await CallAsync<ProductsController>(c => c.Create(form)));
        Assert.True(product.Succeeded(), product.ToString());
        return (warehouseId, product.Value<Guid>("Id"), productTypeId, code);
    }

    private async Task<Guid> NewWarehouseAsync(string code)
    {
        var warehouse = new WarehouseFormVM(Languages) { Code = code };
        warehouse.Name.SetAllTranslations("Main store " + code);
        warehouse.Description.SetAllTranslations("Test store");
        warehouse.NameId = warehouse.Name.Id;
        warehouse.DescriptionId = warehouse.Description.Id;
        var warehouseCreated = Json(await CallAsync<WarehousesController>(c => c.Create(warehouse)));
        Assert.True(warehouseCreated.Succeeded(), warehouseCreated.ToString());
        // The warehouse's id is found in the grid by its unique code.
        return Rows(await CallAsync<WarehousesController>(c => c.All(new DataSourceRequest())))
            .Single(x => x.Value<string>("Code") == code).Value<Guid>("Id");
    }

    private async Task<Guid> NewLocationAsync(Guid warehouseId, string code)
    {
        Assert.True(Json(await CallAsync<WarehouseInventoryLocationsController>(c => c.Create(new WarehouseInventoryLocationFormVM { WarehouseId = warehouseId, Code = "A1", Name = "Shelf " + code }))).Succeeded());
        // A new warehouse with one location lets Single find it.
        return Rows(await CallAsync<WarehouseInventoryLocationsController>(c => c.All(new DataSourceRequest(), warehouseId))).Single().Value<Guid>("Id");
    }

    private async Task<decimal> StockAsync(Guid warehouseId, Guid productId)
        => Rows(await CallAsync<WarehouseInventoriesController>(c => c.All(new DataSourceRequest(), warehouseId))).Single(x => x.Value<Guid>("ProductId") == productId).Value<decimal>("QuantityOnHand");

    /// <summary>A warehouse document of one item, created through its form and confirmed.</summary>
    private async Task<Guid> ConfirmedDocumentAsync(WarehouseDocumentType type, Guid warehouseId, string code, WarehouseDocumentItemFormVM item, Guid? targetWarehouseId = null, Guid? recipientId = null)
    {
        // The document must be created and confirmed successfully. A failed reply is shown in the
        // assertion message.
        var documentId = await CreatedDocumentAsync(type, warehouseId, code, item, targetWarehouseId, recipientId);
        var confirmed = Json(await CallAsync<WarehouseDocumentsController>(c => c.ConfirmDocuments([documentId])));
        Assert.True(confirmed.Succeeded(), confirmed.ToString());
        return documentId;
    }

    private async Task<Guid> CreatedDocumentAsync(WarehouseDocumentType type, Guid warehouseId, string code, WarehouseDocumentItemFormVM item, Guid? targetWarehouseId = null, Guid? recipientId = null)
    {
        // The product's documents are listed before creation, so the new one can be told apart
        // afterwards.
        var before = Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), item.ProductId))).Select(x => x.Value<Guid>("Id")).ToList();
        // The number joins the type, the code and how many documents the product already has. The
        // receipt of a fresh product is GRN/code/0 and the issue after it IGIN/code/1, so numbers
        // never repeat.
        var document = new WarehouseDocumentFormVM(type) { WarehouseId = warehouseId, TargetWarehouseId = targetWarehouseId, RecipientId = recipientId, Number = $"{type}/{code}/{before.Count}", DocumentDate = DateTime.Now, WarehouseDocumentItems = [item] };
        var created = Json(await CallAsync<WarehouseDocumentsController>(c => c.Create(document)));
        Assert.True(created.Succeeded(), created.ToString());
        // The new document's id is the one listed now that was not listed before. Single throws if
        // creation added none or more than one.
        return Rows(await CallAsync<WarehouseDocumentsController>(c => c.All(new DataSourceRequest(), item.ProductId)))
            .Select(x => x.Value<Guid>("Id")).Single(x => !before.Contains(x));
    }

    [Fact]
    public async Task Project_CreatedAndEdited_IsListedUnderItsNewName_AndRemoved()
    {
        var name = "Rollout " + Guid.NewGuid().ToString("N")[..6];
        // The random suffix keeps the project's name unique, so it can be found by name.
        var created = Json(await CallAsync<ProjectsController>(c => c.Create(new ProjectFormVM { Name = name, Description = "first" })));
        Assert.True(created.Succeeded(), created.ToString());
        var projectId = Rows(await CallAsync<ProjectsController>(c => c.All(new DataSourceRequest())))
            .Single(x => x.Value<string>("Name") == name).Value<Guid>("Id");

        var edit = (ProjectFormVM)Assert.IsType<PartialViewResult>(await CallAsync<ProjectsController>(c => c.Edit(projectId))).Model!;
        Assert.Equal("first", edit.Description);
        edit.Name = name + " (renamed)";
        Assert.True(Json(await CallAsync<ProjectsController>(c => c.Edit(edit))).Succeeded());

        var rows = Rows(await CallAsync<ProjectsController>(c => c.All(new DataSourceRequest())));
        Assert.Contains(rows, x => x.Value<Guid>("Id") == projectId && x.Value<string>("Name") == name + " (renamed)");

        // Unlike warehouse removal, project removal answers with a JSON reply that carries a
        // success flag.
        Assert.True(Json(await CallAsync<ProjectsController>(c => c.Remove(projectId))).Succeeded());
        Assert.DoesNotContain(Rows(await CallAsync<ProjectsController>(c => c.All(new DataSourceRequest()))), x => x.Value<Guid>("Id") == projectId);
    }

    /// <summary>
    /// console.CallAsync, run as an admin whose principal is read from the console's session
    /// ticket store: the sign-in cookie holds only the session key, not the API token the actions
    /// call Web.API with.
    /// </summary>
    private async Task<IActionResult> CallAsync<TController>(Func<TController, Task<IActionResult>> action) where TController : Controller
    {
        // The principal is fetched on the first call and kept in the admin field. xUnit makes a
        // new instance for each test, so each test signs in once.
        admin ??= await SignedInAdminAsync(console);
        return await console.CallAsync<TController, IActionResult>(c =>
        {
            // The admin principal is set on the context before the action runs, so the action acts
            // as the admin.
            c.HttpContext.User = admin;
            // Grid data actions read the posted grid form, as the browser posts it.
            c.HttpContext.Request.Method = "POST";
            // The POST method and form content type let grid actions read a DataSourceRequest the
            // way the browser sends it.
            c.HttpContext.Request.ContentType = "application/x-www-form-urlencoded";
            return action(c);
        });
    }

    /// <summary>
    /// Set only by CallAsync, through SignedInAdminAsync.
    /// </summary>
    private ClaimsPrincipal? admin;

    internal static async Task<ClaimsPrincipal> SignedInAdminAsync(WebConsoleFixture console)
    {
        var cookies = new CookieContainer();
        using var browser = console.CreateBrowser(cookies);
        // The login page is loaded and its redirects are followed, and the resulting page is used
        // to sign in as the admin. The cookie container then holds the sign-in cookie.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(browser, await WebConsoleTests.SignInAsync(browser, page, "admin", "admin"));
        // The options of the default cookie scheme hold the ticket format and session store the
        // console itself uses.
        var options = console.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(CookieAuthenticationDefaults.AuthenticationScheme);
        var request = new DefaultHttpContext();
        // The browser's cookies are copied onto a fresh request so the scheme's cookie manager can
        // read the sign-in cookie from it.
        request.Request.Headers.Cookie = cookies.GetCookieHeader(browser.BaseAddress!);
        // The ticket format unprotects the cookie value into the authentication ticket.
        var ticket = options.TicketDataFormat.Unprotect(options.CookieManager.GetRequestCookie(request, options.Cookie.Name!))!;
        var sessionKey = ticket.Principal.FindFirst("Microsoft.AspNetCore.Authentication.Cookies-SessionId")?.Value;
        // With a session store, the cookie ticket holds only the session key, and the full
        // principal is read back from the store. With no store or no key, the ticket's own
        // principal is used.
        return sessionKey == null || options.SessionStore == null ? ticket.Principal : (await options.SessionStore.RetrieveAsync(sessionKey))!.Principal;
    }

    /// <summary>
    /// Throws unless the result is a JsonResult. Its value, whether anonymous or typed, is turned
    /// into a JObject so fields can be read by name.
    /// </summary>
    internal static JObject Json(IActionResult result) => JObject.FromObject(Assert.IsType<JsonResult>(result).Value!);

    /// <summary>
    /// Grid replies hold their rows in a Data array.
    /// </summary>
    internal static List<JToken> Rows(IActionResult result) => Json(result)["Data"]!.ToList();
}

/// <summary>
/// A reply with neither flag counts as failed. When both flags are present, "succeed" is checked
/// first.
/// </summary>
internal static class ConsoleReplies
{
    /// <summary>The Succeed/succeed/success flag of a console's JSON reply, whatever its letter case.</summary>
    public static bool Succeeded(this JObject reply)
        => (reply.GetValue("succeed", StringComparison.OrdinalIgnoreCase) ?? reply.GetValue("success", StringComparison.OrdinalIgnoreCase))?.Value<bool>() == true;
}
