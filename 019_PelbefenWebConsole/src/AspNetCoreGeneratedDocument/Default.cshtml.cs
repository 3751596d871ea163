#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #nullable restore
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Threading.Tasks;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.Extensions.Caching.Memory;
    using Microsoft.Extensions.Localization;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console.Extensions;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
    #nullable disable

    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"e44b18408fb6dd6bf735479b653886175f11b82933b0e44020bbdb162fe10045", @"/Views/Shared/Components/HorizonGrid/Default.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Components/HorizonGrid/Default.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Shared_Components_HorizonGrid_Default : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.CacheTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_CacheTagHelper;
        private global::AspNetCoreGeneratedDocument.Views_Shared_Components_HorizonGrid_Default.__Generated__EditModeInfoViewComponentTagHelper __EditModeInfoViewComponentTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (4, 3)-(4, 7) 443 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteLiteral("\r\n");
WriteLiteral("\r\n");

#line default
#line hidden
#nullable disable
#nullable restore
#line (5, 3)-(16, 1) 485 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 

    var localizer = (IStringLocalizer)Serviceprovider.GetService(typeof(IStringLocalizer<>).MakeGenericType(Model.DataType));
    string gridId = ViewBag.GridName;
    var command = Model as IPelbefenCommand;
    var cancelationCommand = Model as IPelbefenCancelationCommand;
    List<object> collection = new List<object>();

    if (Model.DataSource is Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.LocalGridDataSource localDataSource)
        collection = localDataSource.Data;

    var gridColumns = Model.Columns.Where(x => x.IsVisibleOnGrid).ToList();

    foreach (var column in gridColumns.OfType<GridDataColumn>())
    {
        column.Titled(await TranslationService.Translate(column.Title));
    }

    //Column Configuration
    var conf = Model.SelectedViewDefinition?.UIConfigurations?.Any() != true
    ? new GridConfiguration
    {
        Columns = []
    } : Newtonsoft.Json.JsonConvert.DeserializeObject<GridConfiguration>(Model.SelectedViewDefinition.UIConfigurations[0].Value);

    //Grid editation
    var gridUnlocked = Model.Unlocked || (Context.Request.Query.ContainsKey(Model.Key + "_unlocked")
    || gridId.Contains("GridIssueHistory"));

    var itemStyles = MemoryCache.GetOrCreate("itemStyles", x => Guid.NewGuid());

    var sendToAction = Model as IPelbefenSendToAction;
    var toggle = Model as IPelbefenToggle;
    var gridCommands = Model as Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands.IPelbefenGridCommands;
    var bulkEdit = Model as IPelbefenBulkEdit;
    var hasFilters = Model?.Filter != null;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("cache", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e44b18408fb6dd6bf735479b653886175f11b82933b0e44020bbdb162fe100459975", async() => {
                WriteLiteral("\r\n");
                var stylesConfiguration = await ApiContext.Configuration.GetSection<global::Pelbefen.Web.DTO.Settings.Configuration.StylesConfigurationDto>("styles");
                var styles = Mapper.Map<global::Pelbefen.Web.Console.Models.Settings.StylesConfigurationVM>(stylesConfiguration);
                WriteLiteral("    <script>\r\n        var gridStyles = ");
                Write(Html.Raw(Newtonsoft.Json.JsonConvert.SerializeObject(styles.ItemStyles.ToDictionary(x => x.StyleName, x => x))));
                WriteLiteral(";\r\n    </script>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_CacheTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.CacheTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_CacheTagHelper);
            BeginWriteTagHelperAttribute();
#nullable restore
#line (52, 5)-(52, 44) 2428 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteLiteral(itemStyles);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Microsoft_AspNetCore_Mvc_TagHelpers_CacheTagHelper.VaryBy = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("vary-by", __Microsoft_AspNetCore_Mvc_TagHelpers_CacheTagHelper.VaryBy, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<script>\r\n    var ");
#nullable restore
#line (60, 8)-(60, 18) 2489 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("ColumnMenuAriaLabelFormat = ");
#nullable restore
#line (60, 34)-(60, 104) 2515 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(SharedLocalizer["Column options: {0}"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n</script>\r\n\r\n<script>\r\n    function ");
#nullable restore
#line (63, 15)-(63, 25) 2552 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"OnAction(actionName, itemId) {

    var dataItem = $('#");
#nullable restore
#line (66, 24)-(66, 34) 2603 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("').data(\"kendoGrid\").dataSource.get(itemId);\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (67, 38)-(67, 48) 2651 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        //var selectedIds = grid.component.selectedKeyNames();

        if(Array.isArray(itemId)){
            //console.log(`On grid '");
#nullable restore
#line (70, 33)-(70, 43) 2739 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                               Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' action has been ivoked '${actionName}' for '${dataItem?.Id}'`);
                var handled = new HorizonGrid('");
#nullable restore
#line (71, 48)-(71, 58) 2848 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"').sendCallback(actionName, itemId, null);
        }
        else{
            //console.log(`On grid '");
#nullable restore
#line (73, 33)-(73, 43) 2929 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                               Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' action has been ivoked '${actionName}' for '${dataItem?.Id}'`);
                var handled = new HorizonGrid('");
#nullable restore
#line (74, 48)-(74, 58) 3038 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("').sendCallback(actionName, dataItem?.Id, dataItem);\r\n        }\r\n\r\n        event.stopPropagation();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (78, 15)-(78, 25) 3139 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("removeSelection(e){\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (79, 34)-(79, 44) 3187 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        grid.clearSelectionPanel();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (82, 15)-(82, 25) 3252 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("cloneSelection(e){\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (83, 34)-(83, 44) 3300 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        var selected = grid.component.selectedKeyNames();//.getSelectedIds" +
            "();\r\n        ");
#nullable restore
#line (85, 9)-(85, 19) 3405 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("OnAction(\'clone\', selected);\r\n        grid.clearSelectionPanel();\r\n    }\r\n\r\n " +
            "   function ");
#nullable restore
#line (89, 15)-(89, 25) 3508 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("deleteSelection(e){\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (90, 34)-(90, 44) 3556 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        var selectedIds = grid.component.selectedKeyNames();//.getSelectedI" +
            @"ds();
        for(var i = 0; i < selectedIds.length; i++){
            var dataItem = grid.component.dataSource.get(selectedIds[i]);
            var handled = new HorizonGrid('");
#nullable restore
#line (93, 44)-(93, 54) 3762 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').sendCallback(\"Delete\", selectedIds[i], dataItem);\r\n        }\r\n        " +
            "//grid.clearSelectionPanel();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (96, 15)-(96, 25) 3882 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("BulkEdit(e){\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (97, 34)-(97, 44) 3930 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n        var selected = grid.component.selectedKeyNames();\r\n\r\n        var v = new CRUDView();\r\n        v.windowName = \'BulkEditWindow\';\r\n   " +
            "     v.editWindowTitle = \'");
#nullable restore
#line (103, 30)-(103, 73) 4241 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                       Write(Localizer["BulkEditWindow"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';\r\n        v.contentUrl = \'");
#nullable restore
#line (104, 25)-(104, 45) 4317 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(bulkEdit?.ActionUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';\r\n        v.requestUrl = \'");
#nullable restore
#line (105, 25)-(105, 45) 4374 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(bulkEdit?.ActionUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';\r\n        v.editWindowData = { assetIds: selected.join() };\r\n        v.onSave" +
            @"Success = function (response) {
            new _Window('BulkEditWindow').close();
            grid.reload();
        };
        v.editModal();
    }

    function ");
#nullable restore
#line (112, 15)-(112, 25) 4595 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("toggleOn(e) {\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (113, 34)-(113, 44) 4643 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var selected = grid.component.selectedKeyNames();

        if (selected.length > 0) {
            var data = {
                selected: selected,
                flag: true
            };

            $.ajax({
                url: '");
#nullable restore
#line (123, 23)-(123, 39) 4847 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                 Write(toggle?.ActionUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
                type: 'POST',
                contentType: 'application/json',
                data: JSON.stringify(data),
                success: function(response) {
                    grid.reload();
                },
                error: function(xhr, status, error) {
                    console.log('Error: ' + error);
                }
            });
        }
    }

    function ");
#nullable restore
#line (138, 15)-(138, 25) 5131 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("toggleOff(e) {\r\n        var grid = new HorizonGrid(\'");
#nullable restore
#line (139, 34)-(139, 44) 5180 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var selected = grid.component.selectedKeyNames();

        if (selected.length > 0) {
            var data = {
                selected: selected,
                flag: false
            };

            $.ajax({
                url: '");
#nullable restore
#line (149, 23)-(149, 39) 5385 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                 Write(toggle?.ActionUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
                type: 'POST',
                contentType: 'application/json',
                data: JSON.stringify(data),
                success: function(response) {
                    grid.reload();
                },
                error: function(xhr, status, error) {
                    console.log('Error: ' + error);
                }
            });
        }
    }

    function ");
#nullable restore
#line (164, 15)-(164, 25) 5670 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("sendToAction(e) {\r\n\r\n    var grid = new HorizonGrid(\'");
#nullable restore
#line (166, 31)-(166, 41) 5728 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    var selected = grid.component.selectedKeyNames();\r\n\r\n    if (selecte" +
            "d.length > 0) {\r\n    var finalUrl = \'");
#nullable restore
#line (170, 44)-(170, 63) 5836 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                     Write(sendToAction?.ActionUrl);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';\r\n\r\n    for (let i = 0; i < selected.length; i++) {\r\n    var rawText = selec" +
            "ted[i].trim();\r\n    var encodedText = encodeURIComponent(rawText);\r\n\r\n    if (i == 0) " +
            "{\r\n    finalUrl += \'?");
#nullable restore
#line (176, 23)-(176, 57) 5994 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                Write(sendToAction?.ActionQueryParameterName);

#line default
#line hidden
#nullable disable
            WriteLiteral("=\' + encodedText;\r\n    }else{\r\n    finalUrl += \'&");
#nullable restore
#line (178, 18)-(178, 52) 6035 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
            Write(sendToAction?.ActionQueryParameterName);

#line default
#line hidden
#nullable disable
            WriteLiteral("=\' + encodedText;\r\n    }\r\n    }\r\n\r\n    goToUrl(finalUrl);\r\n    } else {\r\n " +
            "   console.error(\'No items selected.\');\r\n    }\r\n    }\r\n\r\n\r\n    function ");
#nullable restore
#line (188, 15)-(188, 25) 6222 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("filterMenuInit(e) {\r\n        var logicDropdown = e.container.find(\'[data-b" +
            "ind=\"value: logic\"]\').data(\'kendoDropDownList\');\r\n        logicDropdown?.value(\"or" +
            "\");\r\n        logicDropdown?.trigger(\"change\");\r\n\r\n        // wyszukiwarka filtra " +
            "Multi ma tylko placeholder - nadajemy nazwę dostępną\r\n        e.container.find(\'.k-mul" +
            "ticheck-wrap\').closest(\'form\').find(\'.k-searchbox input\')\r\n            .attr(\'aria-l" +
            "abel\', \'");
#nullable restore
#line (196, 24)-(196, 52) 6811 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(SharedLocalizer["Search"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n\r\n        const menu = e.container.find(\".k-columns-item ul\");\r\n        const" +
            " items = menu.children(\"li\").get();\r\n\r\n        items.sort((a, b) => {\r\n            con" +
            "st aText = $(a).text().trim();\r\n            const bText = $(b).text().trim();\r\n          " +
            "  const aStarts = aText.startsWith(\"[A]\");\r\n            const bStarts = bText.startsWith" +
            "(\"[A]\");\r\n            if (aStarts && !bStarts) return 1;\r\n            if (!aStarts && b" +
            "Starts) return -1;\r\n            return aText.localeCompare(bText);\r\n        });\r\n\r\n    " +
            "    menu.append(items);\r\n\r\n        // --- wyszukiwarka kolumn ---\r\n        var colu" +
            "mnsItem = e.container.find(\".k-columns-item\");\r\n        if (columnsItem.length && colum" +
            "nsItem.find(\".column-search-box\").length === 0) {\r\n            var searchInput = $(\'<inp" +
            "ut type=\"text\" class=\"k-input k-input-solid column-search-box mx-2\" placeholder=\"");
#nullable restore
#line (217, 106)-(217, 134) 8138 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(SharedLocalizer["Search"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" aria-label=\"");
#nullable restore
#line (217, 150)-(217, 178) 8182 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(SharedLocalizer["Search"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" style=\"width:auto; box-sizing:border-box; margin:4px 0 6px; padding:4px 6px;\" />\');" +
            @"

            // wstawiamy tuż przed listą <ul>, żeby nie ruszać checkboxa ""select all"" (jeśli jest)
            menu.before(searchInput);

            // żeby klik/klawisze w polu nie zamykały menu i nie triggerowały nawigacji Kendo
            searchInput
                .on(""click mousedown"", function (e) { e.stopPropagation(); })
                .on(""keydown"", function (e) { e.stopPropagation(); })
                .on(""keyup input"", function () {
                    var val = $(this).val().toLowerCase().trim();
                    menu.children(""li"").each(function () {
                        var text = $(this).text().toLowerCase();
                        $(this).toggle(text.indexOf(val) > -1);
                    });
                });

            // autofocus, żeby od razu można było pisać
            setTimeout(function () { searchInput.trigger(""focus""); }, 0);
        }
    }

    function ");
#nullable restore
#line (241, 15)-(241, 25) 9375 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("onChange(e) {\r\n    console.log(e);\r\n    var selectedKeys = this.selectedKeyNa" +
            "mes();\r\n    var grid = new HorizonGrid(\'");
#nullable restore
#line (244, 32)-(244, 42) 9454 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    grid.sendChecks(selectedKeys);\r\n\r\n    if(selectedKeys.length > 0){\r\n    grid.showSelectionPanel();\r\n    updateSelectionStatus(\'");
#nullable restore
#line (328, 36)-(328, 46) 10482 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', selectedKeys.length);\r\n    }\r\n    else{\r\n    console.log(\'hide\');\r\n    " +
            "grid.clearSelectionPanel();\r\n    }\r\n\r\n    var data = this.dataItem(this.select());\r\n\r\n " +
            "   if (data) {\r\n\r\n    console.log(`On grid \'");
#nullable restore
#line (337, 38)-(337, 48) 10607 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' selected row \'${data.id}\'`);\r\n    var grid = new HorizonGrid(\'");
#nullable restore
#line (338, 38)-(338, 48) 10689 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                            Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
    grid.sendSelect(data.id, data);
    }
    }

    var ");
#nullable restore
#line (342, 10)-(342, 20) 10785 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("firstDataLoad = true;\r\n\r\n    async function ");
#nullable restore
#line (344, 19)-(344, 29) 10832 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"onDataBound(e) {
    
        // The scrollable header table has role=""none"" by design: Kendo moves its thead into the
        // content table via aria-owns, so column headers stay associated with the data cells.
        $(e.sender.element)
            .find("".k-grid-column-menu"")
            .each(function() {
                var $link = $(this);
                var columnTitle = $link.closest('th').attr('data-title') || '';
                var label = ");
#nullable restore
#line (351, 29)-(351, 39) 11103 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                       Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"ColumnMenuAriaLabelFormat.replace('{0}', columnTitle);

                $link
                    .removeAttr(""aria-hidden"")
                    .removeAttr(""tabindex"")
                    .attr(""title"", label)
                    .attr(""aria-label"", label);
            });

    $(e.sender.element).find('.k-select-checkbox-wrapper .k-select-checkbox').css(""pointer-events"", ""all"");

    // Podpowiedzi w filtrze kolumny: własny DataSource (POST, pageSize 500, distinct) zamiast paginacji gridu.
    // Opiera się na wnętrznościach Kendo (transport.options.read, ac.footer) - sprawdzić po aktualizacji Kendo.
    var kGrid = e.sender;
    
    $(e.sender.element).find('[data-role=""autocomplete""]').each(function () {
        var ac = $(this).data(""kendoAutoComplete"");
        if (ac && !$(this).data(""suggestBound"")) {
            $(this).data(""suggestBound"", true);
    
            var opts = ac.dataSource.options;
            var field = ac.options.dataTextField;
            var getField = kendo.getter(field, true);
            var origData = opts.schema && opts.schema.data;
    
            // konfiguracja odczytu z gridu, ale zawsze POST
            var gridTransport = kGrid.dataSource.transport;
            var gridRead = (gridTransport.options && gridTransport.options.read) || {};
            var readData = gridRead.data;
            if (typeof readData === ""string"") readData = window[readData];
    
            var suggestTransport = {
                read: {
                    url: gridRead.url,
                    type: ""POST"",
                    dataType: ""json"",
                    data: readData
                },
                parameterMap: gridTransport.parameterMap
            };
    
            var extractRows = function (response) {
                if (typeof origData === ""function"") return origData(response);
                if (typeof origData === ""string"") return kendo.getter(origData, true)(response);
                return response;
            };
    
            var suggestPageSize = 500;
            var suggestTruncated = false;
            var suggestHint = ");
#nullable restore
#line (406, 31)-(406, 126) 13586 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(Localizer["Press Enter to search all matches"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    \r\n            ac.setDataSource(new kendo.data.DataSource({\r\n                transport: suggestTransport,\r\n                serverFiltering: true,\r\n                serverPaging: true,\r\n                page: 1,\r\n                        pageSize: suggestPageSize,\r\n                schema: {\r\n                    total: opts.schema && opts.schema.total,\r\n                    errors: opts.schema && opts.schema.errors,\r\n                    data: function (response) {\r\n                        var getTotal = (typeof opts.schema.total === \"function\")\r\n                            ? opts.schema.total\r\n                            : kendo.getter(opts.schema.total || \"Total\", true);\r\n    \r\n                        var rows = extractRows(response) || [];\r\n                        suggestTruncated = getTotal(response) > suggestPageSize;\r\n                        var term = (ac.value() || \"\").toLowerCase().trim();\r\n                        var seen = {};\r\n                        var result = [];\r\n    \r\n                        ");
                WriteLiteral("rows.forEach(function (row) {\r\n                            var val = getField(row);\r\n                            if (val === null || val === undefined) return;\r\n    \r\n                            var isObj = typeof val === \"object\";\r\n                            var key = isObj ? JSON.stringify(val) : String(val).trim();\r\n                            if (!key) return;\r\n    \r\n                            if (!isObj && term && key.toLowerCase().indexOf(term) === -1) return;\r\n    \r\n                            if (seen[key]) return;\r\n                            seen[key] = true;\r\n                            result.push(row);\r\n                        });\r\n    \r\n                        result.sort(function (a, b) {\r\n                            var x = getField(a), y = getField(b);\r\n                            if (typeof x === \"object\" || typeof y === \"object\") return 0;\r\n                            return String(x).localeCompare(String(y));\r\n                        });\r\n    \r\n                        return result;\r\n   ");
                WriteLiteral(@"                 }
                }
            }));
    
            ac.setOptions({
                autoWidth: true,
                delay: 500,
                footerTemplate: '<div class="""" style=""padding:4px 8px;font-size:12px;opacity:.80;"">'
                                + kendo.htmlEncode(suggestHint) + '</div>'
            });
            
            // stopka tylko wtedy, gdy lista mogła zostać ucięta
            ac.bind(""dataBound"", function () {
                if (ac.footer) ac.footer.toggle(suggestTruncated);
            });
        }
    });

    $(e.sender.element).find('[data-role=""combobox""]').each(function(){
    $(this).data(""kendoComboBox"")?.setOptions({autoWidth:true})
    })

    var grid = new HorizonGrid('");
#nullable restore
#line (445, 27)-(445, 37) 15190 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
         Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n\r\n");
#nullable restore
#line (447, 1)-(457, 13) 15225 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (gridUnlocked && Model.Editable && !Model.DoNotSelectCurrentTabInTabStrip)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n            if(");
#nullable restore
#line (449, 16)-(449, 26) 15341 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
          Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"firstDataLoad){
                var tabContent = $(""#");
#nullable restore
#line (450, 39)-(450, 49) 15381 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                               Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").closest("".k-tabstrip-content"");
                var tabStrip = tabContent.closest("".k-tabstrip"").data(""kendoTabStrip"");
                var tabIndex = tabStrip?.element.find(""> .k-tabstrip-content"").index(tabContent);

                // Activate the tab
                if (tabStrip && tabIndex >= 0) {
                    tabStrip.select(tabIndex);

                    var outerContent = $(tabStrip.element).closest("".k-tabstrip-content"");
                    var outerTabStrip = outerContent.closest("".k-tabstrip"").data(""kendoTabStrip"");
                    var outerTabIndex = outerTabStrip?.element.find(""> .k-tabstrip-content"").index(outerContent);
                                console.log(outerTabIndex);
                    if (outerTabStrip && outerTabIndex >= 0) {
                        outerTabStrip.select(outerTabIndex);
                    }
                }
            }
        ");
#nullable restore
#line (467, 9)-(467, 15) 16034 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
        
    }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"

    var deletedKeys = grid.getDeletedItemIds();

    for(var i = deletedKeys.length - 1; i >= 0; i--){
    var item = this.dataSource.get(deletedKeys[i]);

    if(!item)
    {
    delete grid.component._selectedIds[deletedKeys[i]];
    deletedKeys.pop();
    }
    }

    var selected = grid.component.selectedKeyNames();

    if(selected.length == 0){
    grid.clearSelectionPanel();
    }else{
    grid.showSelectionPanel();
    }

");
#nullable restore
#line (493, 1)-(496, 13) 16456 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (Model.PersistStateToUrl)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    if(!");
#nullable restore
#line (494, 27)-(494, 37) 16560 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"firstDataLoad)
                    {
                    new HorizonGridUrlHelper().saveStateToUrl(grid.component);
                    }

        ");
#nullable restore
#line (498, 9)-(498, 15) 16691 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
        
    }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
    for (var i = 0; i < grid.getColumns().length; i++) {
    var isColUntitledWithoutWidth = (!grid.getColumns()[i].width && grid.getColumns()[i].title) || (grid.getColumns()[i].title == ""[crudActions]"" && !grid.getColumns()[i].width);
    if (isColUntitledWithoutWidth) {
    grid.autoFitColumn(i);
    }
    };

    if ('");
#nullable restore
#line (506, 8)-(506, 35) 17011 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 Write(Model.ShowDescription);

#line default
#line hidden
#nullable disable
            WriteLiteral("' == \'True\') {\r\n        var grid = $(\'#");
#nullable restore
#line (507, 25)-(507, 35) 17064 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"').data(""kendoGrid"");

        grid.items().each(function() {
            var dataItem = grid.dataItem(this);
            if (dataItem && dataItem.Description) {
                this.title = dataItem.Description
                    .replace(/(<([^>]+)>)/gi, """")
                    .replace(/&oacute;/g, ""ó"")
                    .replace(/&Oacute;/g, ""Ó"")
                    .replace(/&nbsp;/g, "" "");
            }
        });
    }

    if ('");
#nullable restore
#line (523, 8)-(523, 29) 17458 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 Write(Model.Maximize);

#line default
#line hidden
#nullable disable
            WriteLiteral("' == \'True\')\r\n    {\r\n    if ($(\".k-grid-content.k-auto-scrollable\").length > " +
            "0)\r\n");
#nullable restore
#line (525, 1)-(529, 46) 17525 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 
 int height = 0;
 if(Model.HasGroups)
 {
   height = 373;
 }
 else
 {
    height = 340;
 }

#line default
#line hidden
#nullable disable
            WriteLiteral("    $(\".k-grid-content.k-auto-scrollable\")[0].style.maxHeight = (document.docu" +
            "mentElement.clientHeight - ");
#nullable restore
#line (530, 82)-(530, 88) 17658 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(height);

#line default
#line hidden
#nullable disable
            WriteLiteral(@") + ""px""
    }

    var rows = e.sender.tbody.children();
    for (var j = 0; j < rows.length; j++) {
    // Get the current row.
    var row = $(rows[j]);
    // Get the dataItem of the current row.
    var dataItem = e.sender.dataItem(row);
    if(!dataItem) continue;
    if(dataItem.Color){
    //console.log(dataItem.Color);
    //console.log(row[0].cells[0]);
    $(row[0].cells[0]).attr('style', $(row[0].cells[0]).attr('style') + '; background:' + dataItem.Color + ' !important');
    $(row[0]).attr('style', $(row[0]).attr('style') + '; background:' + dataItem.Color + '4D !important');

    //$(row[0].cells[0]).append(`<i class=""fa-solid fa-flag"" style=""color: ${dataItem.Color}; float:left;""></i>`);
    }

    if(dataItem.Styles){

    var styles = [];

    for(var i = 0;i<dataItem.Styles.length;i++){
    var styleName = dataItem.Styles[i];
    if (styleName in gridStyles) {
    styles.push(gridStyles[styleName]);
    }
    }
    var combinedStyle = combineStyles(styles);
    // console.log('styles for ' " + "+ dataItem.Id);\r\n    // console.log(styles);\r\n    // console.log(\'combinedStyle\');\r\n    // console.log(combinedStyle);\r\n    if(combinedStyle){\r\n    var styleCssClasses = getItemStyleCssClasses(combinedStyle);\r\n    var styleCssStyles = getItemStyleCssStyles(combinedStyle);\r\n\r\n    row.addClass(styleCssClasses);\r\n\r\n\r\n    row.attr(\"style\", (row.attr(\"style\") ?? \'\') + \"; \" + styleCssStyles);\r\n    }\r\n    }\r\n    }\r\n\r\n    ");
#nullable restore
#line (558, 5)-(558, 15) 19058 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("firstDataLoad = false;\r\n\r\n        ");
#nullable restore
#line (560, 9)-(560, 19) 19097 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"updateSelectionCheckboxAriaLabels();
    }

    function ");
#nullable restore
#line (562, 15)-(562, 25) 19143 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("loadData(e) {\r\n    var grid = new HorizonGrid(\'");
#nullable restore
#line (563, 34)-(563, 44) 19191 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n\r\n    if (\'");
#nullable restore
#line (565, 11)-(565, 34) 19231 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 Write(Model.RowClickDetails);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n\r\n    $(\"#");
#nullable restore
#line (567, 9)-(567, 19) 19283 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" tbody"").on(""click"", ""tr"", function (e) {

    console.log(e.target);
    //return;

    if($(e.target).find('.k-checkbox').length > 0){
    return;

    }

    var grid = $('#");
#nullable restore
#line (576, 20)-(576, 30) 19476 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"').data(""kendoGrid"");

    if (e.target.className.includes(""k-checkbox"") || e.target.localName == ""a"")
    return;

    var rowElement = this;
    var detailsAction = '/Issues/Details';
    var openInNewWindow = ");
#nullable restore
#line (582, 25)-(582, 65) 19629 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                     Write(Model.OpenLinksInNewWindow ? "true" : "false");

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n");
#nullable restore
#line (584, 1)-(586, 52) 19670 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (Model.DetailsPageHref != null)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("detailsAction = \'");
#nullable restore
#line (585, 17)-(585, 41) 19703 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                 Write(Model.DetailsPageHref);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';");
#nullable restore
#line (585, 43)-(585, 44) 19729 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
  
}

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
    var row = $(rowElement);
    var dataItem = grid.dataItem(row);
    if (dataItem) {
      if (e.ctrlKey || openInNewWindow)
        window.open(`${detailsAction}?id=${dataItem.Id}`, '_blank');
      else
        window.location = `${detailsAction}?id=${dataItem.Id}`;
    }
    });
    }
");
#nullable restore
#line (597, 1)-(600, 68) 19934 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (Model.OpenLinksInNewWindow)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    $(\"#");
#nullable restore
#line (598, 26)-(598, 36) 20009 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").on(\"click\", \"tbody a\", function (e) {\r\n                    window.open($(this)" +
            ".attr(\'href\'));\r\n                    return false;\r\n                    });\r\n      " +
            "  ");
#nullable restore
#line (602, 9)-(602, 15) 20253 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
        
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    var gridSettings = JSON.parse(");
#nullable restore
#line (603, 23)-(603, 97) 20277 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(ReplaceTimestamps(Model.SelectedViewDefinition?.UIConfigurations?.FirstOrDefault()?.Value ?? "{}"))));

#line default
#line hidden
#nullable disable
            WriteLiteral(@");


    var horizonFilters = JSON.parse(");
#nullable restore
#line (606, 37)-(606, 66) 20378 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(Model.HorizonFilters ?? "{}")));

#line default
#line hidden
#nullable disable
            WriteLiteral(@");
    var horizonFiltersExpression = null;
    if ($.isEmptyObject(horizonFilters) == false) {
    horizonFiltersExpression = new Filter().prepareExpression(horizonFilters);
    }

    console.log(gridSettings);
    console.log(horizonFilters);

    loadData(gridSettings, horizonFiltersExpression);

    function loadData(gridSettings, horizonFiltersExpression) {

    var gridStateUrl = ");
#nullable restore
#line (616, 23)-(616, 120) 20892 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Model.PersistStateToUrl ? $"new HorizonGridUrlHelper().getStateFromUrl('{Model.Key}')": "null"));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    if (gridSettings || gridStateUrl) {\r\n\r\n    try {\r\n\r\n    if (gridState" +
            "Url) {\r\n\r\n    gridSettings = gridSettings ? gridSettings : {};\r\n\r\n    if (gridStateUrl" +
            ".page)\r\n        gridSettings.page = gridStateUrl.page;\r\n\r\n    if (gridStateUrl.sort)\r\n" +
            "        gridSettings.sort = gridStateUrl.sort;\r\n\r\n    if (gridStateUrl.filter)\r\n        " +
            "gridSettings.filter = gridStateUrl.filter;\r\n\r\n    if (gridStateUrl.pageSize)\r\n        gr" +
            "idSettings.pageSize = gridStateUrl.pageSize;\r\n    }\r\n\r\n    if (horizonFiltersExpression)" +
            "{\r\n        gridSettings.filter = horizonFiltersExpression;\r\n    }\r\n\r\n\r\n\r\n    grid.appl" +
            "yConfiguration(gridSettings);\r\n    } catch (error) {\r\n    console.log(\'Fail loading grid" +
            " settings ");
#nullable restore
#line (670, 28)-(670, 39) 22343 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"!');
    console.error(error);
    grid.reload();
    }
    }
    else {
    grid.reload();
    }


");
#nullable restore
#line (679, 1)-(682, 13) 22483 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (Model.PersistStateToUrl)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    //new HorizonGridUrlHelper().saveStateToUrl(grid.componen" +
            "t);\r\n        ");
#nullable restore
#line (681, 9)-(681, 15) 22580 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
        
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("    }\r\n    }\r\n\r\n\r\n    function ");
#nullable restore
#line (686, 15)-(686, 25) 22618 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("resetConfiguration() {\r\n    HorizonGridConfiguration.resetConfiguration(\'");
#nullable restore
#line (687, 68)-(687, 78) 22712 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                                                         Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    location.reload();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (690, 15)-(690, 25) 22759 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("onColumnShow(e) {\r\n    var grid = $(\"#");
#nullable restore
#line (691, 21)-(691, 31) 22801 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                  Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").data(""kendoGrid"");
    grid.autoFitColumn(e.column.field);
    grid.refresh();
    }

    //Filtrowanie z uwzględnieniem fitrów
    function sendAdditionalData(e) {

    try {
    var grid = new HorizonGrid('");
#nullable restore
#line (698, 32)-(698, 42) 22947 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                                Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    var gridFilters = grid.getFilter();\r\n    if (gridFilters) {\r\n    fo" +
            "r (var i = 0; i < gridFilters.filters.length; i++) {\r\n    if (!e.filter.filters.find(elem" +
            "ent => element.field == gridFilters.filters[i].field)) {\r\n    e.filter.filters.push(g" +
            "ridFilters.filters[i]);\r\n    }\r\n    }\r\n    }\r\n    } catch (e) {\r\n    console.error(" +
            "`grid ");
#nullable restore
#line (706, 14)-(706, 24) 23252 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" problem sending additional data ${e}`);
    }
    return {};
    }

    async function ");
#nullable restore
#line (710, 19)-(710, 29) 23377 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("exportToExcel() {\r\n        var horizonGrid = new HorizonGrid(\'");
#nullable restore
#line (711, 46)-(711, 56) 23437 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var grid = horizonGrid.component;

        // Get current filters
        var currentFilter = grid.dataSource.filter();
        var filters = currentFilter ? currentFilter.filters.slice() : [];

        var selectedIds = await horizonGrid.getSelectedIds();

        if(selectedIds && selectedIds.length > 0){
            var filtered = new Promise(function (resolve) { grid.dataSource.one(""change"", resolve); });
            grid.dataSource.filter({
                logic: ""or"",
                filters: selectedIds.map(function(id) {
                    return {
                        field: ""Id"",
                        operator: ""eq"",
                        value: id
                    };
                })
            });
            await filtered;
        }

        kendo.ui.progress(grid.element, true);
        console.log('save to excel');
        if(selectedIds){
             grid.one(""excelExport"", function () {
                 grid.dataSource.filter(filters);
                 horizonGrid.clearSelectionPanel();
             });
        }
        grid.saveAsExcel();
    }

    async function ");
#nullable restore
#line (743, 15)-(743, 25) 24574 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("exportToExcelServerSide() {\r\n        var horizonGrid = new HorizonGrid(\'");
#nullable restore
#line (744, 46)-(744, 56) 24641 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var grid = horizonGrid.component;
        var parameterMap = grid.dataSource.transport.parameterMap;

        var filter = grid.dataSource.filter();
        var selectedIds = await horizonGrid.getSelectedIds();

        if(selectedIds && selectedIds.length > 0){
            filter = {
                logic: ""or"",
                filters: selectedIds.map(function(id) {
                    return {
                        field: ""Id"",
                        operator: ""eq"",
                        value: id
                    };
                })
            }
        }


    var data = parameterMap({ sort: grid.dataSource.sort(), filter: filter, group: grid.dataSource.group() });
    console.log(data);

    var options = {
    format: 'xlsx',
    title: 'ExcelExport',
    columnSettings: grid.columns.filter(x => x.hidden != true).filter(columnsFilterHandler).map(columnsMapHandler),
    selectedIds: grid.selectedKeyNames(),
    };

    var dataSource = grid.dataSourc");
                WriteLiteral(@"e;
    var filters = dataSource.filter();
    var sort = dataSource.sort();
    var urlParams = new URLSearchParams(window.location.search);
    var viewDefinitionId = urlParams.get('viewDefinitionId');


    var fullOptions={
    ...options,
    ...data,
    ...filters,
    ...sort
    };
    $.ajaxSetup({ traditional: true });

    requirejs([""lib/qs/qs""], function(qs) {
    var param = qs.stringify(fullOptions, { allowDots: true })
");
#nullable restore
#line (806, 1)-(810, 5) 25724 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 
 var ajaxSource = Model.DataSource as AjaxGridDataSource;
 var controller = ajaxSource?.ReadController ?? "";
 var routeData = ajaxSource?.RouteData ?? new ExpandoObject();
 var routeDataJson = Newtonsoft.Json.JsonConvert.SerializeObject(routeData);

#line default
#line hidden
#nullable disable
            WriteLiteral("    var data = JSON.parse(");
#nullable restore
#line (812, 28)-(812, 47) 25899 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(routeDataJson)));

#line default
#line hidden
#nullable disable
            WriteLiteral(");\r\n    var customParam =  qs.stringify(data, { allowDots: true })\r\n    console" +
            ".log(data);\r\n    //return;\r\n    console.log(\'/");
#nullable restore
#line (815, 40)-(815, 51) 26016 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
          Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/ExportServer?\'+param +`&${customParam}`);\r\n    location.href = \'/");
#nullable restore
#line (816, 26)-(816, 37) 26099 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
               Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/ExportServer?\'+param+`&${customParam}`;\r\n\r\n        horizonGrid.clearSelectionPanel" +
            "();\r\n    });\r\n\r\n    function columnsFilterHandler(col) {\r\n    return col.field;\r\n    }\r" +
            "\n\r\n    function columnsMapHandler(col) {\r\n    return {\r\n    title: col.title,\r\n    widt" +
            "h: col.width,\r\n    field: col.field,\r\n    format: col.format,\r\n    hidden: col.hidden" +
            "\r\n    }\r\n    }\r\n    }\r\n\r\n    async function ");
#nullable restore
#line (840, 19)-(840, 29) 26679 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"saveAsPDF() {

        var exportOptions = await showRadioButtonGroupsDialogAsync(
            translate(""PDF export settings""),
            [
                {
                    name: ""scale"",
                    message: translate(""Choose scale:""),
                    options: [
                        { value: 0, text: translate(""Export scale - very small"") },
                        { value: 1, text: translate(""Export scale - small"") },
                        { value: 2, text: translate(""Export scale - standard"") },
                        { value: 3, text: translate(""Export scale - big"") }
                    ],
                    selectedValue: 2
                },
                {
                    name: ""orientation"",
                    message: translate(""Choose page orientation:""),
                    options: [
                        { value: ""landscape"", text: translate(""Landscape"") },
                        { value: ""portrait"", text: translate(""Portrait"") }
       ");
                WriteLiteral(@"             ],
                    selectedValue: ""landscape""
                }
            ]
        );

        if(exportOptions == null)
            return;

        var horizonGrid = new HorizonGrid('");
#nullable restore
#line (871, 43)-(871, 53) 27749 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
        var grid = horizonGrid.component;
        grid.options.pdf.scale = 0.2 + (exportOptions.scale * 0.1);
        grid.options.pdf.landscape = exportOptions.orientation === ""landscape"";

        var scrollableContent = $("".k-grid-content.k-auto-scrollable"")[0];

        var maxHeight = scrollableContent?.style.maxHeight;

        if(scrollableContent){
            scrollableContent.style.maxHeight = null;
        }

        var prevBg = $("".k-grid-content"").css('background');
        $("".k-grid-content"").css('background', ""var(--theme-component-bg)"");


        // Get current filters
        var currentFilter = grid.dataSource.filter();
        var filters = currentFilter ? currentFilter.filters.slice() : [];

        var selectedIds = await horizonGrid.getSelectedIds();

        if(selectedIds && selectedIds.length > 0){
            console.log('ids');
            console.log(selectedIds);
            grid.dataSource.filter({
                logic: ""or"",
                fi");
                WriteLiteral(@"lters: selectedIds.map(function(id) {
                    return {
                        field: ""Id"",
                        operator: ""eq"",
                        value: id
                    };
                })
            });
            console.log('wait');
            setTimeout(function () {
                saveGridWithKendoIconsAsPDF(grid);
                grid.dataSource.filter(filters);
                horizonGrid.clearSelectionPanel();
                $("".k-grid-content"").css('background',prevBg);
            }, 1000);
        }else{
            saveGridWithKendoIconsAsPDF(grid);
            $("".k-grid-content"").css('background',prevBg);
        }
    }


    function ");
#nullable restore
#line (935, 15)-(935, 25) 28693 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"excelHandler(e) {

    //Purpose:
    //  Convert enumeration columns to use the string value.
    var data = e.data;
    var gridColumns = e.sender.columns;
    var sheet = e.workbook.sheets[0];
    var visibleGridColumns = [];
    var columnTemplates = [];
    var dataItem;
    // Create element to generate templates in.
    var elem = document.createElement('div');


    // Get a list of visible columns
    for (var i = 0; i < gridColumns.length; i++) {
    if (!gridColumns[i].hidden && gridColumns[i].title !== ""[crudActions]"") {
    visibleGridColumns.push(gridColumns[i]);
    }
    }

    // Create a collection of the column templates, together with the current column index
    for (var i = 0; i < visibleGridColumns.length; i++) {
    if (visibleGridColumns[i].template) {
    columnTemplates.push({ cellIndex: i, template: kendo.template(visibleGridColumns[i].template) });
    }
    }


    // Traverse all exported rows.
    for (var i = 1; i < sheet.rows.length; i++) {
    ");
                WriteLiteral(@"var row = sheet.rows[i];
    // Traverse the column templates and apply them for each row at the stored column position.

    // Get the data item corresponding to the current row.
    var dataItem = data[i - 1];


    for (var j = 0; j < columnTemplates.length; j++) {
    var columnTemplate = columnTemplates[j];
    // Generate the template content for the current cell.

    try {
    elem.innerHTML = columnTemplate.template(dataItem);
    if (row.cells[columnTemplate.cellIndex-1] != undefined)

    // Output the text content of the templated cell into the exported cell.
    row.cells[columnTemplate.cellIndex-1].value = elem.textContent?.trim() || elem.innerText?.trim() || """";
    } catch (e) {
    console.log('Eksport problem in row ' + i);
    }
    }
    }
    console.log(sheet.rows);
    kendo.ui.progress(this.element, false);

    };

    var ");
#nullable restore
#line (986, 9)-(986, 19) 30278 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("SelectionCheckboxLabels = ");
#nullable restore
#line (986, 36)-(990, 13) 30305 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(new
    {
        SelectRow = SharedLocalizer["Select row"].Value,
        DeselectRow = SharedLocalizer["Deselect row"].Value,
        SelectAllRows = SharedLocalizer["Select all rows"].Value,
        DeselectAllRows = SharedLocalizer["Deselect all rows"].Value
    })));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    function ");
#nullable restore
#line (992, 15)-(992, 25) 30524 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("updateSelectionCheckboxAriaLabels() {\r\n        var $grid = $(\'#");
#nullable restore
#line (993, 35)-(993, 45) 30572 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                              Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n\r\n        $grid.find(\'.k-select-checkbox\').each(function() {\r\n            va" +
            "r $checkbox = $(this);\r\n            var isHeader = $checkbox.closest(\'.k-grid-header\')" +
            ".length > 0;\r\n            var isChecked = $checkbox.attr(\'aria-checked\') === \'true\';\r\n\r\n   " +
            "         var label;\r\n\r\n            if (isHeader) {\r\n                label = isChecked" +
            "\r\n                    ? ");
#nullable restore
#line (1001, 21)-(1001, 31) 30921 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("SelectionCheckboxLabels.DeselectAllRows\r\n                    : ");
#nullable restore
#line (1002, 21)-(1002, 31) 30994 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"SelectionCheckboxLabels.SelectAllRows;
            }
            else {
                label = isChecked
                    ? ");
#nullable restore
#line (1005, 21)-(1005, 31) 31120 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("SelectionCheckboxLabels.DeselectRow\r\n                    : ");
#nullable restore
#line (1006, 21)-(1006, 31) 31183 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"SelectionCheckboxLabels.SelectRow;
            }

            $checkbox
                .attr('aria-label', label)
                .attr('tabindex', '0');;
        });
    }

    $(document).on('change', '#");
#nullable restore
#line (1013, 32)-(1013, 42) 31339 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                            Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-select-checkbox', function() {
        setTimeout(function() {
            ");
#nullable restore
#line (1014, 13)-(1014, 23) 31377 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
       Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("updateSelectionCheckboxAriaLabels();\r\n        }, 0);\r\n    });\r\n</script>\r\n\r\n<d" +
            "iv");
            BeginWriteAttribute("class", " class=\"", 31497, "\"", 31562, 2);
            WriteAttributeValue("", 31505, "chart-wrapper", 31505, 13, true);
#nullable restore
#line (1018, 29)-(1018, 93) 31518 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue(" ", 31518, gridUnlocked ? "edit-mode k-shadow" : "", 31518, 44, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n\r\n    <div");
            BeginWriteAttribute("id", " id=\"", 31576, "\"", 31605, 2);
#nullable restore
#line (1020, 14)-(1020, 24) 31581 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 31581, gridId, 31581, 9, false);

#line default
#line hidden
#nullable disable
#nullable restore
#line (1020, 33)-(1020, 33) 31590 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 31590, "selectionStatus", 31590, 15, true);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("\r\n         role=\"status\"\r\n         aria-live=\"polite\"\r\n         aria-atomic=" +
            "\"true\"\r\n         data-selected-msg=\"");
#nullable restore
#line (1024, 29)-(1024, 56) 31724 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Localizer["Selected items"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         data-options-msg=\"");
#nullable restore
#line (1025, 28)-(1025, 58) 31782 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Localizer["Available options:"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         data-cleared-msg=\"");
#nullable restore
#line (1026, 28)-(1026, 55) 31839 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Localizer["Selection cleared."].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n         class=\"sr-only\"></div>\r\n\r\n    <div");
            BeginWriteAttribute("id", " id=\"", 31962, "\"", 31990, 2);
#nullable restore
#line (1028, 14)-(1028, 24) 31967 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 31967, gridId, 31967, 9, false);

#line default
#line hidden
#nullable disable
#nullable restore
#line (1028, 33)-(1028, 33) 31976 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 31976, "selectionPanel", 31976, 14, true);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"k-card mb-3\" style=\"display:none;\">\r\n        <div class=\"k-card-body\" st" +
            "yle=\"display:inline;\">\r\n            <div class=\"d-inline-flex align-items-center\">\r\n   " +
            "             <i class=\"fa-solid fa-list-check mr-2\"></i>\r\n                <span>\r\n    " +
            "                ");
#nullable restore
#line (1034, 20)-(1034, 47) 32350 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
           Write(Localizer["Selected items"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(":\r\n                    <span");
            BeginWriteAttribute("id", " id=\"", 32432, "\"", 32463, 2);
#nullable restore
#line (1035, 30)-(1035, 40) 32437 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 32437, gridId, 32437, 9, false);

#line default
#line hidden
#nullable disable
#nullable restore
#line (1035, 46)-(1035, 46) 32446 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
WriteAttributeValue("", 32446, "selectionPanelTxt", 32446, 17, true);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></span>\r\n                </span>\r\n            </div>\r\n\r\n            ");
#nullable restore
#line (1038, 13)-(1038, 396) 32591 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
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
#line (1047, 1)-(1050, 13) 33032 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenCloneable).IsAssignableFrom(Model.DataType))
    {
        
#line default
#line hidden
#nullable disable
#nullable restore
#line (1048, 9)-(1048, 482) 33071 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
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
#line (1049, 9)-(1049, 18) 33562 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (1051, 1)-(1069, 138) 33579 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 
        var actionColumn = gridColumns.OfType<GridActionColumn>().FirstOrDefault();
        bool isDeleteActionExists = actionColumn?.Actions?.Any(x => x.ActionName == "Delete") ?? false;
    
        if (isDeleteActionExists)
        {

#line default
#line hidden
#nullable disable
#nullable restore
#line (1058, 9)-(1058, 456) 34057 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(gridId + "deleteSelection")
                .ThemeColor(ThemeColor.Error)
                .Content(Localizer["Delete"].Value)
                .IconClass(@"far " + @PelbefenIcon.Common.Delete)
                .Events(e => e.Click(gridId + "deleteSelection"))
                .HtmlAttributes(new { title = Localizer["Delete"].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable

#nullable restore
#line (1059, 9)-(1059, 18) 34495 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (1061, 1)-(1078, 75) 34517 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenSendToAction).IsAssignableFrom(Model.GetType()))
    {
        
#line default
#line hidden
#nullable disable
#nullable restore
#line (1062, 9)-(1062, 648) 34560 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(gridId + "sendToAction")
                .ThemeColor(ThemeColor.Primary)
                .Content(Localizer[sendToAction.SendToActionLocalizerKey ?? ""].Value)
                .IconClass(sendToAction.SendToActionButtonIcon ?? "")
                .Events(e => { e.Click(gridId + "sendToAction"); })
                .HtmlAttributes(new { title = Localizer[sendToAction.SendToActionLocalizerKey ?? ""].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable

#nullable restore
#line (1063, 9)-(1063, 18) 35208 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (1065, 1)-(1084, 75) 35231 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenToggle).IsAssignableFrom(Model.GetType()))
    {
        
#line default
#line hidden
#nullable disable
#nullable restore
#line (1066, 9)-(1066, 691) 35274 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(gridId + "toggleOn")
                .ThemeColor(ThemeColor.Success)
                .Content(Localizer[toggle.ToggleOnLocalizerKey ?? ""].Value)
                .IconClass(toggle.ToggleOnButtonIcon ?? "")
                .Events(e => { e.Click(gridId + "toggleOn"); })
                .HtmlAttributes(new { title = Localizer[toggle.ToggleOnLocalizerKey ?? ""].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable

#nullable restore
#line (1068, 9)-(1068, 692) 35982 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
      Write(Html.Kendo().Button()
                 .Name(gridId + "toggleOff")
                 .ThemeColor(ThemeColor.Error)
                 .Content(Localizer[toggle.ToggleOffLocalizerKey ?? ""].Value)
                 .IconClass(toggle.ToggleOffButtonIcon ?? "")
                 .Events(e => { e.Click(gridId + "toggleOff"); })
                 .HtmlAttributes(new { title = Localizer[toggle.ToggleOffLocalizerKey ?? ""].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable
    }
            WriteLiteral("\r\n");
#nullable restore
#line (1070, 1)-(1076, 13) 36684 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenCommand).IsAssignableFrom(Model.GetType()) && command.Content != "")
    {

#line default
#line hidden
#nullable disable
#nullable restore
#line (1072, 9)-(1072, 402) 36802 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(command.Name)
                .ThemeColor((ThemeColor)command.KendoThemeColor)
                .Content(Localizer[command.Content  ?? ""].Value)
                .Events(e => { e.Click(command.Event);  })
                .IconClass(@"far " + command.Icon + @" icon-16 mb-1")
                .HtmlAttributes(new { title = Localizer[command.Content ?? ""].Value, @class = "ml-3" }));

#line default
#line hidden
#nullable disable
#nullable restore
#line (1073, 1)-(1073, 30) 37205 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"

    }

#line default
#line hidden
#nullable disable

            WriteLiteral("\r\n");
#nullable restore
#line (1075, 1)-(1084, 75) 37242 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenCancelationCommand).IsAssignableFrom(Model.GetType()))
    {
        
#line default
#line hidden
#nullable disable
#nullable restore
#line (1076, 9)-(1076, 372) 37285 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(cancelationCommand.CancelName)
                .ThemeColor((ThemeColor)cancelationCommand.CancelKendoThemeColor)
                .Content(Localizer[cancelationCommand.CancelContent ?? ""].Value)
                .Events(e => e.Click(cancelationCommand.CancelEvent))
                .HtmlAttributes(new { title = Localizer[cancelationCommand.CancelContent  ?? ""].Value, @class = "ml-3" }));

#line default
#line hidden
#nullable disable

#nullable restore
#line (1077, 9)-(1077, 18) 37664 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (1079, 1)-(1113, 13) 37687 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenBulkEdit).IsAssignableFrom(Model.GetType()))
    {
        
#line default
#line hidden
#nullable disable
#nullable restore
#line (1081, 9)-(1086, 304) 37755 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(Html.Kendo().Button()
                .Name(gridId + "BulkEdit")
                .ThemeColor(ThemeColor.Base)
                .Content(Localizer["Edit selected"].Value)
                .IconClass("fa-regular fa-edit")
                .Events(e => { e.Click(gridId + "BulkEdit"); })
                .HtmlAttributes(new { title = Localizer["Edit selected"].Value, @class = "ml-3" })
                );

#line default
#line hidden
#nullable disable

#nullable restore
#line (1087, 9)-(1087, 18) 38073 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
                    
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (1089, 1)-(1112, 13) 38096 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (typeof(IPelbefenGridCommands).IsAssignableFrom(Model.GetType()))
    {
        
#line default
#line hidden
#nullable disable

#nullable restore
#line (1091, 9)-(1109, 13) 38161 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
         foreach (var btn in gridCommands.Buttons)
        {
            if (btn.PermissionCode != null && !User.HasPermission(btn.PermissionCode.Value))
                continue;

#line default
#line hidden
#nullable disable
#nullable restore
#line (1094, 13)-(1102, 711) 38337 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
       Write(Html.Kendo().Button()
                    .Name(btn.Name)
                    .ThemeColor(btn.ThemeColor)
                    .Content(Localizer[btn.Content  ?? ""].Value)
                    .Events(e => { e.Click(btn.Event);  })
                    .IconClass(@"far " + btn.Icon + @" icon-16 mb-1")
                    .HtmlAttributes(new { title = Localizer[btn.Content ?? ""].Value, @class = "ml-3" }));

#line default
#line hidden
#nullable disable
        }
    }
            WriteLiteral(@"
        </div>
    </div>
    <div class=""k-rounded-lg k-overflow-auto"">
        ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:edit-mode-info", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e44b18408fb6dd6bf735479b653886175f11b82933b0e44020bbdb162fe1004587984", async() => {
            }
            );
            __EditModeInfoViewComponentTagHelper = CreateTagHelper<global::AspNetCoreGeneratedDocument.Views_Shared_Components_HorizonGrid_Default.__Generated__EditModeInfoViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__EditModeInfoViewComponentTagHelper);
__EditModeInfoViewComponentTagHelper.enabled = gridUnlocked;
            __tagHelperExecutionContext.AddTagHelperAttribute("enabled", __EditModeInfoViewComponentTagHelper.enabled, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n        ");
   Write(Html.Kendo()
                .Grid<dynamic>(collection)
                .AutoBind(false)
                .DefaultSettings(gridId)
                .HtmlAttributes(new { @class = "k-grid k-widget k-grid-display-block" })
                .NoRecords()
                .Events(events => events
                    .ColumnShow(gridId + "onColumnShow")
                    .DataBound(gridId + "onDataBound")
                    .Change(gridId + "onChange")
                    .ExcelExport(gridId + "excelHandler")
                    .ColumnMenuInit(gridId + "filterMenuInit")
                )


                .Columns(columns =>
                {
                    if (Model.Checkboxes)
                    {
                        columns.Select().Width(44).HtmlAttributes(
                            new
                            {
                                @class = "k-select-checkbox-wrapper",
                                style = "pointer-events:none;"
                            },
                            true
                        );
                    }
                    //Create columns by the model properties merged to column configuration
                    gridColumns = gridColumns.OrderBy(x => conf.Columns.FindIndex(y => y.Field == x.Name)).ToList();
                    foreach (var c in gridColumns)
                    {
                        
                        var dataColumn = c as GridDataColumn;
                        if (dataColumn != null)
                        {
                            GridBoundColumnBuilder<dynamic> gridbuilder = null;

                            var foreignColumn = dataColumn as GridForeignColumn;
                            if (foreignColumn != null)
                            {
                                var dataSource = foreignColumn.DataSource;
                                var localDataSource = dataSource as LocalGridDataSource;
                                if (localDataSource != null)
                                {
                                    gridbuilder = columns.ForeignKey(c.Name, localDataSource.Data, foreignColumn.DataValueField, foreignColumn.DataTextField);
                                }
                                else
                                {
                                    var ajaxDataSource = dataSource as AjaxGridDataSource;
                                    if (ajaxDataSource != null)
                                    {
                                        gridbuilder = columns.ForeignKey(dataColumn.GetPropertyExpression(columns, Model.DataType), ds => ds.Read(bld => bld.Action(ajaxDataSource.ReadAction, ajaxDataSource.ReadController)), foreignColumn.DataValueField, foreignColumn.DataTextField);
                                    }
                                }
                            }

                            if (gridbuilder == null)
                                gridbuilder = columns.Bound(c.Name);


                            var columnConf = conf.Columns.FirstOrDefault(x => x.Field == dataColumn.Name);
                            if (columnConf != null)
                            {
                                if (columnConf.Width != null)
                                {
                                    if (Int32.TryParse(columnConf.Width, out int width))
                                        gridbuilder.Width(width);
                                    else
                                        gridbuilder.Width(columnConf.Width);
                                }

                                dataColumn.Hidden = columnConf.Hidden;
                            }
                            else
                            {
                                if (dataColumn.DefaultWidth.HasValue)
                                    gridbuilder.Width(dataColumn.DefaultWidth.Value);
                            }
                            gridbuilder.Title(dataColumn.Title == null ? localizer.GetString(GetPropertyLocalizationName(c.Name)) : localizer.GetString(dataColumn.Title));

                            if (!string.IsNullOrWhiteSpace(dataColumn.EditorTemplate))
                            {
                                gridbuilder.EditorTemplateName(dataColumn.EditorTemplate);
                            }

                            //Template configuration
                            if (c is GridDetailsColumn h)
                            {
                                gridbuilder.ClientTemplate($"#=gridDataItemDetailsTemplate(data.Id, '{dataColumn.TemplateName}', data.{c.Name.Split('.').First()} ? '{c.Name}' : null, '{gridId}', '{h.DetailsLink}')#");
                            }
                            else if (dataColumn.HasTemplate)
                            {
                                    gridbuilder.ClientTemplate($"#=gridDataItemTemplate(data, '{dataColumn.TemplateName}', data.{c.Name.Split('.').First()} !== null ? '{c.Name}' : null, '{c.Name}', '{gridId}','{dataColumn.DataFormat}')#");
                            }
                            else if (dataColumn.HasTemplateId)
                            {
                                throw new NotSupportedException("TemplateId not supported for HorizonGrid");
                            }

                            //datetime, time span and date only rows requires additional handling in template to a list of dates, time spans or date only, not a single value so we need to add a special template for this.
                            var itemType = dataColumn.GetReturnType(Model);
                            
                            var nullableType = Nullable.GetUnderlyingType(itemType) ?? itemType;
                            var expression = c.Name.Split('.').First();
                            var kendoFormat = dataColumn.DataFormat.ExtractKendoFormat();

                            var templateRender = nullableType switch
                            {
                                var t when t == typeof(System.DateTime) => "dateTimeListDataItemTemplate",
                                var t when t == typeof(System.TimeSpan) => "timeSpanListDataItemTemplate",
                                var t when t == typeof(System.DateOnly) => "dateOnlyListDataItemTemplate",
                                _ => null
                            };

                            if (templateRender != null)
                                gridbuilder.ClientTemplate($"#={templateRender}(data, '{dataColumn.TemplateName}', " +
                                    $"data.{expression} !== null ? '{c.Name}' : null, " +
                                    $"'{c.Name}', '{gridId}', '{kendoFormat}')#");
                            

                            if (!string.IsNullOrWhiteSpace(dataColumn.DataFormat))
                            {
                                gridbuilder.Format(dataColumn.DataFormat);
                            }


                            if (gridUnlocked)
                            {
                                gridbuilder.Hidden(dataColumn.Hidden);
                            }
                            else
                            {
                                gridbuilder.Visible(!dataColumn.Hidden);
                            }

                            if (dataColumn?.IsGrouped ?? false)
                            {
                                gridbuilder.Groupable(true);
                            }

                            gridbuilder.Sortable(dataColumn.IsSortable);
                            if (!dataColumn.IsFilterable)
                            {
                                gridbuilder.Filterable(dataColumn.IsFilterable);
                            }
                            else if (dataColumn.MultiFilter)
                            {
                                gridbuilder.Filterable(binder => binder
                                    .Multi(true)
                                    .Search(true)
                                );
                            }

                            if (dataColumn.IsFilterable)
                            {
                                if (dataColumn.GetReturnType(Model) == typeof(string))
                                {
                                    if (!dataColumn.SuggestsFilter)
                                    {
                                        gridbuilder.Filterable(binder => binder.Cell(btn => btn.MinLength(9999).SuggestionOperator(FilterType.Contains)));
                                    }
                                    else
                                    {
                                        gridbuilder.Filterable(binder => binder.Cell(btn => btn.SuggestionOperator(FilterType.Contains)));
                                    }
                                }

                                gridbuilder.Filterable(b => b.Operators(
                                    fb =>
                                    {
                                        dataColumn.ApplyFilters(Model, fb, SharedLocalizer);
                                    }));
                            }

                            if (c is IGridCustomFilterOperators cf)
                            {
                                gridbuilder.Filterable(b => b.Operators(
                                    fb =>
                                    {
                                        cf.ApplyCustomFilters(Model, fb, SharedLocalizer);
                                    }));
                            }


                            gridbuilder.MinResizableWidth(dataColumn.MinResizableWidth);
                            if (!string.IsNullOrWhiteSpace(dataColumn.GroupHeaderTemplate))
                            {
                                gridbuilder.ClientGroupHeaderTemplate(dataColumn.GroupHeaderTemplate);
                            }
                        }
                        else
                        {
                            var actionColumn = c as GridActionColumn;
                            if (actionColumn != null)
                            {
                                if (Model.AutoFill == false)
                                {
                                #pragma warning disable CS0618 // Type or member is obsolete
                                    var textAlign = columns
                                                .Template(GetActionTemplate(gridId, actionColumn))
                                                .ClientHeaderTemplate(
                                                    (Model.ExportExcel
                                                    ? ExportButton($"{gridId}exportToExcel", "Browser xls export", "fal fa-file-excel k-text-success")
                                                    : "")
                                                + (Model.ServerExport
                                                    ? ExportButton($"{gridId}exportToExcelServerSide", "Server side xls export", "fal fa-file-excel k-text-info")
                                                    : "")
                                                + (Model.ExportPdf
                                                    ? ExportButton($"{gridId}saveAsPDF", "Export to PDF", "fal fa-file-pdf k-text-error")
                                                    : "")
                                                    );
                                    textAlign.Column.Title = "[crudActions]";
                                    #pragma warning restore CS0618 // Type or member is obsolete
                                }
                                else
                                {
#pragma warning disable CS0618 // Type or member is obsolete
                                    var textAlign2 = columns
                                                        .Template(GetActionTemplate(gridId, actionColumn))
                                                        .ClientHeaderTemplate(
                                                    (Model.ExportExcel
                                                        ? ExportButton($"{gridId}exportToExcel", "Browser xls export", "fal fa-file-excel k-text-success")
                                                        : "")
                                                    + (Model.ExportPdf
                                                        ? ExportButton($"{gridId}saveAsPDF", "Export to PDF", "fal fa-file-pdf k-text-error")
                                                        : "")
                                                        );
                                    textAlign2.Column.Title = "[crudActions]";
#pragma warning restore CS0618 // Type or member is obsolete
                                    textAlign2.Column.Width = "120px";
                                }  
                            }
                        }
                    }



                    string ExportButton(string jsFunction, string titleKey, string iconClasses)
                    {
                        string titleAttr = System.Net.WebUtility.HtmlEncode(Localizer[titleKey].Value);

                        return "<button aria-label=\"" + titleAttr + "\" type=\"button\" class=\"icon-btn\" onclick=\""
                +   jsFunction + "()\" title=\"" + titleAttr + "\"><i class=\""
                +   iconClasses + "\" style=\"font-size: 20px;\" aria-hidden=\"true\"></i><span class=\"sr-only\">"
                +   titleAttr + "</span></button>";
                    }
                })

                .ColumnMenu(x =>
                {
                    if (gridUnlocked)
                    {
                        if (User.HasPermission(PermissionCode.FullAccessToConfiguration))
                        {
                            x.Columns(c => 
                            {
                                c.Sort("asc");
                            });
                        }
                        else
                        {
                            x.Columns(false);
                        }

                        x.Filterable(true);
                    }
                    else
                    {
                        if (User.HasPermission(PermissionCode.FullAccessToConfiguration))
                        {
                            x.Columns(gridUnlocked);
                        }
                        else
                        {
                            x.Columns(false);
                        }


                        x.Filterable(true).Enabled(false);
                    }

                    if(User.HasPermission(PermissionCode.FullAccessToConfiguration) == false)
                    {
                        x.Columns(false); 
                    }
                })

                .Scrollable(e => e.Enabled(true.Equals(Model.AutoFill == false) || Model.EnableScrollInTabStrip == true))

                .Selectable(s => {

                    if (Model.Checkboxes)
                    {
                        s.Mode(GridSelectionMode.Multiple);
                    }

                    if (Model.SelectRowOnClick)
                    {
                        s.Type(GridSelectionType.Row);
                    }
                    else
                    {
                        s.Enabled(false);
                    }
                })
                .PersistSelection(true)
                .DefaultExport("Eksport")

                .Filterable(ftb => {

                    if (Model.DisableFiltering == true)
                    {
                        ftb.Enabled(false);
                    }
                    else
                    {
                        ftb.Mode(GridFilterMode.Row)
                             .Operators(operators => operators
                                 .ForString(str => str.Clear()
                                     .Contains(SharedLocalizer["Contains"].Value)
                                 )
                                 .ForDate(date => date.Clear()
                                     .IsEqualTo(SharedLocalizer["Is equal to"].Value)
                                     .IsGreaterThanOrEqualTo(SharedLocalizer["Is greater than or equal to"].Value)
                                     .IsLessThanOrEqualTo(SharedLocalizer["Is less than or equal to"].Value)
                                     .IsNull(SharedLocalizer["Is null"].Value)
                                     .IsNotNull(SharedLocalizer["Is not null"].Value)
                                 )
                                 .ForEnums(en => en.Clear()
                                     .IsEqualTo(SharedLocalizer["Is equal to"].Value)
                                     .IsNotEqualTo(SharedLocalizer["Is not equal to"].Value)
                                     .IsNull(SharedLocalizer["Is null"].Value)
                                     .IsNotNull(SharedLocalizer["Is not null"].Value)
                                 )
                             );
                    }
                }
                )


                .Pageable
                ( x =>
                {
                    x.Enabled(!Model.DisablePagination);
                    if (Model.SelectedViewDefinition?.PaginationMode == Pelbefen.Shared.UIConfiguration.PaginationMode.Simple)
                    {
                        //Remove preview, page numeration but show input to select
                        x.Info(false).Numeric(false).Input(true);
                    }
                }
                )

                .DataSource(dataSource =>
                {
                    var ajaxBuilder = dataSource.Ajax()
                        .PageSize(20)
                        .Model(m =>
                        {
                            m.Id("Id");

                            foreach (var field in Model.Columns.OfType<GridDataColumn>().Where(x => x.IsVisibleOnGrid))
                            {
                                var fieldType = field.GetReturnType(Model);
                                if (fieldType != null)
                                {
                                    m.Field(field.Name, fieldType);
                                
                                }
                            }
                        });

                    if (Model.DataSource is LocalGridDataSource)
                    {
                        ajaxBuilder.ServerOperation(false);
                    }
                    else if (Model.DataSource is AjaxGridDataSource ajaxSource)
                    {
                        if(ajaxSource.RouteData == null)
                        {
                            ajaxBuilder.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController).Data("sendAdditionalData"))
                                .ServerOperation(!Model.DisablePagination);
                        }
                        else if(string.IsNullOrEmpty(ajaxSource.ReadData))
                        {
                            ajaxBuilder.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController, ajaxSource.RouteData).Data("sendAdditionalData"))
                                .ServerOperation(!Model.DisablePagination);
                        }
                        else
                        {
                            ajaxBuilder.Read(read => read.Action(ajaxSource.ReadAction, ajaxSource.ReadController, ajaxSource.RouteData).Data(ajaxSource.ReadData))
                                .ServerOperation(!Model.DisablePagination);
                        }
                    }

                    ajaxBuilder
                        .Aggregates(x => Model.ConfigureAggregates(x))
                        .Group(x => Model.ConfigureGroup(x));

                    if (!string.IsNullOrWhiteSpace(Model.SortField))
                    {
                        if (Model.SortDirection == ListSortDirection.Ascending)
                        {
                            ajaxBuilder
                                .Sort(x => x.Add(Model.SortField).Ascending());
                        }
                        else
                        {
                            ajaxBuilder
                               .Sort(x => x.Add(Model.SortField).Descending());
                        }
                    }
                    else
                    {
                        ajaxBuilder
                            .Sort(x => x.Add("Id").Ascending());
                    }
                })

                .Resizable(resize => resize.Columns(gridUnlocked))
                
                
                .Reorderable(reorder => reorder.Columns(gridUnlocked))
                
      .Deferred(Model.Deffered)
    );

            WriteLiteral("\r\n\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    $(document).ready(function () {\r\n        $(\"#");
#nullable restore
#line (1440, 14)-(1440, 24) 53350 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
      Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").data(\'kendoGrid\');\r\n    ");
#nullable restore
#line (1441, 5)-(1441, 15) 53384 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
   Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("loadData(null);\r\n    });\r\n</script>\r\n\r\n\r\n\r\n");
            WriteLiteral("\r\n\r\n<script>\r\n\r\n    (function () {\r\n      if (kendo.ui.DatePicker) {\r\n        kendo.ui." +
            "DatePicker.prototype.options.popup =\r\n          Object.assign({}, kendo.ui.DatePicker" +
            ".prototype.options.popup, { appendTo: \"body\" });\r\n      }\r\n      if (kendo.ui.DateTimeP" +
            "icker) {\r\n        kendo.ui.DateTimePicker.prototype.options.popup =\r\n          Object.a" +
            "ssign({}, kendo.ui.DateTimePicker.prototype.options.popup, { appendTo: \"body\" });\r\n      }" +
            "\r\n    })();\r\n</script>\r\n\r\n<script>\r\n    if (kendo.ui.ColumnMenu) {\r\n        $.extend(" +
            "kendo.ui.ColumnMenu.fn.options.messages, {\r\n            setColumnPosition: ");
#nullable restore
#line (1520, 54)-(1520, 136) 56064 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(SharedLocalizer["Set Column Position"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            moveNext: ");
#nullable restore
#line (1521, 25)-(1521, 93) 56155 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(SharedLocalizer["Move Next"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            movePrev: ");
#nullable restore
#line (1522, 23)-(1522, 95) 56252 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
Write(Html.Raw(Json.Serialize(SharedLocalizer["Move Previous"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n        });\r\n    }\r\n</script>\r\n\r\n\r\n");
#nullable restore
#line (1527, 1)-(1540, 13) 56351 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
 if (!string.IsNullOrWhiteSpace(gridId))
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("    <style>\r\n        #");
#nullable restore
#line (1529, 11)-(1529, 21) 56386 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-grid-content.k-auto-scrollable {
            height: auto !important;
        }

        #");
#nullable restore
#line (1532, 11)-(1532, 21) 56494 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-grid-content {
            min-height: 60px;
        }
    </style>
");
#nullable restore
#line (1535, 9)-(1535, 15) 56550 "Grid.Db/Pelbefen.Web.Console/Views/Shared/Components/HorizonGrid/Default.cshtml"
    
}

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
<style>

    .k-pdf-export .k-grid-content.k-auto-scrollable {
        max-height: 99999px;
    }

    .k-pdf-export {
        background: var(--theme-component-bg);
    }

    /*
     * Font Awesome 7 exposes its glyph as: content: var(--fa) / """".
     * Kendo PDF serializes the accessibility suffix (the slash) as visible
     * text. Override it on the actual all-pages export DOM and use the font
     * families registered by saveGridWithKendoIconsAsPDF().
     */
    .k-pdf-export [class*=""fa-""] {
        display: inline-block !important;
        position: relative !important;
        top: -0.5em !important;
        line-height: 1 !important;
        vertical-align: baseline !important;
    }

    .k-pdf-export [class*=""fa-""]::before {
        content: var(--fa) !important;
        display: inline-block !important;
        position: static !important;
        font-family: ""Font Awesome 6 Pro"" !important;
        font-style: normal !important;
        font-weight: bold !important;
        line-height: 1 !important;
        vertical-align: baseline !important;
    }

    .k-pdf-export :is(.fab, .fa-brands)::before {
        font-family: ""Font Awesome 6 Brands"" !important;
        font-weight: normal !important;
    }

    .k-pdf-export :is(.fad, .fa-duotone)::after {
        content: none !important;
        display: none !important;
    }

    .k-pdf-export .k-font-icon {
        display: inline-flex !important;
        align-items: center !important;
        justify-content: center !important;
        line-height: 1 !important;
        vertical-align: middle !important;
    }

    .k-pdf-export .k-font-icon::before {
        font-family: ""WebComponentsIcons"" !important;
        font-style: normal !important;
        font-weight: normal !important;
    }

    .k-list-container {
        max-width: 500px;
        white-space: nowrap;
        overflow: hidden;
        text-overflow: ellipsis;
    }

</style>
");
        }
        #pragma warning restore 1998

        private string GetPropertyLocalizationName(string property)
        {
            var display = Model.DataType.GetProperty(property)?
                .GetCustomAttributes(typeof(global::System.ComponentModel.DataAnnotations.DisplayAttribute), true)?
                .FirstOrDefault() as global::System.ComponentModel.DataAnnotations.DisplayAttribute;
            return display?.Name ?? property;
        }

        private string GetActionTemplate(string gridId, GridActionColumn column)
        {
            return "<div class='d-inline-flex grid-action-buttons icons'>" + string.Join("&nbsp;", ActionButtons()) + "</div>";

            IEnumerable<string> ActionButtons()
            {
                foreach (var action in column.Actions)
                {
                    var title = SharedLocalizer[action.Name].Value.EncodeForKendoAttr();
                    yield return $"<button type='button' class='ox-octagon k-button k-button-md k-button-rectangle k-rounded-md k-button-solid k-button-solid-base' onclick=\"{gridId}OnAction('{action.ActionName}','#:data.Id#')\" title='{title}' aria-label='{title}'>"
                        + $"<i class='{action.Icon}' aria-hidden='true'></i>"
                        + "</button>";
                }
            }
        }

        private string ReplaceTimestamps(string input)
        {
            var regex = new global::System.Text.RegularExpressions.Regex(@"\{timestamp\}(\d+)");
            return regex.Replace(input, match =>
            {
                long milliseconds = long.Parse(match.Groups[1].Value);
                DateTime date = DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
                return date.ToString("o");
            });
        }
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Caching.Memory.IMemoryCache MemoryCache { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext ApiContext { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::AutoMapper.IMapper Mapper { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::System.IServiceProvider Serviceprovider { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; } = default!;
#nullable disable
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElement("vc:edit-mode-info")]
        public class __Generated__EditModeInfoViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            public __Generated__EditModeInfoViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute()]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute()]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public bool enabled { get; set; }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __primaryUnencoded = await __helper.InvokeAsync("EditModeInfo", __ProcessInvokeAsyncArgs(__context));
                global::Microsoft.AspNetCore.Html.IHtmlContent __primary = __primaryUnencoded;
                __output.TagName = null;
                __output.Content.SetHtmlContent(__primary);
            }
            private global::System.Collections.Generic.Dictionary<string, object> __ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __args = new global::System.Collections.Generic.Dictionary<string, object>();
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
