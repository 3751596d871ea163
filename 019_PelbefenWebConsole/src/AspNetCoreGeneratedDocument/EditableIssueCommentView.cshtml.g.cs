#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
#line (17,2)-(17,16) "/Views/_ViewImports.cshtml"
using global::System;

#line default
#line (19,2)-(19,43) "/Views/_ViewImports.cshtml"
using global::Pelbefen.Web.Console.Models;

#line default
#line (23,2)-(23,40) "/Views/_ViewImports.cshtml"
using global::Pelbefen.Web.Console.Services;

#line default
#line (24,2)-(24,47) "/Views/_ViewImports.cshtml"
using global::Pelbefen.Web.Console.Services.Navigation;

#line default
#line (25,2)-(25,33) "/Views/_ViewImports.cshtml"
using global::Pelbefen.Web.Console.Helpers;

#line default
#line (27,2)-(27,46) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc.Localization;

#line default
#line (28,2)-(28,43) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line (29,2)-(29,32) "/Views/_ViewImports.cshtml"
using global::Kendo.Mvc.UI;

#line default
#line (2,2)-(2,47) "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
using Pelbefen.Web.Console.Models.Core.Contact;

#line default
#line 1 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

#line default
#line hidden
    #nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b14c65581ba7f5df401fb49924eeed5427757844b77da9ebabe8ce1179f0de40", @"/Views/Partial/Issues/EditableIssueCommentView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Issues/EditableIssueCommentView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Issues_EditableIssueCommentView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.HelpDesk.IssueComment.IssueCommentFormVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "hidden", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("editableMentionTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "b14c65581ba7f5df401fb49924eeed5427757844b77da9ebabe8ce1179f0de406946", async() => {
            });
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.HelpDesk.IssueComment.IssueCommentFormVM, global::System.Nullable<global::System.Guid>>(ViewData, __model => __model.Id);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagOnly, "b14c65581ba7f5df401fb49924eeed5427757844b77da9ebabe8ce1179f0de408655", async() => {
            });
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.HelpDesk.IssueComment.IssueCommentFormVM, global::System.Guid>(ViewData, __model => __model.IssueId);
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<script>\r\n\r\n\r\n    this.newMention = false;\r\n\r\n        function editableCommentChanged(e) {\r\n            if (e.key == \'Shift\' || e.key == \'ArrowDown\' || e.key == \'ArrowUp\') {\r\n                return;\r\n            }\r\n\r\n            const editor = $(\"#contentW\").data(\"kendoEditor\");\r\n\r\n            // setTimeout(function () {\r\n            //     var text = e.sender.value();\r\n            //     setSendButtonEnable(text);\r\n            // }, 10);\r\n\r\n            var selection = editor.getSelection();\r\n\r\n            if (selection.focusNode?.parentNode?.localName == \"a\") {\r\n                editableHideMentionPopup();\r\n                return;\r\n            }\r\n\r\n            var nodeText = selection.focusNode?.textContent;\r\n            var offset = selection.focusOffset;\r\n\r\n            const mentionMatches = [...nodeText.matchAll(/");
            WriteLiteral("@(?:[\\p{L}]+ ?[\\p{L}]*)?/gu)];\r\n\r\n            var selectedMatch = null;\r\n            for (var i = 0; i < mentionMatches.length; i++) {\r\n                if (offset > mentionMatches[i].index\r\n                    && offset <= mentionMatches[i].index + mentionMatches[i][0].length) {\r\n                    selectedMatch = mentionMatches[i];\r\n                }\r\n            }\r\n\r\n            if (selectedMatch) {\r\n                editableShowMentionPopup();\r\n\r\n                if (this.timeoutId) {\r\n                    clearTimeout(this.timeoutId);\r\n                }\r\n\r\n                var timeout = this.newMention ? 0 : 500;\r\n\r\n                this.timeoutId = setTimeout(() => {\r\n                    editorFilterMentions(selectedMatch[0].replaceAll('");
            WriteLiteral("@', ''));\r\n                }, timeout);\r\n\r\n                this.newMention = false;\r\n\r\n            } else {\r\n                this.newMention = true;\r\n                editableHideMentionPopup();\r\n            }\r\n        }\r\n\r\n        function editableCommentKeyPressed(e) {\r\n\r\n            if (e.key === \'");
            WriteLiteral(@"@') {
            //editableShowMentionPopup();
            }
            if (e.key == 'Tab' || e.key == 'Enter') {

            var mentionsVisible = $(""#editable-mention-popup"").is(':visible');
            var mentionListView = $(""[name$=editorMentionDropdown]"").data(""kendoListView"");
            var element = mentionListView.select();

            if (mentionsVisible && element.length > 0 && element[0]) {
            var dataItem = mentionListView.dataItem(element[0]);
            editorMentionClick(null);

            e.preventDefault();
            e.stopPropagation();
            return false;
            }
            }

            var mentionListView = $(""[name$=editorMentionDropdown]"").data(""kendoListView"");
            var selected = mentionListView.select();
            var items = mentionListView.items();
            var index = items.index(selected);

            if (e.key === ""ArrowDown"") {
            if (index < items.length - 1) {
            index++;
            mentionListView.select(items.eq(index));
            e.preventDefault();
            e.stopPropagation();
     ");
            WriteLiteral(@"       return false;
            }
            }else if (e.key === ""ArrowUp"") {
            if (index > 0) {
            index--;
            mentionListView.select(items.eq(index));
            e.preventDefault();
            e.stopPropagation();
            return false;
            }
            }
        }

        function editableShowMentionPopup() {
            $(""#editable-mention-popup"").show();
            positionMentionPopup();
        }

        function positionMentionPopup() {
            var popup = $(""#editable-mention-popup"");
            const editor = $(""#contentW"").data(""kendoEditor"");
            const selection = editor.getSelection();

            try {
            const range = selection.getRangeAt(0);
            const rect = range.getBoundingClientRect();

            $(""#editable-mention-popup"").css({
            top: rect.top + (120 - popup.height()),
            left: rect.left + 10,
            });
            } catch { }
        }

        function editableHideMentionPopup() {
            $(""#editable-mention-popup"").hide();
            var mentionListView = $(""[name$=editorMentionDropdown]"").data(""kendoListView"");
            mentionListView.dataSource.data([]);
        }

        function editorMentionClick(id) {
            console.log('mention click');

            var mentionListView = $(""[name$=editorMentionDropdown]"").data(""kendoListView"");
            var dataItem = null;
            if (id) {

            dataItem = mentionListView.dataSource.data().find(function (item) {
            return item.Id === id;
            });
            }

            if (!dataItem) {
            var selected = mentionListView.select();
            if (selected) {
            dataItem = mentionListView.dataItem(selected);
            }
            }

            if (dataItem) {
            const editor = $(""#contentW"").");
            WriteLiteral(@"data(""kendoEditor"");

            var selection = editor.getSelection();
            var nodeText = selection.focusNode?.textContent;
            var offset = selection.focusOffset;



            if (!nodeText) {
            return;
            }

            const mentionMatches = [...nodeText.matchAll(/");
            WriteLiteral("@(?:[\\p{L}]+ ?[\\p{L}]*)?/gu)];\r\n            var selectedMatch = null;\r\n            for (var i = 0; i < mentionMatches.length; i++) {\r\n            if (offset > mentionMatches[i].index\r\n            && offset <= mentionMatches[i].index + mentionMatches[i][0].length) {\r\n            selectedMatch = mentionMatches[i];\r\n            }\r\n            }\r\n\r\n\r\n            if (selectedMatch) {\r\n\r\n            var range = document.createRange();\r\n\r\n\r\n            range.setStart(selection.focusNode, selectedMatch.index);\r\n            range.setEnd(selection.focusNode, selectedMatch.index + selectedMatch[0].length);\r\n            selection.removeAllRanges();\r\n            selection.addRange(range);\r\n\r\n            var mentionContent = \"");
            WriteLiteral("@\" + (dataItem.Name ?? dataItem.EmailAddress);\r\n            const mention = `<a href=\"mailto:${kendo.htmlEncode(dataItem.EmailAddress)}\" contact-id=\"${kendo.htmlEncode(dataItem.Id)}\">${kendo.htmlEncode(mentionContent)}</a>`;\r\n\r\n");
            WriteLiteral(@"
            var result = editor.exec(""inserthtml"", { value: mention });

            }

            editableHideMentionPopup();
            }
        }




        function editorFilterMentions(query) {
            var mentionListView = $(""[name$=editorMentionDropdown]"").data(""kendoListView"");
            mentionListView.dataSource.filter({
            logic: ""or"",
            filters: [
            { field: ""Name"", operator: ""contains"", value: query.toLowerCase() }
            ]
            });

            positionMentionPopup();
        }


        function editorMentionDataBound(e) {
            var listView = e.sender;

            if (listView.dataSource.data().length == 0) {
                $(""#mention-popup-no-data"").show();
                } else {
                $(""#mention-popup-no-data"").hide();
                }

            var firstItem = listView.element.children().first().children().first();
            listView.select(firstItem);

            positionMentionPopup();
        }
");
            WriteLiteral("</script>\r\n\r\n<div class=\"input-group mb-4\" id=\"commentEditDiv\">\r\n    <input name=\"IssueId\"");
            BeginWriteAttribute("value", " value=\"", 7656, "\"", 7678, 1);
#nullable restore
#line 272 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
WriteAttributeValue("", 7664, Model.IssueId, 7664, 14, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" type=\"hidden\">\r\n    ");
#nullable restore
#line 273 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
Write(Html.Kendo().Editor()
        .Name("Content")
        .Value(Model.Content)
        .Resizable(true)
        .Events(e => e.Change("editableCommentChanged").Paste("editableCommentChanged").Keyup("editableCommentChanged").Keydown("editableCommentKeyPressed"))
        .HtmlAttributes(new { style = "width: 100%; height:500px;", id = "contentW" })
        .Tools(tools => tools.Clear().FontSize().Bold().Italic().Underline().Strikethrough().JustifyLeft().JustifyCenter().JustifyRight().JustifyFull().InsertUnorderedList().InsertOrderedList().Outdent().Indent().ForeColor().BackColor().CreateLink()));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    <div class=\"pt-2\">\r\n");
#nullable restore
#line 281 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
         if (User.IsAgent())
        {

#line default
#line hidden
#nullable disable
#nullable restore
#line 283 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
Write(Html.Kendo().CheckBoxFor(x => x.IsInternalEntry).Label(Localizer["Internal entry"].Value).HtmlAttributes(new { id = "intEntryW" }));

#line default
#line hidden
#nullable disable
#nullable restore
#line 283 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
                                                                                                                               
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </div>\r\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "b14c65581ba7f5df401fb49924eeed5427757844b77da9ebabe8ce1179f0de4020332", async() => {
                WriteLiteral(@"
        <li class=""k-text-ellipsis px-3"" style=""cursor: pointer;"" title='#:EmailAddress#'>
        <a class=""k-text-inherit"" href=""javascript:editorMentionClick('#:Id#')"">
        #:Name# (#:EmailAddress#)
        </a>
        </li>
    ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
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
            WriteLiteral("\r\n    <div id=\"editable-mention-popup\" class=\"k-card k-shadow\" style=\"display:none; position: absolute; z-index:2000002 !important; max-width:400px; min-width:200px; overflow:hidden;\">\r\n        <i id=\"mention-popup-no-data\" class=\"mx-3\">");
#nullable restore
#line 295 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
                                              Write(SharedLocalizer["No data"]);

#line default
#line hidden
#nullable disable
            WriteLiteral("</i>\r\n        ");
#nullable restore
#line 296 "/Views/Partial/Issues/EditableIssueCommentView.cshtml"
   Write(Html.Kendo().ListView<Pelbefen.Web.Console.Models.Core.Contact.ContactVM>()
        .Name("editorMentionDropdown")
        .HtmlAttributes(new { style = "height:auto;z-index:2000002;", @class = "k-rounded-md" })
        .TagName("ul")
        .Pageable(x => x.Enabled(false))
        .Selectable(true)
        .ClientTemplateId("editableMentionTemplate")
        .Events(x => x.Change("editorMentionClick").DataBound("editorMentionDataBound"))
        .DataSource(x => x
        .Ajax()
        .Read(r => r.Action("All", "Contacts", new { includeNoEmail = true }))
        .Sort(a => a.Add("EmailAddress"))
        .PageSize(5)
        .ServerOperation(true)
        .Model(b => b.Id("Id")))
        .AutoBind(false));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    $(function () {\r\n        externalImages.replaceWithKnowledgeBaseImages($(\'#commentEditDiv iframe\').contents());\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.IssueComment.IssueCommentFormVM> Html { get; private set; }
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
    }
}
#pragma warning restore 1591
