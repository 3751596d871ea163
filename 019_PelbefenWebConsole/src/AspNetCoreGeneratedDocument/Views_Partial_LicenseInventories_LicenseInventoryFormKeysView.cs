/*
 * Renders the license-key section of a license inventory form as a Razor page over
 * LicenseInventoryFormVM. ExecuteAsync writes its output in a fixed order: client script for
 * editing and previewing grid rows, a hidden input bound to the model's Id, one of two Kendo grids
 * over Model.Keys chosen by Model.Readonly, and a click handler for adding keys. Each grid row
 * carries hidden inputs named Keys[i].Field, where i comes from the row's position through the
 * indexOf script. The rows therefore post back with the enclosing form as an indexed Keys
 * collection. The add, edit and preview actions go through a LicenseKeyList script object, and the
 * LicenseKey fields of its response are copied into grid rows.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
#line (1,12)-(1,25) 1 "/Views/_ViewImports.cshtml"
using System.Runtime.Loader;

#line default
#line hidden
#nullable disable
#nullable restore
#line (2,12)-(2,21) 1 "/Views/_ViewImports.cshtml"
using Kendo.Mvc.UI;

#line default
#line hidden
#nullable disable
#nullable restore
#line (3,12)-(3,22) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (4,12)-(4,31) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (5,12)-(5,30) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Razor;

#line default
#line hidden
#nullable disable
#nullable restore
#line (6,12)-(6,33) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line (7,12)-(7,35) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line (8,12)-(8,34) 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
#nullable restore
#line (9,12)-(9,34) 1 "/Views/_ViewImports.cshtml"
using Microsoft.Extensions.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (10,12)-(10,25) 1 "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console;

#line default
#line hidden
#nullable disable
#nullable restore
#line (11,12)-(11,38) 1 "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (12,12)-(12,47) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (13,12)-(13,31) 1 "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line (14,12)-(14,57) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (15,12)-(15,57) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (16,12)-(16,57) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (17,12)-(17,58) 1 "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;

#line default
#line hidden
#nullable disable
#nullable restore
#line (18,12)-(18,57) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (19,12)-(19,61) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (20,12)-(20,58) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (21,12)-(21,41) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (22,12)-(22,50) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (23,12)-(23,46) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (24,12)-(24,43) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (25,12)-(25,57) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (26,12)-(26,50) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (27,12)-(27,47) 1 "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Services.Navigation;

#line default
#line hidden
#nullable disable
#nullable restore
#line (28,12)-(28,44) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (29,12)-(29,49) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (30,12)-(30,45) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (31,12)-(31,54) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (32,12)-(32,33) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (33,12)-(33,43) 1 "/Views/_ViewImports.cshtml"
using System.ComponentModel.DataAnnotations;

#line default
#line hidden
#nullable disable
#nullable restore
#line (34,12)-(34,33) 1 "/Views/_ViewImports.cshtml"
using Microsoft.Extensions.Options;

#line default
#line hidden
#nullable disable
#nullable restore
#line (35,12)-(35,29) 1 "/Views/_ViewImports.cshtml"
using Newtonsoft.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,12)-(36,60) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (37,12)-(37,24) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (38,12)-(38,34) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (39,12)-(39,39) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (40,12)-(40,53) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (41,12)-(41,52) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (42,12)-(42,53) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (43,12)-(43,64) 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 1 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;

#line default
#line hidden
#nullable disable

    /// <summary>
    /// Both SHA-256 attributes tie the class to the exact text of its source view and of the shared
    /// _ViewImports. The Identifier metadata is the view path under which MVC finds this page.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9704626483a6106dd5e719aefb2ca857e50086f64d0e0c3206e4adfd6489c68f", @"/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_LicenseInventories_LicenseInventoryFormKeysView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.AssetManagement.Licenses.LicenseInventoryFormVM>
    {
        #line hidden
        /// <summary>
        /// This shared type="hidden" attribute is used twice: it is passed to the input tag helper
        /// as InputTypeName, and it is recorded on the execution context so it appears in the
        /// rendered tag.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "hidden", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the tag currently being rendered. Begin on the scope manager sets
        /// it and End resets it, so it is only meaningful between those two calls.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs every tag helper added to an execution context, in the order added, to build that
        /// tag's output.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Backing field for the lazily built scope manager below; it stays null until first use.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            // Creates the scope manager on first access and reuses it afterwards. It is bound to
            // this page's StartTagHelperWritingScope and EndTagHelperWritingScope so that tag
            // content is buffered instead of written straight to the response.
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Used for the single hidden input tag; CreateTagHelper supplies a new instance on each
        /// render.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole partial in document order. The injected properties below must already
        /// be set. Model must be non-null, because Model.Readonly and Model.Keys are read without
        /// checks.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // indexOf returns a row's current position in the Keys grid, and the client templates
            // put that number into each hidden input name. editLicenseKey runs as a grid command
            // handler, where this is the grid; it finds the row holding the clicked button and
            // opens an edit dialog. The dialog's success callback copies the saved LicenseKey
            // fields back into that row. Dates are formatted only when present: an ActivationDate
            // of '' or null leaves activationDateResult null, and the row receives null.
            WriteLiteral("\r\n<script>\r\n    function indexOf(dataItem) {\r\n        return new Grid(\'Keys\').indexOf(dataItem);\r\n    }\r\n\r\n    function editLicenseKey(e) {\r\n        e.preventDefault();\r\n\r\n        var dataItem = this.dataItem($(e.currentTarget).closest(\"tr\"));\r\n        var _onSaveSuccess = function (r) {\r\n            var activationDate = r.LicenseKey.ActivationDate;\r\n            var birthDate = r.LicenseKey.UserBirthDate;\r\n\r\n            var activationDateResult = null;\r\n            var birthDateResult = null;\r\n\r\n            if (activationDate != \'\' && activationDate != null) {\r\n                activationDateResult = DateTimeFormat(activationDate)\r\n            }\r\n            if (birthDate != \'\' && birthDate != null) {\r\n                birthDateResult = DateTimeFormat(birthDate)\r\n            }\r\n\r\n            dataItem.set(\"Key\", r.LicenseKey.Key);\r\n            dataItem.set(\"Description\", r.LicenseKey.Description);\r\n            dataItem.set(\"CardKey\", r.LicenseKey.CardKey);\r\n            dataItem.set(\"ActivationDate\", activationDa");
            // The script text runs straight across the two WriteLiteral calls, because both write
            // to the same output in order. dataItem.set is used instead of plain assignment
            // because it raises Kendo change notifications, so the row and its hidden inputs are
            // redrawn with the new values. previewLicenseKey passes on only the row's Id and Key.
            WriteLiteral("teResult);\r\n            dataItem.set(\"CompanyName\", r.LicenseKey.CompanyName);\r\n            dataItem.set(\"AccountProvider\", r.LicenseKey.AccountProvider);\r\n            dataItem.set(\"UserPassword\", r.LicenseKey.UserPassword);\r\n            dataItem.set(\"UserEmail\", r.LicenseKey.UserEmail);\r\n            dataItem.set(\"UserFirstName\", r.LicenseKey.UserFirstName);\r\n            dataItem.set(\"UserLastName\", r.LicenseKey.UserLastName);\r\n            dataItem.set(\"UserName\", r.LicenseKey.UserName);\r\n            dataItem.set(\"UserBirthDate\", birthDateResult);\r\n            dataItem.set(\"UserPhone\", r.LicenseKey.UserPhone);\r\n        };\r\n        var v = new LicenseKeyList();\r\n        v.editModal(dataItem.Id, dataItem, _onSaveSuccess);\r\n    }\r\n\r\n    function previewLicenseKey(e) {\r\n        e.preventDefault();\r\n\r\n        var dataItem = this.dataItem($(e.currentTarget).closest(\"tr\"));\r\n\r\n        var v = new LicenseKeyList();\r\n        v.previewLicenseKey(dataItem.Id, dataItem.Key);\r\n    }\r\n</script>\r\n\r\n");
            // Opens a scope for a self-closing input tag. The empty async body stands for its
            // child content, since a self-closing tag has none.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "9704626483a6106dd5e719aefb2ca857e50086f64d0e0c3206e4adfd6489c68f8180", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // The type name is set on the helper directly, so it renders type="hidden" instead of
            // inferring an input type from the Guid? property.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // asp-for points at the nullable Guid Id of the form model. The tag helper therefore
            // renders an input named and identified as Id, carrying the model's current value, or
            // an empty value when Id is null.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.AssetManagement.Licenses.LicenseInventoryFormVM, System.Guid?>(ViewData, __model => __model.Id);
            // Records asp-for on the context next to the type attribute, so both are present when
            // the helper runs.
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // The helper fills in the output's tag and attributes during this run.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // Child content is supplied only when the helper left the output content untouched.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished input tag to the page.
            Write(__tagHelperExecutionContext.Output);
            // Closes the scope opened by Begin and restores the previous context. Begin and End
            // must stay paired, or a following tag would run in the wrong context.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
#nullable restore
#line (57,9)-(116,10) 3 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
// A read-only form gets a grid with only a Preview command and no toolbar. An editable form gets a
// toolbar with the add button, plus Delete and Edit commands. Both grids are named Keys, which is
// the name the script functions look up.
if (Model.Readonly)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div class=\"form-group pt-3\">\r\n        ");
#nullable restore
#line (59,9)-(79,11) 3 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
// The grid's rows come from Model.Keys as rendered. ServerOperation(false) keeps sorting, paging
// and filtering in the browser over that list.
Write(Html.Kendo().Grid<LicenseInventoryKeyInLineGridVM>(Model.Keys)
            .Name("Keys")
            .Editable(editable =>
            {
                // Popup editing is configured here. However, every model field below is marked
                // non-editable and the only command is Preview, so rows stay unchanged from this
                // grid.
                editable.Mode(GridEditMode.PopUp);
                editable.CreateAt(GridInsertRowPosition.Bottom);
            })
            .Columns(columns =>
            {
                // An unbound cell, 30 pixels wide, showing a swap icon with the drag-handle class.
                columns.Template("<span class='border k-icon k-font-icon k-i-arrows-swap drag-handle'></span>").Width(30);
                // Each bound column shows its value as text and carries a hidden input.
                // indexOf(data) is evaluated per row when the template renders, so the first row
                // posts Keys[0].Key, the second Keys[1].Key, and so on. The #: syntax HTML-encodes
                // the value; #= inserts the index unencoded.
                columns.Bound(p => p.Key).ClientTemplate("#: Key #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Key' value='#: Key #' />");
                columns.Bound(p => p.Description).ClientTemplate("#: Description #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Description' value='#: Description #' />");
                // Id is hidden from view but still rendered as a hidden input, so existing keys
                // post back with their identifiers.
                columns.Bound(p => p.Id).ClientTemplate("#: Id #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Id' value='#: Id #' />").Hidden();
                columns.Command(command =>
                {
                    // Preview calls the previewLicenseKey script function for the clicked row. The
                    // button text comes from the shared localizer.
                    command.Custom("actionPreview").Click("previewLicenseKey").Text(SharedLocalizer["Preview"].Value);
                }).Width(100);
            })
            .DataSource(dataSource => dataSource
                .Ajax()
                .Model(model =>
                {
                    // Id is the row identity inside the Kendo data source.
                    model.Id(p => p.Id);
                    // Key and Description default to null, and in this grid neither they nor Id
                    // can be edited.
                    model.Field(p => p.Key).Editable(false).DefaultValue((string)null);
                    model.Field(p => p.Description).Editable(false).DefaultValue((string)null);
                    // New rows in the data source start with Guid.Empty as their Id.
                    model.Field(p => p.Id).Editable(false).DefaultValue(Guid.Empty);
                })
                .ServerOperation(false)
           ));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n");
#nullable restore
#line 80 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
}
else
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div class=\"form-group pt-3\">\r\n        ");
#nullable restore
#line (82,9)-(103,11) 3 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
// Binds to Model.Keys the same way as the read-only grid. It adds a toolbar button with the id
// buttonAddNewKey, which is the hook for the click handler written after both branches.
Write(Html.Kendo().Grid<LicenseInventoryKeyInLineGridVM>(Model.Keys)
            .Name("Keys")
            .ToolBar(tools => tools.Custom().Text(SharedLocalizer["Add new value"].Value).HtmlAttributes(new { id = "buttonAddNewKey" }))
            .Columns(columns =>
            {
                columns.Template("<span class='border k-icon k-font-icon k-i-arrows-swap drag-handle'></span>").Width(30);
                // Visible columns follow the same pattern as the read-only grid: the value as text
                // plus an indexed hidden input.
                columns.Bound(p => p.Key).ClientTemplate("#: Key #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Key' value='#: Key #' />");
                columns.Bound(p => p.Description).ClientTemplate("#: Description #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Description' value='#: Description #' />");
                columns.Bound(p => p.Id).ClientTemplate("#: Id #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].Id' value='#: Id #' />").Hidden();
                // Each LicenseKey field set by the add and edit callbacks has a hidden column with
                // its own indexed hidden input. Values entered in the dialog therefore reach the
                // server on form post without being shown in the grid.
                columns.Bound(p => p.CardKey).ClientTemplate("#: CardKey #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].CardKey' value='#: CardKey #' />").Hidden();
                columns.Bound(p => p.ActivationDate).ClientTemplate("#: ActivationDate #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].ActivationDate' value='#: ActivationDate #' />").Hidden();
                columns.Bound(p => p.CompanyName).ClientTemplate("#: CompanyName #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].CompanyName' value='#: CompanyName #' />").Hidden();
                // Only AccountProvider falls back to an empty string in its hidden value when the
                // field is null.
                columns.Bound(p => p.AccountProvider).ClientTemplate("#: AccountProvider #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].AccountProvider' value='#: AccountProvider != null ? AccountProvider : \"\" #' />").Hidden();
                columns.Bound(p => p.UserPassword).ClientTemplate("#: UserPassword #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserPassword' value='#: UserPassword #' />").Hidden();
                columns.Bound(p => p.UserEmail).ClientTemplate("#: UserEmail #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserEmail' value='#: UserEmail #' />").Hidden();
                columns.Bound(p => p.UserFirstName).ClientTemplate("#: UserFirstName #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserFirstName' value='#: UserFirstName #' />").Hidden();
                columns.Bound(p => p.UserLastName).ClientTemplate("#: UserLastName #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserLastName' value='#: UserLastName #' />").Hidden();
                columns.Bound(p => p.UserName).ClientTemplate("#: UserName #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserName' value='#: UserName #' />").Hidden();
                columns.Bound(p => p.UserBirthDate).ClientTemplate("#: UserBirthDate #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserBirthDate' value='#: UserBirthDate #' />").Hidden();
                columns.Bound(p => p.UserPhone).ClientTemplate("#: UserPhone #" + "<input class='form-control' type='hidden' name='Keys[#= indexOf(data)#].UserPhone' value='#: UserPhone #' />").Hidden();

                // Destroy removes the row from the grid's data, and its row and hidden inputs from
                // the page, so that key is left out of the next form post.
                columns.Command(command =>
                {
                    command.Destroy().Text(SharedLocalizer["Delete"].Value);
                }).Width(100);
                columns.Command(command =>
                {
                    // Edit calls editLicenseKey for the clicked row, and that function updates the
                    // row in place through the dialog callback.
                    command.Custom("actionEdit").Click("editLicenseKey").Text(SharedLocalizer["Edit"].Value);
                }).Width(100);
            })
            .DataSource(dataSource => dataSource
                .Ajax()
                .Model(model =>
                {
                    // Fields are not locked here, unlike in the read-only grid. Rows created
                    // through the data source default to a null Key and a Guid.Empty Id.
                    model.Id(p => p.Id);
                    model.Field(p => p.Key).DefaultValue((string)null);
                    model.Field(p => p.Id).DefaultValue(Guid.Empty);
                })
                .ServerOperation(false)
           ));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n");
#nullable restore
#line 104 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
}

#line default
#line hidden
#nullable disable
            // This script is written after either branch. In the read-only case no
            // #buttonAddNewKey element exists, so the jQuery selection is empty and no handler is
            // bound. In the editable case a click opens a create dialog, and its callback appends
            // a row built from r.LicenseKey.
            WriteLiteral(@"
<script>
    $('#buttonAddNewKey').on('click', function () {
        var _onSaveSuccess = function (r) {
            console.log(r);
            new Grid('Keys').insert({
                Id: '");
#nullable restore
#line 108 "/Views/Partial/LicenseInventories/LicenseInventoryFormKeysView.cshtml"
                 // The server writes Guid.Empty into the script as the new row's Id, the same
                 // value the data source uses as its Id default.
                 Write(Guid.Empty);

#line default
#line hidden
#nullable disable
            // Dates are inserted exactly as returned in r.LicenseKey, without the DateTimeFormat
            // step that the edit callback applies.
            WriteLiteral(@"',
                Key: r.LicenseKey.Key,
                Description: r.LicenseKey.Description,
                CardKey: r.LicenseKey.CardKey,
                ActivationDate: r.LicenseKey.ActivationDate,
                CompanyName: r.LicenseKey.CompanyName,
                AccountProvider: r.LicenseKey.AccountProvider,
                UserPassword: r.LicenseKey.UserPassword,
                UserEmail: r.LicenseKey.UserEmail,
                UserFirstName: r.LicenseKey.UserFirstName,
                UserLastName: r.LicenseKey.UserLastName,
                UserName: r.LicenseKey.UserName,
                UserBirthDate: r.LicenseKey.UserBirthDate,
                UserPhone: r.LicenseKey.UserPhone
            });
        }

        var v = new LicenseKeyList();
        v.createNewModal(_onSaveSuccess);
    });
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected before ExecuteAsync runs. Its indexer's Value supplies the localized button
        /// texts Preview, Add new value, Delete and Edit.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        /// <summary>
        /// Injected in the same way as the other RazorInject properties.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        /// <summary>
        /// Builds the model expression used by the hidden Id input's asp-for.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// The standard MVC URL helper, injected for the view.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        /// <summary>
        /// The standard helper for invoking view components from the view.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// The standard JSON helper for writing serialized values into the page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// A typed HTML helper; its Kendo() extension starts both grid builders.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.AssetManagement.Licenses.LicenseInventoryFormVM> Html { get; private set; }
    }
}
#pragma warning restore 1591
