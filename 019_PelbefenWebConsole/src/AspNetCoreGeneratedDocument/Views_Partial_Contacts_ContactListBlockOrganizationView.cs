#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Kendo.Mvc.UI;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"0e473bb5f6e1880b8b9073b749a1532326155a6a5d9e0cbc8a4b68f983118c12", @"/Views/Partial/Contacts/ContactListBlockOrganizationView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Contacts/ContactListBlockOrganizationView.cshtml")]
    #nullable disable
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Contacts_ContactListBlockOrganizationView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("organizationContactsListViewTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
#nullable disable
#nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = null!;
#nullable disable
        #pragma warning restore 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral(@"
<style>
    .searchLabel {
        position: relative;
        height: 36px;
        margin-bottom: 0px;
    }

    .searchLabel::before {
        content: """";
        position: absolute;
        left: 10px;
        top: 2px;
        bottom: 0px;
        width: 20px;
        background: url(""data:image/svg+xml,<svg class='feather feather-search' fill='none' height='24' stroke='rgb(100, 100, 100)' stroke-linecap='round' stroke-linejoin='round' stroke-width='2' viewBox='0 0 24 24' width='24' xmlns='http://www.w3.org/2000/svg'><circle cx='11' cy='11' r='8'/><line x1='21' x2='16.65' y1='21' y2='16.65'/></svg>"") center / contain no-repeat;
    }

    .searchInput {
        padding: 10px 35px;
        /* było #e8eaec (kontrast ~1.2:1) - granica pola musi mieć min. 3:1 (WCAG 1.4.11) */
        border: solid 1px #767676;
        background: none;
        height: 36px;
        font-size: 1.25rem;
    }

    #clearSearch {
        background: none;
        border: 0;
        padding: 0;
        cursor: pointer;
    }

    .ox-contacts-toolbar {
        display: flex;
        flex-wrap: wrap;
        align-items: center;
        gap: 8px 15px;
    }

        .ox-contacts-toolbar h2 {
            margin: 0;
        }
</style>

");
#nullable restore
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0e473bb5f6e1880b8b9073b749a1532326155a6a5d9e0cbc8a4b68f983118c127516", async() => {
                WriteLiteral(@"
    # var tel = function (value) { return 'tel:' + value.replace(/[^0-9+]/g, ''); }; #
    # var addressLines = [AddressStreet, ((AddressZipCode || '') + ' ' + (AddressCity || '')).trim(), ((AddressProvince || '') + ' ' + (AddressCountry || '')).trim()].filter(function (x) { return x; }); #
    <div class=""box transparent border-gray10 margin-bottom-10"">
        <div class=""p-2"">
            <div class=""m-2"">
                <div class=""ox-card-head"">
                    <div>
                        <span class=""ox-card-label"">");
#nullable restore
                Write(Html.Raw(Localizer["Contact details"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        #if(Name){#
                        <h3 class=""h5 ox-card-title"">#:Name#</h3>
                        #}#
                    </div>
                    <div class=""ox-card-actions"">
                        <button type=""button"" class=""icon-btn""
                                aria-label=""");
#nullable restore
                Write(Html.Raw(Localizer["Edit"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@" #:Name || ''#""
                                data-id=""#:Id#"" data-name=""#:Name || ''#""
                                onclick=""_page.editContact(this.dataset.id, this.dataset.name)"">
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.Common.Edit);

#line default
#line hidden
#nullable disable
                WriteLiteral(@""" aria-hidden=""true""></i>
                        </button>
                        <button type=""button"" class=""icon-btn""
                                aria-label=""");
#nullable restore
                Write(Html.Raw(Localizer["Delete"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@" #:Name || ''#""
                                data-id=""#:Id#"" data-name=""#:Name || ''#""
                                onclick=""_page.removeContact(this.dataset.id, this.dataset.name)"">
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.Common.Delete);

#line default
#line hidden
#nullable disable
                WriteLiteral(@""" aria-hidden=""true""></i>
                        </button>
                    </div>
                </div>

                <dl class=""ox-list ox-dl-grid"">
                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.EmailAddress);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Email"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        #if(EmailAddress){#
                        <dd><a class=""color-primary"" href=""mailto:#:EmailAddress#"">#:EmailAddress#</a></dd>
                        #}else{#
                        <dd class=""ox-dl-empty"">&mdash;</dd>
                        #}#
                    </div>

                    #if(ProxyEmailAddresses){#
                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.ProxyEmailAddress);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Proxy email addresses"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        <dd>#:ProxyEmailAddresses#</dd>
                    </div>
                    #}#

                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.MobilePhone);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Mobile"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        #if(MobilePhone){#
                        <dd><a class=""color-primary"" href=""#:tel(MobilePhone)#"">#:MobilePhone#</a></dd>
                        #}else{#
                        <dd class=""ox-dl-empty"">&mdash;</dd>
                        #}#
                    </div>

                    #if(StationaryPhone){#
                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.StationaryPhone);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Stationary"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        <dd><a class=""color-primary"" href=""#:tel(StationaryPhone)#"">#:StationaryPhone#</a></dd>
                    </div>
                    #}#

                    #if(FaxNumber){#
                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.Fax);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Fax"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        <dd>#:FaxNumber#</dd>
                    </div>
                    #}#

                    <div class=""ox-list-item"">
                        <dt>
                            <i class=""far ");
#nullable restore
                Write(Pelbefen.Shared.PelbefenIcon.UserManagement.Address);

#line default
#line hidden
#nullable disable
                WriteLiteral(@" color-primary icon-16"" aria-hidden=""true""></i>
                            <span>");
#nullable restore
                Write(Html.Raw(Localizer["Address details"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</span>
                        </dt>
                        #if(addressLines.length){#
                        <dd>
                            #for(var i = 0; i < addressLines.length; i++){#
                            <div>#:addressLines[i]#</div>
                            #}#
                        </dd>
                        #}else{#
                        <dd class=""ox-dl-empty"">&mdash;</dd>
                        #}#
                    </div>
                </dl>
            </div>
        </div>
    </div>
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
#line 156 "Views/Partial/Contacts/ContactListBlockOrganizationView.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                    
#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n<div class=\"k-card box padding-10\" style=\"height: 100%;\">\r\n    <div class=\"k-card-header\">\r\n        <div class=\"ox-contacts-toolbar\">\r\n            <h2 class=\"h5\">");
#nullable restore
            Write(Html.Raw(Localizer["Contacts"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</h2>\r\n            <div style=\"display:flex\" role=\"search\">\r\n                <div>\r\n                    <label for=\"search\" class=\"sr-only\">");
#nullable restore
            Write(Html.Raw(Localizer["Find contact..."].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</label>\r\n                    <div class=\"searchLabel\">\r\n                        <input id=\"search\" class=\"searchInput k-textbox padding-6 radius-6\" type=\"text\" autocomplete=\"off\" placeholder=\"");
#nullable restore
            Write(Html.Raw(Localizer["Find contact..."].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\r\n                        <button type=\"button\" id=\"clearSearch\" class=\"k-clear-value\" aria-label=\"");
#nullable restore
            Write(Html.Raw(Localizer["Clear search"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("\" style=\"position: absolute;right: 8px;top: 10px;display: none;\" onclick=\"onClearSearchClick()\">\r\n                            <span class=\"k-icon k-svg-icon k-svg-i-x\" aria-hidden=\"true\">\r\n                                <svg viewBox=\"0 0 512 512\" focusable=\"false\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M416 141.3 301.3 256 416 370.7 370.7 416 256 301.3 141.3 416 96 370.7 210.7 256 96 141.3 141.3 96 256 210.7 370.7 96z\"></path></svg>\r\n                            </span>\r\n                        </button>\r\n                    </div>\r\n                </div>\r\n                <div class=\"padding-left-8\">\r\n                    <button id=\"searchButton\" type=\"button\" class=\"bg-gray10 border-none padding-top-6 padding-bottom-6 padding-left-20 padding-right-20 radius-6\" style=\"font-size: 1.25rem;\" onclick=\"onSearchClick()\">");
#nullable restore
            Write(Html.Raw(Localizer["Search"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</button>\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"k-card-body m-2\">\r\n");
            WriteLiteral("        <div id=\"contactsStatus\" class=\"sr-only\" role=\"status\" aria-live=\"polite\" aria-atomic=\"true\"></div>\r\n        ");
#nullable restore
            Write(Html.Kendo().ListView<Pelbefen.Web.Console.Models.Core.Contact.ContactVM>()
            .Name("ListViewContacts")
            .TagName("div")
            .ClientTemplateId("organizationContactsListViewTemplate")
            .Events(e => e.DataBound("onContactsDataBound"))
            .DataSource(dataSource =>
            {
                dataSource.Ajax().Read(read => { read.Action("AllDirectlyRelatedWithOrganization", "Contacts", new { id = Model.Organization.Id }); }).ServerOperation(true).PageSize(3);
            })
            .Pageable(pageable =>
            {
                pageable.PageSizes(new[] { 3, 10, 20 });
            })
            );

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    var _filteredText = \'\';\r\n    var _searchTouched = false;\r\n\r\n    function onContactsDataBound(e) {\r\n        // Pierwsze ładowanie strony nie jest ogłaszane, dopiero po interakcji użytkownika\r\n        if (!_searchTouched) {\r\n            return;\r\n        }\r\n        var total = e.sender.dataSource.total();\r\n        var message = \'");
#nullable restore
            Write(Html.Raw(Localizer["Contacts found: {0}"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("\'.replace(\'{0}\', total);\r\n        $(\'#contactsStatus\').text(message);\r\n    }\r\n\r\n    $(\"#search\").on(\"keypress\", function (e) {\r\n        if (e.key == \"Enter\") {\r\n            onSearchClick();\r\n        }\r\n    });\r\n    $(\"#search\").on(\"input\", function (e) {\r\n        analizeSearchButtonAccess();\r\n    });\r\n    function analizeSearchButtonAccess() {\r\n        var searchText = $(\'#search\').val();\r\n        var clearButton = document.getElementById(\"clearSearch\");\r\n        var searchButton = document.getElementById(\"searchButton\");\r\n\r\n        if (clearButton && searchButton) {\r\n            if (searchText == \'\') {\r\n                if (_filteredText != \'\') {\r\n                    onClearSearchClick();\r\n                }\r\n                clearButton.style.display = \"none\";\r\n                searchButton.classList.remove(\"bg-primary-light\");\r\n                searchButton.classList.remove(\"color-primary\");\r\n                searchButton.classList.add(\"bg-gray10\");\r\n            }\r\n            else {\r\n                clearButton");
            WriteLiteral(@".style.display = ""inline-flex"";
                searchButton.classList.add(""bg-primary-light"");
                searchButton.classList.add(""color-primary"");
                searchButton.classList.remove(""bg-gray10"");
            }
        }
    }

    function onSearchClick(ignoreClearString = true) {
        let searchText = $('#search').val();
        if (searchText != """" || ignoreClearString == false) {
            _searchTouched = true;
            let listView = $(""#ListViewContacts"").data(""kendoListView"");
            let dataSource = listView.dataSource;
            dataSource.filter({
                logic: ""or"",
                filters: [
                    {
                        field: ""Name"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""MobilePhone"",
                        operator: ""contains"",
                        value: searchText
              ");
            WriteLiteral(@"      },
                    {
                        field: ""AddressStreet"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""AddressCity"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""AddressZipCode"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""AddressProvince"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""AddressCountry"",
                        operator: ""contains"",
                        value: searchText
                    },
                    {
                        field: ""EmailAddress"",
           ");
            WriteLiteral(@"             operator: ""contains"",
                        value: searchText
                    }
                ]
            });

            listView.refresh();
            _filteredText = searchText;
        }
    }

    function onClearSearchClick() {
        let searchInput = document.getElementById(""search"");
        if (searchInput) {
            searchInput.value = """";
            onSearchClick(false);
            analizeSearchButtonAccess();
            // Przycisk ""wyczyść"" się chowa, więc fokus wraca do pola (WCAG 2.4.3)
            searchInput.focus();
        }
    }
</script>
");
        }
    }
}
#pragma warning restore 1591
