/*
 * Renders a kanban task board for an IKanbanReport model, with its toolbar, a filter panel, a
 * column and group settings panel and a pager. Grouping and sorting choices come from the query
 * string first, then from the first saved UI configuration, then from defaults. Server-side C#
 * resolves the category column, translates titles and splits category data into visible and
 * invisible groups. The board and the pager share one items data source, both with
 * AutoBind(false), so no cards load until the ready handler has set the filter and sort and called
 * taskboard.load(). When Model.Key is 'KanbanIssues', the data source's update transport is
 * wrapped so that moving a card between status, priority or assignee groups can first check for a
 * closing status or show a change form.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Dynamic.Core;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.RegularExpressions;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using Pelbefen.Web.Console.Views;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
#nullable restore
#line (1,2)-(15,17) "Views/_ViewImports.cshtml"
using Newtonsoft.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line (17,2)-(17,25) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Antiforgery;

#line default
#line hidden
#nullable disable
#nullable restore
#line (18,2)-(18,24) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (19,2)-(19,30) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line (20,2)-(20,34) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line (21,2)-(21,38) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
#nullable restore
#line (23,2)-(23,45) "Views/_ViewImports.cshtml"
using Microsoft.Extensions.Configuration;

#line default
#line hidden
#nullable disable
#nullable restore
#line (24,2)-(24,38) "Views/_ViewImports.cshtml"
using Microsoft.Extensions.Logging;

#line default
#line hidden
#nullable disable
#nullable restore
#line (27,2)-(27,26) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (28,2)-(28,33) "Views/_ViewImports.cshtml"
using Pelbefen.Web.Console;

#line default
#line hidden
#nullable disable
#nullable restore
#line (29,2)-(29,22) "Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line (30,2)-(30,29) "Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Services;

#line default
#line hidden
#nullable disable
#nullable restore
#line (31,2)-(31,36) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (32,2)-(32,40) "Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (33,2)-(33,26) "Views/_ViewImports.cshtml"
using Pelbefen.Web.ApiClient;

#line default
#line hidden
#nullable disable
#nullable restore
#line (34,2)-(34,36) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (35,2)-(35,29) "Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models.Settings;

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,2)-(36,27) "Views/_ViewImports.cshtml"
using FastReport.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line (37,2)-(37,35) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (38,2)-(38,65) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (39,2)-(39,58) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (40,2)-(40,32) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (41,2)-(41,46) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (42,2)-(42,35) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (43,2)-(43,32) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (44,2)-(44,31) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (45,2)-(45,34) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (46,2)-(46,29) "Views/_ViewImports.cshtml"
using Microsoft.Extensions.Hosting;

#line default
#line hidden
#nullable disable
#nullable restore
#line (47,2)-(47,38) "Views/_ViewImports.cshtml"
using Microsoft.Extensions.Configuration;

#line default
#line hidden
#nullable disable
#nullable restore
#line (48,2)-(48,66) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (49,2)-(49,56) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (50,2)-(50,42) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (51,2)-(51,35) "Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"a8bf389dca922ed62d8b7585b887ec385c049d517b652d58d5a4160cab968f77", @"/Views/Shared/Components/HorizonKanban/Default.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Components/HorizonKanban/Default.cshtml")]
    #nullable restore
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Shared_Components_HorizonKanban_Default : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IKanbanReport>
    #nullable disable
    {
        /// <summary>
        /// Context of the tag helper element being processed; each vc: element replaces it with
        /// Begin and restores the outer one with End, so the two calls must stay paired.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the tag helpers that have been added to the current execution context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the lazily created scope manager below; stays null until the first tag
        /// helper element is written.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The manager is created on first use with the page's writing-scope callbacks, so
                // a tag helper's child content is captured into a buffer instead of going straight
                // to the response.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Created fresh through CreateTagHelper for the edit-mode-info element, then given the
        /// enabled value before it runs.
        /// </summary>
        private __Generated__EditModeInfoViewComponentTagHelper __EditModeInfoViewComponentTagHelper;
        /// <summary>
        /// Created fresh for the horizon-filter element and handed Model.Filter before it runs.
        /// </summary>
        private __Generated__HorizonFilterViewComponentTagHelper __HorizonFilterViewComponentTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole page in one pass: C# setup first, then markup, widgets and script text
        /// in document order. The issue configuration, the title translations and the two view
        /// components are awaited along the way.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
#nullable restore
#line (1,16)-(3,1) "/Views/Shared/Components/HorizonKanban/Default.cshtml"

    // Only the first UI configuration is read. Without a view or one, kanbanSettings is null and every
    // setting falls back to the query string or the defaults below.
    var kanbanSettings = Model.SelectedViewDefinition?.UIConfigurations?.FirstOrDefault()?.ToKanbanSettings();
    // A grouping in the URL beats the saved one. For example, ?grouping=IssueStatusNumericId
    // overrides a saved Grouping of IssuePriorityNumericId. If both are null, the first category
    // column is chosen further down.
    var selectedGrouping = Context.Request.Query["grouping"].FirstOrDefault() ?? kanbanSettings?.Grouping;    
    // Used as the board's element id and as a prefix for script function names such as autoSize,
    // dataBound and OnAction. The key therefore has to be usable inside a JavaScript identifier.
    var taskboardName = Model.Key ?? "";
    // For example, a Key of "KanbanIssues" gives "KanbanIssues_items_ds". The board, the pager and
    // the requestStart handler all refer to this one name.
    var itemsDataSourceName   = Model.Key + "_items_ds";
    
    // Order of the group columns themselves: "asc", "desc" or "user". The onSortingChanged buttons
    // write this value, and it defaults to "asc".
    var selectedSorting = Context.Request.Query["sortingDir"].FirstOrDefault() ?? kanbanSettings?.SortDir ?? "asc";
    // Field used to order cards inside each column. When null, the first sortable data column is
    // used further down.
    var selectedInnerSorting = Context.Request.Query["innerSorting"].FirstOrDefault() ?? kanbanSettings?.InnerSorting;
    // Card sort direction. Any value other than "asc" selects the descending toolbar button, and
    // the value is written as-is into the initial client-side sort.
    var selectedInnerSortingDir = Context.Request.Query["innerSortingDir"].FirstOrDefault() ?? kanbanSettings?.InnerSortingDir ?? "asc";
    
    
    // These two flags come only from the saved settings. The checkboxes show them, but nothing in
    // the query string changes them.
    var includeNullGroup = kanbanSettings?.IncludeNullGroup ?? false;
    var hideEmptyValues = kanbanSettings?.HideEmptyValues ?? false;
    // True only when a saved grouping exists and the current grouping differs from it. For
    // example, saved "A" with ?grouping=B gives true, while no saved settings gives false. When
    // true, the saved visible group ids belong to another column and are ignored when filtering
    // groups below.
    var categoryColumnChanged = selectedGrouping != kanbanSettings?.Grouping && kanbanSettings?.Grouping != null;
    
    // The toolbar id is rebuilt in updateInnerSort as Model.Key + "_toolbar", so both places must
    // keep the same suffix.
    var itemsPagerName   =  Model.Key + "_pager"; 
    var kanbanToolbarName = Model.Key + "_toolbar"; 
    
    var filterKeyName = Model.Filter.Key;
    
    
    // Serialized into the page as the issue update script's config object. It stays null unless
    // the model is an IssueKanbanVM.
    object IssueModel = null; 
    Guid? DefaultAssigneePerson = null;
    
    // Only issue kanban models load the issue general configuration and the default assignee
    // relation id. Both calls are awaited here, before any markup is written.
    if(Model is IssueKanbanVM ikanban){
        var issueGeneralSettings = await apiContext.Configuration.GetIssueGeneralConfiguration();
        IssueModel = issueGeneralSettings;
        // Id of the relation context with the Assignee system code, or null when none is returned.
        // It is later written into the assignee change-form call as a quoted string.
        DefaultAssigneePerson = (await apiContext.IssueRelationContexts.GetBySystemCodeAsync(Pelbefen.Shared.IssuePersonRelationContextCode.Assignee))?.Id;   
    }
    
    
    
    // The localizer's type argument is known only at runtime from Model.DataType, so the closed
    // IStringLocalizer<T> type is built by reflection and resolved from the service provider.
    Type domainType = typeof(IStringLocalizer<>).MakeGenericType(Model.DataType);
    IStringLocalizer Localize = (IStringLocalizer)Serviceprovider.GetService(domainType);

    // With no grouping from the URL or the saved settings, the first category column is used.
    // First() needs the model to supply at least one category column.
    if (selectedGrouping == null)
    {
        selectedGrouping = Model.CategoryColumns.First().Name;
    }
    if (selectedInnerSorting == null)
    {
        // The default card sort is the first sortable data column. This step needs at least one
        // GridDataColumn with IsSortable set.
        selectedInnerSorting = Model.GetColumns().OfType<GridDataColumn>().FirstOrDefault(x => x.IsSortable).Name;
    }
    // Matching is by exact Name, so a grouping value taken from the URL has to equal the name of
    // one of the category columns.
    var categoryColumn = Model.CategoryColumns.FirstOrDefault(x => x.Name == selectedGrouping);
    // Custom group order is applied to an in-memory list on the server, so it is offered only when
    // the category data is local.
    var customGroupOrderSupported = categoryColumn.DataSource is LocalGridDataSource;
    
    // Without local category data the "user" button is hidden, so a requested "user" order falls
    // back to "asc" and the toolbar never selects a hidden button.
    if (!customGroupOrderSupported && selectedSorting == "user")
    {
        selectedSorting = "asc";
    }

    // Saved ids of the groups the user chose to show. An empty list means no saved selection.
    var visibleGroupIds = kanbanSettings?.VisibleGroupIds ?? new List<Guid>();


    
    // Edit mode is on when the model says so or when the query contains the key {Key}_unlocked
    // with any value. For example, ?KanbanIssues_unlocked unlocks the KanbanIssues board.
    var gridUnlocked = Model.Unlocked || Context.Request.Query.ContainsKey(Model.Key + "_unlocked");

    

    

    // Materialized once, then reused for the visible/hidden split, the sort dropdown and the
    // column settings list boxes.
    var columns = Model.GetColumns().ToList();
    foreach (var column in columns.OfType<GridDataColumn>())
    {
    // The first Titled stores the TranslationService result. The next line then overwrites it with
    // the localizer's text, using that translated title as the key, or the property's Display name
    // when the title is null.
    column.Titled(await TranslationService.Translate(column.Title) as string);
        column.Titled(column.Title != null ? Localize.GetString(column.Title) :Localize.GetString(this.GetPropertyLocalizationName(column.Name)));
        // Hidden state comes from the model, and it decides whether a column shows on cards or
        // starts in the hidden columns list.
        column.Hidden = Model.IsColumnHidden(column.Name);
    }
    
    var categoryColumns = Model.CategoryColumns.ToList();
    foreach (var column in  categoryColumns  )
    {
    // Same two-step titling as for data columns, so the grouping dropdown shows localized names.
    column.Titled(await TranslationService.Translate(column.Title) as string);
        column.Titled(column.Title != null ? Localize.GetString(column.Title) : Localize.GetString(GetPropertyLocalizationName(column.Name)));
    }
    
    // The grouping dropdown lists category columns alphabetically by their final title.
    categoryColumns = 
    categoryColumns.OrderBy(x=>x.Title).ToList();
    
var visibleColumns = columns.OfType<GridDataColumn>().Where(x => x.Hidden == false).ToList();
if (kanbanSettings != null)
{
// Reorders the visible columns by their position in the saved column list. FindIndex gives -1 for
// columns not saved, so they sort first. For example, saved [B, A] with visible A, B, C yields C,
// B, A.
visibleColumns = visibleColumns.OrderBy(x => kanbanSettings.Columns.FindIndex(y => y.Field == x.Name)).ToList();
}
var hiddenColumns = columns.OfType<GridDataColumn>().Where(x => x.Hidden == true).ToList();
// When the model has an action column, each card gets an action menu built from its actions.
var crudColumn = Model.Columns.OfType<GridActionColumn>().FirstOrDefault();



#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n");

// Card template. The ${...} parts are evaluated in the browser for each card's data item, while
// the C# around them decides which parts exist.
var taskboards = Html.Kendo().Template();
taskboards.AddHtml("<div class='k-card-header k-hbox' data-command='SelectCardCommand' style='user-select: none;'>");
taskboards.AddHtml("<a class='k-link'>");
// Shows the card number in bold and the subject below it. A null Subject prints as an empty
// string.
taskboards.AddHtml("<b>${data.Number}</b>&nbsp;<br/>${data.Subject ?? ''}");
taskboards.AddHtml("</a>");
taskboards.AddHtml("<span class='k-spacer'></span>");
if (crudColumn != null)
{
    // One menu button per card, named and tagged with the item's Id. It starts hidden and becomes
    // visible on hover or selection through the card-buttons CSS rules, and a click calls the
    // board's OnAction handler.
    taskboards.AddComponent(x => x.DropDownButton()
        .Icon("more-vertical")
        .Name("${data.Id}")
        .HtmlAttributes(new { data_id = "${data.Id}", style = "visibility:hidden;", @class = "card-buttons", title = "" })
        .Events(e => e.Click(taskboardName + "OnAction"))
        .FillMode(FillMode.Flat)
        .Items(items =>
        {
            foreach (var action in crudColumn.Actions)
            {
                // Each menu item shows the action name localized through SharedLocalizer, uses the
                // action icon as a sprite class, and takes ActionName as its id, which OnAction
                // reads as e.id.
                items.Add().Text(SharedLocalizer[action.Name].Value).SpriteCssClass(action.Icon).Id(action.ActionName);
            }
        }));
}
taskboards.AddHtml("</div>");
taskboards.AddHtml("<div class='widget-list' style='user-select: none;'>");
taskboards.AddHtml("<div class='k-card-body'>");
// One label/value row per visible column, in the saved order computed above.
foreach (var column in visibleColumns)
{
    column.Titled(await TranslationService.Translate(column.Title) as string);
    var columnTitle = column.Title != null ? Localize.GetString(column.Title) : Localize.GetString(GetPropertyLocalizationName(column.Name));
    // Takes the first segment of a dotted path, so "Assignee.Name" gives "Assignee". When that
    // parent is null on the card, null is passed as the column name so the helper does not read
    // through it.
    var rootField = column.Name.Split('.').First();
    // Emits a kanbanDataItemTemplate call for this column. Its template name, name, format and
    // title go into single-quoted script strings, and HideEmptyValues goes in as a lower-case true
    // or false literal.
    taskboards.AddHtml("${kanbanDataItemTemplate(data, '" + column.TemplateName + "', data." + rootField + " !== null ? '" + column.Name + "' : null, '" + column.Name + "', null,'" + column.DataFormat + "', '" + (columnTitle ?? column.Name) + "', " + (kanbanSettings?.HideEmptyValues ?? false).ToString().ToLower() + ")}");
}
taskboards.AddHtml("</div>");
taskboards.AddHtml("</div>");

            // kanbanDataItemTemplate returns one label/value row, or an empty string when the
            // value is empty and hideEmptyValues is set. The value goes to dataItemTemplate when a
            // template name is given, is formatted as a date when a format is given, and otherwise
            // is shown raw or as '-'. A window resize runs autoSize on the next animation frame.
            WriteLiteral("\r\n\r\n<script>\r\n    function kanbanDataItemTemplate(item, templateName, columnName, fieldName, gridId, dataFormat, columnTitle, hideEmptyValues) {\r\n\r\n    var value = item[columnName];\r\n\r\n    var hasValue = value && value.length != 0;\r\n\r\n\r\n    if (hasValue || !hideEmptyValues) {\r\n    return \"<div class='row py-2'>\"\r\n    + \"<div class='col-4 column-label' title='\" + columnTitle + \"'>\"\r\n    + columnTitle\r\n    + \"</div>\"\r\n    + \"<div class='col'>\"\r\n    + _kanbanDataItemTemplate()\r\n    + \"</div>\"\r\n    + \"</div>\";\r\n    } else {\r\n    return \"\";\r\n    }\r\n\r\n    function _kanbanDataItemTemplate() {\r\n\r\n\r\n    if (templateName) {\r\n    return dataItemTemplate(item, templateName, columnName, fieldName, gridId, dataFormat);\r\n    } if (dataFormat) {\r\n    return value != null ? kendo.format(dataFormat, new Date(value)) : '-';\r\n    }\r\n    else {\r\n    return value !== null ? value : '-';\r\n    }\r\n    }\r\n    }\r\n\r\n    addEventListener(\"resize\", (event) => {\n        requestAnimationFrame(");
            Write(taskboardName);
            WriteLiteral("autoSize);\n    });\n\r\n\r\n    function ");
            Write(taskboardName);
            WriteLiteral("autoSize(){\n        if ('");
            // Model.Maximize is written as text and compared with 'True', so only a true value
            // turns auto sizing on and every other value returns at once.
            Write(Model.Maximize);
            WriteLiteral("' != 'True') {\n            return;\n        }\n\n        var element = document.getElementById('");
            Write(taskboardName);
            WriteLiteral("');\n        var wrapper = document.getElementById('");
            Write(taskboardName);
            // The board height is the viewport height minus the board's page top, the space below
            // the board inside the wrapper's parent and the page's bottom margin, never below 0.
            // For example, 900 − 200 − 60 − 20 gives 620px.
            WriteLiteral("wrapper');\n        if (!element || !wrapper) {\n            return;\n        }\n\n        var bounds = element.getBoundingClientRect();\n        var top = bounds.top + window.scrollY;\n        var bottomSpace = wrapper.parentElement.getBoundingClientRect().bottom - bounds.bottom;\n        var pageMargin = parseFloat($('#render-body-content').parent().css('margin-bottom')) || 0;\n        var height = Math.max(0, document.documentElement.clientHeight - top - bottomSpace - pageMargin);\n        element.style.height = height + 'px';\n    }\n\r\n    function ");
            Write(itemsDataSourceName);
            // Runs before each items request: resizes the board and shows the loading overlay,
            // which dataBound later removes.
            WriteLiteral("requestStart(){\r\n        ");
            Write(taskboardName);
            WriteLiteral("autoSize();\r\n        kendo.ui.progress($('#");
            Write(taskboardName);
            WriteLiteral("'), true);\r\n    }\r\n</script>\r\n\r\n\r\n\r\n");

// Items data source shared by the board and the pager. The page size of 100 matches the pager's
// smallest size, and the "Id" model id is what dataSource.get(id) in OnAction relies on.
Html.Kendo().DataSource<object>()
    .Name(itemsDataSourceName)
    .Ajax(ajax =>
    {
        ajax.PageSize(100);
        ajax.Model(model => model.Id("Id"));
        ajax.AutoSync(false);
        ajax.Events(x => x.RequestStart(itemsDataSourceName + "requestStart"));
        // Local data is filtered, sorted and paged in the browser, and no read URL is set here.
        if (Model.DataSource is LocalGridDataSource)
        {
            ajax.ServerOperation(false);
            return;
        }
        // For Ajax data, reads go to ReadAction on ReadController. Route values are added only
        // when RouteData is present, and a script function named in ReadData supplies extra
        // request data.
        var ajaxSource = Model.DataSource as AjaxGridDataSource;
        if (ajaxSource != null)
        {
            if (ajaxSource.RouteData == null)
            {
                ajax.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController)).ServerOperation(true);
                return;
            }
            if (string.IsNullOrEmpty(ajaxSource.ReadData))
            {
                ajax.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController, ajaxSource.RouteData)).ServerOperation(true);
            }
            else
            {
                ajax.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController, ajaxSource.RouteData).Data(ajaxSource.ReadData)).ServerOperation(true);
            }
            // Editable boards post card moves to the "Update" action of the read controller. This
            // is the transport the issue script wraps later in the page.
            if (Model.Editable)
            {
                ajax.Update(x => x.Action("Update", ajaxSource.ReadController));
            }
        }
    })
    .Render();

            WriteLiteral("\r\n\r\n<div");
            BeginWriteAttribute("class", " class=\"", 9829, "\"", 9893, 2);
            WriteAttributeValue("", 9837, "k-rounded-md", 9837, 12, true);
            // The wrapper gets the edit-mode and shadow classes only while the board is unlocked.
            WriteAttributeValue(" ", 9849, gridUnlocked ? "edit-mode k-shadow" : "", 9850, 43, false);
            EndWriteAttribute();
            WriteLiteral(" style=\"overflow:hidden;\">\r\n\r\n    <div class=\"k-bg-app-surface k-border-solid k-border-border k-border k-rounded-t-md k-rounded-b-none\">\r\n        ");
            // Renders the EditModeInfo view component in place. The empty lambda is the element's
            // child content, which is used only if the helper leaves the output unmodified.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:edit-mode-info", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a8bf389dca922ed62d8b7585b887ec385c049d517b652d58d5a4160cab968f7719906", async() => {
            }
            );
            __EditModeInfoViewComponentTagHelper = CreateTagHelper<__Generated__EditModeInfoViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__EditModeInfoViewComponentTagHelper);
#nullable restore
#line (105,56)-(105,74) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
            // The banner receives the same unlocked flag that drives the toolbar and the filter
            // panel.
            __EditModeInfoViewComponentTagHelper.enabled = gridUnlocked;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("enabled", __EditModeInfoViewComponentTagHelper.enabled, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the helper, which replaces the element with the view component's HTML; End must
            // follow so the outer context is restored.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n        ");
#nullable restore
#line (106,9)-(109,43) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
// The Settings button shows only while unlocked and the Filter button only while locked, so
// exactly one of the two panels can be opened.
Write(Html.Kendo().ToolBar()
                .Name(kanbanToolbarName)
                .HtmlAttributes(new { @class="border-0", @style ="background:transparent;"})
                .Items(tools =>
                {
                tools.Add()
                .Type(CommandType.Button)
                .Togglable(true)
                .Hidden(!gridUnlocked)
                .Text(Localizer["Settings"].Value)
                .Icon("wrench")
                .Toggle("toogleKanbanColumnSettings")
                .Id("btnColumnSettings");
                tools.Add()
                .Type(CommandType.Button)
                .Togglable(true)
                .Hidden(gridUnlocked)
                .Text(Localizer["Filter"].Value)
                .Icon("filter")
                .Toggle("toogleKanbanFilter")
                .Id("btnFilter");
                tools.Add()

                .Type(CommandType.Separator);
                tools.Add()
                .Template("<span>" + Localizer["Group by"].Value.ToLower() + "</span>");
                // The grouping dropdown is bound to the title-sorted category columns and selects
                // by Name. Choosing one reloads the page with a new grouping query value.
                tools.Add()
                .Template(Html.Kendo().Template().AddComponent(x => x.DropDownList()
                        .Name("Grouping")
                        .Value(selectedGrouping)
                        .Events(e => { e.Select("onGroupingChanged"); })
                        .BindTo(categoryColumns)
                        .FillMode(FillMode.Solid)
                        .HtmlAttributes(new { @style = "width:160px;" })
                        .DataTextField("Title")
                        .DataValueField("Name")))
                ;
                // The three buttons share one group, so only one is selected at a time. Their ids
                // asc, user and desc are the values onSortingChanged writes into sortingDir.
                tools.Add()
                .Type(CommandType.ButtonGroup)
                .Id("groupSortBtns")
                .Buttons(buttons =>
                {
                    buttons.Add()
                    .Togglable(true)
                    .Id("asc")
                    .Group("groupSortBtnsG")
                    .Toggle("onSortingChanged")
                    .Icon("sort-asc")
                    .HtmlAttributes(new { @title = Localizer["Sort ascending"].Value })
                    .Selected(selectedSorting == "asc");
                    // The custom-order button is hidden unless the category data is local,
                    // matching the fallback applied above.
                    buttons.Add()
                    .Hidden(!customGroupOrderSupported)
                    .Togglable(true)
                    .Id("user")
                    .Group("groupSortBtnsG")
                    .Toggle("onSortingChanged")
                    .Icon("user")
                    .HtmlAttributes(new { @title = Localizer["Custom sort order"].Value })
                    .Selected(selectedSorting == "user");
                    buttons.Add()
                    .Togglable(true)
                    .Id("desc")
                    .Group("groupSortBtnsG")
                    .Toggle("onSortingChanged")
                    .Icon("sort-desc")
                    .HtmlAttributes(new { @title = Localizer["Sort descending"].Value })
                    .Selected(selectedSorting == "desc");
                });
                tools.Add()
                .Template("<span> " + Localizer["Sort by"].Value.ToLower() + "</span>");
                // Lists only sortable data columns. Choosing one re-sorts the cards in the browser
                // without a page reload.
                tools.Add()
                .Template(Html.Kendo().Template().AddComponent(x => x.DropDownList()
                        .Name("InnerSort")
                        .Value(selectedInnerSorting)
                        .Events(e => { e.Select("onSortChanged"); })
                        .BindTo(columns.OfType<GridDataColumn>().Where(c => c.IsSortable))
                        .FillMode(FillMode.Solid)
                        .HtmlAttributes(new { @style = "width:160px;" })
                        .DataTextField("Title")
                        .DataValueField("Name")
                ))
                ;
                // The inner sort direction toggles also only re-sort in the browser. The
                // descending button is selected for any value other than "asc".
                tools.Add()
                .Type(CommandType.ButtonGroup)
                .Id("innerSortBtns")
                .Buttons(buttons =>
                {
                    buttons.Add()
                    .Togglable(true)
                    .Id("asc")
                    .Group("innerSortBtnsG")
                    .Toggle("onInnerSortingChanged")
                    .Icon("sort-asc")
                    .HtmlAttributes(new { title = Localizer["Sort ascending"].Value })
                    .Selected(selectedInnerSortingDir == "asc");
                    buttons.Add()
                    .Togglable(true)
                    .Id("desc")
                    .Group("innerSortBtnsG")
                    .Toggle("onInnerSortingChanged")
                    .Icon("sort-desc")
                    .HtmlAttributes(new { title = Localizer["Sort descending"].Value })
                    .Selected(selectedInnerSortingDir != "asc");
                });
                }));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"

        <div id=""kanbanFilterWrapper""");
            // The filter panel starts collapsed and gets a read-only class while the board is
            // unlocked.
            BeginWriteAttribute("class", " class='", 14599, "'", 14650, 2);
            WriteAttributeValue("", 14607, "collapse", 14607, 8, true);
#nullable restore
#line (233,39)-(233,69) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
WriteAttributeValue(" ", 14615, gridUnlocked ? "read-only": "", 14616, 34, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n            <div class=\"k-panel m-2 p-3\">\r\n                ");
            // Renders the HorizonFilter view component for Model.Filter. The ready script later
            // looks up a kendoFilter widget by Model.Filter.Key.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-filter", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a8bf389dca922ed62d8b7585b887ec385c049d517b652d58d5a4160cab968f7726278", async() => {
            }
            );
            __HorizonFilterViewComponentTagHelper = CreateTagHelper<__Generated__HorizonFilterViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__HorizonFilterViewComponentTagHelper);
#nullable restore
#line (236,47)-(236,64) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
            __HorizonFilterViewComponentTagHelper.filter = Model.Filter;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("filter", __HorizonFilterViewComponentTagHelper.filter, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The column settings panel starts collapsed and is shown by the Settings toggle.
            WriteLiteral("\r\n            </div>\r\n        </div>\r\n        <div id=\"kanbanColumnSettingsWrapper\" class=\"collapse\">\r\n            <div class=\"k-panel m-2 p-3\">\r\n                <div class=\"row justify-content-md-center\">\r\n                    <div class=\"col col-md-3\">\r\n                        <h3>");
#nullable restore
#line (245,30)-(245,56) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                       Write(Localizer["Visible columns"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h3>\r\n                        ");
#nullable restore
#line (246,25)-(256,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                   // Visible card columns in their saved order. The list can be reordered and
                   // items moved to or from the hidden columns list.
                   Write(Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("visibleColumnsLst")
                        .DataTextField("Title")
                        .DataValueField("Name")
                        .Toolbar(toolbar =>
                        {
                            toolbar.Position(ListBoxToolbarPosition.Right);
                            toolbar.Tools(tools => tools.MoveUp().MoveDown().TransferTo().TransferFrom());
                        })
                        .ConnectWith("hiddenColumnsLst")

                        .BindTo(visibleColumns));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
                    </div>
                    <div class=""col col-md-3"">
                        <h3>");
#nullable restore
#line (259,30)-(259,58) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                       Write(Localizer["Hidden columns"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h3>\r\n                        ");
#nullable restore
#line (260,25)-(265,27) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                   // Hidden columns, sorted by title, with multiple selection so several can be
                   // moved at once.
                   Write(Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("hiddenColumnsLst")
                        .DataTextField("Title")
                        .DataValueField("Name")
                        .BindTo(hiddenColumns.OrderBy(x => x.Title))
                        .Selectable(ListBoxSelectable.Multiple));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </div>\r\n                </div>\r\n\r\n");
#nullable restore
#line (269,1)-(334,74) "/Views/Shared/Components/HorizonKanban/Default.cshtml"


// Group lists use the category column's own text and value fields, so their items match the
// board's column headers.
var visibleGroups= Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("visibleGroupsLst")
                        .Toolbar(toolbar =>
                        {
                            toolbar.Position(ListBoxToolbarPosition.Right);
                            toolbar.Tools(tools => tools.MoveUp().MoveDown().TransferTo().TransferFrom());
                        })
                        .ConnectWith("invisibleGroupsLst")
                        .DataTextField(categoryColumn.DataTextField)
                        .DataValueField(categoryColumn.DataValueField);

var invisibleGroups = Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("invisibleGroupsLst")
                        .DataTextField(categoryColumn.DataTextField)
                        .DataValueField(categoryColumn.DataValueField)
                        .Selectable(ListBoxSelectable.Multiple);

// For local category data the lists are sorted the same way the board's columns are sorted below,
// so the settings panel shows groups in board order.
var source = categoryColumn.DataSource as LocalGridDataSource;
if (source != null)
{
var categoryData = source.Data;

if (selectedSorting == "asc")
{
    // The dynamic order expression is built from the category text field. For example, a
    // DataTextField of "Name" gives "x.Name".
    categoryData = categoryData.OrderByDynamic(x => string.Format("x.{0}", categoryColumn.DataTextField)).ToList();
}
else if (selectedSorting == "desc")
{
    categoryData = categoryData.OrderByDescendingDynamic(x => string.Format("x.{0}", categoryColumn.DataTextField)).ToList();
}
else if(selectedSorting == "user")
{

    // For custom order, each item's value field is read as a Guid and paired with its item, then
    // the pairs are ordered by position in the saved id list. Unlisted groups get -1 and come
    // first; for example, ids [g2, g1] over data [g1, g2, g3] gives g3, g2, g1.
    var indexedguids = categoryData.AsQueryable().Select<Guid>($"Guid({categoryColumn.DataValueField})").ToList();
    categoryData = indexedguids.Zip(categoryData).OrderBy(x => visibleGroupIds.IndexOf(x.First)).Select(x => x.Second).ToList();

}
    // Dynamic LINQ filters where @0 is the saved id list. The two results are complements of each
    // other.
    var visibleCategoryData = categoryData.AsQueryable().Where($"@0.Contains(Guid({categoryColumn.DataValueField}))", visibleGroupIds).ToList();
    var invisibleCategoryData = categoryData.AsQueryable().Where($"!@0.Contains(Guid({categoryColumn.DataValueField}))", visibleGroupIds).ToList();

    // With no saved ids, or after a grouping change, every group is unselected. All of them then
    // go into the visible list and the invisible list stays empty, so a fresh board shows all
    // groups.
    if (invisibleCategoryData.Count == categoryData.Count || categoryColumnChanged)
    {
        visibleGroups.BindTo(invisibleCategoryData);
    }
    else
    {
        visibleGroups.BindTo(visibleCategoryData);
        invisibleGroups.BindTo(invisibleCategoryData);
    }
}
else
{

   // For Ajax category data both lists are rebuilt. The visible list reads every group from the
   // server and is split in its dataBound handler, and "desc" sorts descending while any other
   // order sorts ascending.
   var ajaxDs = categoryColumn.DataSource as AjaxGridDataSource;
        if(ajaxDs != null)
        {
            visibleGroups = Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("visibleGroupsLst")
                        .Toolbar(toolbar =>
                        {
                            toolbar.Position(ListBoxToolbarPosition.Right);
                            toolbar.Tools(tools => tools.MoveUp().MoveDown().TransferTo().TransferFrom());
                        })
                        .ConnectWith("invisibleGroupsLst")
                        .DataTextField(categoryColumn.DataTextField)
                        .DataValueField(categoryColumn.DataValueField)
                        .DataSource(ds => ds.Ajax().Read(r => r.Action(ajaxDs.ReadAction, ajaxDs.ReadController, ajaxDs.RouteData)).Sort(x => x.Add(categoryColumn.DataTextField).Order(selectedSorting == "asc" ? ListSortDirection.Ascending : ListSortDirection.Descending)).ServerOperation(true))
                        .Events(e => e.DataBound("onAjaxGroupListBound"));

            // The invisible list has no data source of its own and is filled in the browser by
            // onAjaxGroupListBound.
            invisibleGroups = Html.Kendo().ListBox()
                        .HtmlAttributes(new { @style = "width:100%;"})
                        .Name("invisibleGroupsLst")
                        .ConnectWith("visibleGroupsLst")
                        .DataTextField(categoryColumn.DataTextField)
                        .DataValueField(categoryColumn.DataValueField)
                        .Selectable(ListBoxSelectable.Multiple);


#line default
#line hidden
#nullable disable
            // Setting data on the visible list raises its dataBound again, so the isBinding flag
            // stops the handler from re-entering. The handler splits the loaded groups into the
            // two lists by the saved ids, and with an empty id list every group lands in the
            // invisible list.
            WriteLiteral(@"                        <script>
                            let isBinding = false;

                            function onAjaxGroupListBound(e) {
                                if (isBinding) return;
                                isBinding = true;

                                const visibleList = $(""#visibleGroupsLst"").data(""kendoListBox"");
                                const invisibleList = $(""#invisibleGroupsLst"").data(""kendoListBox"");
                                const data = e.sender.dataSource.view();

                                if (!data?.length) {
                                    isBinding = false;
                                    return;
                                }

                                const visibleGroupIds = ");
#nullable restore
#line (352,57)-(352,120) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                                                    // Saved ids are written as a JSON array and matched
                                                                    // with includes, which is strict equality against
                                                                    // each group's value field.
                                                                    Write(Html.Raw(Json.Serialize(visibleGroupIds ?? new List<Guid>() )));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n                                const valueField = \"");
#nullable restore
#line (353,54)-(353,86) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                             Write(categoryColumn.DataValueField);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""";

                                const visible = data.filter(x => visibleGroupIds.includes(x[valueField]));
                                const invisible = data.filter(x => !visibleGroupIds.includes(x[valueField]));

                                // 🚀 ustaw dane dla obu list
                                visibleList.dataSource.data(visible);
                                invisibleList.dataSource.data(invisible);

                                // przywróć connectWith
                                visibleList.options.connectWith = ""invisibleGroupsLst"";
                                invisibleList.options.connectWith = ""visibleGroupsLst"";

                                isBinding = false;
                            }

                        </script>
");
#nullable restore
#line (373,1)-(373,13) "/Views/Shared/Components/HorizonKanban/Default.cshtml"


    }
}

#line default
#line hidden
#nullable disable
#nullable restore
#line (376,5)-(376,127) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
// The group lists are shown only when the category data is local or Ajax, because only those
// branches bind them.
if (categoryColumn.DataSource is LocalGridDataSource || categoryColumn.DataSource is AjaxGridDataSource)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <div class=\"row justify-content-md-center mt-3\">\r\n                        <div class=\"col col-md-3\">\r\n                            <h3>");
#nullable restore
#line (379,34)-(379,73) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                           Write(Localizer["Visible groups"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h3>\r\n                            ");
#nullable restore
#line (380,29)-(380,43) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                       Write(visibleGroups);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        </div>\r\n                        <div class=\"col col-md-3\">\r\n                            <h3>");
#nullable restore
#line (383,34)-(383,75) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                           Write(Localizer["Invisible groups"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h3>\r\n                            ");
#nullable restore
#line (384,29)-(384,45) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                       Write(invisibleGroups);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        </div>\r\n                    </div>\r\n");
#nullable restore
#line (387,1)-(387,11) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
}

#line default
#line hidden
#nullable disable
            WriteLiteral("                <div class=\"row justify-content-md-center mt-3\">\r\n                    <div class=\"col col-auto\">\r\n                        ");
#nullable restore
#line (391,25)-(393,30) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                   // Shows the saved hide-empty-values flag; the card rows read the same saved
                   // flag when they are written.
                   Write(Html.Kendo().CheckBox()
                            .Name("hideEmptyValues")
                            .Label(Localizer["Hide empty values"].Value)
                            .Checked(hideEmptyValues));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </div>\r\n                </div>\r\n                <div class=\"row justify-content-md-center mt-3\">\r\n                    <div class=\"col col-auto\">\r\n                        ");
#nullable restore
#line (399,25)-(401,30) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                   // Shows the saved flag that decides whether an unassigned column is added.
                   Write(Html.Kendo().CheckBox()
                            .Name("includeNullGroup")
                            .Label(Localizer["Include group for unassigned items"].Value)
                            .Checked(includeNullGroup));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </div>\r\n                </div>\r\n            </div>\r\n\r\n        </div>\r\n    </div>\r\n\r\n    <div class=\"k-var--base k-border-solid k-border-border k-border k-border-t-0 k-border-b-0 k-rounded-none\"");
            // Wrapper id {key}wrapper is what autoSize measures the space below the board against.
            BeginWriteAttribute("id", " id=\"", 25871, "\"", 25899, 2);
            WriteAttributeValue("", 25876, taskboardName, 25876, 16, false);
            WriteAttributeValue("", 25892, "wrapper", 25892, 7, true);
            EndWriteAttribute();
            WriteLiteral(">\r\n");
#nullable restore
#line (414,1)-(460,15) "/Views/Shared/Components/HorizonKanban/Default.cshtml"


// Board columns take their title from the category text field and their status from the value
// field, and each column is 340px wide.
var taskboard = Html.Kendo().TaskBoard<object, object>()
        .Name(taskboardName)
        .Height("auto")
        .HtmlAttributes(new { @class = "widget-area b-0" })
        .ColumnSettings(settings =>
        {
            settings.DataTextField(categoryColumn.DataTextField);
            settings.DataStatusField(categoryColumn.DataValueField);
            settings.Width("340px");
            settings.Template(Html.Kendo().Template().AddHtml("<div class='k-taskboard-column-header-text k-text-ellipsis'>")
            .AddHtml("${taskboardInlineLabelTemplate('-', data.Color, `data-id='${data."+ categoryColumn.DataValueField+ "}'`)}")
            .AddHtml("${data." + categoryColumn.DataTextField + " ?? `<i>" + Localizer["unassigned"].Value + "</i>`}")
            .AddHtml("</div>")
            .AddHtml("<span class='k-spacer'></span>")
            .AddHtml("<div class='k-taskboard-column-header-actions'> ${iconTemplate(data.IconFileResourceId)}</div>"));
        })
        .Toolbar(false);


var columnsSource = categoryColumn.DataSource as LocalGridDataSource;
if (columnsSource != null)
{
var categoryData = columnsSource.Data;
// Saved visible ids limit the board's columns only when some exist and the grouping is unchanged.
// Otherwise every group becomes a column.
if (visibleGroupIds.Any() && !categoryColumnChanged)
{
categoryData = categoryData.AsQueryable().Where($"@0.Contains(Guid({categoryColumn.DataValueField}))", visibleGroupIds).ToList();
}
if (selectedSorting == "asc")
{
    categoryData = categoryData.OrderByDynamic(x => string.Format("x.{0}", categoryColumn.DataTextField)).ToList();
}
else if (selectedSorting == "desc")
{
    categoryData = categoryData.OrderByDescendingDynamic(x => string.Format("x.{0}", categoryColumn.DataTextField)).ToList();
}
else if(selectedSorting == "user")
{

    var indexedguids = categoryData.AsQueryable().Select<Guid>($"Guid({categoryColumn.DataValueField})").ToList();
    categoryData = indexedguids.Zip(categoryData).OrderBy(x => visibleGroupIds.IndexOf(x.First)).Select(x => x.Second).ToList();

}
if (includeNullGroup)
{
// The empty object has no text or status, so it becomes the "unassigned" column. It is inserted
// after sorting, so it is always first.
categoryData.Insert(0, new object());
}
taskboard.Columns(categoryData);
}
else{

   var ajaxDs = categoryColumn.DataSource as AjaxGridDataSource;
        if(ajaxDs != null)
        {
    taskboard.Columns(ds =>
    {
        // Ajax columns are read with the saved ids sent as "ids" and sorted by text, descending
        // only for "desc".
        var columnsDs = ds.Ajax().Read(ajaxDs.ReadAction, ajaxDs.ReadController, new {ids = visibleGroupIds }).Sort(x => x.Add(categoryColumn.DataTextField).Order(selectedSorting == "asc" ? ListSortDirection.Ascending : ListSortDirection.Descending));
        if (includeNullGroup)
        {
            // With the unassigned group enabled, columnsDsRequestEnd appends an empty object to
            // the response so the board gets the extra column.
            columnsDs.Events(e => e.RequestEnd("columnsDsRequestEnd"));
        }
    });
        }
}
// Cards take their status from the category column's Name, while columns use its value field. Card
// colors come from DataColorField, or "Color" when it is null.
taskboard.Template(taskboards)
                .Editable(Model.Editable)
                .PreviewPane(false)
                .Selectable(true)
                .DataTitleField("Subject")
                .DataStatusField(categoryColumn.Name)
                .DataDescriptionField("Description")
                .DataCategoryField(categoryColumn.DataColorField ?? "Color")
                .Events(e => e
                    .Select(taskboardName + "onSelect")
                    .DataBound(taskboardName + "dataBound")
                )
                .DataSource(itemsDataSourceName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n        ");
#nullable restore
#line (460,9)-(460,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
// With AutoBind off the board does not request items on creation; the ready handler loads them
// once filter and sort are set.
Write(taskboard.AutoBind(false));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n    <div class=\"k-bg-app-surface k-border-solid k-border-border k-border k-rounded-b-md k-rounded-t-none\">\r\n        ");
#nullable restore
#line (463,9)-(473,32) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
// Pager on the shared items data source, with only refresh and page-size selection shown. It is
// also not auto-bound, so it updates when the board loads.
Write(Html.Kendo().Pager()
                .Name(itemsPagerName)
                .HtmlAttributes(new { @class="k-rounded-lg", @style= "border:transparent; background:transparent;" })
                .Navigatable(false)
                .PreviousNext(false)
                .Numeric(false)
                .Refresh(true)
                .PageSizes(new int[] { 100, 250, 1000 })
                .DataSource(itemsDataSourceName)
                .Responsive(true)
                .AutoBind(false));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n</div>\r\n<script>\r\n\r\n    function ");
#nullable restore
#line (478,13)-(478,30) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
      Write(taskboardName);

#line default
#line hidden
#nullable disable
            // After each load: resizes the board, hides the loading overlay and writes a count
            // into every colSum element, or '-' for zero.
            WriteLiteral("dataBound(){\n        ");
#nullable restore
#line (479,9)-(479,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
   Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("autoSize();\n        kendo.ui.progress($('#");
#nullable restore
#line (480,28)-(480,45) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                       Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("'), false);\n\r\n        var taskboard = $(\'#");
#nullable restore
#line (482,29)-(482,46) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                     Write(taskboardName);

#line default
#line hidden
#nullable disable
            // Elements whose data-id is a status value count items with that status. The text
            // 'undefined' comes from the empty unassigned column's header, so that case counts the
            // first column, which is where that column always sits.
            WriteLiteral(@"').data(""kendoTaskBoard"");

        $('[name=colSum]').each(function () {
            var dataId = $(this).data('id');

            if (dataId !== 'undefined') {
                var sum = taskboard.itemsByStatus(dataId).length;
                $(this).html(sum > 0 ? sum : '-');
            } else {
                var sum = taskboard.itemsByColumn(taskboard.columns()[0]).length;
                console.log(sum);
                $(this).html(sum > 0 ? sum : '-');
            }
        });
    }

    function ");
#nullable restore
#line (500,14)-(500,31) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
          Write(taskboardName);

#line default
#line hidden
#nullable disable
            // Card selection only looks up and logs the selected data item.
            WriteLiteral("onSelect(e) {\r\n\r\n        var taskboard = $(\'#");
#nullable restore
#line (502,29)-(502,46) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                     Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"').data(""kendoTaskBoard"")
        var cardElm = e.card;
        var dataItem = taskboard.dataItem(cardElm);

        console.log(dataItem);
        //event.stopPropagation();
    }

    function ");
#nullable restore
#line (509,14)-(509,31) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
          Write(taskboardName);

#line default
#line hidden
#nullable disable
            // The menu item's id is the action name, and the button's data-id is the card's id. An
            // array id is sent on without a data item, while a single id sends the item found
            // through the data source's "Id" model field.
            WriteLiteral(@"OnAction(e) {
        console.log('Send action');
        var id = $(e.sender.element).data('id');
         var dataItem = $('#");
#nullable restore
#line (512,29)-(512,46) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                      Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\"kendoTaskBoard\").dataSource.get(id);\r\n        var actionName = e.id;\r\n\r\n        if(Array.isArray(id)){\r\n            //console.log(`On taskboard \'");
#nullable restore
#line (515,40)-(515,57) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                      Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' action has been ivoked \'${actionName}\' for \'${dataItem?.Id}\'`);\r\n            var handled = new HorizonKanban(\'");
#nullable restore
#line (516,46)-(516,64) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                       Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').sendCallback(actionName, id, null);\r\n        }\r\n        else{\r\n            //console.log(`On taskboard \'");
#nullable restore
#line (519,40)-(519,57) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                      Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' action has been ivoked \'${actionName}\' for \'${dataItem?.Id}\'`);\r\n            var handled = new HorizonKanban(\'");
#nullable restore
#line (520,46)-(520,64) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                       Write(Model.Key);

#line default
#line hidden
#nullable disable
            // Appends a "contains" filter on Subject to the current filters and reapplies them
            // all. With no current filters, the list starts from one empty object.
            WriteLiteral("\').sendCallback(actionName, dataItem?.Id, dataItem);\r\n        }\r\n\r\n        event.stopPropagation();\r\n    }\r\n    function kanbanFilterChange(e){\r\n         var filterValue = e.value;\r\n\r\n\r\n         var taskboard = $(\'#");
#nullable restore
#line (527,30)-(527,47) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                      Write(taskboardName);

#line default
#line hidden
#nullable disable
            // The pushed empty object becomes the unassigned column; responses without Data are
            // left untouched.
            WriteLiteral(@"').data('kendoTaskBoard');
         var dataSource = taskboard.dataSource;
         var currentFilters = dataSource.filter().filters ? dataSource.filter().filters : [{}];

         //new Filter();
         //filterName
         // console.log('current');
          console.log(currentFilters);

         currentFilters.push({ field: ""Subject"", operator: ""contains"", value: filterValue });
         dataSource.filter(currentFilters);
         //dataSource.read();
    }

    function columnsDsRequestEnd(e){
        console.log('resp end');
        console.log(e);
        if (!e || !e.response || !e.response.Data) {
        
            return;
        }
        e.response.Data.push({ });
    }

    function toogleKanbanColumnSettings(e){
        $('#kanbanColumnSettingsWrapper').toggleClass('collapse',!e.checked);
        ");
#nullable restore
#line (551,9)-(551,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
   Write(taskboardName);

#line default
#line hidden
#nullable disable
            // Each panel toggle shows or hides its panel through the collapse class, then resizes
            // the board because the space above it has changed.
            WriteLiteral("autoSize();\n\r\n    }\r\n\r\n    function toogleKanbanFilter(e){\n        $(\'#kanbanFilterWrapper\').toggleClass(\'collapse\',!e.checked);\n        ");
#nullable restore
#line (556,9)-(556,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
   Write(taskboardName);

#line default
#line hidden
#nullable disable
            // Group order and grouping changes assign window.location.search, which reloads the
            // page so the server rebuilds the columns. Inner sort changes use replaceState, which
            // keeps the URL in step without a reload and re-sorts in the browser.
            WriteLiteral(@"autoSize();
    }

    function onSortingChanged(e) {
        const urlParams = new URLSearchParams(window.location.search);
        urlParams.set('sortingDir', e.id);

        window.location.search = urlParams;
    }

    function onInnerSortingChanged(e){
        const url = new URL(window.location.href);
        url.searchParams.set('innerSortingDir', e.id);
        window.history.replaceState(null, null, url);

        updateInnerSort();
    }

    function onGroupingChanged(e){

        const urlParams = new URLSearchParams(window.location.search);
        urlParams.set('grouping', e.dataItem.Name);

        window.location.search = urlParams;


    }

    function onSortChanged(e){

        const url = new URL(window.location.href);
        url.searchParams.set('innerSorting', e.dataItem.Name);
        window.history.replaceState(null, null, url);

        updateInnerSort();
    }

    function updateInnerSort() {
        var toolbar = $(""#");
#nullable restore
#line (594,51)-(594,69) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                 Write(Model.Key);

#line default
#line hidden
#nullable disable
            // Sort field and direction are taken from the URL first and from the toolbar widgets
            // when the URL lacks them, then applied as the data source's sort.
            WriteLiteral(@"_toolbar"").data(""kendoToolBar"");
        var innerSortingDropdown = new DropDownList('InnerSort');
        var innerSortingDirGroup = toolbar.getSelectedFromGroup(""innerSortBtnsG"");

        const url = new URL(window.location.href);
        var innerSorting = url.searchParams.get('innerSorting') ?? innerSortingDropdown.getValue();
        var innerSortingDir = url.searchParams.get('innerSortingDir') ?? innerSortingDirGroup.attr(""id"");

        console.log(innerSorting + "" "" + innerSortingDir)

        var taskboard = $('#");
#nullable restore
#line (602,27)-(602,44) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                      Write(taskboardName);

#line default
#line hidden
#nullable disable
            // On document ready the board is sized on the next animation frame, before the first
            // load.
            WriteLiteral("').data('kendoTaskBoard');\r\n        taskboard.dataSource.sort({ field: innerSorting, dir: innerSortingDir });\r\n    }\r\n\r\n\r\n    $(function () {\n        requestAnimationFrame(");
#nullable restore
#line (606,9)-(606,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
   Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral("autoSize);\n\n        var filter = $(\'#");
#nullable restore
#line (608,26)-(608,46) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                   Write(Model.Filter.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\'kendoFilter\');\n        var taskboard = $(\'#");
#nullable restore
#line (609,29)-(609,46) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                     Write(taskboardName);

#line default
#line hidden
#nullable disable
            // Each filter change replaces the data source's filter with the filter's expression
            // and reads again.
            WriteLiteral(@"').data('kendoTaskBoard');
        var dataSource = taskboard.dataSource;

        filter.bind('change', function (e) {
             dataSource.filter(e.expression);
             dataSource.read();
        });


        var horizonFilters = JSON.parse('");
#nullable restore
#line (618,41)-(618,52) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                  // JavaScriptEncoder escapes the stored filter JSON so it
                                  // survives inside the single-quoted string passed to JSON.parse.
                                  // It falls back to "{}" when no expression exists.
                                  Write(Html.Raw(JavaScriptEncoder.Default.Encode(Model.Filter.Expression ?? "{}")));

#line default
#line hidden
#nullable disable
            // The initial filter and sort are written straight into the data source's internal
            // fields, so they apply to the first load without sending extra requests first.
            WriteLiteral("\');\r\n        var horizonFiltersExpression = new Filter().prepareExpression(horizonFilters);\r\n        dataSource._filter = horizonFiltersExpression;\r\n        dataSource._sort = [{ field: \"");
#nullable restore
#line (621,39)-(621,59) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                 Write(selectedInnerSorting);

#line default
#line hidden
#nullable disable
            WriteLiteral("\", dir: \"");
#nullable restore
#line (621,67)-(621,90) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                               Write(selectedInnerSortingDir);

#line default
#line hidden
#nullable disable
            // Starts the first items load, then checks the board key to decide whether to wrap
            // updates.
            WriteLiteral("\" }];\r\n        console.log(dataSource);\r\n        taskboard.load();\r\n        \r\n         if (\'");
#nullable restore
#line (624,15)-(624,33) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
          Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' === \'KanbanIssues\') {\r\n             var config = ");
#nullable restore
#line (625,26)-(625,52) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                     // Issue configuration serialized as a script object. The flags read below
                     // decide whether change forms are shown.
                     Write(Html.Raw(Json.Serialize(IssueModel)));

#line default
#line hidden
#nullable disable
            // Replaces the update transport for card moves. Grouped by status, the server is first
            // asked whether the new status closes the issue, and closing goes through
            // IssueCommon.close, reloading and then reporting success or error.
            WriteLiteral(@";

            var ds = taskboard.dataSource;
            var originalUpdate = ds.transport.update;

            ds.transport.update = function (options) {
               
                var data = options.data;
                var isseuId = data.Id;

                var dd = $(""#Grouping"").data(""kendoDropDownList"");
                
                if (dd && dd.value() === ""IssueStatusNumericId"") {
                    var statusId = data.IssueStatusNumericId;
                    $.ajax({
                        url: ""/IssueStatuses/IsClosingStatus?issueStatusId="" + statusId,
                        type: ""GET""
                    })
                    .done(function (isClosing) {
                        if (isClosing) {
                            IssueCommon.close(isseuId,
                                statusId,
                                function () {
                                    taskboard.load();
                                    options.success(); 
             ");
            // A non-closing status shows a change form only when the configuration asks for one
            // and the server returns a form id for an issue that is not closed; otherwise the
            // normal update runs.
            WriteLiteral(@"                   },
                                function () {
                                    taskboard.load();
                                    options.error();
                                }
                            );
                        } else if(config.ShowIssueChangeFormAfterSetIssueStatus) {
                            $.ajax({
                                url: `/Issues/GetChangeFormId?issueId=${isseuId}&issueStatusId=${statusId}`,
                                type: ""GET""
                            })
                            .done(function(result){
                                if (result.FormId && !result.IsClose) {
                                    IssueCommon.showChangeStatusForm(isseuId,result.FormId,
                                                config.CompletionOfIssueChangeFormBeforeDoActionIsRequired,
                                                statusId,
                                                function () {
                   ");
            // If the form succeeds the board reloads and the update is reported as done; its other
            // callback runs the normal update. Every path ends in success, error or the normal
            // update, so the data source always settles.
            WriteLiteral(@"                                 taskboard.load();
                                                    options.success();
                                                },
                                                function () {
                                                    originalUpdate.call(ds.transport, options);
                                                });
                                } else {
                                    originalUpdate.call(ds.transport, options);
                                }
                            })
                            .fail(function (err) {
                                console.error(""Błąd AJAX"", err);
                                options.error();
                            });
                        } else {
                            originalUpdate.call(ds.transport, options);
                        }
                    })
                    .fail(function (err) {
                        console.error(""Błąd AJAX"", err);
                        options.error(); 
                    });

                    return; 
                } else if(dd && dd.value() === ""IssuePriorityNumericId"" && config.ShowIssueChangeFormAfterSetIssuePriority) {
                     var priorityId = data.IssuePriorityNumericId;
                     $.ajax({
                            url: `/Issues/GetChangeFormId?issueId=${isseuId}&issuePriorityId=${priorityId}`,
                            type: ""GET""
                            })
                            .done(function(result){
                                if (result.FormId && !result.IsClose) {
                                    IssueCommon.showChangePriorityForm(isseuId,result.FormId,
                                                config.CompletionOfIssueChangeFormBeforeDoActionIsRequired,
                                                priorityId,
                                                function () {
                                             ");
            // The priority path mirrors the status path without a closing check: a form if the
            // configuration and the server call for one, otherwise the normal update.
            WriteLiteral(@"       taskboard.load();
                                                    options.success();
                                                },
                                                function () {
                                                    originalUpdate.call(ds.transport, options);
                                                });
                                } else {
                                    originalUpdate.call(ds.transport, options);
                                }
                            })
                            .fail(function (err) {
                                console.error(""Błąd AJAX"", err);
                                options.error();
                            });
                        return;
                }  else if(dd && dd.value() === ""AssigneePersonFirstId"" && config.ShowIssueChangeFormAfterSetIssueAssigneePerson) {
                     var personId = data.AssigneePersonFirstId;
                     $.ajax({
        ");
            // The assignee path asks for a form by issue id only and passes the new person id
            // together with the default assignee relation id.
            WriteLiteral("                    url: `/Issues/GetChangeFormId?issueId=${isseuId}`,\r\n                            type: \"GET\"\r\n                            })\r\n                            .done(function(result){\r\n                                if (result.FormId && !result.IsClose) {\r\n                                    IssueCommon.showChangeAssigneePersonForm(isseuId,result.FormId,\r\n                                                config.CompletionOfIssueChangeFormBeforeDoActionIsRequired,\r\n                                                personId,\'");
#nullable restore
#line (744,76)-(744,89) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
                                                                                // A null id writes nothing, so the argument becomes
                                                                                // an empty string.
                                                                                Write(DefaultAssigneePerson);

#line default
#line hidden
#nullable disable
            // Groupings other than status, priority and assignee fall through to the normal
            // update.
            WriteLiteral("\',\r\n                                                function () {\r\n                                                    taskboard.load();\r\n                                                    options.success();\r\n                                                },\r\n                                                function () {\r\n                                                    originalUpdate.call(ds.transport, options);\r\n                                                });\r\n                                } else {\r\n                                    originalUpdate.call(ds.transport, options);\r\n                                }\r\n                            })\r\n                            .fail(function (err) {\r\n                                console.error(\"Błąd AJAX\", err);\r\n                                options.error();\r\n                            });\r\n                    return;\r\n                }\r\n                originalUpdate.call(ds.transport, options);\r\n            };\r\n        }\r\n    });\r\n</script>\r\n");
            // Rules scoped by the board and pager ids affect only this instance. The card-buttons
            // rules are what reveal each card's menu on hover or selection.
            WriteLiteral("<style>\n    #");
#nullable restore
#line (769,9)-(769,26) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
           Write(taskboardName);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-taskboard-content {\n        min-height: 0;\n    }\n\n    #");
#nullable restore
#line (773,9)-(773,31) "/Views/Shared/Components/HorizonKanban/Default.cshtml"
           Write(itemsPagerName);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-dropdownlist {
        width: 6em;
    }

    .k-taskboard-card {
        border: solid 1px #dee2e6;
    }

        .k-taskboard-card:hover .card-buttons {
            visibility: visible !important;
        }

        .k-taskboard-card.k-selected .card-buttons {
            visibility: visible !important;
        }

    .k-taskboard-column {
        background: solid 1px var(--theme-subtle-text);
        border-right: solid 1px #dee2e6;
    }

    .k-taskboard .column-label {
        color: var(--theme-subtle-text);
        font-size: 1em;
        overflow: hidden;
        text-overflow: ellipsis;
        overflow: hidden;
        white-space: pre;
        padding-right: 0px !important;
    }


    .k-taskboard-content {
        padding: 0px;
    }

    .k-taskboard-columns-container {
        scrollbar-color: rgba(0, 0, 0, 0.2) #ffffff;
        scrollbar-width: thin;
    }

    .k-taskboard-column-cards-container {
        scrollbar-color: rgba(0, 0, 0, 0.2) #fff");
            WriteLiteral(@"fff;
        scrollbar-width: thin;
        padding-inline: 1.5rem;
    }

    .k-taskboard-column-header-text {
        color: var(--theme-subtle-text);
    }

    .k-taskboard-column-header {
        padding-inline: 1.5rem;
        /*         background: var(--theme-component-bg);
                    border-bottom: 1px solid var(--theme-subtle-text); */
    }

    .k-taskboard-columns-container {
        gap: 0 !important;
    }

    .k-taskboard .k-card-title {
        margin: 0;
    }

    .k-card-header {
        background: transparent;
        /*         padding-top:8px;
                    padding-bottom:8px; */
    }

    .k-sprite {
        font-size: inherit !important;
    }
</style>
");
        }
        #pragma warning restore 1998

        /// <summary>
        /// Reads the Display attribute's Name for a property of Model.DataType, falling back to the
        /// property name itself. GetProperty does not follow dotted paths, so a name like
        /// "Assignee.Name" always falls back.
        /// </summary>
        private string GetPropertyLocalizationName(string property)
        {
            var displayAttribute = Model.DataType.GetProperty(property)?
                .GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), true)?
                .FirstOrDefault() as System.ComponentModel.DataAnnotations.DisplayAttribute;
            return displayAttribute?.Name ?? property;
        }

        #nullable restore
        /// <summary>
        /// Injected before the page runs; used only to load the issue configuration and the
        /// assignee relation context.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        /// <summary>
        /// Used to resolve the model-specific string localizer built by reflection.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::System.IServiceProvider Serviceprovider { get; private set; }
        /// <summary>
        /// First stage of title translation, applied before the localizer lookup.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; }
        /// <summary>
        /// Localizes the names of card actions.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        /// <summary>
        /// Localizes the fixed toolbar, panel and checkbox labels.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IKanbanReport> Html { get; private set; }
        #nullable disable

        /// <summary>
        /// Turns &lt;vc:edit-mode-info&gt; into an EditModeInfo view component call and writes the
        /// component's HTML in place of the element.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:edit-mode-info")]
        public class __Generated__EditModeInfoViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper = null;
            public __Generated__EditModeInfoViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute, global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public bool enabled { get; set; }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                // The component runs with the page's ViewContext, which is applied on the line
                // before this call.
                var content = await __helper.InvokeAsync("EditModeInfo", ProcessInvokeAsyncArgs(__context));
                // Clearing the tag name drops the element itself, so only the component's output
                // is written.
                __output.TagName = null;
                __output.Content.SetHtmlContent(content);
            }
            /// <summary>
            /// Passes enabled only when the element carries that attribute, leaving the component's
            /// default in force otherwise.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var args = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("enabled"))
                {
                    args["enabled"] = enabled;
                }
                return args;
            }
        }

        /// <summary>
        /// Turns &lt;vc:horizon-filter&gt; into a HorizonFilter view component call and writes its
        /// HTML in place of the element.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:horizon-filter")]
        public class __Generated__HorizonFilterViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper = null;
            public __Generated__HorizonFilterViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute, global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.IFilter filter { get; set; }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                var content = await __helper.InvokeAsync("HorizonFilter", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(content);
            }
            /// <summary>
            /// Passes filter only when the element sets that attribute.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var args = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("filter"))
                {
                    args["filter"] = filter;
                }
                return args;
            }
        }
    }
}
#pragma warning restore 1591
