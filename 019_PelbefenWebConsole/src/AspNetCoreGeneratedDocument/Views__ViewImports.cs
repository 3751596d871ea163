/*
 * Declares an empty internal sealed class for /Views/_ViewImports.cshtml, carrying only namespace
 * imports and a checksum attribute, with missing-documentation warning 1591 suppressed around it.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.RazorPages;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Kendo.Mvc;
    #line 5 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using System.Text.Json;

    #line default
    #line 6 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using System.Text.Encodings.Web;

    #line default
    #line 7 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

    #line default
    // Records the SHA256 hash of /Views/_ViewImports.cshtml so the Razor hosting layer can match
    // this class to that file's content; the TreeView page class carries the same hash because it
    // also imports this file.
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    internal sealed class Views__ViewImports
    #nullable disable
    {
    }
}
#pragma warning restore 1591
