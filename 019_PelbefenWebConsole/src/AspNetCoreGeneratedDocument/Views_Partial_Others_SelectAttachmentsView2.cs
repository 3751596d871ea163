/*
 * Renders an attachment picker: a Kendo Upload widget, the client script that drives it, and
 * hidden inputs that carry the chosen file ids and names back with the form. Every JavaScript name
 * and element id ends with Model.ControlId, so several pickers can share one page without
 * clashing. The server writes one hidden id/name pair per existing file and seeds a per-picker
 * counter with their count. On the client, the select handler enforces the limits, and each
 * successful upload appends a new pair at the counter's index. A removal clears the container and
 * rebuilds it from the widget's file list. The first script block must precede the widget, because
 * the widget's event options name its functions, and updateFiles runs once the document is ready.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Hosting;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    #line default
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"bd5ea2fbb763777415c484131074e33953b05ca2b5e585fceceabb508b7fee64", @"/Views/Partial/Others/SelectAttachmentsView2.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Others/SelectAttachmentsView2.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_Others_SelectAttachmentsView2 : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM>
    #nullable disable
    {
        /// <summary>
        /// One shared type="hidden" attribute, applied to all four limit inputs below.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "hidden", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        /// <summary>
        /// Reassigned for each tag-helper element: Begin opens a context and the matching End
        /// restores the outer one.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner serves every tag-helper element on the page; it holds no per-element state.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Backing field for the lazily created scope manager; it stays null until the first
        /// tag-helper element renders.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Created on first use and then reused. It wraps the page's
                // Start/EndTagHelperWritingScope so that tag-helper child content is buffered
                // separately from the main output.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// A single field is reused for all four inputs; CreateTagHelper supplies a fresh instance
        /// for each element.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole partial in one pass, top to bottom. The handler script has to come
        /// before the Upload widget markup whose Events options name those handlers, and
        /// updateFiles is defined after the widget.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 1 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
  
    // This value is appended to every JavaScript identifier and element id below, so it must be
    // valid inside an identifier. For example, "Doc1" yields fileCount_Doc1, onUploadSuccessDoc1
    // and fileList_Doc1. A null id writes nothing, and string concatenation with null also adds
    // nothing, so the names stay consistent with each other.
    string id = Model.ControlId;
    // Only a prefix: the callback actually invoked is this prefix followed by id, e.g.
    // "afterUpload" + "Doc1" calls window.afterUploadDoc1.
    string onUploadSuccessFunction = Model.OnUploadSuccessFunction;

#line default
#line hidden
#nullable disable
            WriteLiteral("<script>\r\n    var fileCount_");
#nullable restore
#line 5 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
               Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(" = ");
#nullable restore
#line 5 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                      // Seeds the counter with the number of existing ids, or 0 when the list is
                      // null. This equals the next free index after the hidden inputs the server
                      // renders, e.g. two existing ids use [0] and [1], so the first new upload
                      // gets [2].
                      Write(Model.FileResourceIds != null ? Model.FileResourceIds.Count() : 0);

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    function onSelectAttachment");
#nullable restore
#line 7 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                          Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("(e) {\r\n\r\n        var upload = $(\"#fileList_");
#nullable restore
#line 9 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                             Write(id);

#line default
#line hidden
#nullable disable
            // Runs before Kendo accepts a selection. allFiles joins the widget's current files
            // with the newly selected ones, so every limit applies to the combined set. sum and
            // max are in bytes; for example, existing 2000000 and 3000000 plus a new 1000000 give
            // sum 6000000 and max 3000000.
            WriteLiteral("\").data(\"kendoUpload\");\r\n        var allFiles = upload.getFiles().concat(e.files);\r\n\r\n\r\n        var sum = 0;\r\n        var max = 0;\r\n        var exceeded = false;\r\n\r\n        for (var i = 0; i < allFiles.length; i++) {\r\n            sum += allFiles[i].size;\r\n            max = max < allFiles[i].size ? allFiles[i].size : max;\r\n        }\r\n\r\n");
#nullable restore
#line 21 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
          
            // Each limit check is written into the script only when its model value is set; an
            // unset limit produces no JavaScript at all.
            if (Model.MaxFileCount.HasValue)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                if (allFiles.length > ");
#nullable restore
#line 23 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                // Example: with a limit of 3, two files already listed and two
                                // selected, the length is 4, which is greater than 3, so the
                                // selection is refused.
                                Write(Model.MaxFileCount);

#line default
#line hidden
#nullable disable
            WriteLiteral(") {\r\n                alert(translate(\'Max file count exceeded ({0})\').replace(\'{0}\', ");
#nullable restore
#line 24 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                                                    Write(Model.MaxFileCount);

#line default
#line hidden
#nullable disable
            // preventDefault cancels the whole selection, so none of its files is added or
            // auto-uploaded. The checks do not return early, so one selection can raise several
            // alerts, and exceeded records that at least one limit was hit.
            WriteLiteral("));\r\n                e.preventDefault();\r\n                exceeded = true;\r\n            }\r\n        ");
#nullable restore
#line 27 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 28 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
          
            // MaxFileSize is compared with the largest single file, not with the total.
            if (Model.MaxFileSize.HasValue)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                if (max > ");
#nullable restore
#line 30 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                     Write(Model.MaxFileSize);

#line default
#line hidden
#nullable disable
            WriteLiteral(") {\r\n                alert(translate(\'Max file size exceeded ({0} MB)\').replace(\'{0}\', ");
#nullable restore
#line 31 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                                           // The limit is in bytes, and the message shows it in
                                                                           // MB using integer division on ulong: 5000000 shows
                                                                           // as 5, and 2500000 truncates to 2.
                                                                           Write(Model.MaxFileSize / 1000000);

#line default
#line hidden
#nullable disable
            WriteLiteral("));\r\n                e.preventDefault();\r\n                exceeded = true;\r\n            }\r\n        ");
#nullable restore
#line 34 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 35 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
          
            // Compared with the byte sum of existing and newly selected files together.
            if (Model.MaxTotalFileSize.HasValue)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                if (sum > ");
#nullable restore
#line 37 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                     Write(Model.MaxTotalFileSize);

#line default
#line hidden
#nullable disable
            WriteLiteral(") {\r\n                alert(translate(\'Max total file size exceeded ({0} MB)\').replace(\'{0}\', ");
#nullable restore
#line 38 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                                                  // Uses the same truncating MB conversion as the
                                                                                  // per-file message, e.g. 10500000 shows as 10.
                                                                                  Write(Model.MaxTotalFileSize / 1000000);

#line default
#line hidden
#nullable disable
            WriteLiteral("));\r\n                e.preventDefault();\r\n                exceeded = true;\r\n            }\r\n        ");
#nullable restore
#line 41 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 42 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
          
            // The extra info alert is written only when the text has non-whitespace content, and
            // at runtime it appears only when at least one limit check set exceeded.
            if (!string.IsNullOrWhiteSpace(Model.LimitExceededInfoText))
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                if (exceeded) {\r\n                var str = \"");
#nullable restore
#line 45 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                      // JavaScriptStringEncode escapes quotes, backslashes and control characters
                      // so the text fits inside the double-quoted literal. Html.Raw stops Razor
                      // from HTML-encoding that result, which would otherwise put entities such as
                      // &quot; literally into the alert.
                      Write(Html.Raw(System.Web.HttpUtility.JavaScriptStringEncode(Model.LimitExceededInfoText)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n                alert(str);\r\n            }\r\n        ");
#nullable restore
#line 47 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
            }

#line default
#line hidden
#nullable disable
            // The two builders return hidden inputs whose indexed names
            // (FileUpload.FileResourceIds[n], FileUpload.FileResourceNames[n]) match the
            // server-rendered pairs. Each placeholder appears once, so a single string replace is
            // enough.
            WriteLiteral("\r\n        }\r\n\r\n    function createFileId(index, fileId) {\r\n        return \"<input type=\\\"hidden\\\" name=\\\"FileUpload.FileResourceIds[%index%]\\\" value=\\\"%id%\\\">\"\r\n            .replace(\'%index%\', index)\r\n            .replace(\'%id%\', fileId);\r\n    }\r\n\r\n    function createFileName(index, fileName) {\r\n        return \"<input type=\\\"hidden\\\" name=\\\"FileUpload.FileResourceNames[%index%]\\\" value=\\\"%name%\\\">\"\r\n            .replace(\'%index%\', index)\r\n            .replace(\'%name%\', fileName);\r\n    }\r\n\r\n    function onUploadSuccess");
#nullable restore
#line 61 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                         Write(id);

#line default
#line hidden
#nullable disable
            // Kendo raises success for both save and remove requests; the response fields tell
            // them apart. A response with neither fileId nor removedFileId only reaches the host
            // callback at the end.
            WriteLiteral("(e) {\r\n        var response = jQuery.parseJSON(e.XMLHttpRequest.responseText);\r\n        console.log(response);\r\n        if (response.fileId) {\r\n            var inputFileId = createFileId(fileCount_");
#nullable restore
#line 64 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                // A new pair takes the current counter as its index,
                                                // and the counter is incremented only after both
                                                // inputs are appended, so the id and the name share
                                                // one index.
                                                Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(", response.fileId);\r\n            var inputFileName = createFileName(fileCount_");
#nullable restore
#line 65 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                    Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(", response.fileName);\r\n\r\n            $(\"#selecteAttachments_");
#nullable restore
#line 67 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                              Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").append(inputFileId);\r\n            $(\"#selecteAttachments_");
#nullable restore
#line 68 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                              Write(id);

#line default
#line hidden
#nullable disable
            // Stores the server id on the Kendo file object; the rebuild comparison and onRemove
            // both read this Id later.
            WriteLiteral("\").append(inputFileName);\r\n            e.files[0].Id = response.fileId;\r\n\r\n                fileCount_");
#nullable restore
#line 70 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                       Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("++;\r\n        } else if (response.removedFileId) {\r\n            $(\"#selecteAttachments_");
#nullable restore
#line 72 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                              Write(id);

#line default
#line hidden
#nullable disable
            // The removal branch empties the container and resets the counter before rebuilding.
            // Rebuilding renumbers from 0, so the indexes stay contiguous, which matters because
            // the default model binder stops at the first missing index. Example: [0],[1],[2] with
            // the middle file removed become [0],[1].
            WriteLiteral("\").html(\"\");\r\n                fileCount_");
#nullable restore
#line 73 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                       Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("  = 0;\r\n            var upload = $(\"#fileList_");
#nullable restore
#line 74 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                 Write(id);

#line default
#line hidden
#nullable disable
            // Every widget file whose Id differs from the removed one is written back in the
            // widget's own order, with its Id and display name.
            WriteLiteral("\").data(\"kendoUpload\"),\r\n                files = upload.getFiles();\r\n            for (var i = 0; i < files.length; i++) {\r\n                if (files[i].Id != response.removedFileId) {\r\n                    var inputFileId = createFileId(fileCount_");
#nullable restore
#line 78 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                    Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(", files[i].Id);\r\n                    var inputFileName = createFileName(fileCount_");
#nullable restore
#line 79 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                                        Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(", files[i].name);\r\n\r\n                    $(\"#selecteAttachments_");
#nullable restore
#line 81 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                  Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").append(inputFileId);\r\n                    $(\"#selecteAttachments_");
#nullable restore
#line 82 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                  Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").append(inputFileName);\r\n\r\n                        fileCount_");
#nullable restore
#line 84 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                           Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("++;\r\n                }\r\n            }\r\n        }\r\n\r\n        // updateFiles");
#nullable restore
#line 89 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                    Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("();\r\n\r\n        var onUploadSuccessFunction = \'");
#nullable restore
#line 91 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                                  // The callback is looked up on window at call time. If it is
                                  // missing or not a function, it is silently skipped, and it
                                  // receives the same Kendo event object.
                                  Write(onUploadSuccessFunction + id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\';\r\n        if (typeof window[onUploadSuccessFunction] === \'function\') {\r\n            window[onUploadSuccessFunction](e);\r\n        }\r\n    }\r\n\r\n    function clearUpload");
#nullable restore
#line 96 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                   Write(id);

#line default
#line hidden
#nullable disable
            // Resets the three pieces of per-picker state together (the widget's list, the hidden
            // inputs and the counter), so they stay in step.
            WriteLiteral("() {\r\n        var upload = $(\"#fileList_");
#nullable restore
#line 97 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                             Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").data(\"kendoUpload\");\r\n        upload.clearAllFiles();\r\n        $(\"#selecteAttachments_");
#nullable restore
#line 99 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                          Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").html(\"\");\r\n            fileCount_");
#nullable restore
#line 100 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                   Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral(" = 0;\r\n    }\r\n\r\n    function onRemove");
#nullable restore
#line 103 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                    Write(id);

#line default
#line hidden
#nullable disable
            // Kendo fires remove before sending the remove request, and that request posts file
            // names under the "fileList" field. Swapping in the stored Id makes RemoveImage
            // receive the server id instead of the display name.
            WriteLiteral("(e) {\r\n        e.files[0].name = e.files[0].Id;\r\n    }\r\n</script>\r\n\r\n");
            // Each of the four blocks renders a hidden input bound through asp-for to one limit
            // property, so those values are posted back with the form. The string argument only
            // identifies this tag-helper scope.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "bd5ea2fbb763777415c484131074e33953b05ca2b5e585fceceabb508b7fee6420657", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // The model expression lets InputTagHelper derive the input's name, id and value from
            // MaxFileCount.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM, ulong?>(ViewData, __model => __model.MaxFileCount);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Forces type hidden instead of the type the helper would pick from the property's
            // type.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // No helper set content, so the element's own (empty) child content is rendered.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // The finished element is written before End restores the outer execution context.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "bd5ea2fbb763777415c484131074e33953b05ca2b5e585fceceabb508b7fee6422379", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // Same pattern as above, bound to MaxFileSize.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM, ulong?>(ViewData, __model => __model.MaxFileSize);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "bd5ea2fbb763777415c484131074e33953b05ca2b5e585fceceabb508b7fee6424100", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // Same pattern, bound to MaxTotalFileSize.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM, ulong?>(ViewData, __model => __model.MaxTotalFileSize);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "bd5ea2fbb763777415c484131074e33953b05ca2b5e585fceceabb508b7fee6425826", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // Same pattern, bound to LimitExceededInfoText, which is a string rather than ulong?.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM, string>(ViewData, __model => __model.LimitExceededInfoText);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n\r\n\r\n<div");
            // The container id selecteAttachments_{id} is the element the script appends to and
            // clears.
            BeginWriteAttribute("id", " id=\"", 4764, "\"", 4791, 2);
            WriteAttributeValue("", 4769, "selecteAttachments_", 4769, 19, true);
#nullable restore
#line 119 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
WriteAttributeValue("", 4788, id, 4788, 3, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n");
#nullable restore
#line 120 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
      
        // Writes one hidden id/name pair per existing file at index i, starting from 0. Names are
        // read at the same index, so FileResourceNames must have at least as many entries as
        // FileResourceIds.
        if (Model.FileResourceIds != null)
        {
            for (int i = 0; i < Model.FileResourceIds.Count(); i++)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("            <input type=\"hidden\"");
            BeginWriteAttribute("name", " name=\"", 4951, "\"", 4988, 3);
            WriteAttributeValue("", 4958, "FileUpload.FileResourceIds[", 4958, 27, true);
#nullable restore
#line 124 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
WriteAttributeValue("", 4985, i, 4985, 2, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 4987, "]", 4987, 1, true);
            EndWriteAttribute();
            BeginWriteAttribute("value", " value=\"", 4989, "\"", 5022, 1);
#nullable restore
#line 124 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
// Attribute values written this way are HTML-attribute-encoded.
WriteAttributeValue("", 4997, Model.FileResourceIds[i], 4997, 25, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" />\r\n            <input type=\"hidden\"");
            BeginWriteAttribute("name", " name=\"", 5060, "\"", 5099, 3);
            WriteAttributeValue("", 5067, "FileUpload.FileResourceNames[", 5067, 29, true);
#nullable restore
#line 125 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
WriteAttributeValue("", 5096, i, 5096, 2, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 5098, "]", 5098, 1, true);
            EndWriteAttribute();
            BeginWriteAttribute("value", " value=\"", 5100, "\"", 5135, 1);
#nullable restore
#line 125 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
WriteAttributeValue("", 5108, Model.FileResourceNames[i], 5108, 27, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" />\r\n");
#nullable restore
#line 126 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
            }
        }
    

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n\r\n");
#nullable restore
#line 130 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
// The localized label is omitted when HideLabel is true.
if (!Model.HideLabel)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <label class=\"control-label\">");
#nullable restore
#line 132 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                            Write(Localizer["Attachments"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</label>\r\n");
#nullable restore
#line 133 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
}

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 135 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
 // The two widget variants differ only in the Validation step: a null or empty extension array
 // means no extension restriction.
 if (Model.FileExtensions != null && Model.FileExtensions.Length != 0)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div>\r\n        ");
#nullable restore
#line 137 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
   // Saves go to UploadImage, and removals to RemoveImage, on ControllerName, or on "Documents"
   // when it is null. FileRepositoryType and DralaDexId travel as route values. AutoUpload starts
   // each upload as soon as a selection is accepted, so onSelectAttachment is the only client-side
   // gate before sending.
   Write(Html.Kendo()
      .Upload()
      .Name("fileList")
      .Async(a => a
          .Save("UploadImage", Model.ControllerName ?? "Documents", new { FileRepositoryType = Model.FileRepositoryType, DralaDexId = Model.DralaDexId })
          .Remove("RemoveImage", Model.ControllerName ?? "Documents")
          .SaveField("fileList")
          .RemoveField("fileList")
          .AutoUpload(true))
      .Validation(x =>
      {
          // Kendo checks these extensions on the client when files are selected.
          x.AllowedExtensions(Model.FileExtensions);
      })
      .Multiple(true)
      .Files(f =>
      {
          // Preloads the existing files. The server id goes into the Extension slot, because
          // updateFiles later copies extension into Id when FromEdit is set.
          int count = Model.FileResourceIds != null ? Model.FileResourceIds.Count() : 0;
          for (int i = 0; i < count; i++)
          {
              f.Add().Name(Model.FileResourceNames[i])
               .Extension(Model.FileResourceIds[i].ToString());
          }
      })
      .HtmlAttributes(new { id = "fileList_" + id }) // Set the id for the upload control
    .Events(x =>
                {
                    // These names must match the functions written above with the same id suffix;
                    // otherwise Kendo cannot find the handlers.
                    x.Success("onUploadSuccess" + id)
                    .Remove("onRemove" + id)
                    .Select("onSelectAttachment" + id);
                }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n    </div>\r\n");
#nullable restore
#line 166 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
}
else
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div>\r\n        ");
#nullable restore
#line 169 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
   // Identical to the validated variant except that it has no Validation step.
   Write(Html.Kendo()
      .Upload()
      .Name("fileList")
      .Async(a => a
          .Save("UploadImage", Model.ControllerName ?? "Documents", new { FileRepositoryType = Model.FileRepositoryType, DralaDexId = Model.DralaDexId })
          .Remove("RemoveImage", Model.ControllerName ?? "Documents")
          .SaveField("fileList")
          .RemoveField("fileList")
          .AutoUpload(true))
      .Multiple(true)
      .Files(f =>
      {
          int count = Model.FileResourceIds != null ? Model.FileResourceIds.Count() : 0;
          for (int i = 0; i < count; i++)
          {
              // Same preload as above: the name is shown, and the id rides in Extension.
              f.Add().Name(Model.FileResourceNames[i])
               .Extension(Model.FileResourceIds[i].ToString());
          }
      })
      .HtmlAttributes(new { id = "fileList_" + id }) // Set the id for the upload control
    .Events(x =>
                {
                    x.Success("onUploadSuccess" + id)
                    .Remove("onRemove" + id)
                    .Select("onSelectAttachment" + id);
                }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n    </div>\r\n");
#nullable restore
#line 197 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
}

#line default
#line hidden
#nullable disable
            // Runs updateFiles once on document ready, after the widget has initialized; the
            // function returns early if it finds no widget.
            WriteLiteral("\r\n<script>\r\n    $(function () {\r\n        updateFiles");
#nullable restore
#line 201 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("();\r\n    });\r\n\r\n    function updateFiles");
#nullable restore
#line 204 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("() {\r\n        var upload = $(\"#fileList_");
#nullable restore
#line 205 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                             Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").data(\"kendoUpload\");\r\n\r\n        if (!upload) return;\r\n\r\n        var filesUploaded = upload.getFiles();\r\n");
#nullable restore
#line 209 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
         // The loop is written only for edit mode. It copies each preloaded file's extension (the
         // server id) into Id, so that onRemove and the removal rebuild have an id to work with.
         if (Model.FromEdit)
        {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n            for (var i = 0; i ");
#nullable restore
#line 211 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                      // The less-than sign goes through Html.Raw so it is written unencoded. A
                      // plain Write would emit &lt; and break the JavaScript loop condition.
                      Write(Html.Raw('<'));

#line default
#line hidden
#nullable disable
            WriteLiteral(" filesUploaded.length; i++) {\r\n                filesUploaded[i].Id = filesUploaded[i].extension;\r\n            }\r\n            ");
#nullable restore
#line 213 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
        }

#line default
#line hidden
#nullable disable
            // Returns the widget's file list after any Id copying.
            WriteLiteral("        console.warn('after', filesUploaded)\r\n        return filesUploaded;\r\n    }\r\n    \r\n    function getFiles");
#nullable restore
#line 217 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                 Write(id);

#line default
#line hidden
#nullable disable
            // Returns the widget's files without touching Id, or undefined when the widget is not
            // initialized.
            WriteLiteral("() {\r\n        var upload = $(\"#fileList_");
#nullable restore
#line 218 "/Views/Partial/Others/SelectAttachmentsView2.cshtml"
                             Write(id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").data(\"kendoUpload\");\r\n\r\n        if (!upload) return;\r\n\r\n        var filesUploaded = upload.getFiles();\r\n        return filesUploaded;\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The injected properties are assigned by the view activator before ExecuteAsync runs;
        /// Localizer supplies the label text.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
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
        /// <summary>
        /// Provides the Kendo() builder entry point and Raw, which the script sections use to write
        /// unencoded output.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Others.SelectAttachmentsVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
