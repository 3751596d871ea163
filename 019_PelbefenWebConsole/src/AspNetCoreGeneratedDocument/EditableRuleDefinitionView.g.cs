#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System.Threading.Tasks;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Views/Partial/RuleDefinitions/EditableRuleDefinitionView.cshtml")]
    internal sealed class Views_Partial_RuleDefinitions_EditableRuleDefinitionView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<RuleDefinitionVM>
    {
        private const string TagHelperIdPrefix = "106e93d3d541e8055110b375ed958d95a50a0c6e0b1adf3983734aea22b88f0d";

        private static readonly TagHelperAttribute HiddenTypeAttribute = new TagHelperAttribute("type", "hidden", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute SortIdAttribute = new TagHelperAttribute("id", new HtmlString("sort"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute SecondSortIdAttribute = new TagHelperAttribute("id", new HtmlString("secondSort"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute ControlLabelClassAttribute = new TagHelperAttribute("class", new HtmlString("control-label"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute TextDangerClassAttribute = new TagHelperAttribute("class", new HtmlString("text-danger"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute SchedulePartialNameAttribute = new TagHelperAttribute("name", "~/Views/Partial/TaskSchedulerDefinitions/TaskSchedulerDefinitionSelectView.cshtml", HtmlAttributeValueStyle.DoubleQuotes);

        private readonly TagHelperRunner __tagHelperRunner = new TagHelperRunner();
        private TagHelperScopeManager __backed__tagHelperScopeManager;

        private TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }

        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

    System.Collections.Generic.List<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem> orderDirections = new System.Collections.Generic.List<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>()
    {
        new Microsoft.AspNetCore.Mvc.Rendering.SelectListItem
        {
            Text = SharedLocalizer["ASC"].Value,
            Value = "asc",
        },
        new Microsoft.AspNetCore.Mvc.Rendering.SelectListItem
        {
            Text = SharedLocalizer["DESC"].Value,
            Value = "desc",
        },
    };

            WriteLiteral(
                "\r\n<script>\r\n" +
                "    function onTriggeringEventSelect(e) {\r\n" +
                "        if (e.item) {\r\n" +
                "            var dataItem = this.dataItem(e.item);\r\n" +
                "            if (dataItem.Code == ISSUE_EVENT_TYPE_ON_ACTION_CLICK) {\r\n" +
                "                $('#is_aggent_group').removeAttr('hidden');\r\n" +
                "            } else {\r\n" +
                "                $('#is_aggent_group').attr('hidden', '');\r\n" +
                "                $(\"#IsAgent\").prop(\"checked\", false);\r\n" +
                "            }\r\n" +
                "        }\r\n" +
                "    }\r\n\r\n" +
                "    function onTriggeringEventChange(e) {\r\n" +
                "        showOrHideSortingView();\r\n" +
                "    }\r\n\r\n" +
                "    function onTriggeringEventDataBound(e) {\r\n\r\n" +
                "        var item = new DropDownList(\"TriggeringEvent\").getSelectedDataItem();\r\n" +
                "        if (item.Code == ISSUE_EVENT_TYPE_ON_ACTION_CLICK) {\r\n" +
                "            $('#is_aggent_group').removeAttr('hidden');\r\n" +
                "        } else {\r\n" +
                "            $('#is_aggent_group').attr('hidden', '');\r\n" +
                "            $(\"#IsAgent\").prop(\"checked\", false);\r\n" +
                "        }\r\n" +
                "    }\r\n\r\n" +
                "    function showOrHideSortingView() {\r\n" +
                "        var v = new DropDownList('TriggeringEvent').getValue();\r\n" +
                "        if(v == '')\r\n" +
                "        {\r\n" +
                "            $(\"#sortingView\").show();\r\n" +
                "        }\r\n" +
                "        else\r\n" +
                "        {\r\n" +
                "            $(\"#sortingView\").hide();\r\n" +
                "        }\r\n" +
                "    }\r\n" +
                "</script>\r\n\r\n");

            await WriteHiddenInputAsync(TagHelperIdPrefix + "12690", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Id), null);
            WriteLiteral("\r\n");
            await WriteHiddenInputAsync(TagHelperIdPrefix + "14415", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Module), null);
            WriteLiteral("\r\n");
            await WriteHiddenInputAsync(TagHelperIdPrefix + "16144", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.BusinessObject), null);
            WriteLiteral("\r\n");
            await WriteHiddenInputAsync(TagHelperIdPrefix + "17881", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Sorting), SortIdAttribute);
            WriteLiteral("\r\n");
            await WriteHiddenInputAsync(TagHelperIdPrefix + "19694", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.SecondSorting), SecondSortIdAttribute);
            WriteLiteral("\r\n\r\n<div class=\"form-group\">\r\n    ");
            Write(Html.Kendo().CheckBoxFor(x => x.IsActive).Label(Localizer["Active"].Value));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "21945", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Name));
            WriteLiteral("\r\n    ");
            Write(Html.Kendo().TextBoxFor(x => x.Name).HtmlAttributes(new { style = "width: 100%" }));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "23934", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Name));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "25660", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Description));
            WriteLiteral("\r\n    ");
            Write(Html.Kendo().TextArea().Name("Description").Rows(6).MaxLength(1024).Resize(TextAreaResize.Vertical).Value(Model.Description).HtmlAttributes(new { style = "width: 100%" }));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "27785", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Description));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "29518", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.TriggeringEventId));
            WriteLiteral("\r\n    ");
            Write(Html.Kendo().DropDownListFor(x => x.TriggeringEventId).DataValueField("Id").DataTextField("Name").Filter("contains").OptionLabel("-").Events(e =>
                {
                    e.Select("onTriggeringEventSelect")
                    .Change("onTriggeringEventChange")
                    .DataBound("onTriggeringEventDataBound");
                }).HtmlAttributes(new { style = "width: 100%", id = "TriggeringEvent" })
                .DataSource(x => x.Read("GetAll", "EventDefinitions", new { module = Model.Module, businessObject = Model.BusinessObject })));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "31940", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.TriggeringEventId));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\" hidden id=\"is_aggent_group\">\r\n    ");
            Write(Html.Kendo().CheckBoxFor(x => x.IsAgent));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "34069", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.ScheduleId));
            WriteLiteral("\r\n    ");
            await WriteSchedulePartialAsync(TagHelperIdPrefix + "35687", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.ScheduleId));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "37427", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.ScheduleId));
            WriteLiteral("\r\n</div>\r\n\r\n");
            if (Model.Module == 0)
            {
                WriteLiteral("    <div id=\"sortingView\">\r\n        <div class=\"form-group\">\r\n            ");
                await WriteLabelAsync(TagHelperIdPrefix + "39486", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.Sorting));
                WriteLiteral("\r\n            <div class=\"row\">\r\n                <div class=\"form-group col-9\">\r\n                    ");
                Write(Html.Kendo().DropDownListFor(x=>x.SortAttrribute).HtmlAttributes(new { style = "width:100%; ", id = "SortAttribute" }).DataTextField("LabelTranslated").DataValueField("Name").Filter("contains")
                    .OptionLabel(SharedLocalizer["Select..."].Value)
                    .DataSource(x => x.Ajax().Read("AllForSort", "IssueAttributes").ServerOperation(false)));
                WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group col-3\">\r\n                    ");
                Write(Html.Kendo().DropDownListFor(x=>x.SortOrder).HtmlAttributes(new { style = "width:100%; ", id = "SortOrder" }).DataTextField("Text").DataValueField("Value").BindTo(orderDirections));
                WriteLiteral("\r\n                </div>\r\n            </div>\r\n        </div>\r\n\r\n        <div class=\"form-group\">\r\n            ");
                await WriteLabelAsync(TagHelperIdPrefix + "43143", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.SecondSorting));
                WriteLiteral("\r\n            <div class=\"row\">\r\n                <div class=\"form-group col-9\">\r\n                    ");
                Write(Html.Kendo().DropDownListFor(x=>x.SecondSortAttrribute).HtmlAttributes(new { style = "width:100%; ", id = "SecondSortAttribute" }).DataTextField("LabelTranslated").DataValueField("Name").Filter("contains")
                    .OptionLabel(SharedLocalizer["Select..."].Value)
                    .DataSource(x => x.Ajax().Read("AllForSort", "IssueAttributes").ServerOperation(false)));
                WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group col-3\">\r\n                    ");
                Write(Html.Kendo().DropDownListFor(x=>x.SecondSortOrder).HtmlAttributes(new { style = "width:100%; ", id = "SecondSortOrder" }).DataTextField("Text").DataValueField("Value").BindTo(orderDirections));
                WriteLiteral("\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n");
            }
            WriteLiteral("\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "47080", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.OrderIndex));
            WriteLiteral("\r\n    ");
            Write(Html.Kendo().NumericTextBoxFor(x => x.OrderIndex).Min(0).Max(100000).Step(1).Format("#").Decimals(0).HtmlAttributes(new { style = "width: 100%" }));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "49185", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.OrderIndex));
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"form-group\">\r\n    ");
            await WriteLabelAsync(TagHelperIdPrefix + "50917", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.StartingConditionId));
            WriteLiteral("\r\n    ");
            Write(Html.Kendo().DropDownListFor(x => x.StartingConditionId).DataValueField("Id").DataTextField("Name").Filter("contains").OptionLabel("-").HtmlAttributes(new { style = "width: 100%" })
                .DataSource(x => x.Read("All", "RuleConditions", new { currentId = Model.Id, module = Model.Module, businessObject = Model.BusinessObject }).ServerFiltering(false)));
            WriteLiteral("\r\n    ");
            await WriteValidationMessageAsync(TagHelperIdPrefix + "53223", ModelExpressionProvider.CreateModelExpression(ViewData, __model => __model.StartingConditionId));
            WriteLiteral("\r\n</div>\r\n\r\n<script>\r\n    $(document).ready(function() {\r\n        showOrHideSortingView();\r\n\r\n        if (");
            Write(Model.BusinessObject.GetValueOrDefault());
            WriteLiteral(" == ");
            Write(7);
            WriteLiteral(") {\r\n            $(\"#sortingView\").hide();\r\n        }\r\n    });\r\n</script>");
        }

        private static Task EmptyChildContentAsync()
        {
            return Task.CompletedTask;
        }

        private TagHelperExecutionContext BeginTagHelper(string tagName, TagMode tagMode, string uniqueId)
        {
            return __tagHelperScopeManager.Begin(tagName, tagMode, uniqueId, EmptyChildContentAsync);
        }

        private async Task RunTagHelperAsync(TagHelperExecutionContext context)
        {
            await __tagHelperRunner.RunAsync(context);
            if (!context.Output.IsContentModified)
            {
                await context.SetOutputContentAsync();
            }
            Write(context.Output);
            __tagHelperScopeManager.End();
        }

        private async Task WriteHiddenInputAsync(string uniqueId, ModelExpression forExpression, TagHelperAttribute idAttribute)
        {
            var context = BeginTagHelper("input", TagMode.SelfClosing, uniqueId);
            var inputTagHelper = CreateTagHelper<InputTagHelper>();
            context.Add(inputTagHelper);
            inputTagHelper.InputTypeName = (string)HiddenTypeAttribute.Value;
            context.AddTagHelperAttribute(HiddenTypeAttribute);
            inputTagHelper.For = forExpression;
            context.AddTagHelperAttribute("asp-for", inputTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            if (idAttribute != null)
            {
                context.AddHtmlAttribute(idAttribute);
            }
            await RunTagHelperAsync(context);
        }

        private async Task WriteLabelAsync(string uniqueId, ModelExpression forExpression)
        {
            var context = BeginTagHelper("label", TagMode.StartTagAndEndTag, uniqueId);
            var labelTagHelper = CreateTagHelper<LabelTagHelper>();
            context.Add(labelTagHelper);
            labelTagHelper.For = forExpression;
            context.AddTagHelperAttribute("asp-for", labelTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            context.AddHtmlAttribute(ControlLabelClassAttribute);
            await RunTagHelperAsync(context);
        }

        private async Task WriteValidationMessageAsync(string uniqueId, ModelExpression forExpression)
        {
            var context = BeginTagHelper("span", TagMode.StartTagAndEndTag, uniqueId);
            var validationMessageTagHelper = CreateTagHelper<ValidationMessageTagHelper>();
            context.Add(validationMessageTagHelper);
            validationMessageTagHelper.For = forExpression;
            context.AddTagHelperAttribute("asp-validation-for", validationMessageTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            context.AddHtmlAttribute(TextDangerClassAttribute);
            await RunTagHelperAsync(context);
        }

        private async Task WriteSchedulePartialAsync(string uniqueId, ModelExpression forExpression)
        {
            var context = BeginTagHelper("partial", TagMode.SelfClosing, uniqueId);
            var partialTagHelper = CreateTagHelper<PartialTagHelper>();
            context.Add(partialTagHelper);
            partialTagHelper.Name = (string)SchedulePartialNameAttribute.Value;
            context.AddTagHelperAttribute(SchedulePartialNameAttribute);
            partialTagHelper.For = forExpression;
            context.AddTagHelperAttribute("for", partialTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
            await RunTagHelperAsync(context);
        }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition.RuleDefinitionVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
