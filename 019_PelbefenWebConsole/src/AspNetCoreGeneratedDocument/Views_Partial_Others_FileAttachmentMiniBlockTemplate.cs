/*
 * Renders one file-attachment list: a client-side Kendo template inside a script tag, a Kendo
 * ListView that loads attachments over AJAX and draws each item with that template, and two
 * page-level JavaScript helpers for preview and download. Values from the model, such as the
 * controller name, the localized labels and the delete-permission decision, are written once on
 * the server. Hash-delimited fragments such as #:Name# and # if (IsImage) { # are left in the
 * markup for Kendo to evaluate per data item in the browser. The template only works because its
 * script id and the ListView's ClientTemplateId both come from Model.ClientTemplateId.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions.ControlsExtensions;
using Pelbefen.Web.Console.Extensions.ControlsExtensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.Navigation;
using Dates.Recurring;
using Humanizer;
using Kendo.Mvc.TagHelpers;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Models;
using System.Net.Mime;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"e717b63c0d378c8dedd5c33cc650a74dba3feb4eaf4282e91997bd2cf9bce50a", @"/Views/Partial/Others/FileAttachmentMiniBlockTemplate.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Others/FileAttachmentMiniBlockTemplate.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_Others_FileAttachmentMiniBlockTemplate : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.FileAttachmentTemplateVM>
    #nullable disable
    {
        /// <summary>
        /// The type text/x-kendo-tmpl stops the browser from running the script body, so Kendo can
        /// read its inner HTML as template text; the attribute is static because its value never
        /// changes between renders.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// The scope manager is created on first use and wired to StartTagHelperWritingScope and
        /// EndTagHelperWritingScope, so writes made inside a tag helper body go into that helper's
        /// content buffer instead of straight to the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
    var preview = Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(SharedLocalizer["Preview"].Value));
    var download = Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(SharedLocalizer["Download attachment"].Value));
    var delete = Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(SharedLocalizer["Delete"].Value));
            WriteLiteral("\r\n");
            // Begin opens a writing scope for the script element; the lambda is not run here but
            // later, from SetOutputContentAsync, and its writes become the script's content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e717b63c0d378c8dedd5c33cc650a74dba3feb4eaf4282e91997bd2cf9bce50a6552", async() => {
                // Three client-side branches follow, picked per item by Kendo from IsImage, then
                // IsText, then anything else, and each ends with the same optional delete button.
                WriteLiteral("\r\n        <div class=\"attachment\">\r\n          <div class=\"data\">\r\n                <div>\r\n                    <div class=\"icon file\"></div>\r\n                </div>\r\n                <div class=\"files\">\r\n                   <p>#:Name#</p>\r\n                </div>\r\n         </div>\r\n       <div class=\"actions\">\r\n            # if (IsImage) { #\r\n                <div style=\"display:flex; gap:8px;\">\r\n                <a href=\"/");
                      // The controller name is fixed on the server for every row, while Id and
                      // EncodedName are filled in per item, e.g.
                      // /Files/DownloadFile?id=7&name=a%20b.png for a controller named Files.
                      Write(Model.ControllerName);
                WriteLiteral("/DownloadFile?id=#:Id#&name=#:EncodedName#\" title=\"#:Name#\" aria-label=\"");
                                                                                                               Write(preview);
                // data-lightbox groups image links by Model.SubjectId, so all images rendered for
                // one subject share a single gallery.
                WriteLiteral("\" class=\"far fa-eye icon-16\" style=\"color:white;cursor:pointer;\" data-lightbox=\"gallery-");
                                                                                                                                                                                                                                          Write(Model.SubjectId);
                // The name is passed through data-name and read back from this.dataset.name, so
                // the HTML-encoded #:Name# reaches downloadFile decoded, while Id is placed
                // directly inside the quoted JavaScript argument.
                WriteLiteral("\" target=\"_blank\"></a>\r\n                <button type=\"button\" class=\"far fa-download icon-16 icon-btn\" style=\"color:white;cursor:pointer;\" data-name=\"#:Name#\" onclick=\"downloadFile(\'#:Id#\', this.dataset.name);\" title=\"");
                                                                                                                             Write(download);
                WriteLiteral("\"></button>\r\n");
                    // Decided once on the server, so every item gets the same result: with
                    // RemovePermission null the trash button is always written; with a value, it
                    // is written only when the current user holds that permission.
                    if (!Model.RemovePermission.HasValue || Model.RemovePermission.HasValue && User.HasPermission(Model.RemovePermission.Value)) {
                WriteLiteral("                        <button type=\"button\" class=\"far fa-trash-alt icon-16 icon-btn\" style=\"color:white;cursor:pointer;\"");
                // The title comes from the delete label, which is already JavaScript-encoded and
                // raw.
                BeginWriteAttribute("title", " title=\"", 1677, "\"", 1692, 1);
WriteAttributeValue("", 1685, delete, 1685, 7, false);
                EndWriteAttribute();
                // return false keeps the button click from triggering any default action after
                // _page.removeFileAttachmentAssignment runs with the item id and its decoded name.
                WriteLiteral("\r\n                            onclick=\"_page.removeFileAttachmentAssignment('#:Id#', this.dataset.name); return false;\"\r\n                            data-id=\"#:Id#\"\r\n                            data-name=\"#:Name#\">\r\n                        </button>\r\n");
                    }
                // A hidden image points at the same DownloadFile address, but without the name
                // parameter.
                WriteLiteral("                    <img src=\"/");
                          Write(Model.ControllerName);
                // For text files, the eye button opens the modal preview through openFilePreview
                // instead of linking to the file.
                WriteLiteral("/DownloadFile?id=#:Id#\" alt=\"#:Name#\" style=\"display:none;\" />\r\n                </div>\r\n            # } else if (IsText) { #\r\n                <div style=\"display:flex; gap:8px;\">\r\n                <button type=\"button\" class=\"far fa-eye icon-16 icon-btn\" style=\"color:white;cursor:pointer;\" data-name=\"#:Name#\" onclick=\"openFilePreview('#:Id#', this.dataset.name);\" title=\"");
                                                                                                                                                                                             Write(preview);
                WriteLiteral("\"></button>\r\n                <a href=\"/");
                      Write(Model.ControllerName);
                WriteLiteral("/DownloadFile?id=#:Id#&name=#:EncodedName#\" class=\"far fa-download icon-16\" style=\"color:white;cursor:pointer;\" title=\"");
                                                                                                                                                                                          Write(download);
                WriteLiteral("\" aria-label=\"");
                                                                                                                                                                                                                                         Write(preview);
                WriteLiteral("\"></a>\r\n");
                    if (!Model.RemovePermission.HasValue || Model.RemovePermission.HasValue && User.HasPermission(Model.RemovePermission.Value)) {
                WriteLiteral("                    <button type=\"button\" class=\"far fa-trash-alt icon-16 icon-btn\" style=\"color:white;cursor:pointer;\"");
                BeginWriteAttribute("title", " title=\"", 2864, "\"", 2879, 1);
WriteAttributeValue("", 2872, delete, 2872, 7, false);
                EndWriteAttribute();
                WriteLiteral("\r\n                        onclick=\"_page.removeFileAttachmentAssignment('#:Id#', this.dataset.name); return false;\"\r\n                        data-id=\"#:Id#\"\r\n                        data-name=\"#:Name#\">\r\n                    </button>\r\n");
                    }
                // Files that are neither image nor text get only the download link and the
                // optional delete button.
                WriteLiteral("                </div>\r\n            # } else { #\r\n                <div style=\"display:flex; gap:8px;\">\r\n                    <a href=\"/");
                          Write(Model.ControllerName);
                WriteLiteral("/DownloadFile?id=#:Id#&name=#:EncodedName#\" class=\"far fa-download icon-16\" style=\"color:white;cursor:pointer;\" title=\"");
                                                                                                                                                                                          Write(download);
                WriteLiteral("\" aria-label=\"");
                                                                                                                                                                                                                                         Write(preview);
                WriteLiteral("\"></a>\r\n");
                    if (!Model.RemovePermission.HasValue || Model.RemovePermission.HasValue && User.HasPermission(Model.RemovePermission.Value)) {
                WriteLiteral("                        <button type=\"button\" class=\"far fa-trash-alt icon-16 icon-btn\" style=\"color:white;cursor:pointer;\"");
                BeginWriteAttribute("title", " title=\"", 3734, "\"", 3749, 1);
WriteAttributeValue("", 3742, delete, 3742, 7, false);
                EndWriteAttribute();
                WriteLiteral("\r\n                            onclick=\"_page.removeFileAttachmentAssignment('#:Id#', this.dataset.name); return false;\"\r\n                            data-id=\"#:Id#\"\r\n                            data-name=\"#:Name#\">\r\n                        </button>\r\n");
                    }
                // # } # closes the client-side if/else chain begun inside the template, so the
                // branch markers must stay balanced across all these literals.
                WriteLiteral("                </div>\r\n            # } #\r\n       </div>\r\n    </div>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // Setting Type on the helper and also adding the attribute keeps
            // type="text/x-kendo-tmpl" in the rendered tag.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // The script id is Model.ClientTemplateId, the same value passed to ClientTemplateId
            // on the ListView below; if the two differ, the list cannot find its template.
            BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "id", 1, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
AddHtmlAttributeValue("", 519, Model.ClientTemplateId, 519, 23, false);
            EndAddHtmlAttributeValues(__tagHelperExecutionContext);
            // The helper runs first; only if it left the content untouched is the buffered body
            // evaluated, and End is called after Write so the scope is popped only once the output
            // has been emitted.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
// The list reads from Model.ActionName on Model.ControllerName with Model.RouteValues, and its
// element is a div carrying Model.HtmlAttributes.
var listView = Html.Kendo().ListView<FileAttachmentTemplateVM>()
    .Name(Model.Name)
    .HtmlAttributes(Model.HtmlAttributes)
    .TagName("div")
    .ClientTemplateId(Model.ClientTemplateId)
    .DataSource(ds => {
        var ajax = ds.Ajax()
            .Read(r => r.Action(Model.ActionName, Model.ControllerName, Model.RouteValues))
            .ServerOperation(Model.ServerOperation)
        ;

        // A page size of 15 is set only for server operation; otherwise every item the read
        // returns is shown at once, with no pager.
        if(Model.ServerOperation) {
            ajax.PageSize(15);
        }
    })
    .DefaultNoDataTemplate();

// The pager offers sizes 5, 10 and 15, so the initial size of 15 set above is one of the choices,
// with five page buttons and a refresh button.
if (Model.ServerOperation) {
    listView.Pageable(p => p.Refresh(true)
        .ButtonCount(5)
        .PageSizes(new int[] { 5, 10, 15 })
    );
}
            WriteLiteral("\r\n");
// Writing the builder emits the widget's markup and its initialization script at this point in the
// page.
Write(listView);
            // Both functions are top-level declarations, so they are global; each render of this
            // partial declares them again, and every template button calls the last one parsed.
            // openFilePreview opens a modal whose window name ends in Model.ClientTemplateId and
            // whose content comes from /FileResources/FilePreview with the id and name.
            WriteLiteral(@"

<script>
    function openFilePreview(id, name) {
        console.warn(id, name)

        var v = new CustomView();
        v.windowName = 'WindowFile");
                               Write(Model.ClientTemplateId);
                WriteLiteral(@"';
        v.windowSize = WINDOW_SIZE_LARGE;
        v.windowIcon = 'far fa-file-lines';
        v.windowTitle = name;
        v.windowData = { id, name };
        v.windowContentUrl = '/FileResources/FilePreview';
        v.showModal();
    }

    function downloadFile(id, name) {
        const url = `/");
                 // downloadFile fetches the file as a blob, clicks a temporary anchor whose
                 // download attribute is the name, then removes the anchor and revokes the object
                 // URL; encodeURIComponent turns a name like a b.txt into a%20b.txt in the query.
                 Write(Model.ControllerName);
                WriteLiteral(@"/DownloadFile?id=${id}&name=${encodeURIComponent(name)}`;

        fetch(url)
            .then(r => r.blob())
            .then(blob => {
                const a = document.createElement('a');
                const objUrl = URL.createObjectURL(blob);

                a.href = objUrl;
                a.download = name;

                document.body.appendChild(a);
                a.click();

                a.remove();
                URL.revokeObjectURL(objUrl);
            });
    }
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The injected properties are set by the view activator before ExecuteAsync runs;
        /// SharedLocalizer provides the labels and Html provides the Kendo builder.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.FileAttachmentTemplateVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
