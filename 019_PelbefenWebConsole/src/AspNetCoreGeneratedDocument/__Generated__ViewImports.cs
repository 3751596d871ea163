/*
 * Brings the shared namespace imports into scope for the views in this namespace, the set the
 * details view above also uses. It declares nothing else: the namespace holds one static class
 * with no members.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using System.Dynamic;
    using System.Net.Http;
    using System.Security.Claims;
    using System.Text.Encodings.Web;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Kendo.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Primitives;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Common;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Common;
    using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
    using Pelbefen.Web.Console.Models.Settings;
    using Pelbefen.Web.Console.Models.UserManagement;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Models.HelpDesk.RuleElement;
using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
    using Pelbefen.Web.ApiClient;

#line (1,2)-(1,35) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable restore
    /// <summary>
    /// Empty static class; it holds no state and is never called, so only the using directives
    /// above it have any effect.
    /// </summary>
    internal static class __Generated__ViewImports
    {
    }
}
#pragma warning restore 1591
