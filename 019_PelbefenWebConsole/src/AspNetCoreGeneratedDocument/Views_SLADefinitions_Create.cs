#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Razor.TagHelpers;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"d9451ec5e7b5febccda3027fba7fab5c5820cfb320fe66ce3785215e04bec49c", @"/Views/SLADefinitions/Create.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/SLADefinitions/Create.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_SLADefinitions_Create : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.HelpDesk.SLADefinition.SLADefinitionVM>
    #nullable disable
    {
        private static readonly TagHelperAttribute partialNameAttribute = new TagHelperAttribute("name", "~/Views/Partial/_CreatePartial.cshtml", HtmlAttributeValueStyle.DoubleQuotes);

        private readonly TagHelperRunner tagHelperRunner = new TagHelperRunner();
        private TagHelperExecutionContext tagHelperExecutionContext;
        private TagHelperScopeManager tagHelperScopeManager;
        private PartialTagHelper partialTagHelper;

        private TagHelperScopeManager ScopeManager
        {
            get
            {
                if (tagHelperScopeManager == null)
                {
                    tagHelperScopeManager = new TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return tagHelperScopeManager;
            }
        }

        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            tagHelperExecutionContext = ScopeManager.Begin("partial", TagMode.SelfClosing, "d9451ec5e7b5febccda3027fba7fab5c5820cfb320fe66ce3785215e04bec49c5490", () => Task.CompletedTask);
            partialTagHelper = CreateTagHelper<PartialTagHelper>();
            tagHelperExecutionContext.Add(partialTagHelper);
            partialTagHelper.Name = (string)partialNameAttribute.Value;
            tagHelperExecutionContext.AddTagHelperAttribute(partialNameAttribute);
            partialTagHelper.Model = Model;
            tagHelperExecutionContext.AddTagHelperAttribute("model", partialTagHelper.Model, HtmlAttributeValueStyle.DoubleQuotes);
            await tagHelperRunner.RunAsync(tagHelperExecutionContext);
            if (!tagHelperExecutionContext.Output.IsContentModified)
            {
                await tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(tagHelperExecutionContext.Output);
            tagHelperExecutionContext = ScopeManager.End();
        }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.SLADefinition.SLADefinitionVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
