/*
 * Renders a hierarchical Kendo TreeList for an IGridReport model, together with a selection panel,
 * clone and permission-filtered command buttons, an edit-mode notice and an inline script and
 * style block. ExecuteAsync first derives the per-request state: the unlocked flag from the query
 * string, translated column titles, and the saved column layout parsed from the selected view
 * definition. It then writes the markup and builds the TreeList columns in saved order, with an
 * Ajax data source. Last, it writes the client functions those widgets call. Every element id and
 * client function name starts with the gridId string, so the widget event names and the script
 * functions must use the same prefix.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using Microsoft.AspNetCore.Mvc.Localization;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;
    using Pelbefen.Web.Console.Models.Common;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure;
#nullable restore
#line (1,2)-(1,49) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Linq.Expressions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (2,2)-(2,36) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Reflection;

#line default
#line hidden
#nullable disable
#nullable restore
#line (3,2)-(3,14) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Net;

#line default
#line hidden
#nullable disable
#nullable restore
#line (5,2)-(5,27) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Kendo.Mvc.UI;

#line default
#line hidden
#nullable disable
#nullable restore
#line (6,2)-(6,35) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (7,2)-(7,28) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.ComponentModel;

#line default
#line hidden
#nullable disable
#nullable restore
#line (9,2)-(10,49) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Pelbefen.Web.Console.Extensions;

using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line (11,2)-(11,29) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Pelbefen.Web.Console;

#line default
#line hidden
#nullable disable
#nullable restore
#line (12,2)-(12,24) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Pelbefen.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line (13,9)-(13,50) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (14,9)-(14,95) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"

#line default
#line hidden
#nullable disable

#nullable restore
#line (16,2)-(16,10) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System;

#line default
#line hidden
#nullable disable
#nullable restore
#line (17,2)-(17,31) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Collections.Generic;

#line default
#line hidden
#nullable disable
#nullable restore
#line (18,2)-(18,27) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Linq;

#line default
#line hidden
#nullable disable
#nullable restore
#line (19,2)-(19,34) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Threading.Tasks;

#line default
#line hidden
#nullable disable
#nullable restore
#line (20,2)-(20,36) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line (21,2)-(21,35) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (22,2)-(22,37) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Mvc.Abstractions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (23,2)-(23,40) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line (24,2)-(24,48) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
#nullable restore
#line (25,2)-(25,35) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Razor;

#line default
#line hidden
#nullable disable
#nullable restore
#line (26,2)-(26,40) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Html;

#line default
#line hidden
#nullable disable
#nullable restore
#line (27,2)-(27,31) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Kendo.Mvc.UI.Fluent;

#line default
#line hidden
#nullable disable
#nullable restore
#line (28,2)-(28,45) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using AutoMapper.Configuration.Annotations;

#line default
#line hidden
#nullable disable
#nullable restore
#line (29,2)-(29,31) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Kendo.Mvc.UI.Fluent;

#line default
#line hidden
#nullable disable
#nullable restore
#line (30,2)-(30,49) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.AspNetCore.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (31,2)-(31,28) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using System.Security.Claims;

#line default
#line hidden
#nullable disable
#nullable restore
#line (32,2)-(32,34) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line (35,2)-(35,95) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,2)-(36,51) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
using Microsoft.Extensions.Localization;

#line default
#line hidden
#nullable disable
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"1326ea91bf5ffc29b3b0da21542d7bd23f53c767543974e7949d6ce02f8f7f84", @"/Views/Shared/Components/HorizonTreeGrid/Default.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Shared_Components_HorizonTreeGrid_Default : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    {
        /// <summary>
        /// Context of the tag helper element being rendered; Begin sets it and End restores the
        /// enclosing one, so each Begin must be paired with an End.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs every tag helper registered on the current execution context and fills its output.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the lazily created scope manager below; it stays null until a tag
        /// helper element is first rendered.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The scope manager holds the page's StartTagHelperWritingScope and
        /// EndTagHelperWritingScope callbacks, so child content of a tag helper is written into its
        /// own buffer instead of straight into the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Creation is deferred to first use, so pages that render no tag helper never
                // allocate a manager.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Holds the edit-mode-info helper instance created while rendering; its enabled flag is
        /// copied from the unlocked state.
        /// </summary>
        private __Generated__EditModeInfoViewComponentTagHelper __EditModeInfoViewComponentTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole view in document order: server-side setup first, then the wrapper
        /// markup, the selection panel, the edit-mode notice, the TreeList, and finally the script
        /// and style blocks that reference the same gridId-prefixed names.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (670,1)-(1315,2) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"

    // Builds the raw HTML of one icon button for the action column header. The localized title is
    // HTML-encoded once and reused for aria-label, title and the screen-reader span, while
    // jsFunction and iconClasses go in unencoded, so callers pass fixed strings. Example:
    // btnTemplate("orgssaveAsPDF", "Export to PDF", "fal fa-file-pdf") gives a button whose
    // onclick is "orgssaveAsPDF()".
    string btnTemplate(string jsFunction, string titleKey, string iconClasses)
    {
        string text = WebUtility.HtmlEncode(Localizer[titleKey].Value);
        return $"<button aria-label=\"{text}\" type=\"button\" class=\"icon-btn\" onclick=\"{jsFunction}()\" title=\"{text}\"><i class=\"{iconClasses}\" style=\"font-size: 20px;\" aria-hidden=\"true\"></i><span class=\"sr-only\">{text}</span></button>";
    }
    // Edit mode depends only on whether the query string has the key Model.Key + "_unlocked",
    // whatever its value. Example: with Key "Users", "?Users_unlocked" or "?Users_unlocked=0" both
    // unlock. The flag drives the edit-mode CSS classes, the EditModeInfo component and the tab
    // activation in the DataBound script.
    bool unlocked = this.Context.Request.Query.ContainsKey(this.Model.Key + "_unlocked");

    // The grid name comes from ViewBag and prefixes every id and client function below; a
    // non-string value makes the cast throw, and a null one leaves the ids and names without a
    // prefix.
    var gridId = (string)ViewBag.GridName;

    // Builds the closed IStringLocalizer<T> type for the model's data type at run time and
    // resolves it from the container. The result is used later for column titles without a null
    // check, so that localizer type has to be registered.
    var localizer = (IStringLocalizer)Serviceprovider.GetService(typeof(IStringLocalizer<>).MakeGenericType(Model.DataType));
    // The new list can be reordered inside the Columns builder without changing the order of
    // Model.Columns.
    var gridColumns = this.Model.Columns.ToList();
    // Each data column's title is replaced, one awaited call at a time, by the TranslationService
    // result; the title set here is what the column builder later passes to the data type's
    // localizer.
    foreach (var dataColumn in
             gridColumns.OfType<GridDataColumn>())
    {
        dataColumn.Titled(await TranslationService.Translate(dataColumn.Title));
    }

    // Without a selected view definition, or when its UIConfigurations is null or empty, an empty
    // configuration is used, which leaves the columns in model order. Otherwise only the first
    // configuration entry's JSON is deserialized; later entries are ignored.
    var conf = this.Model.SelectedViewDefinition?.UIConfigurations?.Any() != true
        ? new GridConfiguration() { Columns = new List<ColumnConfiguration>() }
        : JsonConvert.DeserializeObject<GridConfiguration>(this.Model.SelectedViewDefinition.UIConfigurations[0].Value);
    // Null when the model does not implement IPelbefenGridCommands; the type check before the
    // button loop keeps that null from being dereferenced.
    var commands = this.Model as IPelbefenGridCommands;

#line default
#line hidden
#nullable disable
            // The wrapper div gets the extra classes edit-mode and k-shadow only when the page is
            // unlocked.
            WriteLiteral("\r\n<div");
            BeginWriteAttribute("class", " class=\"", 1681, "\"", 1746, 2);
            WriteAttributeValue("", 1689, "chart-wrapper", 1689, 13, true);
#nullable restore
#line (2806,36)-(2806,78) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
WriteAttributeValue(" ", 1702, unlocked ? "edit-mode k-shadow" : "", 1703, 43, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n    <div");
            BeginWriteAttribute("id", " id=\"", 1758, "\"", 1787, 2);
#nullable restore
#line (2807,13)-(2807,21) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
// The status div id is gridId + "selectionStatus", for example "orgsselectionStatus", which the
// client-side updateSelectionStatus call addresses by grid name.
WriteAttributeValue("", 1763, gridId, 1763, 9, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 1772, "selectionStatus", 1772, 15, true);
            EndWriteAttribute();
            // The div is a polite, atomic live region hidden with sr-only; its data-*-msg
            // attributes carry the localized texts that the status update reads, so screen readers
            // hear selection changes.
            WriteLiteral("\r\n         role=\"status\"\r\n         aria-live=\"polite\"\r\n         aria-atomic=\"true\"\r\n         data-selected-msg=\"");
#nullable restore
#line (2810,28)-(2810,64) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
      // Write HTML-encodes the localized text, so quotes in a translation cannot end the data
      // attribute early.
      Write(Localizer["Selected items"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         data-options-msg=\"");
#nullable restore
#line (2811,28)-(2811,65) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
      Write(Localizer["Available options:"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         data-cleared-msg=\"");
#nullable restore
#line (2812,28)-(2812,63) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
      Write(Localizer["Selection cleared."].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         class=\"sr-only\"></div>\r\n\r\n    <div");
            // The selection panel starts with display:none; onChange slides it down when at least
            // one key is selected and up when none are.
            BeginWriteAttribute("id", " id=\"", 2116, "\"", 2144, 2);
#nullable restore
#line (2815,13)-(2815,21) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
WriteAttributeValue("", 2121, gridId, 2121, 9, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 2130, "selectionPanel", 2130, 14, true);
            EndWriteAttribute();
            WriteLiteral(" class=\"k-card mb-3\" style=\"display:none;\">\r\n        <div class=\"k-card-body\" style=\"display:inline;\">\r\n            <div class=\"d-inline-flex align-items-center\">\r\n                <i class=\"fa-solid fa-list-check mr-2\"></i>\r\n                <span>\r\n                    ");
#nullable restore
#line (2820,21)-(2820,57) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
               Write(Localizer["Selected items"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(":\r\n                    <span");
            BeginWriteAttribute("id", " id=\"", 2476, "\"", 2507, 2);
#nullable restore
#line (2821,27)-(2821,35) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
// The span gridId + "selectionPanelTxt" receives the selected-key count from onChange.
WriteAttributeValue("", 2481, gridId, 2481, 9, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 2490, "selectionPanelTxt", 2490, 17, true);
            EndWriteAttribute();
            WriteLiteral("></span>\r\n                </span>\r\n            </div>\r\n            ");
#nullable restore
#line (2823,13)-(2823,535) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
       // The button name and its Click handler are the same string, gridId + "removeSelection";
       // the handler resolves to the client function of that name written in the script block.
       Write(Html.Kendo().Button()
        .Name(gridId + "removeSelection")
        .FillMode(ButtonFillMode.Link)
        .IconClass("fa-regular fa-x")
        .Content(Localizer["Remove selection"].Value)
        .Events(e => e.Click(gridId + "removeSelection"))
        .HtmlAttributes(new { title = Localizer["Remove selection"].Value, @class = "ml-3" })
    );

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n");
#nullable restore
#line (2831,13)-(2832,588) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
             // The clone button appears only when the data type implements IPelbefenCloneable. The
             // cloneSelection function it calls is written into the script in every case.
             if (typeof(IPelbefenCloneable).IsAssignableFrom(Model.DataType))
            {
                

#line default
#line hidden
#nullable disable
#nullable restore
#line (2834,17)-(2842,18) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
           // Clicking calls gridId + "cloneSelection", which collects the selected keys and
           // forwards them to the OnAction function as an array.
           Write(Html.Kendo().Button()
            .Name(gridId + "cloneSelection")
            .ThemeColor(ThemeColor.Secondary)
            .Content(Localizer["Clone"].Value)
            .IconClass("fa-regular fa-clone")
            .Events(e => e.Click(gridId + "cloneSelection"))
            .HtmlAttributes(new { title = Localizer["Clone"].Value, @class = "ml-3" })
    );

#line default
#line hidden
#nullable disable

#nullable restore
#line (2842,19)-(2843,13) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (2845,13)-(2855,13) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
            // Unlike the clone check, this tests the model's own runtime type rather than
            // Model.DataType.
            if (typeof(IPelbefenGridCommands).IsAssignableFrom(Model.GetType()))
            {
                foreach (var btn in commands.Buttons)
                {
                    // A button with a PermissionCode is skipped when the user lacks that
                    // permission; a button without a code is shown to every user.
                    if (btn.PermissionCode.HasValue && !User.HasPermission(btn.PermissionCode.Value))
                    {
                        continue;
                    }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line (2848,21)-(2852,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
               // Each command button uses btn.Event as its click handler name; a null Content
               // becomes an empty resource key. The icon classes are composed around btn.Icon, for
               // example "fa-trash" becomes "far fa-trash icon-16 mb-1".
               Write(Html.Kendo().Button()
                    .Name(btn.Name)
                    .ThemeColor(btn.ThemeColor)
                    .Content(Localizer[btn.Content ?? ""].Value)
                    .Events(e => e.Click(btn.Event))
                    .IconClass("far " + btn.Icon + " icon-16 mb-1")
                    .HtmlAttributes(new { title = Localizer[btn.Content ?? ""].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable

#nullable restore
#line (2852,27)-(2853,19) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("        </div>\r\n    </div>\r\n    ");
            // Opens the vc:edit-mode-info element with an empty body; its whole output comes from
            // the EditModeInfo view component.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:edit-mode-info", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1326ea91bf5ffc29b3b0da21542d7bd23f53c767543974e7949d6ce02f8f7f8415386", async() => {
            }
            );
            // The helper is created, registered on the current context and given enabled =
            // unlocked before it runs, so the component learns whether edit mode is on.
            __EditModeInfoViewComponentTagHelper = CreateTagHelper<__Generated__EditModeInfoViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__EditModeInfoViewComponentTagHelper);
            __EditModeInfoViewComponentTagHelper.enabled = unlocked;
            // Recording enabled as an attribute puts it in the context's attribute list, which is
            // what decides whether it reaches the component as an argument.
            __tagHelperExecutionContext.AddTagHelperAttribute("enabled", __EditModeInfoViewComponentTagHelper.enabled, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // After running, the empty child content is set only when the helper left the content
            // untouched; then the output is written and End restores the previous context.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n    ");
#nullable restore
#line (2860,5)-(3000,41) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
// A TreeList of ITreeNode rows named gridId. AutoBind(false) stops the widget from reading on
// initialization, leaving loading to the client script. When Model.Deffered is true, the widget's
// initialization script is deferred instead of being written next to its markup.
Write(Html.Kendo().TreeList<ITreeNode>()
    .Name(gridId)
    .AutoBind(false)
    .HtmlAttributes(new { @class = "k-overflow-hidden k-rounded-lg" })
    .Events(events =>
    {

        // Both names refer to functions in the script block, so renaming either side means
        // renaming the other; autoSizeColumns runs on every data bind and onChange on every
        // selection change.
        events.DataBound(gridId + "autoSizeColumns")
            .Change(gridId + "onChange");
    })
    .Columns(columns =>
    {

        // The 44 px selection checkbox column is added before the data columns, so it stays first
        // whatever the saved order is.
        if (this.Model.Checkboxes)
        {

        columns
            .Add()
            .Selectable()
            .Width(44);
        }

        
        // Columns are sorted by their position in the saved configuration. FindIndex returns -1
        // for a column the configuration does not list, so such columns come first, and OrderBy is
        // stable, so they keep their model order. Example: saved [B, A] with columns [A, B, C]
        // gives keys A=1, B=0, C=-1 and the order C, B, A.
        gridColumns = gridColumns.OrderBy(x =>
        {
            return conf.Columns
            .FindIndex(y =>
            {
                return y.Field == x.Name;
            });
        }).ToList<GridColumn>();

        foreach (GridColumn column in gridColumns)
        {
            if (column is GridDataColumn dataColumn)
            {
                // A column with no saved entry gets null here, which sends it to the DefaultWidth
                // branch instead of the saved width and visibility.
                var columnConfigurationSelector = conf?.Columns.FirstOrDefault(x => x.Field == dataColumn.Name);

                var selectedColumn = columns.Add()
                .Field(column.Name)
                .Title(dataColumn.Title != null ?  localizer.GetString(dataColumn.Title) : localizer.GetString(GetPropertyLocalizationName(column.Name)));
               
                if (columnConfigurationSelector != null)
                {
                    // A saved width that parses as an integer is set as pixels, for example "120"
                    // gives 120; any other text such as "20%" or "120px" is passed through as
                    // given.
                    if (columnConfigurationSelector.Width != null)
                    {
                        int intVar;
                        bool isInt = int.TryParse(columnConfigurationSelector.Width, out intVar);
                        if (isInt)
                        {
                            selectedColumn.Width(intVar);
                        }
                        else
                        {
                            selectedColumn.Width(columnConfigurationSelector.Width);
                        }
                    }
                    // The saved Hidden flag overwrites the column object's own flag, which is
                    // applied when the column's visibility is set below.
                    dataColumn.Hidden = columnConfigurationSelector.Hidden;
                }
                else
                {
                    // DefaultWidth applies only when the column has no saved entry; a saved entry
                    // with a null Width leaves the column without a set width.
                    if (dataColumn.DefaultWidth.HasValue)
                        selectedColumn.Width(dataColumn.DefaultWidth.Value);
                }

                if (!string.IsNullOrWhiteSpace(dataColumn.EditorTemplate))
                {
                    selectedColumn.Editor(dataColumn.EditorTemplate);
                }

                // Only one template is applied, in this order: details column, then HasTemplate,
                // then HasTemplateId. The client template passes the column name only when the
                // first segment of its path is set on the row; for "Customer.Name" it tests
                // data.Customer, so a row without a customer passes null instead of failing on the
                // nested field.
                if (column is GridDetailsColumn detailsColumn)
                {
                    selectedColumn.Template($"#=treeListDataItemDetailsTemplate(data.Id, '{dataColumn.TemplateName}', data.{column.Name.Split('.').First()} ? '{column.Name}' : null, '{gridId}', '{detailsColumn.DetailsLink}')#");
                }
                else if (dataColumn.HasTemplate)
                {
                    // Same call as the details template but without the details link argument.
                    selectedColumn.Template($"#=treeListDataItemTemplate(data.Id, '{dataColumn.TemplateName}', data.{column.Name.Split('.').First()} ? '{column.Name}' : null, '{gridId}')#");
                }
                else if (dataColumn.HasTemplateId)
                {
                    // Uses a client template taken from the page element with this id instead of
                    // an inline template string.
                    selectedColumn.TemplateId(dataColumn.TemplateIdentificator);                    
                }

                if (!string.IsNullOrWhiteSpace(dataColumn.DataFormat))
                {
                    selectedColumn.Format(dataColumn.DataFormat);
                }

                // Visibility and sorting are applied after the templates, so the saved Hidden flag
                // from above takes effect here.
                selectedColumn.Hidden(dataColumn.Hidden);
                selectedColumn.Sortable(dataColumn.IsSortable);

                // For this key the column gets a row filter cell using "contains". A MinLength of
                // 9999 characters keeps the suggestion list from opening for any realistic input,
                // which pairs with the grid-wide row filter mode set for the same key.
                if(this.Model.Key == "TreeListOrganizationalStructures")
                {
                    selectedColumn.Filterable(
                    filter => filter.Cell(cell =>
                    {
                        cell.Operator("contains")
                            .ShowOperators(false)
                            .MinLength(9999)
                            .SuggestionOperator(FilterType.Contains);
                    })
                );
                }
                else
                {
                    selectedColumn.Filterable(dataColumn.IsFilterable);
                }              
            }
            else if (column is GridActionColumn actionColumn)
            {
                // The action column's cell template holds one button per action, and its header
                // holds the Excel and PDF export buttons, whose onclick targets are gridId +
                // "saveAsExcel" and gridId + "saveAsPDF" in the script block.
                var col = columns.Add()
                    .Template(GetActionTemplate(gridId, actionColumn))
                    .HeaderTemplate(btnTemplate($"{gridId}saveAsExcel", "Browser xls export", "fal fa-file-excel k-text-success") +
                                    btnTemplate($"{gridId}saveAsPDF", "Export to PDF", "fal fa-file-pdf k-text-error"))
                    .Filterable(false);
                col.Title("[crudActions]");
            }
        }
    })
    .Filterable(filter => {
        // The same key selects the row filter mode to match its column filter cells; every other
        // grid uses filter menus.
        if(this.Model.Key == "TreeListOrganizationalStructures") {
            filter.Mode("row");
        } else {
            filter.Mode("menu");
        }
    })
    .Sortable()
    .ColumnMenu(c =>
    {
        // The column menu gives sorting, column show and hide, and filtering for each column.
        c.Sortable(true)
        .Columns(true)
        .Filterable(true);
        })
    .DataSource(dataSource =>
    {
        // A local data source stops rendering with NotSupportedException; only the Ajax source
        // configures a Read action.
        if (this.Model.DataSource is LocalGridDataSource)
        {
            throw new NotSupportedException();
        }
        else if (this.Model.DataSource is AjaxGridDataSource ajaxSource)
        {       
            // Route values are passed to the read action only when the source supplies them.
            if (ajaxSource.RouteData == null)
            {
                dataSource
                    .Read(r => r.Action(ajaxSource.ReadAction, ajaxSource.ReadController));
            }
            else
            {
                dataSource
                   .Read(r => r.Action(ajaxSource.ReadAction, ajaxSource.ReadController, ajaxSource.RouteData));
            }
            
            if (this.Model.DataSource is AjaxGridDataSource || this.Model.Key == "TreeListOrganizationalStructures")
            {
                // Sorting, filtering and paging are left to the server; rows are keyed by "Id",
                // linked through ITreeNode.ParentId and start collapsed. Each data column is
                // declared as a model field with the type returned by GetReturnType.
                dataSource
                    .ServerOperation(true)
                    .Model(m =>
                    {
                        m.Id("Id");
                        m.ParentId(x => ((ITreeNode)x).ParentId);
                        m.Expanded(false);
                        foreach (var field in Model.Columns.OfType<GridDataColumn>())
                        {
                            m.Field(field.Name, field.GetReturnType(Model));
                        }
                    });
            }
            else
            {
                dataSource
                    .ServerOperation(false)
                    .Model(m =>
                    {
                        m.Id("Id");
                        m.ParentId(x => ((ITreeNode)x).ParentId);
                        m.Expanded(true);
                        foreach (var field in Model.Columns.OfType<GridDataColumn>())
                        {
                            m.Field(field.Name, field.GetReturnType(Model));
                        }
                    });
            }
            // A non-blank SortField adds an initial sort; any direction other than Ascending sorts
            // descending.
            if (!string.IsNullOrWhiteSpace(Model.SortField))
            {
                // override sorting..
                if (Model.SortDirection == Kendo.Mvc.ListSortDirection.Ascending)
                    dataSource.Sort(x => x.Add(Model.SortField).Ascending());
                else
                    dataSource.Sort(x => x.Add(Model.SortField).Descending());
            }
        }
        
    })
    .Resizable()
    .Reorderable()
    .Deferred(this.Model.Deffered)
    );

#line default
#line hidden
#nullable disable
            // Every client function below is named gridId plus a suffix, for example
            // "orgsremoveSelection", so several tree grids on one page keep separate handlers.
            WriteLiteral(@"
</div>


<script>
    function ");
#nullable restore
#line (3006,13)-(3006,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Clears both the wrapper's _selectedIds map and the widget selection, hides the panel
            // and announces a count of 0.
            WriteLiteral("removeSelection(e){\r\n        var grid = new TreeList(\'");
#nullable restore
#line (3007,29)-(3007,38) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                             Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        grid.component._selectedIds = {};
        grid.component.clearSelection();
        $('#");
#nullable restore
#line (3009,14)-(3009,23) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("selectionPanel\').slideUp(100);\r\n        updateSelectionStatus(\'");
#nullable restore
#line (3010,32)-(3010,41) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', 0);\r\n    }\r\n\r\n    function ");
#nullable restore
#line (3013,13)-(3013,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Reads the selected key names, sends them as an array to OnAction with "clone", then
            // clears the selection and hides the panel as removeSelection does.
            WriteLiteral("cloneSelection(e){\r\n\r\n        var grid = new TreeList(\'");
#nullable restore
#line (3015,33)-(3015,42) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                             Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');

        var selected = grid.selectedKeyNames();//.getSelectedIds();

        console.log(selected);

    ");
#nullable restore
#line (3022,5)-(3022,14) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("OnAction(\'clone\', selected);\r\n\r\n        grid.component._selectedIds = {};\r\n        grid.component.clearSelection();\r\n        $(\'#");
#nullable restore
#line (3025,14)-(3025,23) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("selectionPanel\').slideUp(100);\r\n    }\r\n\r\n    function ");
#nullable restore
#line (3028,13)-(3028,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Shows or hides the selection panel by selected-key count, writes the count into the
            // panel text and the live region, then sends the current row's id and data through
            // HorizonGrid.sendSelect when a row is selected.
            WriteLiteral(@"onChange(e) {
        console.log('on change');
        var grid = new TreeList('");
#nullable restore
#line (3030,34)-(3030,43) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                            Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var selectedKeys = grid.selectedKeyNames();

        //grid.sendChecks(selectedKeys);
        console.log(selectedKeys);

        if (selectedKeys.length > 0) {
            console.log('show');

            $('#");
#nullable restore
#line (3036,18)-(3036,27) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("selectionPanel\').slideDown(100);\r\n            $(\'#");
#nullable restore
#line (3037,17)-(3037,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("selectionPanelTxt\').html(selectedKeys.length);\r\n        }\r\n        else {\r\n            console.log(\'hide\');\r\n            $(\'#");
#nullable restore
#line (3040,17)-(3040,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("selectionPanel\').slideUp(100);\r\n        }\r\n\r\n        updateSelectionStatus(\'");
#nullable restore
#line (3043,32)-(3043,41) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', selectedKeys.length);\r\n\r\n        var data = this.dataItem(this.select());\r\n\r\n        if (data) {\r\n\r\n            console.log(`On grid \'");
#nullable restore
#line (3048,24)-(3048,33) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                        Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' selected row \'${data.id}\'`);\r\n            var grid = new HorizonGrid(\'");
#nullable restore
#line (3049,42)-(3049,51) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                               Write(gridId);

#line default
#line hidden
#nullable disable
            // On document ready the data and saved settings load through loadData. When Maximize
            // is true the scroll area is capped at the viewport height minus 380 px; with a
            // clientHeight of 1000 that is 620px.
            WriteLiteral("\');\r\n            grid.sendSelect(data.id, data);\r\n        }\r\n    }\r\n\r\n    $(function () {\r\n    ");
#nullable restore
#line (3054,5)-(3054,14) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("loadData(null);\r\n\r\n    if (\'");
#nullable restore
#line (3056,9)-(3056,32) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
  // The boolean is written as "True" or "False", which is what the client compares against.
  Write(Model.Maximize);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\')\r\n    {\r\n        if ($(\"#");
#nullable restore
#line (3058,17)-(3058,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-grid-content.k-auto-scrollable\").length > 0){\r\n            $(\"#");
#nullable restore
#line (3059,17)-(3059,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-grid-content.k-auto-scrollable\")[0].style.maxHeight = (document.documentElement.clientHeight - 380) + \"px\"\r\n        }\r\n    }\r\n    });\r\n\r\n    function ");
#nullable restore
#line (3063,13)-(3063,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // An array of ids, as sent by cloneSelection, is passed on as-is with no data item; a
            // single id is resolved through dataSource.get and sent with its row. The handler then
            // stops propagation of the current event.
            WriteLiteral("OnAction(actionName, itemId) {\r\n        var dataItem = $(\'#");
#nullable restore
#line (3064,29)-(3064,38) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\"kendoTreeList\").dataSource.get(itemId);\r\n\r\n        if (Array.isArray(itemId)) {\r\n            //console.log(`On grid \'");
#nullable restore
#line (3067,35)-(3067,44) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' action has been ivoked \'${actionName}\' for \'${dataItem?.Id}\'`);\r\n            var handled = new HorizonTreeList(\'");
#nullable restore
#line (3068,50)-(3068,59) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                            Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').sendCallback(actionName, itemId, null);\r\n        }\r\n        else {\r\n            //console.log(`On grid \'");
#nullable restore
#line (3071,35)-(3071,44) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' action has been ivoked \'${actionName}\' for \'${dataItem?.Id}\'`);\r\n            var handled = new HorizonTreeList(\'");
#nullable restore
#line (3072,50)-(3072,59) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                            Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').sendCallback(actionName, dataItem?.Id, dataItem);\r\n        }\r\n\r\n        event.stopPropagation();\r\n    }\r\n    \r\n    function ");
#nullable restore
#line (3077,13)-(3077,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Returns at once if the column selection ListBox already exists, so repeated calls do
            // not reload settings. Otherwise it loads the settings for the selected view
            // definition, applies them with any error swallowed, builds a draggable ListBox with a
            // checkbox for each titled column, checked when visible, and refreshes the tree list.
            WriteLiteral(@"loadData(e) {

        if ($('#");
#nullable restore
#line (3079,18)-(3079,27) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"columnSelection').data('kendoListBox')) {
            return;
        }

        var treeList = new HorizonTreeList('");
#nullable restore
#line (3083,45)-(3083,54) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');


        HorizonGridConfiguration.loadConfigurationFromServer('");
#nullable restore
#line (3086,63)-(3086,97) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                                       // The view definition id is written inside a quoted
                                                       // JavaScript string and passed to the server lookup
                                                       // of saved settings.
                                                       Write(Model.SelectedViewDefinitionId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', function (gridSettings) {

            console.log('loaded grid settings');
            console.log(gridSettings);

            if (gridSettings) {
                try {
                    treeList.applyConfiguration(gridSettings);
                    console.log('applied tree grid settings')
                } catch { }
            }


            $('#");
#nullable restore
#line (3099,17)-(3099,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("columnSelection\').kendoListBox({\r\n                draggable: true,\r\n                dataSource: treeList.getTitledColumns(),\r\n                template: \'<i class=\"fas fa-arrows-alt\"></i>&nbsp;&nbsp;<input type=\"checkbox\" name=\"#:data.field#\" #:!data.hidden ? \"checked\" : \"\" #>&nbsp;#:data.title#</input>\'\r\n            });\r\n\r\n            treeList.refresh();\r\n        });\r\n\r\n    }\r\n\r\n    var ");
#nullable restore
#line (3109,9)-(3109,18) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // True until the end of the first autoSizeColumns call, so the tab activation inside
            // it runs only for the first data bind.
            WriteLiteral(@"firstDataLoad = true;
    function ");
#nullable restore
#line (3110,13)-(3110,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Runs on every data bind: fits the last column, turns on keyboard expand and collapse
            // with a localized label, and makes each column menu button focusable with an
            // aria-label built from the column title.
            WriteLiteral("autoSizeColumns(e) {\r\n        //");
#nullable restore
#line (3111,11)-(3111,20) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("removeSelection(e);\r\n        console.log(\'tree list autosize (");
#nullable restore
#line (3112,41)-(3112,50) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(")\');\r\n        var treeList = new HorizonTreeList(\'");
#nullable restore
#line (3113,46)-(3113,55) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        treeList.autoFitLastColumn();\r\n        treeList.enableKeyboardToggle(");
#nullable restore
#line (3115,39)-(3115,87) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                // Json.Serialize produces a quoted and escaped JavaScript string
                                // literal, so quotes in the translation do not break the script.
                                Write(Json.Serialize(Localizer["Expand or collapse"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral(");\r\n\r\n        // Menu kolumny (sortowanie, filtr) dostępne z klawiatury - jak w HorizonGrid\r\n        var columnMenuLabelFormat = ");
#nullable restore
#line (3118,37)-(3118,87) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                  // The client replaces "{0}" with the column title using
                                  // String.replace with a string pattern, which changes only the
                                  // first occurrence.
                                  Write(Json.Serialize(SharedLocalizer["Column options: {0}"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n        e.sender.wrapper.find(\'.k-grid-column-menu\').each(function () {\r\n            var $th = $(this).closest(\'th\');\r\n            var columnTitle = $th.attr(\'data-title\') || $.trim($th.find(\'.k-column-title\').text());\r\n\r\n            $(this)\r\n                .removeAttr(\'aria-hidden\')\r\n                .removeAttr(\'tabindex\')\r\n                .attr(\'aria-label\', columnMenuLabelFormat.replace(\'{0}\', columnTitle));\r\n        });\r\n\r\n");
#nullable restore
#line (3127,17)-(3137,28) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                 // This block is written only when the page is unlocked and the model is editable.
                 // On the first data bind it finds the TabStrip holding the grid and selects that
                 // tab; index returns -1 when the content is not found, and the guard skips
                 // tabIndex being -1 or tabStrip being absent.
                 if (unlocked && this.Model.Editable)
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    if(");
#nullable restore
#line (3129,26)-(3129,35) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("firstDataLoad){\r\n                        var tabContent = $(\"#");
#nullable restore
#line (3130,47)-(3130,56) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").closest(\".k-tabstrip-content\");\r\n                        var tabStrip = tabContent.closest(\".k-tabstrip\").data(\"kendoTabStrip\");\r\n                        var tabIndex = tabStrip?.element.find(\"> .k-tabstrip-content\").index(tabContent);\r\n\r\n                        // Activate the tab\r\n                        if (tabStrip && tabIndex >= 0) {\r\n                            console.log(tabIndex);\r\n                            tabStrip.select(tabIndex);\r\n                        }\r\n                    }\r\n            ");
#nullable restore
#line (3137,19)-(3137,26) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                }

#line default
#line hidden
#nullable disable
            WriteLiteral("        ");
#nullable restore
#line (3138,9)-(3138,18) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            // Reset at the end of every call, so later data binds skip the first-load block.
            WriteLiteral("firstDataLoad = false;\r\n    }\r\n\r\n\r\n    function ");
#nullable restore
#line (3142,13)-(3142,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Clears the saved configuration for this grid through HorizonGridConfiguration, then
            // reloads the page so the grid is rebuilt.
            WriteLiteral("resetConfiguration() {\r\n        HorizonGridConfiguration.resetConfiguration(\'");
#nullable restore
#line (3143,51)-(3143,60) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
                                                Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        location.reload();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (3146,13)-(3146,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Target of the Excel export button in the action column header.
            WriteLiteral("saveAsExcel() {\r\n        $(\'#");
#nullable restore
#line (3147,14)-(3147,23) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\'kendoTreeList\').saveAsExcel();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (3150,13)-(3150,22) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            // Target of the PDF export button in the action column header.
            WriteLiteral("saveAsPDF() {\r\n        $(\'#");
#nullable restore
#line (3151,14)-(3151,23) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            // The auto height overrides the scroll area's fixed height, so the inline maxHeight
            // set for maximized grids is what limits it, and the 60px minimum keeps an empty grid
            // visible.
            WriteLiteral("\').data(\'kendoTreeList\').saveAsPDF();\r\n    }\r\n</script>\r\n\r\n\r\n<style>\r\n    #");
#nullable restore
#line (3156,9)-(3156,18) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-grid-content.k-auto-scrollable {\r\n        height: auto !important;\r\n    }\r\n\r\n    #");
#nullable restore
#line (3160,9)-(3160,18) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-grid-content {\r\n        min-height: 60px;\r\n    }\r\n\r\n</style>\r\n");
        }
        #pragma warning restore 1998
#nullable restore
#line (48,3)-(55,70) "/Views/Shared/Components/HorizonTreeGrid/Default.cshtml"

    /// <summary>
    /// Looks up a public property of Model.DataType by name and returns its Display name, or the
    /// name itself when there is no such property or attribute. A dotted path such as
    /// "Customer.Name" finds no property and comes back unchanged.
    /// </summary>
    private string GetPropertyLocalizationName(string property)
    {
        var attr = Model.DataType.GetProperty(property)?.GetCustomAttributes(typeof(DisplayAttribute), true).FirstOrDefault() as DisplayAttribute;
        return attr?.Name ?? property;
    }

    /// <summary>
    /// Wraps the buttons of every action in one div, joined by &amp;nbsp;. With two actions the
    /// result is "&lt;div ...&gt;first&amp;nbsp;second&lt;/div&gt;"; with none it is an empty div.
    /// </summary>
    private string GetActionTemplate(string gridId, GridActionColumn column)
    {
        return "<div class='d-inline-flex grid-action-buttons icons'>" +
            string.Join("&nbsp;", GetButtons()) + "</div>";

        IEnumerable<string> GetButtons()
        {
            // The local iterator runs lazily inside string.Join, so each action is read and
            // localized while the template string is built.
            foreach (GridAction action in column.Actions)
            {

                // The shared-resource title passes through EncodeForKendoAttr before it goes into
                // the single-quoted title and aria-label attributes.
                string encoded = SharedLocalizer[action.Name].Value.EncodeForKendoAttr();
                // #:data.Id# is filled in by the Kendo template for each row, so a row with Id 42
                // and action "edit" calls orgsOnAction('edit','42'). ActionName and Icon are
                // inserted as given.
                yield return $"<button type='button' class='ox-octagon k-button k-button-md k-button-rectangle k-rounded-md k-button-solid k-button-solid-base' onclick=\"{gridId}OnAction('{action.ActionName}','#:data.Id#')\" title='{encoded}' aria-label='{encoded}'>" +
                    // icon
                    $"<i class='{action.Icon}' aria-hidden='true'></i>" + "</button>";
            }
        }
    }

#line default
#line hidden
#nullable disable
        /// <summary>
        /// The properties marked with RazorInject are set from the service container before
        /// ExecuteAsync runs: Localizer serves this view's own strings, SharedLocalizer the shared
        /// resource, and Serviceprovider the data type's localizer lookup.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::System.IServiceProvider Serviceprovider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; }
        /// <summary>
        /// Renders the vc:edit-mode-info element by invoking the EditModeInfo view component and
        /// passing on its enabled attribute.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:edit-mode-info")]
        public class __Generated__EditModeInfoViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            /// <summary>
            /// The view component helper comes from the container; each instance keeps it for its
            /// single render.
            /// </summary>
            public __Generated__EditModeInfoViewComponentTagHelper(
                global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            /// <summary>
            /// Filled by the framework with the current view context, not bound from a markup
            /// attribute.
            /// </summary>
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBound]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContext]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public bool enabled { get; set; }
            /// <summary>
            /// The helper is contextualized with the page's ViewContext before the component is
            /// invoked. Setting TagName to null drops the vc:edit-mode-info wrapper, so only the
            /// component's HTML is written.
            /// </summary>
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
global::Microsoft.AspNetCore.Html.IHtmlContent __primaryResult = await __helper.InvokeAsync("EditModeInfo", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__primaryResult);
            }
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "RedundantNameQualifier")]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedParameter.Local")]
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                global::System.Collections.Generic.Dictionary<string, object> __args = new global::System.Collections.Generic.Dictionary<string, object>();
                // Without an enabled attribute the dictionary stays empty and the component is
                // invoked with no arguments.
                if (__context.AllAttributes.ContainsName("enabled"))
                {
                    __args["enabled"] = enabled;
                }
                return __args;
            }
        }
    }
}
#pragma warning restore 1591
