/*
 * Renders the form control for one dictionary-backed attribute value, choosing the widget from the
 * attribute's ControlTypeId: 6 is a single choice (a Kendo drop-down tree or a server-filtered
 * drop-down list), 7 is a multiple choice (a checkbox drop-down tree or a multi-select), 8 is a
 * radio-button tree and 9 is a checkbox tree. Every tree variant first asks the API context which
 * value ids the current user may select, passing the current selection along. It keeps only
 * dictionary values in that set, then nests children under parents by ParentId. The shared
 * maxCount limit caps both the multi-select and the client-side checkbox script. After the
 * control, a fixed stylesheet for the tree markup is always written, and a validation message is
 * added when the attribute is required.
 */
#pragma warning disable 1591

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Partial_AttributeDefinition_AttributeViews_DictionaryReferenceAttributeView), @"mvc.1.0.view", @"/Views/Partial/AttributeDefinition/AttributeViews/DictionaryReferenceAttributeView.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Extensions;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
    using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.DTO.Settings.Dictionary;
    using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

    /// <summary>
    /// Page typed to FormAttributeValueVM; all its input comes from Model and the injected services
    /// at the bottom, and ExecuteAsync writes the whole markup in one pass.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Views/Partial/AttributeDefinition/AttributeViews/DictionaryReferenceAttributeView.cshtml")]
    internal sealed class Views_Partial_AttributeDefinition_AttributeViews_DictionaryReferenceAttributeView : RazorPage<FormAttributeValueVM>
    {
        /// <summary>
        /// The branches are exclusive by ControlTypeId; a type id outside 6 to 9 writes no control
        /// at all, but the style block and the validation message are still written.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            // Precedence is the control options' MaxCount first, then the attribute's own
            // MaxCount, then 1. For example, null options with an attribute MaxCount of 3 give 3;
            // both null give 1, so the multi-select and the checkbox tree then accept a single
            // choice.
            int maxCount = (Model.ControlOptionsObject?.MaxCount) ?? Model.Attribute.MaxCount ?? 1;
            WriteLiteral("\r\n");

            // Type 6 binds one value to DictionaryValueId.
            if (Model.Attribute.ControlTypeId == 6)
            {
                // Comparing with true makes a null DictionaryDefinition count as not a tree, so
                // such attributes fall to the drop-down list, which loads its values from the
                // server instead of from the definition object.
                if (Model.Attribute.DictionaryDefinition?.IsTree == true)
                {
                    // The definition id is dereferenced with !, so a tree attribute must have
                    // DictionaryDefinitionId set. The query carries the single current value
                    // alongside that id.
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(User, new GetDictionaryDefinitionQuery
                    {
                        Id = Model.Attribute.DictionaryDefinitionId!.Value,
                        SelectedValueId = Model.DictionaryValueId,
                    });

                    // The tree is built in memory from the definition's own Values, keeping only
                    // ids the API returned; an empty id set leaves the tree with no nodes.
                    var selectableValues = Model.Attribute.DictionaryDefinition.Values
                        .Where(x => selectableValueIds.Contains(x.Id))
                        .ToList();

                    WriteLiteral("         <div class=\"form-group input-group w-100\">\r\n            <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n                <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far fa-check\"></i></span>\r\n                        ");
                    // Only root values, those without a ParentId, are bound at the top level. Each
                    // node's children are looked up in the same filtered list by matching
                    // ParentId, so a value whose parent was filtered out never appears anywhere.
                    // ValuePrimitive(true) makes the widget bind the bare id into
                    // DictionaryValueId rather than an item object.
                    Write(Html.Kendo().DropDownTreeFor(x => x.DictionaryValueId)
                        .ValuePrimitive(true)
                        .Filter(FilterType.Contains)
                        .BindTo(selectableValues.Where(x => !x.ParentId.HasValue), mappings =>
                        {
                            mappings.For<DictionaryValueVM>(binding => binding
                                .ItemDataBound((item, value) =>
                                {
                                    // Both Id and Value carry the dictionary value id as a string,
                                    // while Text shows the value's display text.
                                    item.Text = value.Value;
                                    item.Id = value.Id.ToString();
                                    item.Value = value.Id.ToString();
                                    // The check mark is read from the DictionaryValueIds list;
                                    // when that list is null every node is unchecked.
                                    item.Checked = Model.DictionaryValueIds?.Contains(value.Id) ?? false;
                                    // Every node starts expanded, so the whole permitted tree is
                                    // visible when the drop-down opens.
                                    item.Expanded = true;
                                })
                                .Children(value => selectableValues
                                    .Where(x => x.ParentId == value.Id)));
                        })
                        .HtmlAttributes(new { id = Model.HtmlControlId, style = "width: 100%", @class = " dict-selection" }));
                    WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
                }
                else
                {
                    WriteLiteral("        <div class=\"form-group input-group w-100\">\r\n            <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n                <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far fa-check\"></i></span>\r\n                ");
                    // Items are fetched from the ValuesForList action of DictionaryDefinitions;
                    // with ServerFiltering the typed filter text is sent to that action instead of
                    // being applied in the browser. A null DataFilter is sent as an empty string,
                    // and the current DictionaryValueId is passed with Limited set to true.
                    // DataValueField and DataTextField map the Id and Value of the returned items.
                    Write(Html.Kendo().DropDownListFor(c => c.DictionaryValueId)
                        .DataSource(source => source
                            .Read(read => read.Action("ValuesForList", "DictionaryDefinitions", new
                            {
                                DataFilter = Model.DataFilter ?? "",
                                DictionaryDefinitionId = Model.Attribute.DictionaryDefinitionId,
                                Limited = true,
                                DictionaryValueId = Model.DictionaryValueId
                            }))
                            .ServerFiltering(true))
                        .OptionLabel(SharedLocalizer["Select..."].Value)
                        .DataValueField("Id")
                        .Filter(FilterType.Contains)
                        .DataTextField("Value")
                        .HtmlAttributes(new { style = "width: 100%", id = Model.HtmlControlId, @class = "dict-selection", systemattributecode = Model.Attribute.SystemAttributeCode }));
                    WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
                }
            }
            else if (Model.Attribute.ControlTypeId == 7)
            {
                // Type 7 binds a list of values to DictionaryValueIds.
                if (Model.Attribute.DictionaryDefinition?.IsTree == true)
                {
                    // These page-global functions are wired to the tree's events below. Open sets
                    // the flag, and close clears it and calls sendChange. sendChange acts only
                    // while the flag is clear, so picks made with the popup open raise no form
                    // change until it closes. After a 100 ms delay it triggers change on the
                    // #EditForm ancestor of #divAttributes, or on #CreateForm when there is no
                    // edit form.
                    WriteLiteral("        <script>\r\n            isAttributeDropDownTreeOpen = false;\r\n            function onDropDownTreeOpen(e) {\r\n                isAttributeDropDownTreeOpen = true;\r\n            }\r\n\r\n            function onDropDownTreeClose(e) {\r\n                isAttributeDropDownTreeOpen = false;\r\n                sendChange(e);\r\n            }\r\n\r\n            function sendChange(e) {\r\n                if(isAttributeDropDownTreeOpen == false) {\r\n                    // Should be fixed when the \"after change\" event is added to kendo DropDownTreeFor.\r\n                    setTimeout(function () {\r\n                        console.log(e);\r\n                        console.log('triggered change');\r\n                        var attrDiv = $('#divAttributes');\r\n                        var form = attrDiv.parents('#EditForm').length ? attrDiv.parents('#EditForm') : attrDiv.parents('#CreateForm');\r\n                        form.change();\r\n                    }, 100);\r\n                }\r\n            }\r\n        </script>\r\n");

                    // Unlike the single-value tree, the whole current selection list is sent so
                    // the API can answer for every chosen value.
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(User, new GetDictionaryDefinitionQuery
                    {
                        Id = Model.Attribute.DictionaryDefinitionId!.Value,
                        SelectedValueIds = Model.DictionaryValueIds,
                    });

                    var selectableValues = Model.Attribute.DictionaryDefinition.Values
                        .Where(x => selectableValueIds.Contains(x.Id))
                        .ToList();

                    // Checkboxes with CheckChildren(true) make checking a parent check all of its
                    // descendants. AutoClose(false) keeps the popup open between clicks, which
                    // lets the open flag hold back change notifications until the user closes it.
                    Write(Html.Kendo().DropDownTreeFor(x => x.DictionaryValueIds)
                        .Checkboxes(c => c.CheckChildren(true))
                        .AutoClose(false)
                        .Filter(FilterType.Contains)
                        .ValuePrimitive(true)
                        .BindTo(selectableValues.Where(x => !x.ParentId.HasValue), mappings =>
                        {
                            mappings.For<DictionaryValueVM>(binding => binding
                                .ItemDataBound((item, value) =>
                                {
                                    item.Text = value.Value;
                                    item.Id = value.Id.ToString();
                                    item.Value = value.Id.ToString();
                                    // The initial check state comes from the posted or stored id
                                    // list; a null list leaves every box clear.
                                    item.Checked = Model.DictionaryValueIds?.Contains(value.Id) ?? false;
                                    item.Expanded = true;
                                })
                                .Children(value => selectableValues
                                    .Where(x => x.ParentId == value.Id)));
                        })
                        .Events(e => e.Open("onDropDownTreeOpen").Close("onDropDownTreeClose").Change("sendChange"))
                        .HtmlAttributes(new { id = Model.HtmlControlId, style = "width: 100%", @class = "dict-selection" }));
                }
                else
                {
                    Model.Attribute.DeserializeControlOptions();
                    WriteLiteral("        <div class=\"form-group input-group w-100 dict-selection\">\r\n            <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n                <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far fa-check-double\"></i></span>\r\n                ");
                    // The multi-select uses the same server action as the single list but sends
                    // the full DictionaryValueIds list. MaxSelectedItems stops the widget from
                    // accepting more than maxCount entries.
                    Write(Html.Kendo().MultiSelectFor(c => c.DictionaryValueIds)
                        .DataSource(source => source
                            .Read(read => read.Action("ValuesForList", "DictionaryDefinitions", new
                            {
                                DataFilter = Model.DataFilter ?? "",
                                DictionaryDefinitionId = Model.Attribute.DictionaryDefinitionId,
                                Limited = true,
                                DictionaryValueIds = Model.DictionaryValueIds
                            }))
                            .ServerFiltering(true))
                        .Placeholder(SharedLocalizer["Select..."].Value)
                        .DataValueField("Id")
                        .MaxSelectedItems(maxCount)
                        .DataTextField("Value")
                        .MaxSelectedItems(maxCount)
                        .Filter(FilterType.Contains)
                        .HtmlAttributes(new { style = "width: 100%", id = Model.HtmlControlId }));
                    WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
                }
            }
            else
            {
                // Types 8 and 9 render plain HTML trees instead of Kendo widgets, built from a
                // cached definition fetched by id rather than from
                // Model.Attribute.DictionaryDefinition.
                if (Model.Attribute.ControlTypeId == 8)
                {
                    Model.Attribute.DeserializeControlOptions();
                    var id = Model.HtmlControlId;
                    var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(Model.Attribute.DictionaryDefinitionId!.Value);
                    // Translation is awaited before any values are read from the definition, so
                    // the labels written below come from the translated definition.
                    await dictionaryDefinition.Translate(TranslationService);
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(User, new GetDictionaryDefinitionQuery
                    {
                        Id = Model.Attribute.DictionaryDefinitionId!.Value,
                        SelectedValueId = Model.DictionaryValueId,
                    });

                    // Items with a null Id are dropped along with any id the user may not select.
                    var values = dictionaryDefinition.GetValuesForSelection(Model.DictionaryValueId)
                        .Where(x => x.Id.HasValue && selectableValueIds.Contains(x.Id.Value))
                        .ToList();

                    var pVals = values.Where(x => !x.ParentId.HasValue).ToList();

                    // Recursive local function; each call writes one li with its radio input and,
                    // when it has children, a nested ul with one recursive call per child. Every
                    // call scans the whole values list for children. The input id is the control
                    // id, an underscore and the value id, so control id attr5 and value 12 give
                    // attr5_12, which the label's for attribute targets.
                    IHtmlContent RenderValueRadioButton(dynamic value)
                    {
                        var children = values.Where(x => x.ParentId == value.Id).ToList();
                        string inputId = $"{id}_{value.Id}";
                        var isChecked = Model.DictionaryValueId == value.Id;
                        var builder = new HtmlContentBuilder();
                        // Every radio shares the name prefix plus .DictionaryValueId, so the
                        // browser allows only one selection across the whole tree, and model
                        // binding fills DictionaryValueId. The label text is passed through
                        // StringExtensions.AutoLink first.
                        builder.AppendHtml($"<li class=\"dictionary-tree-item\">\r\n    <div class=\"dictionary-tree-node\">\r\n        <input type=\"radio\"\r\n               id=\"{inputId}\"\r\n               name=\"{ViewData.TemplateInfo.HtmlFieldPrefix}.DictionaryValueId\"\r\n               value=\"{value.Id}\"\r\n               {(isChecked ? "checked" : "")} />\r\n\r\n        <label for=\"{inputId}\">\r\n            {StringExtensions.AutoLink(value.Value)}\r\n        </label>\r\n    </div>");
                        if (children.Any())
                        {
                            builder.AppendHtml("<ul class=\"dictionary-tree-children\">");
                            foreach (var child in children)
                            {
                                builder.AppendHtml(RenderValueRadioButton(child));
                            }
                            builder.AppendHtml("</ul>");
                        }
                        builder.AppendHtml("</li>");
                        return builder;
                    }

                    // When ItemsSideBySide is true, the horizontal class lays the root items out
                    // in a wrapping flex row, as the style block below defines; null or false
                    // stacks them vertically.
                    var layoutClass = Model.Attribute.ItemsSideBySide == true ? "dictionary-tree-horizontal" : "dictionary-tree-vertical";
                    WriteLiteral("    <div");
                    WriteLiteral(" class=\"dict-selection dictionary-tree p-1 ");
                    Write(layoutClass);
                    WriteLiteral("\"");
                    WriteLiteral("\r\n         style=\"border: solid 1px lightgray;\">\r\n\r\n        <ul class=\"dictionary-tree-list\">\r\n");
                    foreach (var value in pVals)
                    {
                        Write(RenderValueRadioButton(value));
                    }
                    WriteLiteral("        </ul>\r\n\r\n    </div>\r\n");
                }
                else if (Model.Attribute.ControlTypeId == 9)
                {
                    // Built the same way as the radio tree, but for a list of values.
                    Model.Attribute.DeserializeControlOptions();
                    var id = Model.HtmlControlId;
                    var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(Model.Attribute.DictionaryDefinitionId!.Value);
                    await dictionaryDefinition.Translate(TranslationService);
                    var selectableValueIds = await apiContext.GetSelectableDictionaryValueIdsAsync(User, new GetDictionaryDefinitionQuery
                    {
                        Id = Model.Attribute.DictionaryDefinitionId!.Value,
                        SelectedValueIds = Model.DictionaryValueIds,
                    });

                    var values = dictionaryDefinition.GetValuesForSelection(Model.DictionaryValueIds)
                        .Where(x => x.Id.HasValue && selectableValueIds.Contains(x.Id.Value))
                        .ToList();

                    var pVals = values.Where(x => !x.ParentId.HasValue).ToList();

                    // The checkbox name ends in .DictionaryValueIds, so each checked box posts one
                    // id and binding collects them into the list. data-checkbox-tree-id groups the
                    // boxes of this control for the limit script, and onchange calls that
                    // control's own function.
                    IHtmlContent RenderValueCheckBox(dynamic value)
                    {
                        var children = values.Where(x => x.ParentId == value.Id).ToList();
                        string inputId = $"{id}_{value.Id}";
                        var isChecked = Model.DictionaryValueIds?.Contains(value.Id) == true;
                        var builder = new HtmlContentBuilder();
                        builder.AppendHtml($"<li class=\"dictionary-tree-item\">\r\n    <div class=\"dictionary-tree-node\">\r\n        <input type=\"checkbox\"\r\n               id=\"{inputId}\"\r\n               name=\"{ViewData.TemplateInfo.HtmlFieldPrefix}.DictionaryValueIds\"\r\n               value=\"{value.Id}\"\r\n               data-checkbox-tree-id=\"{id}\"\r\n               {(isChecked ? "checked" : "")}\r\n               onchange=\"onCheckBoxTreeSelect_{id}(this)\" />\r\n\r\n        <label for=\"{inputId}\">\r\n            {StringExtensions.AutoLink(value.Value)}\r\n        </label>\r\n    </div>");
                        if (children.Any())
                        {
                            builder.AppendHtml("<ul class=\"dictionary-tree-children\">");
                            foreach (var child in children)
                            {
                                builder.AppendHtml(RenderValueCheckBox(child));
                            }
                            builder.AppendHtml("</ul>");
                        }
                        builder.AppendHtml("</li>");
                        return builder;
                    }

                    // The function name carries the control id, so several checkbox trees on one
                    // page each keep their own limit.
                    WriteLiteral("    <script>\r\n        function onCheckBoxTreeSelect_");
                    Write(id);
                    WriteLiteral("(checkbox) {\r\n            var max = ");
                    Write(maxCount);
                    WriteLiteral(";\r\n            var currentValues = $('input[data-checkbox-tree-id=\"");
                    Write(id);
                    // The count includes the box just clicked. With max 2 and two boxes already
                    // checked, checking a third gives 3 > 2, so that box is cleared again.
                    // Unchecking never trips the limit, because the count only falls.
                    WriteLiteral("\"]:checked');\r\n\r\n            if (currentValues.length > max) {\r\n                checkbox.checked = false;\r\n            }\r\n        }\r\n    </script>\r\n");

                    // Same layout choice as the radio tree.
                    var layoutClass = Model.Attribute.ItemsSideBySide == true ? "dictionary-tree-horizontal" : "dictionary-tree-vertical";
                    WriteLiteral("    <div");
                    WriteLiteral(" class=\"dict-selection dictionary-tree p-1 ");
                    Write(layoutClass);
                    WriteLiteral("\"");
                    WriteLiteral("\r\n         style=\"border: solid 1px lightgray;\">\r\n\r\n        <ul class=\"dictionary-tree-list\">\r\n");
                    foreach (var value in pVals)
                    {
                        Write(RenderValueCheckBox(value));
                    }
                    WriteLiteral("        </ul>\r\n\r\n    </div>\r\n");
                }
            }

            // Written after every branch, including the drop-down ones. It removes list bullets,
            // indents children by 24px and defines the horizontal and vertical tree layouts.
            WriteLiteral("\r\n<style>\r\n    .dictionary-tree-list,\r\n    .dictionary-tree-children {\r\n        list-style: none;\r\n        margin: 0;\r\n        padding: 0;\r\n    }\r\n\r\n    .dictionary-tree-children {\r\n        padding-left: 24px;\r\n    }\r\n\r\n    .dictionary-tree-item {\r\n        margin: 3px 0;\r\n    }\r\n\r\n    .dictionary-tree-node {\r\n        display: flex;\r\n        align-items: center;\r\n    }\r\n\r\n        .dictionary-tree-node label {\r\n            margin: 0 0 0 6px;\r\n            cursor: pointer;\r\n        }\r\n\r\n    .dictionary-tree-horizontal > .dictionary-tree-list {\r\n        display: flex;\r\n        flex-wrap: wrap;\r\n        gap: 4px 24px;\r\n    }\r\n\r\n        .dictionary-tree-horizontal > .dictionary-tree-list > .dictionary-tree-item {\r\n            flex: 0 0 auto;\r\n        }\r\n\r\n    .dictionary-tree-horizontal .dictionary-tree-children {\r\n        display: block;\r\n    }\r\n\r\n    .dictionary-tree-vertical > .dictionary-tree-list {\r\n        display: block;\r\n    }\r\n</style>\r\n\r\n\r\n");

            // The message is bound to DictionaryValueId and is written only for required
            // attributes.
            if (Model.Required)
            {
                WriteLiteral("    ");
                Write(Html.ValidationMessageFor(m => m.DictionaryValueId, null, new { @class = "text-danger" }, "span"));
                WriteLiteral("\r\n");
            }
            WriteLiteral("\r\n");
        }

        /// <summary>
        /// The framework sets these RazorInject properties before ExecuteAsync runs; the null!
        /// initializers only satisfy nullable analysis.
        /// </summary>
        [RazorInject]
        public Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; } = null!;
        /// <summary>
        /// Provides the selectable-id lookups and the cached dictionary definitions that the tree
        /// branches await.
        /// </summary>
        [RazorInject]
        public Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = null!;
        [RazorInject]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
        [RazorInject]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<FormAttributeValueVM> Html { get; private set; } = null!;
    }
}
#pragma warning restore 1591
