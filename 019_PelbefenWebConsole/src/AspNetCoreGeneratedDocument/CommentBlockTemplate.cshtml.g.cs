#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
    using Pelbefen.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
    using global::Pelbefen.Web.Console.Extensions.HtmlExtensions;

#line default
#line hidden
#nullable disable
#nullable restore
    using global::Pelbefen.Web.Console.Helpers;

#line default
#line hidden
#nullable disable
#nullable restore
    using global::Pelbefen.Web.Console.Models;

#line default
#line hidden
#nullable disable
#nullable restore
    using global::Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

#line default
#line hidden
#nullable disable
#nullable restore
    using global::Pelbefen.Web.Console.Services.Navigation;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"e1487a91ef1bcd4dfe0b4fc3b0e0ea878e368ccb1aeac6855df6c1de4607df46", @"/Views/Partial/Issues/CommentBlockTemplate.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Issues/CommentBlockTemplate.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Issues_CommentBlockTemplate : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e1487a91ef1bcd4dfe0b4fc3b0e0ea878e368ccb1aeac6855df6c1de4607df465880", async() => {
                WriteLiteral("\r\n                    # var commentActionContext = (PersonFullName != \'\' ? PersonFullName : AuthorEmail) + \', \' + kendo.toString(CreatedDate, \'g\'); #\r\n                    <li class=\"k-card mb-2\" name=\"comment\" data-comment-id=\"#=Id#\" style=\"#=IsInternalEntry? \'background: \\\\#fff0ad !important;\' : \'\'#\">\r\n                        <div class=\"comment-header #=IsInternalEntry ? \'k-text-dark\' : \'\'# row no-gutters k-border-b k-border-l-0 k-border-r-0 k-border-t-0 k-border-solid k-border-border px-3 py-2 align-items-center\"\r\n                             style=\"cursor: pointer; text-transform: uppercase !important; #=(expanded || IsInternalEntry) ? \'\' : \'background: var(--theme-base-bg);\'#\"\r\n                             onclick=\"expandComment(\'#:Id#\');\">\r\n");
                WriteLiteral("                            <div class=\"col comment-toggle\" tabindex=\"0\" role=\"button\"\r\n                                 aria-expanded=\"#=expanded ? \'true\' : \'false\'#\"\r\n                                 onkeydown=\"if (event.key === \'Enter\' || event.key === \' \') { event.preventDefault(); expandComment(\'#:Id#\'); }\">\r\n                                <div class=\"row p-0 m-0 no-gutters align-items-center\">\r\n                                    <div class=\"col-auto\">\r\n                                        #= personAvatar.html({ photoId: UserIdentityLogoFileResourceId || PersonPhotoFileResourceId, fullName: PersonFullName || AuthorEmail, size: \'sm-plus\' }) #\r\n                                    </div>\r\n                                    <div class=\"col\">\r\n                                        <div class=\"ml-3\">\r\n                                            <span class=\"k-text-primary\">#:(PersonFullName != \'\' ?  PersonFullName : AuthorEmail)#</span>\r\n                                            #if (IsInternalEntry)");
                WriteLiteral(" { #\r\n                                                <i>(");
                Write(Html.KendoText(Localizer["Internal entry"].Value));
                WriteLiteral(")</i>\r\n                                            # }#\r\n                                            #if (IssueCommentTypeId) { #\r\n                                                <i>[#: IssueCommentTypeNameTranslated #]</i>\r\n                                            # } #\r\n                                            <br/>\r\n                                            #if (IssueStatusNameTranslated) { #\r\n                                                <small class=\"text-muted\">\r\n                                                    #: IssueStatusNameTranslated #\r\n                                                </small>\r\n                                            # } #\r\n                                            #if (RecipientMails) { #\r\n                                                <small style=\"display:block;\">\r\n                                                <span>");
                Write(Html.KendoText(Localizer["Mail to"].Value));
                WriteLiteral(": #:RecipientMails#</span>\r\n                                                #if(RecipientMailsCc){#\r\n                                                    <br><span>");
                Write(Html.KendoText(Localizer["Cc"].Value));
                WriteLiteral(": #:RecipientMailsCc#</span>\r\n                                                # } #\r\n                                                #if(RecipientMailsBcc){#\r\n                                                    <br><span>");
                Write(Html.KendoText(Localizer["Bcc"].Value));
                WriteLiteral(": #:RecipientMailsBcc#</span>\r\n                                                # } #\r\n                                                <br><span>");
                Write(Html.KendoText(Localizer["Mail subject"].Value));
                WriteLiteral(": #:RecipientMailSubject#</span>\r\n                                                </small>\r\n                                            # }#\r\n                                        </div>\r\n                                    </div>\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"col-auto\">\r\n                                <div class=\"ox-card-actions align-items-center\" style=\"background:transparent;\">\r\n                                        <button type=\"button\"\r\n                                                class=\"icon-btn comment-action\"\r\n                                                onclick=\"copyComment(\'#:Id#\'); event.stopPropagation();\"\r\n                                                aria-label=\"");
                Write(Html.KendoText(Localizer["Copy comment"].Value));
                WriteLiteral(": #:commentActionContext#\">\r\n                                                <i class=\"far ");
                Write(PelbefenIcon.Common.Copy);
                WriteLiteral("\" aria-hidden=\"true\"></i>\r\n                                        </button>\r\n                                    # if (\'");
                Write(User.HasPermission(PermissionCode.PossibilityToRemoveIssueCommentTemplate));
                WriteLiteral("\' === \'True\' ) { #\r\n                                            <button type=\"button\"\r\n                                                    class=\"icon-btn comment-action\"\r\n                                                    onclick=\"removeComment(\'#:Id#\'); event.stopPropagation();\"\r\n                                                    aria-label=\"");
                Write(Html.KendoText(Localizer["Delete comment"].Value));
                WriteLiteral(": #:commentActionContext#\">\r\n                                                    <i class=\"far ");
                Write(PelbefenIcon.Common.Delete);
                WriteLiteral("\" aria-hidden=\"true\"></i>\r\n                                            </button>\r\n                                    # } #\r\n                                    # if (UserIdentityId == \'");
                Write(User.GetIdentityId());
                WriteLiteral("\' && \'");
                Write(User.HasPermission(PermissionCode.FullAccessToHelpDesk));
                WriteLiteral("\' === \'True\' ) { #\r\n                                                <button type=\"button\"\r\n                                                         class=\"icon-btn comment-action\"\r\n                                                         onclick=\"editComment(\'#:Id#\'); event.stopPropagation();\"\r\n                                                         aria-label=\"");
                Write(Html.KendoText(Localizer["Edit comment"].Value));
                WriteLiteral(": #:commentActionContext#\">\r\n                                                         <i class=\"far ");
                Write(PelbefenIcon.Common.Edit);
                WriteLiteral("\" aria-hidden=\"true\"></i>\r\n                                                 </button>\r\n                                    # } #\r\n                                    <span class=\"ml-2 text-right\" style=\"min-width:120px;\">#:kendo.toString(CreatedDate,\'g\')# </span>\r\n");
                WriteLiteral("                                </div>\r\n                            </div>\r\n                        </div>\r\n\r\n            <div class=\"mx-3 mt-3 mb-3 pb-1\" style=\"user-select:text;overflow-x:auto; #=expanded ? \'\' : \'display: none;\'#\" name=\"commentBody\">\r\n                <div name=\"pelbefenCommentContent\">\r\n                    #=Content#\r\n                </div>\r\n            # for (var i = 0; i < Attachments.length; i++) { #\r\n                # if(!Attachments[i].ContentAttachment) { #\r\n                    # if ( i == 0 ) { #\r\n                        <hr aria-hidden=\"true\"/>\r\n                    # } #\r\n                    <div class=\"k-button-group mr-3 mb-1\">\r\n                        # if (Attachments[i].FileResource.IsImage) { #\r\n                            <a class=\"k-button k-button-sm k-button-rectangle k-rounded-md k-button-solid k-button-solid-light\" data-lightbox=\"gallery-#=Id#\" title=\"#:Attachments[i].FileResource.Name#\" href=\"/Issues/DownloadFile?id=#:Attachments[i].FileResourceId#&name=#:Attachments[i].Fi");
                WriteLiteral("leResource.EncodedName#\" target=\"_blank\">\r\n                        # } else { #\r\n                            <a class=\"k-button k-button-sm k-button-rectangle k-rounded-md k-button-solid k-button-solid-light\" title=\"#:Attachments[i].FileResource.Name#\" href=\"/Issues/DownloadFile?id=#:Attachments[i].FileResourceId#&name=#:Attachments[i].FileResource.EncodedName#\" target=\"_blank\">\r\n                        # } #\r\n                            <i class=\"fal fa-paperclip\"></i>\r\n                            # if(Attachments[i].FileResource.IsImage){ #\r\n                                <img alt=\"\" class=\"m-0 p-0 k-rounded-md k-panel\" src=\"/images/cache/#=Attachments[i].FileResourceId#?format=jpg&height=32\"/>\r\n                            # } else { #\r\n\r\n                            # } #\r\n                            #:Attachments[i].FileResource.Name#\r\n                        </a>\r\n");
                if (User.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleActionAssignment))
                {
                    WriteLiteral("                                    <button aria-label=\"#: translate(\'Remove assignment\') #: #:Attachments[i].FileResource.EncodedName#\" type=\"button\" class=\"k-button k-button-sm k-rounded-md k-button-flat k-button-flat-base\" onclick=\"_page.removeFileAttachmentAssignment(\'#:Attachments[i].FileResourceId#\', \'#:Attachments[i].FileResource.EncodedName#\');\"><span class=\"far fa-trash-alt k-text-error\"></span></button>\r\n");
                }
                WriteLiteral("                    </div>\r\n\r\n                # } #\r\n            # } #\r\n            # if(IssueId != ParentIssueId) { #\r\n                <hr aria-hidden=\"true\"/>\r\n                <a class=\"k-button k-button-sm k-button-rectangle k-rounded-md k-button-solid k-button-solid-light\" href=\"/Issues/Details?id=#:IssueId#\" target=\"_blank\"><i class=\"fa-light fa-user-headset\"></i>");
                Write(Html.KendoText(Localizer["Sub-ticket"].Value));
                WriteLiteral("</a>\r\n            # } #\r\n            # if(ApprovalResult != null) { #\r\n                <hr aria-hidden=\"true\">\r\n                # if(ApprovalResult == true) { #\r\n                    <span><i class=\"fas fa-info-square\"></i>&nbsp; ");
                Write(Html.KendoText(Localizer["Comment for acceptance of request"].Value));
                WriteLiteral("</span>\r\n                # } else { #\r\n                    <span><i class=\"fas fa-info-square\"></i>&nbsp; ");
                Write(Html.KendoText(Localizer["Comment for rejection of request"].Value));
                WriteLiteral("</span>\r\n                # } #\r\n                # if(ApprovalConfigurationItemsFormatted != null) { #\r\n                    <span><i>&nbsp;");
                Write(Html.KendoText(SharedLocalizer["for"].Value));
                WriteLiteral("&nbsp;#=ApprovalConfigurationItemsFormatted#</i></span>\r\n                # } #\r\n            # } #\r\n            </div>\r\n        </li>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<style>\r\n    .comment-action {\r\n        color: inherit;\r\n    }\r\n</style>\r\n\r\n<script>\r\n\r\n    function editComment(id) {\r\n        var v = new CRUDView();\r\n        v.windowName = \'WindowEditComment\';\r\n        v.createWindowTitle = translate(\'Edit comment\');\r\n        v.contentUrl = \'/Issues/EditComment\';\r\n        v.requestUrl = \'/Issues/EditComment\';\r\n        v.windowWidth = 1000;\r\n        v.onSaveSuccess = function(res) {\r\n            new _Window(\'WindowEditComment\').close();\r\n            new ListView(\"ListViewComments\").reload();\r\n        };\r\n        v.editModal(id);\r\n    }\r\n\r\n    function removeComment(id) {\r\n        console.log(id);\r\n        _page.removeIssueComment(id);\r\n    }\r\n\r\n    function expandComment(id) {\r\n        var comment = $(`[data-comment-id=${id}]`);\r\n        var body = comment.find(\'[name=commentBody]\');\r\n        var toggle = comment.find(\'.comment-toggle\');\r\n\r\n        body.toggle();\r\n        toggle.attr(\'aria-expanded\', body.is(\':visible\'));\r\n    }\r\n\r\n    function copyComment(id) {\r\n        var comment = new ListView(\"ListViewComments\").component.dataSource.get(id);\r\n        const clipboardItem = new ClipboardItem({\r\n            \'text/html\': new Blob([comment.Content], { type: \'text/html\' }),\r\n            \'text/plain\': new Blob([comment.Content], { type: \'text/plain\' })\r\n        });\r\n\r\n        navigator.clipboard.write([clipboardItem]).then(\r\n            function(e) {\r\n                var infoText = translate(\"The content has been copied to the clipboard\");\r\n                var popupNotification = $(\"#popupNotification\").data(\"kendoNotification\");\r\n                popupNotification.show({ message: infoText }, \"info\");\r\n            },\r\n            error => alert(error)\r\n        );\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<SharedResource> SharedLocalizer { get; private set; } = default!;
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
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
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
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #line hidden
        #pragma warning disable 0436
        #pragma warning restore 0436
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("commentMiniBlockTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
