/*
 * Defines the Razor page class for the editable rule action definition partial view, typed on
 * BaseRuleActionParamsVM as its model. It holds per-page tag helper state: an execution context, a
 * string buffer, a lazily built scope manager, and one field each for an input tag helper and a
 * partial tag helper.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Kendo.Mvc;
    using AutoMapper;
    using Microsoft.AspNetCore.Razor.Hosting;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("Sha256", "b7043b625b9adfa039b56f67c27db7144adf6712e95dd3e4b86af282ac559b96", "/Views/Partial/RuleActionDefinitions/EditableRuleActionDefinition.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("Sha256", "db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", "/Views/_ViewImports.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Views/Partial/RuleActionDefinitions/EditableRuleActionDefinition.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdate]
    internal sealed partial class Views_Partial_RuleActionDefinitions_EditableRuleActionDefinition : Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams.BaseRuleActionParamsVM>
    {
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager;
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The manager is built on first read and then reused, so every later access shares
                // one instance bound to this page's StartTagHelperWritingScope and
                // EndTagHelperWritingScope methods.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// These two fields hold the tag helper instances the page works with, one for input
        /// elements and one for partial views.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
    }
}
#pragma warning restore 1591
