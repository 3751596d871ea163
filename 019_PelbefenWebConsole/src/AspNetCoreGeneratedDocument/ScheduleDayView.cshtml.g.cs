#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Pelbefen.Shared;
    using Kendo.Mvc.UI;
    #line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"5e549bd42d63d6eb1055cccada685a5d5a2e3be503cb96984d470dfb4972328c", @"/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_ScheduleDefinitions_ScheduleDayView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDayVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("text-danger"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "plusRangeBtn", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("mt-0"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper;
        private global::Kendo.Mvc.TagHelpers.ButtonTagHelper __Kendo_Mvc_TagHelpers_ButtonTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#line 3 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
 string rangeSelectId = ViewData.TemplateInfo.HtmlFieldPrefix.Replace(".", "_");
    string rangeStartSelectId = rangeSelectId + "start";
    string rangeEndSelectId = rangeSelectId + "end";
    string plusBtnId = rangeSelectId + "plus";
    string listViewId = rangeSelectId + "lst";
    string plsClickHandler = rangeSelectId + "plusHandler";
    string vmName = rangeSelectId + "vm";

#line default
#line hidden
            WriteLiteral("\r\n<script>\r\n\r\n    function parseTimeString(time) {\r\n        var parts = time.split(\':\');\r\n        var d = new Date(1970, 0, 1, parts[0], parts[1], parts[2]);\r\n        return d;\r\n    }\r\n\r\n    function formatTime(date) {\r\n        var hh = String(date.getHours()).padStart(2, \"0\");\r\n        var mm = String(date.getMinutes()).padStart(2, \"0\");\r\n        var ss = String(date.getSeconds()).padStart(2, \"0\");\r\n        return `${hh}:${mm}:${ss}`;\r\n    }\r\n\r\n    var ");
#line 23 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
       Write(vmName);

#line default
#line hidden
            WriteLiteral(" = new kendo.data.DataSource({\r\n        data: ");
#line 24 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
        Write(Html.Raw(Json.Serialize(Model.TimeRanges)));

#line default
#line hidden
            WriteLiteral(",\r\n        schema: {\r\n            model: {\r\n                id: \"Id\",\r\n                fields: {\r\n                    Start: { type: \"string\" },\r\n                    End: { type: \"string\" }\r\n                }\r\n            }\r\n        }\r\n    });\r\n\r\n    $(function () {\r\n        ");
#line 38 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
   Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("updateVisibility(\'");
#line 38 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                                       Write((int)Model.DayType);

#line default
#line hidden
            WriteLiteral("\');\r\n\r\n        function format(date) {\r\n            return kendo.toString(date, \"HH:mm:ss\");\r\n        }\r\n\r\n        function parse(time) {\r\n            return kendo.parseDate(time, \"HH:mm:ss\");\r\n        }\r\n\r\n        $(\"#");
#line 49 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
       Write(listViewId);

#line default
#line hidden
            WriteLiteral("\").kendoListView({\r\n            dataSource: ");
#line 50 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                   Write(vmName);

#line default
#line hidden
            WriteLiteral(@",
            template: $(""#item-template"").html(),
            dataBound: function(e) {

                var ds = e.sender.dataSource;

                 e.sender.element.find("".start-time, .end-time"").each(function () {
                    var widget = $(this).data(""kendoTimePicker"");
                    if (widget) widget.destroy();
                });

                e.sender.element.find("".item"").each(function(index) {
                    var uid = $(this).data(""uid"");
                    var item = ds.getByUid(uid);

                    var startInput = $(this).find("".start-time"");
                    var endInput = $(this).find("".end-time"");

                    // Initialize or update timepicker without destroying
                    var startPicker = startInput.data(""kendoTimePicker"");
                    if (!startPicker) {
                        startPicker = startInput.kendoTimePicker({
                            format: ""HH:mm:ss"",
                            interval: 30,
                            change: function () {
                                var val = format(this.value());
                                startInput.val(val);
                                item.Start = val;     // 🔑 direct mutation
                            }
                        }).data(""kendoTimePicker"");
                    }
                    startPicker.value(parseTimeString(item.Start));

                    var endPicker = endInput.data(""kendoTimePicker"");
                    if (!endPicker) {
                        endPicker = endInput.kendoTimePicker({
                            format: ""HH:mm:ss"",
                            interval: 30,
                            change: function () {
                                var val = format(this.value());
                                endInput.val(val);
                                item.End = val;       // 🔑 direct mutation
                            }
                        }).data(""kendoTimePicker"");
 ");
            WriteLiteral(@"                   }
                    endPicker.value(parseTimeString(item.End));

                    // Ensure correct names for ASP.NET binding
                    startInput.attr(""name"", """);
#line 100 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                                        Write(ViewData.TemplateInfo.HtmlFieldPrefix);

#line default
#line hidden
            WriteLiteral(".TimeRanges[\" + index + \"].Start\");\r\n                    endInput.attr(\"name\", \"");
#line 101 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                                  Write(ViewData.TemplateInfo.HtmlFieldPrefix);

#line default
#line hidden
            WriteLiteral(".TimeRanges[\" + index + \"].End\");\r\n                });\r\n            }\r\n        });\r\n\r\n        $(\"#");
#line 105 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
       Write(listViewId);

#line default
#line hidden
            WriteLiteral("\").on(\"click\", \".removeBtn\", function () {\r\n             var listView = $(\"#");
#line 106 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                         Write(listViewId);

#line default
#line hidden
            WriteLiteral("\").data(\'kendoListView\');\r\n\r\n            if (");
#line 108 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
         Write(vmName);

#line default
#line hidden
            WriteLiteral(".data().length <= 1) {\r\n                alert((\'");
#line 109 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                  Write(Localizer["At least one time range is required."].Value);

#line default
#line hidden
            WriteLiteral(@"'));
                return;
            }

            var uid = $(this).closest("".item"").data(""uid"");
            var item = ");
#line 113 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                   Write(vmName);

#line default
#line hidden
            WriteLiteral(".getByUid(uid);\r\n\r\n            ");
#line 115 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
       Write(vmName);

#line default
#line hidden
            WriteLiteral(".remove(item);\r\n            listView.refresh();\r\n        });\r\n    });\r\n\r\n    function ");
#line 119 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
         Write(plsClickHandler);

#line default
#line hidden
            WriteLiteral("(){\r\n        var listView = $(\"#");
#line 120 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                     Write(listViewId);

#line default
#line hidden
            WriteLiteral("\").data(\'kendoListView\');\r\n        var nextId = ");
#line 121 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                Write(vmName);

#line default
#line hidden
            WriteLiteral(".data().length + 1;\r\n\r\n        ");
#line 123 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
   Write(vmName);

#line default
#line hidden
            WriteLiteral(@".add({
            Id: nextId,
            Start: ""08:00:00"",
            End: ""16:00:00""
        });

        listView.refresh();
    }

    function ");
#line 131 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
         Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("updateVisibility(value) {\r\n        if (value == ");
#line 132 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                Write((int)ScheduleDayType.OffDay );

#line default
#line hidden
            WriteLiteral(") {\r\n            $(\"#");
#line 133 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeStartSelectId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 134 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeEndSelectId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 135 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(plusBtnId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 136 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("\").parent().addClass(\"k-state-disabled\");\r\n        }\r\n        else if (value == ");
#line 138 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                     Write((int)ScheduleDayType.FullDay );

#line default
#line hidden
            WriteLiteral(") {\r\n            $(\"#");
#line 139 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeStartSelectId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 140 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeEndSelectId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 141 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(plusBtnId);

#line default
#line hidden
            WriteLiteral("\").hide();\r\n            $(\"#");
#line 142 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("\").parent().removeClass(\"k-state-disabled\");\r\n        }\r\n        else if (value == ");
#line 144 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                     Write((int)ScheduleDayType.Period );

#line default
#line hidden
            WriteLiteral(") {\r\n            $(\"#");
#line 145 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeStartSelectId);

#line default
#line hidden
            WriteLiteral("\").show();\r\n            $(\"#");
#line 146 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeEndSelectId);

#line default
#line hidden
            WriteLiteral("\").show();\r\n            $(\"#");
#line 147 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(plusBtnId);

#line default
#line hidden
            WriteLiteral("\").show();\r\n            $(\"#");
#line 148 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
            Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("\").parent().removeClass(\"k-state-disabled\");\r\n\r\n        }\r\n    }\r\n\r\n    function ");
#line 152 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
         Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral("typeSelected(e) {\r\n        var dataItem = this.dataItem(e.item);\r\n        ");
#line 154 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
   Write(rangeSelectId);

#line default
#line hidden
            WriteLiteral(@"updateVisibility(dataItem.Value);       
        
        if (dataItem.Value == ");
#line 156 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                 Write((int)ScheduleDayType.Period);

#line default
#line hidden
            WriteLiteral(@")
        {
            var listView = $(""#");
#line 158 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                         Write(listViewId);

#line default
#line hidden
            WriteLiteral("\").data(\'kendoListView\');\r\n            if (");
#line 159 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
             Write(vmName);

#line default
#line hidden
            WriteLiteral(".data().length == 0) {\r\n                var nextId = ");
#line 160 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
                    Write(vmName);

#line default
#line hidden
            WriteLiteral(".data().length + 1;\r\n                ");
#line 161 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
           Write(vmName);

#line default
#line hidden
            WriteLiteral(@".add({
                    Id: nextId,
                    Start: ""08:00:00"",
                    End: ""16:00:00""
                });
                listView?.refresh();
            }
        }
    }
</script>

<div class=""row""");
            BeginWriteAttribute("id", " id=\"", 6657, "\"", 6676, 1);
#line 172 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
WriteAttributeValue("", 6662, rangeSelectId, 6662, 14, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">\r\n    <div class=\"co - autol\">\r\n");
            WriteLiteral("        ");
#line 174 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
   Write( Html.Kendo().DropDownListFor(c => c.DayType).Events(e => e.Select( rangeSelectId + "typeSelected")).BindTo(Model.AvalaibleDataTypes).HtmlAttributes(new { style = "width: 120px; " }));

#line default
#line hidden
            WriteLiteral("\r\n        ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("span", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "5e549bd42d63d6eb1055cccada685a5d5a2e3be503cb96984d470dfb4972328c25553", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.DayType);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-validation-for", __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"
    </div>
    <div class=""col""");
            BeginWriteAttribute("id", " id=\"", 7118, "\"", 7142, 1);
#line 177 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
WriteAttributeValue("", 7123, rangeStartSelectId, 7123, 19, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">\r\n        <div");
            BeginWriteAttribute("id", " id=\"", 7158, "\"", 7174, 1);
#line 178 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
WriteAttributeValue("", 7163, listViewId, 7163, 11, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" style=\"width:360px;\"></div>\r\n    </div>\r\n\r\n    <div class=\"col ml-3\"");
            BeginWriteAttribute("id", " id=\"", 7244, "\"", 7259, 1);
#line 181 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
WriteAttributeValue("", 7249, plusBtnId, 7249, 10, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">\r\n        ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("kendo-button", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "5e549bd42d63d6eb1055cccada685a5d5a2e3be503cb96984d470dfb4972328c28633", async() => {
                WriteLiteral("\r\n            <i class=\"fa-solid fa-plus\"></i>\r\n        ");
            }
            );
            __Kendo_Mvc_TagHelpers_ButtonTagHelper = CreateTagHelper<global::Kendo.Mvc.TagHelpers.ButtonTagHelper>();
            __tagHelperExecutionContext.Add(__Kendo_Mvc_TagHelpers_ButtonTagHelper);
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            BeginWriteTagHelperAttribute();
#nullable restore
#line 183 "/Views/Partial/ScheduleDefinitions/ScheduleDayView.cshtml"
WriteLiteral(plsClickHandler);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.OnClick = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("on-click", __Kendo_Mvc_TagHelpers_ButtonTagHelper.OnClick, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n    </div>\r\n</div>\r\n");
        }
        #pragma warning restore 1998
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDayVM> Html { get; private set; }
    }
}
#pragma warning restore 1591
