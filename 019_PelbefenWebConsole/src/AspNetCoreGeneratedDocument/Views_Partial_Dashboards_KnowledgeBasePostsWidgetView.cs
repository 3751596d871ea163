/*
 * Renders a dashboard widget that lists the posts of one knowledge base. It reads the widget's
 * data from the WidgetVM model to get a knowledge base id and awaits that knowledge base from the
 * API client before writing any markup. It then writes, in order: the shared editable header
 * partial, a Kendo client template inside a script block, a widget shell wrapping a Kendo
 * ListView, and inline styles. The ListView loads its rows in the browser through an AJAX read and
 * fills each row from the template. The template is found by its element id, so the id set on the
 * script tag and the ListView's ClientTemplateId must stay identical.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Flurl;
    using Pelbefen.Releases;
    using DNTCaptcha.Core;
    using Pelbefen.Shared;
    using Microsoft.AspNetCore.Mvc.Razor.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ApplicationParts;
    using Microsoft.AspNetCore.Mvc.ViewComponents;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Authorization;
    using global::Pelbefen.Web.Console;
    using global::Pelbefen.Web.Console.Models;
    using global::Pelbefen.Web.Console.Models.Core;
    using global::Pelbefen.Web.Console.Services;
    using global::Pelbefen.Web.Console.Services.Navigation;
    using global::Pelbefen.Web.Console.Extensions;
    using global::Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using global::Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using global::Pelbefen.Web.ApiClient;
    using global::Pelbefen.Web.DTO;
    using global::Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using global::Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost;
    using global::Pelbefen.Web.Console.Models.Core.Dashboards;
    using global::Pelbefen.Shared.Dashboards.Widgets;
    using global::Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
    using global::Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries;
    #line default
    #line hidden
#nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"1b45ccf2af9c18dd2ba1a9c6d7d20bfd70aa30bf4bbffd9612b9e4d75ab2bffa", @"/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Dashboards_KnowledgeBasePostsWidgetView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM>
    {
        /// <summary>
        /// Fixed attribute values reused on every render: the header partial path, the script type,
        /// the template id and the shell id. The template id is wrapped in an HtmlString, so it is
        /// written as given; its text must equal the ClientTemplateId passed to the ListView below.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Dashboards/_EditableHeader.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("knowledgeBasePostBlockTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", "knowlageBaseContainer", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the tag currently being processed; each Begin call replaces it and
        /// each End call restores the enclosing one.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Receives attribute text captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute, such as the shell's title and icon, before it is copied onto
        /// the tag helper.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use and then kept for the life of the page. Every Begin must be paired
        /// with an End in the same order, because nested tag bodies depend on this stack of
        /// contexts.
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
        /// A new instance of each tag helper is created by CreateTagHelper for its tag, and its
        /// properties are set before the runner executes it.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Produces the whole widget in a single pass. The API call is awaited first, so a failing
        /// call stops the render before any markup is written.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 6 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
 #nullable restore


    // The widget's typed data supplies the knowledge base id. A null result would throw on the
    // next line when KnowledgeBaseId is read.
    var data = Model.GetData<WidgetKnowledgeBasePostsData>();
    // The fetched knowledge base is used only for its Id in the ListView name. The AJAX read below
    // uses data.KnowledgeBaseId directly, so both are expected to refer to the same knowledge
    // base.
    KnowledgeBaseDto knowledgeBase = await apiContext.KnowledgeBaseClient.GetAsync(data.KnowledgeBaseId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            // A self-closing partial tag with an empty body. The whole WidgetVM is passed as its
            // model, so the header works on the same widget as this view.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "1b45ccf2af9c18dd2ba1a9c6d7d20bfd70aa30bf4bbffd9612b9e4d75ab2bffa9082", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If no tag helper supplied content, the tag's own body is rendered. The output is
            // then written, and End restores the previous context.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            // The script type text/x-kendo-tmpl keeps the browser from running this block as code.
            // The ListView reads it as a template for each post. Placeholders of the form #:Field#
            // are filled in the browser from each KnowledgeBasePostSummaryVM row, while the
            // localized labels between them are resolved once on the server.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1b45ccf2af9c18dd2ba1a9c6d7d20bfd70aa30bf4bbffd9612b9e4d75ab2bffa10739", async() => {
                WriteLiteral("\r\n    \r\n        <div class=\"bg-none\">\r\n            <blockquote class=\"blockquote\">\r\n                <h4>#:Title#</h5>\r\n                    <div class=\"font-12 margin-bottom-16\">\r\n                <p>");
#nullable restore
#line 22 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                Write(Html.KendoText(Localizer["Author"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(": <b>#:AuthorFullName#</b></p>\r\n                <p>");
#nullable restore
#line 23 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                Write(Html.KendoText(Localizer["Publish date"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(": <b>#:PublishDateDisplay#</b>, ");
#nullable restore
#line 23 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                                                                                                                    Write(Html.KendoText(Localizer["Update date"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(": <b>#:UpdatedDateDisplay#</b></p>\r\n                    <p>");
#nullable restore
#line 24 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                Write(Html.KendoText(Localizer["Expiration date"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(":<b>#:ExpirationDateDisplay#</b></p>\r\n                    \r\n                    </div>\r\n               <!--<footer class=\"blockquote-footer  text-right\">");
#nullable restore
#line 27 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                                                     // This label sits inside an HTML comment, so it is
                                                     // sent to the browser but not shown.
                                                     Write(Localizer["Category"]);

#line default
#line hidden
#nullable disable
                // The link takes its query values from each row. For example, KnowledgeBaseId 3,
                // KnowledgeBaseCategoryId 7 and Id 42 give
                // /KnowledgeBasePosts?knowledgeBaseId=3&knowledgeBaseCategoryId=7&knowledgeBasePostId=42,
                // which opens in a new tab.
                WriteLiteral(": #: KnowledgeBaseCategoryName #</footer> -->\r\n           <a href=\"/KnowledgeBasePosts?knowledgeBaseId=#:KnowledgeBaseId#&knowledgeBaseCategoryId=#:KnowledgeBaseCategoryId#&knowledgeBasePostId=#:Id#\" target=\"_blank\"\r\n           class=\"padding-8 color-primary bg-primary-light radius-6 font-14\"\r\n           >");
#nullable restore
#line 30 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
Write(Html.KendoText(Localizer["More"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral("</a>\r\n            </blockquote>\r\n            <hr aria-hidden=\"true\" />\r\n        </div>\r\n\r\n    \r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // The type is given to the script tag helper as a property, while the template id at
            // the next steps is added only as a plain HTML attribute.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            // The widget-shell tag wraps the list container. Its Id, Title and Icon are assigned
            // after the body delegate is registered but before the runner executes it.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("widget-shell", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1b45ccf2af9c18dd2ba1a9c6d7d20bfd70aa30bf4bbffd9612b9e4d75ab2bffa14852", async() => {
                WriteLiteral("\r\n    <div id=\"base-listview\">\r\n        ");
#nullable restore
#line 38 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
   // The ListView's name includes the knowledge base id, so knowledge base 5 gives
   // "ListViewKnowledgeBasePost_5". This keeps names distinct when several of these widgets appear
   // on one dashboard. Each row is rendered through the template with the id
   // knowledgeBasePostBlockTemplate.
   Write(Html.Kendo().ListView<KnowledgeBasePostSummaryVM>()
        .Name("ListViewKnowledgeBasePost_"+ knowledgeBase.Id)
        .DefaultNoDataTemplate()
        .TagName("div")
        .ClientTemplateId("knowledgeBasePostBlockTemplate")
        .HtmlAttributes(new { style = "border:0; height:100%;", @class="bg-none" })
        .DataSource(dataSource => {
        // Rows are fetched after the page loads, by an AJAX read to the All action of
        // KnowledgeBasePosts with the widget's knowledge base id as a route value. No post is
        // loaded on the server here.
        dataSource.Ajax()
        .Read(read => read.Action("All", "KnowledgeBasePosts", new {knowledgeBaseId = data.KnowledgeBaseId}));
        })
    );

#line default
#line hidden
#nullable disable
                WriteLiteral("\r\n    </div>\r\n");
            }
            );
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper = CreateTagHelper<global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper>();
            __tagHelperExecutionContext.Add(__Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper);
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Id = (string)__tagHelperAttribute_3.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
            // The title is captured through the attribute buffer. TitleTranslated is written with
            // WriteLiteral, so its text reaches the title attribute without HTML encoding.
            BeginWriteTagHelperAttribute();
#nullable restore
#line 57 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                                    WriteLiteral(Model.Definition.TitleTranslated);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("title", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            BeginWriteTagHelperAttribute();
            // The icon class is built as the "far " prefix followed by the knowledge base icon
            // constant, giving one space-separated class string.
            WriteLiteral("far ");
#nullable restore
#line 59 "/Views/Partial/Dashboards/KnowledgeBasePostsWidgetView.cshtml"
                                                              WriteLiteral(PelbefenIcon.ServiceDesk.KnowledgeBase);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Icon = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("icon", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Icon, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // The shell runs only after Id, Title and Icon are set. If it leaves the content
            // untouched, the body holding the ListView is rendered inside it.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The inline styles clear the ListView backgrounds and style the container. The
            // #knowlageBaseContainer selector matches the Id given to the widget shell, so
            // renaming either one drops the background and height rules. The #base-listview rules
            // give the list a thin scrollbar in both the standard and the WebKit forms.
            WriteLiteral(@"

<style>
    .k-listview-content, .k-listview{
        background:none;
    }

    #knowlageBaseContainer{
        height:inherit;
        background: url('/images/pelbefen-default/form-bg.png') no-repeat;
    }
    
    #base-listview {
        scrollbar-color: rgba(0, 0, 0, 0.2) ;
        scrollbar-width: thin;
    }

     #base-listview::-webkit-scrollbar {
        width: 6px;
/*        background-color: */
    }

      #base-listview::-webkit-scrollbar-thumb {
        background-color: rgba(220, 223, 248, 1);
        border-radius: 1px;
    }
    
</style>

");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected properties are assigned before ExecuteAsync runs. Localizer supplies the
        /// template labels, apiContext supplies the knowledge base lookup, and Html builds the
        /// Kendo ListView.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<global::Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueVM> issueLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<global::Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
