/*
 * Renders the widget editing view by handing the whole job to the shared _EditPartial view,
 * passing the page's DashboardWidgetVM straight through. ExecuteAsync writes a line break, opens a
 * self-closing partial element, sets up a PartialTagHelper with the partial path and the model,
 * runs it, and writes what it produced. The execution context field holds the element's state
 * between the scope manager's Begin and End calls, so those two calls must stay paired and in that
 * order. The injected properties are set before rendering and are not reassigned by the page.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument {
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    
    #line 1 "C:\\PELBEFEN\\AKTUALIZACJE\\Release_2.4.0\\Pelbefen.Web.Console\\Views\\Dashboards\\EditWidget.cshtml"
using Pelbefen.Web.Console.Models.Core.Dashboards;

#line default
#line hidden
    
    #line 2 "C:\\PELBEFEN\\AKTUALIZACJE\\Release_2.4.0\\Pelbefen.Web.Console\\Views\\Dashboards\\EditWidget.cshtml"

#line default
#line hidden
    
    #line 3 "C:\\PELBEFEN\\AKTUALIZACJE\\Release_2.4.0\\Pelbefen.Web.Console\\Views\\Dashboards\\EditWidget.cshtml"

#line default
#line hidden
    using Microsoft.AspNetCore.Razor.TagHelpers;
#nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"4fa562ddb24f487f09d519ac349f065c5fc2eb5cb8519bbfab28d2af5212aca9", @"/Views/Dashboards/EditWidget.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Dashboards/EditWidget.cshtml")]
    internal sealed class Views_Dashboards_EditWidget : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Dashboards.DashboardWidgetVM>
    {
        /// <summary>
        /// Static and readonly, so every render shares one instance. It holds the partial view
        /// path, which feeds the tag helper's Name and is also recorded as the element's name
        /// attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/_EditPartial.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Begin sets this and End replaces it, so it points at the partial element's context only
        /// while that element is being processed.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs every tag helper added to a context; one runner is created per page instance and
        /// reused.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();

        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Built lazily on first use and wired to the page's writing-scope start and end
                // methods, so child content is buffered instead of going straight to the response.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Assigned anew through CreateTagHelper on each ExecuteAsync, so settings from an earlier
        /// render do not carry over.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Writes the line break that comes before the partial element in the page markup.
            WriteLiteral("\r\n");
            // The child-content delegate is empty, so SetOutputContentAsync below has nothing to
            // add; the id string only tells this element's context apart.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "4fa562ddb24f487f09d519ac349f065c5fc2eb5cb8519bbfab28d2af5212aca95483", async() => {
            }
            );
            // CreateTagHelper lets the page activate the helper, which gives it the view context
            // it needs to find and render the partial.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            // This must be set before RunAsync, because the helper looks up the view by this name
            // when it runs.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // The partial is rendered with the page's own DashboardWidgetVM as its model.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // Falls back to the element's child content only when the helper left the content
            // untouched; with the empty delegate above, this adds nothing.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Closes the scope; every Begin needs a matching End, or later tag helpers on the page
            // would read the wrong context.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }
        #pragma warning restore 1998
        /// <summary>
        /// The Razor activator sets these before ExecuteAsync, the private setters stop the page
        /// from replacing them, and default! only silences the nullable check until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Dashboards.DashboardWidgetVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
