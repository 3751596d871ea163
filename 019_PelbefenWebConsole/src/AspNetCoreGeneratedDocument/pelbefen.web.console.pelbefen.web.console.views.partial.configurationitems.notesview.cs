#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Account;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.CMDB;
    using Pelbefen.Shared;
    using Releases = Pelbefen.Releases;
    using Pelbefen.Web.ApiClient;
    using Kendo.Mvc.UI;
    using Kendo.Mvc;
    using Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;
#nullable restore
#line (1,2)-(1,27) "Views/Partial/ConfigurationItems/NotesView.cshtml"
using Kendo.Mvc.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (2,2)-(2,9) "Views/Partial/ConfigurationItems/NotesView.cshtml"
using System;

#line default
#line hidden
#nullable disable
#nullable restore
#line (3,2)-(3,21) "Views/Partial/ConfigurationItems/NotesView.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (4,2)-(4,31) "Views/Partial/ConfigurationItems/NotesView.cshtml"
using System.Linq.Expressions;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "f7bb13f08f3ef54aa7d15127a857c4e4c8786a198c26f22858800620e6611195", "/Views/Partial/ConfigurationItems/NotesView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", "/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/ConfigurationItems/NotesView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_ConfigurationItems_NotesView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM>
    #nullable disable
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (this.__backed__tagHelperScopeManager == null)
                {
                    this.__backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return this.__backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<script>\r\n    function createNote() {\r\n        let page = new CINotePage();\r\n        page.createNewModal(\'");
#nullable restore
#line (6,31)-(6,44) "Views/Partial/ConfigurationItems/NotesView.cshtml"
       Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    }\r\n\r\n    function editNote(id) {\r\n        let page = new CINotePage();\r\n        page.editWindowData = { id: id, configurationItemId: \'");
#nullable restore
#line (10,59)-(10,72) "Views/Partial/ConfigurationItems/NotesView.cshtml"
                                                                Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' };\r\n        page.editModal(id);\r\n    }\r\n\r\n    function removeNote(id) {\r\n        let page = new CINotePage();\r\n        page.remove(id, \'");
#nullable restore
#line (14,25)-(14,38) "Views/Partial/ConfigurationItems/NotesView.cshtml"
             Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n    }\r\n\r\n    function getNotesUrlParams() {\r\n        return {\r\n            configurationItemId: \'");
#nullable restore
#line (17,35)-(17,48) "Views/Partial/ConfigurationItems/NotesView.cshtml"
                            Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
        }
    }

    function initializeNotes(e) {
        var lv = new ListView(""ConfigurationItem_ListViewNotes"").component;
        var dataSource = lv.dataSource;

        var pageSize = dataSource.pageSize();
        var total = dataSource.total();

        var pager = $(""#ConfigurationItem_ListViewNotes"").closest("".k-listview"").find("".k-pager"");

        if (total <= pageSize) {
            pager.hide();
        } else {
            pager.show();
        }

        if ($('[data-comment-id]').length > 0) {
            lv.dataSource.data()[0]?.set('expanded', true);
        }

        expandAllNotes();
        // initSortable();
    }

    function copyNote(id) {
        var note = new ListView(""ConfigurationItem_ListViewNotes"").component.dataSource.get(id);
        const clipboardItem = new ClipboardItem({
            'text/html': new Blob([note.Content], { type: 'text/html' }),
            'text/plain': new Blob([note.Content], { type: 'text/plain' })
        });

        navigator.clipboard.write([clipboardItem]).then(
            function(e) {
                var infoText = translate(""The content has been copied to the clipboard"");
                var popupNotification = $(""#popupNotification"").data(""kendoNotification"");
                popupNotification.show({ message: infoText }, ""info"");
            },
            error => alert(error)
        );
    }

    function expandAllNotes() {
        var data = $('#ConfigurationItem_ListViewNotes').data('kendoListView').dataSource.data();

        for(element of data)
        {
            element.set('expanded', true);
        }

        externalImages.replaceWithCiNoteAttachment($('[name=pelbefenCommentContent]'));

        adjustCommentsContrast();
    }

    function adjustCommentsContrast(){
        $('[name=comment]').each(function(){
            var commentBg = $(this).css('background-color');

            var darkMode = ");
            Write((global::Pelbefen.Web.Console.Helpers.HttpRequestExtensions.IsDarkModeEnabled(Context.Request, ViewContext) ? "true" : "false"));
            WriteLiteral(@";
            var content = $(this).find('[name=pelbefenCommentContent]');

            if (darkMode) {
                commentBg = tinycolor(commentBg).toHexString();

                if(!commentBg || commentBg == ""#212529""){
                    adjustBackgroundForDarkMode(content, ""#212529"");
                    adjustContrastRecursive(content);
                }else{
                    adjustContrastRecursive(content, commentBg);
                }
            }
        });
    }

    $(function () {
        var connection = new signalR.HubConnectionBuilder().withUrl(""/itemChangeHub"").withAutomaticReconnect().build();

        connection.onreconnected(function () {
            connection.invoke(""JoinGroup"", ");
#nullable restore
#line (98,44)-(98,45) "Views/Partial/ConfigurationItems/NotesView.cshtml"
               Write((int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItemNote);

#line default
#line hidden
#nullable disable
            WriteLiteral(@");
        });

        connection.on(""ItemChanged"", function (boType, itemId, changeType) {
            if (itemId == '");
#nullable restore
#line (101,27)-(101,40) "Views/Partial/ConfigurationItems/NotesView.cshtml"
                      Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\') {\r\n                new ListView(\"ConfigurationItem_ListViewNotes\").reload();\r\n            }\r\n        });\r\n\r\n        connection.start().then(function (e) {\r\n            connection.invoke(\"JoinGroup\", ");
#nullable restore
#line (107,44)-(107,45) "Views/Partial/ConfigurationItems/NotesView.cshtml"
               Write((int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItemNote);

#line default
#line hidden
#nullable disable
            WriteLiteral(@");
        });
    });

    function initSortable() {
        const el = $(""#ConfigurationItem_ListViewNotes .k-listview-content"");

        if (el.data(""kendoSortable"")) {
            el.data(""kendoSortable"").destroy();
        }

        el.kendoSortable({
            filter: ""li.k-card"",
            handle: "".comment-header"",
            cursor: ""move"",
            end: function () {
                var listView = $(""#ConfigurationItem_ListViewNotes"").data(""kendoListView"");
                var items = listView.items();

                var newOrder = items.map(function (i, el) {
                    return { id: $(el).data(""id""), orderIndex: i };
                }).get();

                $.ajax({
                    type: ""POST"",
                    url: ""/ConfigurationItemNotes/UpdateOrder"",
                    contentType: ""application/json"",
                    data: JSON.stringify({
                        ParentId: '");
#nullable restore
#line (139,34)-(139,47) "Views/Partial/ConfigurationItems/NotesView.cshtml"
                             Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
                        OrderedIds: newOrder
                    })
                });
            }
        });
    }
</script>

");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "f7bb13f08f3ef54aa7d15127a857c4e4c8786a198c26f22858800620e661119514252", async() => {
                WriteLiteral(@"
                <li class=""k-card mb-2"" name=""comment"" data-comment-id=""#=Id#"" data-id=""#= Id #"">
                    <div class=""comment-header row no-gutters k-border-b k-border-l-0 k-border-r-0 k-border-t-0 k-border-solid k-border-border px-3  py-2 align-items-center"" 
                         style=""text-transform: uppercase !important; #= expanded ? '' : 'background: var(--theme-base-bg);'#"">
                        <div class=""col"">
                            <div class=""row p-0 m-0 no-gutters align-items-center"">
                                <div class=""col-auto"">
                                    #= personAvatar.html({ photoId: UserIdentityLogoFileResourceId || PersonPhotoFileResourceId, fullName: CreatedByFullName, size: 'md' }) #
                                </div>
                                <div class=""col"">
                                    <div class=""ml-3"">
                                        <span class=""k-text-primary"">#: CreatedByFullName #</span>
                            ");
                WriteLiteral("        </div>\r\n                                </div>\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"col-auto\">\r\n                            <div style=\"background:transparent;\">\r\n                                <i style=\"cursor: pointer;\" class=\"far fa-copy px-2\" onclick=\"copyNote(\'#:Id#\');event.stopPropagation();\"></i>\r\n                                # if (\'");
#nullable restore
#line (160,69)-(160,139) "Views/Partial/ConfigurationItems/NotesView.cshtml"
Write(User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveCINotes));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"' === 'True' ) { #
                                    <i style=""cursor: pointer;"" class=""fad fa-trash px-2"" onclick=""removeNote('#:Id#');event.stopPropagation();""></i>
                                # } #
                                # if (CreatedByUserId == '");
#nullable restore
#line (162,61)-(162,86) "Views/Partial/ConfigurationItems/NotesView.cshtml"
                                                   Write(User.GetIdentityId());

#line default
#line hidden
#nullable disable
                WriteLiteral("\' && \'");
#nullable restore
#line (162,92)-(162,157) "Views/Partial/ConfigurationItems/NotesView.cshtml"
Write(User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditCINotes));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"' === 'True' ) { #
                                    <i style=""cursor: pointer;"" class=""fad fa-pencil px-2"" onclick=""editNote('#:Id#');event.stopPropagation();""></i>
                                # } #
                                <span class=""ml-auto text-right"" style=""min-width:120px;"">#:kendo.toString(UpdatedDate,'g')# </span>
                            </div>
                        </div>
                    </div>

        <div class=""mx-3 mt-3 mb-3 pb-1"" style=""user-select:text;overflow-x:auto; #=expanded ? '' : 'display: none;'#"" name=""commentBody"">
            <div name=""pelbefenCommentContent"">
                #=Content#
            </div>
        </div>
    </li>
");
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
            WriteLiteral("\r\n\r\n<div class=\"mt-4\">\r\n    <div class=\"mt-2 mb-4\">\r\n        <div class=\"w-external\" style=\"user-select:none;\">\r\n            ");
#nullable restore
#line (187,14)-(202,104) "Views/Partial/ConfigurationItems/NotesView.cshtml"
       Write(Html.Kendo().ListView<ConfigurationItemNoteVM>()
              .Name("ListViewNotes")
              .TagName("ul")
              .HtmlAttributes(new {  @class = "list-group list-group-flush" })
              .Selectable(false)
              .ClientTemplateId("noteMiniBlockTemplate")
              .DataSource(dataSource => dataSource
                 .Ajax().PageSize(20)
                      .Read(read => read.Action("AllRelatedNotesForWidget", "ConfigurationItemNotes").Data("getNotesUrlParams()"))
                      .Model(x =>
                      {
                          x.Id(y => y.Id);
                          x.Field("expanded", typeof(bool)).DefaultValue(false);
                          x.Field("selected", typeof (bool)).DefaultValue(false);
                      })
              )
              .Pageable(p => p.PageSizes(new[] { 20, 50, 100 }))
              .Events(e => e.DataBound("initializeNotes"))
         );

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
        </div>
    </div>
</div>

<style>
    #ConfigurationItem_ListViewNotes > .k-listview-content {
        overflow: hidden;
        display: block;
    }

   #ConfigurationItem_ListViewNotes .k-card {
        float: left;
        position: relative;

        max-width: 400px;
        min-width: 400px;
        
        max-height: 300px;
        min-height: 300px;

        margin: 0 5px;
        padding: 0;

");
#nullable restore
#line (219,18)-(219,111) "Views/Partial/ConfigurationItems/NotesView.cshtml"
if (!this.Context.Request.IsDarkModeEnabled(this.ViewContext))
{

#line default
#line hidden
#nullable disable
            WriteLiteral("border-color: var(--kendo-color-border, rgba(33, 37, 41, 0.13));");
#nullable restore
#line (219,113)-(219,115) "Views/Partial/ConfigurationItems/NotesView.cshtml"
}

#line default
#line hidden
#nullable disable
            WriteLiteral(@"    } 

    .k-card > div:nth-of-type(2) {
        scrollbar-color: rgba(0, 0, 0, 0.2);
        scrollbar-width: thin;
    }

    .k-card > div:nth-of-type(2)::-webkit-scrollbar {
        width: 6px;
    }

    .k-card > div:nth-of-type(2)::-webkit-scrollbar-thumb {
        background-color: rgba(220, 223, 248, 1);
        border-radius: 1px;
    }
</style>");
        }
        #pragma warning restore 1998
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM> Html { get; private set; }
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("noteMiniBlockTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
