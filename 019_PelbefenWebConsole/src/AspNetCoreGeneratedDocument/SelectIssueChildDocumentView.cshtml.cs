/*
 * Renders a partial form for attaching documents to an issue. It writes a script that defines
 * valueMapperIssueDocuments, two hidden inputs carrying ParentIssueId and RelationContextId, and a
 * form group holding a label, a searchable multiselect bound to DocumentIds and that field's
 * validation message. ExecuteAsync writes the markup top to bottom and calls one helper per
 * element. Every tag-helper element goes through RenderTagHelperAsync, which opens a scope on the
 * shared ScopeManager, runs the helper, writes the output and closes the scope, so each Begin must
 * stay paired with its End.
 */
#pragma warning disable 1591

using System;
using System.Threading.Tasks;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;

namespace AspNetCoreGeneratedDocument
{
    /// <summary>
    /// The identifier links this page class to its view path, and the Razor runtime uses it to find
    /// the view, so it must match the path under which the view is requested.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Views/Partial/Issues/SelectIssueChildDocumentView.cshtml")]
    internal sealed class Views_Partial_Issues_SelectIssueChildDocumentView : RazorPage<SelectIssueChildDocumentVM>
    {
        /// <summary>
        /// Each rendered tag-helper element gets its own id when its scope opens; the four values
        /// must stay distinct so no two elements share an identity.
        /// </summary>
        private const string ParentIssueIdInputId = "8a1b8b52ff784dc513b46729c2da34fefc6db4cded804af3d2b941a45ddf57fd7471";
        private const string RelationContextIdInputId = "8a1b8b52ff784dc513b46729c2da34fefc6db4cded804af3d2b941a45ddf57fd9197";
        private const string DocumentIdsLabelId = "8a1b8b52ff784dc513b46729c2da34fefc6db4cded804af3d2b941a45ddf57fd10965";
        private const string DocumentIdsValidationId = "8a1b8b52ff784dc513b46729c2da34fefc6db4cded804af3d2b941a45ddf57fd13725";

        /// <summary>
        /// These are static because their values never change between renders. HiddenTypeAttribute
        /// is added as a tag-helper attribute, while the two class attributes are added as plain
        /// HTML attributes.
        /// </summary>
        private static readonly TagHelperAttribute HiddenTypeAttribute =
            new TagHelperAttribute("type", "hidden", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute ControlLabelClassAttribute =
            new TagHelperAttribute("class", new HtmlString("control-label"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute TextDangerClassAttribute =
            new TagHelperAttribute("class", new HtmlString("text-danger"), HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// The scope manager is created on first use because it needs the page's
        /// StartTagHelperWritingScope and EndTagHelperWritingScope delegates.
        /// </summary>
        private readonly TagHelperRunner _tagHelperRunner = new TagHelperRunner();
        private TagHelperScopeManager _scopeManager;

        private TagHelperScopeManager ScopeManager =>
            _scopeManager ??= new TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);

        public override async Task ExecuteAsync()
        {
            // The literal is split so that Url.Action can insert the ValueMapper URL at render
            // time. At run time the function posts the converted current values and passes the
            // returned items to options.success; it calls convertValues, which must exist on the
            // page.
            WriteLiteral("\r\n<script>\r\n    function valueMapperIssueDocuments(options) {\r\n        console.log(convertValues(options.value));\r\n        $.ajax({\r\n            url: \"");
            Write(Url.Action("ValueMapper", "Documents"));
            WriteLiteral("\",\r\n            data: convertValues(options.value),\r\n            success: function (dataItems) {\r\n                options.success(dataItems);\r\n            }\r\n        });\r\n    }\r\n</script>\r\n\r\n");

            // The hidden inputs send ParentIssueId and RelationContextId back with the form, so a
            // post keeps the issue and relation context that this partial was rendered for.
            await RenderHiddenInputAsync(ParentIssueIdInputId,
                ModelExpressionProvider.CreateModelExpression(ViewData, model => model.ParentIssueId));
            WriteLiteral("\r\n");
            await RenderHiddenInputAsync(RelationContextIdInputId,
                ModelExpressionProvider.CreateModelExpression(ViewData, model => model.RelationContextId));

            WriteLiteral("\r\n\r\n<div class=\"form-group\">\r\n    ");
            await RenderDocumentIdsLabelAsync();
            WriteLiteral("\r\n    ");
            // The builder is turned into HTML when it is written, so the widget's markup appears
            // between the label and the validation span.
            Write(BuildDocumentsMultiSelect());
            WriteLiteral("\r\n\r\n    ");
            await RenderDocumentIdsValidationAsync();
            WriteLiteral("\r\n</div>");
        }

        /// <summary>
        /// Builds a widget that loads every item from Documents/AllForList once and then filters
        /// and sorts in the browser, because ServerOperation(false) is set. Items are sorted newest
        /// first by DateOfWriting. Each item shows its type and number, so an item with
        /// DocumentTypeName "Invoice" and NumberOrName "42" appears as "Invoice [42]". Selecting it
        /// stores its Id in DocumentIds, and the placeholder text comes from SharedLocalizer.
        /// </summary>
        private MultiSelectBuilder BuildDocumentsMultiSelect()
        {
            return Html.Kendo().MultiSelectFor(x => x.DocumentIds)
                .HtmlAttributes(new { style = "width:100%" })
                .Filter(FilterType.Contains)
                .Placeholder(SharedLocalizer["Select from list..."].Value)
                .DataTextField("NumberOrName")
                .DataValueField("Id")
                .Height(200)
                .ItemTemplate("#:data.DocumentTypeName#&nbsp;[#:data.NumberOrName#]")
                .DataSource(source =>
                {
                    source.Ajax()
                          .Read(read =>
                              read.Action("AllForList", "Documents"))
                          .Sort(x => x.Add("DateOfWriting").Descending())
                          .ServerOperation(false);
                });
        }

        /// <summary>
        /// The helper's InputTypeName is set to hidden and the type attribute is also recorded, so
        /// the output is a self-closing hidden input whose name and value come from the model
        /// expression.
        /// </summary>
        private Task RenderHiddenInputAsync(string uniqueId, ModelExpression modelExpression)
        {
            var inputTagHelper = CreateTagHelper<InputTagHelper>();
            inputTagHelper.InputTypeName = "hidden";
            inputTagHelper.For = modelExpression;

            return RenderTagHelperAsync("input", TagMode.SelfClosing, uniqueId, inputTagHelper, context =>
            {
                context.AddTagHelperAttribute(HiddenTypeAttribute);
                context.AddTagHelperAttribute("asp-for", modelExpression, HtmlAttributeValueStyle.DoubleQuotes);
            });
        }

        /// <summary>
        /// LabelTagHelper takes the label text from the DocumentIds metadata, and the control-label
        /// class passes through to the output unchanged.
        /// </summary>
        private Task RenderDocumentIdsLabelAsync()
        {
            var labelTagHelper = CreateTagHelper<LabelTagHelper>();
            labelTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, model => model.DocumentIds);

            return RenderTagHelperAsync("label", TagMode.StartTagAndEndTag, DocumentIdsLabelId, labelTagHelper, context =>
            {
                context.AddTagHelperAttribute("asp-for", labelTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
                context.AddHtmlAttribute(ControlLabelClassAttribute);
            });
        }

        /// <summary>
        /// The span shows any model-state error for DocumentIds and stays empty when there is none.
        /// The text-danger class is added to it.
        /// </summary>
        private Task RenderDocumentIdsValidationAsync()
        {
            var validationTagHelper = CreateTagHelper<ValidationMessageTagHelper>();
            validationTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, model => model.DocumentIds);

            return RenderTagHelperAsync("span", TagMode.StartTagAndEndTag, DocumentIdsValidationId, validationTagHelper, context =>
            {
                context.AddTagHelperAttribute("asp-validation-for", validationTagHelper.For, HtmlAttributeValueStyle.DoubleQuotes);
                context.AddHtmlAttribute(TextDangerClassAttribute);
            });
        }

        /// <summary>
        /// No element here has child content, so the child-content delegate is an already completed
        /// task. If the tag helper did not set content itself, SetOutputContentAsync fills it from
        /// that empty child content. The output is written before End closes the scope. If the
        /// runner throws, End is never reached.
        /// </summary>
        private async Task RenderTagHelperAsync(string tagName, TagMode tagMode, string uniqueId, ITagHelper tagHelper,
            Action<TagHelperExecutionContext> addAttributes)
        {
            var context = ScopeManager.Begin(tagName, tagMode, uniqueId, () => Task.CompletedTask);
            context.Add(tagHelper);
            addAttributes(context);

            await _tagHelperRunner.RunAsync(context);
            if (!context.Output.IsContentModified)
            {
                await context.SetOutputContentAsync();
            }

            Write(context.Output);
            ScopeManager.End();
        }

        /// <summary>
        /// The Razor activator sets these injected properties before ExecuteAsync runs. This view
        /// uses SharedLocalizer, ModelExpressionProvider, Url and Html.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.Issue.SelectIssueChildDocumentVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
