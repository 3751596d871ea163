/*
 * Renders a software product list: an add button, a HorizonGrid view component fed with the page
 * model, and a script that connects the grid's edit and delete actions to a SoftwareProductList
 * object. The row's id and Name are what reach those calls. A nested tag helper also lets the same
 * component be invoked through a vc:horizon-grid element, passing report only when the attribute
 * is written.
 */
namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Kendo.Mvc.UI;
    using global::Kendo.Mvc.UI.Fluent;

    internal sealed class Views_AssetConfiguration_SoftwareProductListView : RazorPage<global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    {
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n<div style=\"text-align: right\" class=\"mb-2 box padding-10\">\r\n    ");
            // Kendo uses the Name as the element id. This view's own script attaches no click
            // handler, so any handler must find the button by that id.
            Write(Html.Kendo().Button().Name("ButtonAddNewSoftProduct").Icon("plus").Content(Localizer["Add new software product"].Value));

            WriteLiteral("\r\n</div>\r\n\r\n\r\n<div>\r\n    ");
            // The anonymous object's properties are bound by name to the component's invoke
            // parameters, so the property must be called report.
            Write(await Component.InvokeAsync("HorizonGrid", new { report = Model }));

            // If the document is already ready when this markup runs, jQuery calls the ready
            // handler immediately. The grid wrapper finds 'SoftwareProductsGrid' by id. Its update
            // and delete callbacks receive the row id and item, and forward item.Name together
            // with the id.
            WriteLiteral("\r\n</div>\r\n\r\n<script>\r\n    var softwareProductList = new SoftwareProductList();\r\n\r" +
            "\n    $(document).ready(function () {\r\n        var gridSoftwareProducts = new HorizonGr" +
            "id(\'SoftwareProductsGrid\');\r\n        gridSoftwareProducts.onUpdate((id, item) => {\r\n      " +
            "      softwareProductList.editModal(id, item.Name);\r\n        });\r\n        gridSoftware" +
            "Products.onDelete((id, item) => {\r\n            softwareProductList.remove(id, item.Name);\r" +
            "\n        });\r\n    });\r\n</script>");
        }

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewLocalizer Localizer { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IUrlHelper Url { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewComponentHelper Component { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IHtmlHelper<global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; } = default!;

        /// <summary>
        /// This helper handles vc:horizon-grid elements by invoking the HorizonGrid view component
        /// and emitting only its output in place of the element.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElement("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;

            public __Generated__HorizonGridViewComponentTagHelper(
                global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                this.__helper = helper;
            }

            /// <summary>
            /// HtmlAttributeNotBound keeps markup from setting this property, and the ViewContext
            /// attribute makes the framework assign the current request's context.
            /// </summary>
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBound]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContext]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }

            public global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; }

            /// <summary>
            /// The view component helper needs the view context before InvokeAsync. The conditional
            /// cast skips this step when the helper does not implement IViewContextAware.
            /// </summary>
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (this.__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);

                global::Microsoft.AspNetCore.Html.IHtmlContent __t_content;
                var __content =
                await __helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context));
                __t_content = __content;
                // Setting TagName to null drops the vc:horizon-grid wrapper, so only the
                // component's HTML reaches the page.
                __output.TagName = null;
                __output.Content.SetHtmlContent(__t_content);
            }

            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __args = new global::System.Collections.Generic.Dictionary<string, object>();
                // The report entry is added only when the tag writes the attribute. An omitted
                // attribute sends no report argument at all, rather than passing the unset
                // property's null.
                if (__context.AllAttributes.ContainsName("report"))
                {
                    __args["report"] = report;
                }
                return __args;
            }
        }
    }
}
