/*
 * Renders the editor for one dictionary-valued attribute of a form, choosing the control by the
 * attribute's ControlTypeId. Types 6 and 7 render Kendo widgets for one value or many: a drop-down
 * tree when the dictionary is a tree, otherwise a server-filtered list. Types 8 and 9 build a
 * nested radio or checkbox list in HTML through a recursive local function. Every branch first
 * asks apiContext which dictionary value ids the current user may select, and keeps only those
 * values. A shared style block always follows, then a validation message when the value is
 * required.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Pelbefen.Releases;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Extensions;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
    using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
    using Pelbefen.Web.Console.Resources;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.DTO;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings;
    using Pelbefen.Web.DTO.Settings.Dictionary;
    using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Localization;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using System.Security.Claims;
    using System.Threading.Tasks;
#line default
#line hidden
    using global::Microsoft.AspNetCore.Html;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::System;
    using global::System.Threading.Tasks;
    using global::Pelbefen.Web.Console;
    using global::Pelbefen.Web.Console.Models;
    using global::Pelbefen.Web.Console.Services;
    using global::Pelbefen.Web.Console.Services.Navigation;
    using global::Pelbefen.Web.DTO.Common;
    using global::Kendo.Mvc.UI;
    using global::Kendo.Mvc.UI.Fluent;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::System.Linq;
    using global::Pelbefen.Web.ApiClient;
    using System.Text.Encodings.Web;

    /// <summary>
    /// These attributes tie the class to its view path and to the source checksums of the view and
    /// of _ViewImports.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/AttributeDefinition/AttributeViews/DictionaryValueAttributeView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "086b3809a6202d288a2e5b7bd675ecd4727d4618804399844c1d9cceed856c61", "/Views/Partial/AttributeDefinition/AttributeViews/DictionaryValueAttributeView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", "/Views/_ViewImports.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_AttributeDefinition_AttributeViews_DictionaryValueAttributeView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>
    {
        /// <summary>
        /// This attribute instance is shared by every render and adds class="text-danger" to the
        /// validation span.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("text-danger"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// This holds the tag helper context between Begin and End of the scope manager, and only
        /// the Required branch uses it.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;

        #pragma warning disable 169

        private string __tagHelperStringValueBuffer;

        #pragma warning restore 169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The scope manager is built lazily on first access and wires the page's start and end
        /// writing scopes, so output from a tag helper body is buffered separately.
        /// </summary>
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
        /// <summary>
        /// A new ValidationMessageTagHelper is created on each render that reaches the Required
        /// branch.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper;

        #line hidden
        #pragma warning disable 1998
        /// <summary>
        /// Output is written in document order: the chosen control, then the style block, then an
        /// optional validation span. If the model's DictionaryDefinitionId is null, any branch that
        /// reads .Value on it throws InvalidOperationException.
        /// </summary>
        public override async Task ExecuteAsync()
        {
WriteLiteral("\r\n");

            // The value comes from the control options first, then the attribute, then 1. For
            // example, a null ControlOptionsObject with Attribute.MaxCount 3 gives 3, and both
            // null give 1. Only the MultiSelect and the checkbox-tree script use it.
            int maxCount = Model.ControlOptionsObject?.MaxCount ?? Model.Attribute.MaxCount ?? 1;

WriteLiteral("\r\n");

            // Type 6 binds a single value to StringValue.
            if (Model.Attribute.ControlTypeId == 6)
            {

WriteLiteral("    <div class=\"form-group input-group w-100 dict-selection\">\r\n        <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n            <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far fa-check\"></i></span>\r\n\r\n");

                // A null DictionaryDefinition or IsTree of false or null falls through to the flat
                // list.
                if (Model.Attribute.DictionaryDefinition?.IsTree == true)
                {
                    // The current value is URL-encoded before it goes into the query, and a null
                    // StringValue sends null.
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(this.User, new GetDictionaryDefinitionQuery { Id = Model.Attribute.DictionaryDefinitionId.Value, SelectedValue = Model.StringValue != null ? UrlEncoder.Default.Encode(Model.StringValue) : null });
                    // Only selectable values are kept, and the tree is built from these alone. A
                    // value whose parent is not kept is reached neither as a root nor as a child.
                    var selectableValues = Model.Attribute.DictionaryDefinition.Values.Where(x => selectableValueIds.Contains(x.Id)).ToList();

// With ValuePrimitive(true), the widget posts the bare value into StringValue, not an item object.
// Roots are the kept values with no ParentId.
Write(Html.Kendo()
                        .DropDownTreeFor(x => x.StringValue)
                        .ValuePrimitive(true)
                        .BindTo(selectableValues.Where(x => !x.ParentId.HasValue), mappings =>
                        {
                            // Each node's Id and Value are both ValueOriginal as text, so
                            // ValueOriginal is what is posted, while Text shows the Value field.
                            mappings.For<DictionaryValueVM>(binding => binding.ItemDataBound((item, value) =>
                            {
                                item.Text = value.Value;
                                item.Id = value.ValueOriginal.ToString();
                                item.Value = value.ValueOriginal.ToString();
                                // Pre-checking matches on the dictionary value Id, not on the
                                // string value, and a null DictionaryValueIds leaves every node
                                // unchecked.
                                item.Checked = Model.DictionaryValueIds?.Contains(value.Id) ?? false;
                                // Every node starts expanded, so the whole selectable tree is
                                // visible on open.
                                item.Expanded = true;
                            })
                               .Children(value => selectableValues.Where(x => x.ParentId == value.Id)));
                        })
                        .HtmlAttributes(new { id = Model.HtmlControlId, style = "width: 100%" }));

                }
                else
                {

// The flat list loads its items from the ValuesForList action of DictionaryDefinitions. Server
// filtering sends each typed filter back to that action, not filtering on the client.
Write(Html.Kendo()
                        .DropDownListFor(c => c.StringValue)
                        .OptionLabel(SharedLocalizer["Select..."].Value.ToString())
                        .DataSource(source =>
                            source.Read(read =>
                            {
                            // A null DataFilter is sent as an empty string, and parentId carries
                            // the dictionary definition id. The current value goes URL-encoded, or
                            // null when there is none.
                            read.Action("ValuesForList", "DictionaryDefinitions", new { filter = Model.DataFilter ?? "", parentId = Model.Attribute.DictionaryDefinitionId, clickSearch = true, selectedValue = Model.StringValue != null ? UrlEncoder.Default.Encode(Model.StringValue) : null });
                            })
                        .ServerFiltering(true)
                        )
                        .DataValueField("ValueOriginal")
                        .DataTextField("Value")
                        .Filter(FilterType.Contains)
                        .HtmlAttributes(new { style = "width: 100%", id = Model.HtmlControlId })
);

                }

// This closes the two divs opened at the start of this branch.
WriteLiteral("        </div>\r\n    </div>\r\n");

            }
            else if (Model.Attribute.ControlTypeId == 7)
            {

// Type 7 binds many values to StringValueList and shows a double-check icon.
WriteLiteral("    <div class=\"form-group input-group w-100 dict-selection\">\r\n        <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n            <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far fa-check-double\"></i></span>\r\n\r\n");

                if (Model.Attribute.DictionaryDefinition?.IsTree == true)
                {

// sendChange triggers a change event on the enclosing EditForm, or on CreateForm when there is no
// EditForm around #divAttributes. The tree calls it when it closes, so the form sees the edited
// selection. The function is global, so each render of this branch redefines it with the same
// body.
WriteLiteral(@"                <script>
                    function sendChange(e) {
                        console.log(e);
                        console.log('triggered change');
                        var attrDiv = $('#divAttributes');
                        var form = attrDiv.parents('#EditForm').length ? attrDiv.parents('#EditForm') : attrDiv.parents('#CreateForm');
                        form.change();

                    }
                </script>
");

                    // Null entries of StringValueList are skipped and the others are URL-encoded
                    // one by one. A null list sends null.
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(this.User, new GetDictionaryDefinitionQuery { Id = Model.Attribute.DictionaryDefinitionId.Value, SelectedValues = Model.StringValueList?.Where(x => x != null).Select(x => UrlEncoder.Default.Encode(x)).ToList() });
                    var selectableValues = Model.Attribute.DictionaryDefinition.Values.Where(x => selectableValueIds.Contains(x.Id)).ToList();

// CheckChildren(true) checks a node's children along with it. AutoClose(false) keeps the popup
// open for several picks, and the Close event fires sendChange. maxCount is not applied to this
// tree.
Write(Html.Kendo().DropDownTreeFor(x => x.StringValueList)
                        .Checkboxes(c =>
                        {
                            c.CheckChildren(true);
                        })
                        .AutoClose(false)
                        .ValuePrimitive(true)
                        .BindTo(selectableValues.Where(x => !x.ParentId.HasValue), values =>
                        {
                            values.For<DictionaryValueVM>(mappings => mappings.ItemDataBound((item, value) => {
                                item.Text = value.Value;
                                item.Id = value.ValueOriginal.ToString();
                                item.Value = value.ValueOriginal.ToString();
                                // As in the single tree, checked state comes from
                                // DictionaryValueIds by Id, and the submitted values are
                                // ValueOriginal strings.
                                item.Checked = Model.DictionaryValueIds?.Contains(value.Id) ?? false;
                                item.Expanded = true;
                            }).Children(value => selectableValues.Where(x => x.ParentId == value.Id)));
                        }).Events(e => e.Close("sendChange"))
                        .HtmlAttributes(new { id = Model.HtmlControlId, style = "width: 100%" }));

                }
                else
                {

// MaxSelectedItems(maxCount) caps the tags a user can add. For example, with maxCount 1 the widget
// accepts only one value, even though it binds to a list.
Write(Html.Kendo()
                        .MultiSelectFor(c => c.StringValueList)
                        .DataSource(source =>
                            source.Read(read =>
                            {
                            // This is the same read call as the single list, except that all
                            // current values are sent encoded as selectedValues.
                            read.Action("ValuesForList", "DictionaryDefinitions", new { filter = Model.DataFilter ?? "", parentId = Model.Attribute.DictionaryDefinitionId, clickSearch = true, selectedValues = Model.StringValueList?.Where(x => x != null).Select(x => UrlEncoder.Default.Encode(x)).ToList() });
                            })
                            .ServerFiltering(true))
                        .Placeholder(SharedLocalizer["Select..."].Value.ToString())
                        .DataValueField("ValueOriginal")
                        .DataTextField("Value")
                        .MaxSelectedItems(maxCount)
                        .Filter(FilterType.Contains)
                        .HtmlAttributes(new { style = "width: 100%", id = Model.HtmlControlId }));

                }

// This closes the wrapper divs of the multi-value branch.
WriteLiteral("        </div>\r\n    </div>\r\n");

            }
            else if (Model.Attribute.ControlTypeId == 8)
            {
                // Here the value list comes from the cached dictionary definition rather than from
                // Model.Attribute.DictionaryDefinition.
                this.Model.Attribute.DeserializeControlOptions();
                var id = Model.HtmlControlId;
                // The definition is fetched through CachedDictionaryDefinitions by id, awaited
                // before any markup of this branch is written.
                var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(Model.Attribute.DictionaryDefinitionId.Value);
                var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(this.User, new GetDictionaryDefinitionQuery { Id = Model.Attribute.DictionaryDefinitionId.Value, SelectedValue = Model.StringValue != null ? UrlEncoder.Default.Encode(Model.StringValue) : null });
                // GetValuesForSelection receives the current value, and the result keeps only
                // entries that have an Id and appear in the selectable id set.
                var values = dictionaryDefinition.GetValuesForSelection(Model.StringValue).Where(x => x.Id.HasValue && selectableValueIds.Contains(x.Id.Value)).ToList();
                // This is a deferred query over the filtered list, and the loop below enumerates
                // it once.
                var rootItems = values.Where(x => x.ParentId == null);

WriteLiteral("    <div class=\"dict-selection dictionary-tree p-1 ");

// ItemsSideBySide must be exactly true for the horizontal layout, so false or null gives vertical.
// The style block below defines both classes.
Write(Model.Attribute.ItemsSideBySide == true ? "dictionary-tree-horizontal" : "dictionary-tree-vertical");

WriteLiteral("\"\r\n         style=\"border: solid 1px lightgray;\">\r\n\r\n        <ul class=\"dictionary-tree-list\">\r\n");

                // Each root renders its whole subtree through fHelper.
                foreach (var value in rootItems)
                {

Write(fHelper(value));

                }

WriteLiteral("        </ul>\r\n\r\n    </div>\r\n");

                // This local function returns one li for a value and recurses into its children,
                // capturing id, values and the model from the branch. Its parameter is dynamic, so
                // member access is resolved at run time.
                Microsoft.AspNetCore.Html.IHtmlContent fHelper(dynamic value)
                {
                    // Children are found by scanning the full filtered list for matching ParentId,
                    // and recursion stops at values with none.
                    var children = values.Where(x => x.ParentId == value.Id).ToList();

                    var builder = new HtmlContentBuilder();
                    // The input id joins the control id and the value Id so each label targets its
                    // own radio. The name is HtmlFieldPrefix plus ".StringValue", so a prefix of
                    // "Attr[2]" posts as Attr[2].StringValue. The value is HTML-encoded, and the
                    // radio is checked when StringValue equals it exactly. The label text is
                    // translated synchronously by blocking on the task, then passed through
                    // AutoLink.
                    builder.AppendHtml($@"<li class=""dictionary-tree-item"">
    <div class=""dictionary-tree-node"">
        <input type=""radio""
               id=""{id}_{value.Id}""
               name=""{ViewData.TemplateInfo.HtmlFieldPrefix}.StringValue""
               value=""{System.Text.Encodings.Web.HtmlEncoder.Default.Encode(value.Value)}""
               {(Model.StringValue == value.Value ? "checked" : "")} />

        <label for=""{id}_{value.Id}"">
            {Pelbefen.Web.Console.Extensions.StringExtensions.AutoLink(TranslationService.Translate(value.Value).GetAwaiter().GetResult())}
        </label>
    </div>");
                    // A nested ul is emitted only for values with children, so leaves get no empty
                    // list.
                    if (children.Any())
                    {
                        builder.AppendHtml("<ul class=\"dictionary-tree-children\">");
                        foreach (var child in children)
                        {
                            builder.AppendHtml(fHelper(child));
                        }
                        builder.AppendHtml("</ul>");
                    }
                    builder.AppendHtml("</li>");
                    return builder;
                }
            }
            else if (Model.Attribute.ControlTypeId == 9)
            {
                // Type 9 mirrors type 8 with checkboxes bound to StringValueList, which allows
                // several values.
                this.Model.Attribute.DeserializeControlOptions();
                var id = Model.HtmlControlId;
                var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(Model.Attribute.DictionaryDefinitionId.Value);
                // Null entries are dropped and the rest URL-encoded, as in the type 7 tree.
                var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(this.User, new GetDictionaryDefinitionQuery { Id = Model.Attribute.DictionaryDefinitionId.Value, SelectedValues = Model.StringValueList?.Where(x => x != null).Select(x => UrlEncoder.Default.Encode(x)).ToList() });
                // The overload taking the whole StringValueList is used here, filtered the same
                // way by Id and selectable ids.
                var values = dictionaryDefinition.GetValuesForSelection(Model.StringValueList).Where(x => x.Id.HasValue && selectableValueIds.Contains(x.Id.Value)).ToList();
                var rootItems = values.Where(x => x.ParentId == null);

// The script function name ends with the control id, so several checkbox trees on one page keep
// separate handlers.
WriteLiteral("    <script>\r\n        function onCheckBoxTreeSelect_");

Write(id);

WriteLiteral("(checkbox) {\r\n            var max = ");

// The limit is fixed into the script at render time from maxCount.
Write(maxCount);

WriteLiteral(";\r\n            var currentValues = $(\'input[data-checkbox-tree-id=\"");

Write(id);

// Checked boxes are counted by their shared data-checkbox-tree-id, and the one just clicked is
// unchecked if the count exceeds the limit. With a limit of 2, checking a third box gives 3 > 2,
// so it reverts.
WriteLiteral("\"]:checked\');\r\n\r\n            if (currentValues.length > max) {\r\n                checkbox.checked = false;\r\n            }\r\n        }\r\n    </script>\r\n");

WriteLiteral("    <div class=\"dict-selection dictionary-tree p-1 ");

Write(Model.Attribute.ItemsSideBySide == true ? "dictionary-tree-horizontal" : "dictionary-tree-vertical");

WriteLiteral("\"\r\n         style=\"border: solid 1px lightgray;\">\r\n\r\n        <ul class=\"dictionary-tree-list\">\r\n");

                foreach (var value in rootItems)
                {

Write(fHelper(value));

                }

WriteLiteral("        </ul>\r\n\r\n    </div>\r\n");

                // This is the same recursive builder as the radio tree, but it emits checkboxes.
                Microsoft.AspNetCore.Html.IHtmlContent fHelper(dynamic value)
                {
                    var children = values.Where(x => x.ParentId == value.Id).ToList();

                    var builder = new HtmlContentBuilder();
                    // Every checkbox shares the name HtmlFieldPrefix plus ".StringValueList", so
                    // the checked ones post as a list. Each carries the data-checkbox-tree-id that
                    // the limit script counts, and its onchange calls that control's own function.
                    // A box is pre-checked when StringValueList contains its exact value, and a
                    // null list leaves all unchecked.
                    builder.AppendHtml($@"<li class=""dictionary-tree-item"">
    <div class=""dictionary-tree-node"">
        <input type=""checkbox""
               id=""{id}_{value.Id}""
               name=""{ViewData.TemplateInfo.HtmlFieldPrefix}.StringValueList""
               value=""{System.Text.Encodings.Web.HtmlEncoder.Default.Encode(value.Value)}""
               data-checkbox-tree-id=""{id}""
               {(Model.StringValueList?.Contains(value.Value) == true ? "checked" : "")}
               onchange=""onCheckBoxTreeSelect_{id}(this)"" />

        <label for=""{id}_{value.Id}"">
            {Pelbefen.Web.Console.Extensions.StringExtensions.AutoLink(TranslationService.Translate(value.Value).GetAwaiter().GetResult())}
        </label>
    </div>");
                    // As in the radio tree, leaves get no children list.
                    if (children.Any())
                    {
                        builder.AppendHtml("<ul class=\"dictionary-tree-children\">");
                        foreach (var child in children)
                        {
                            builder.AppendHtml(fHelper(child));
                        }
                        builder.AppendHtml("</ul>");
                    }
                    builder.AppendHtml("</li>");
                    return builder;
                }
            }

// The style block is written after every control type, and it gives the tree lists their
// indentation and the horizontal or vertical layout.
WriteLiteral(@"
<style>
    .dictionary-tree-list,
    .dictionary-tree-children {
        list-style: none;
        margin: 0;
        padding: 0;
    }

    .dictionary-tree-children {
        padding-left: 24px;
    }

    .dictionary-tree-item {
        margin: 3px 0;
    }

    .dictionary-tree-node {
        display: flex;
        align-items: center;
    }

        .dictionary-tree-node label {
            margin: 0 0 0 6px;
            cursor: pointer;
        }

    .dictionary-tree-horizontal > .dictionary-tree-list {
        display: flex;
        flex-wrap: wrap;
        gap: 4px 24px;
    }

        .dictionary-tree-horizontal > .dictionary-tree-list > .dictionary-tree-item {
            flex: 0 0 auto;
        }

    .dictionary-tree-horizontal .dictionary-tree-children {
        display: block;
    }

    .dictionary-tree-vertical > .dictionary-tree-list {
        display: block;
    }
</style>

");

            // The validation message is tied to StringValue in every branch, including the
            // list-bound ones.
            if (Model.Required)
            {
WriteLiteral("    ");

                // This opens a span tag helper scope with an empty body.
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("span", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "086b3809a6202d288a2e5b7bd675ecd4727d4618804399844c1d9cceed856c6129638", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper);
                // The For expression points the message at StringValue of this page's ViewData.
                __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, __model => Model.StringValue);
                __tagHelperExecutionContext.AddTagHelperAttribute("asp-validation-for", __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                // Default content is generated only when no tag helper has already set the output
                // content.
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
// The span is written before End restores the previous context.
Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
WriteLiteral("\r\n");

            }
        }
        #pragma warning restore 1998
        /// <summary>
        /// TranslationService supplies the label text in the radio and checkbox trees.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; }
        /// <summary>
        /// apiContext answers the selectable-id queries and the cached dictionary lookups.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        /// <summary>
        /// SharedLocalizer gives the "Select..." placeholder text for both Kendo lists.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM> Html { get; private set; }
        /// <summary>
        /// The runner executes the validation tag helper against its context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
    }
}
#pragma warning restore 1591
