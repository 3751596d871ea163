/*
 * Renders the form field for a person's organization membership in one of two modes, chosen by
 * whether the model has an IdValue. Without one, a serialized OrganizationPersonDto sits in a
 * hidden input and a panel shows its details. Script there opens a creation window, writes the
 * returned JSON back into the input and refills the panel. With an IdValue, a multiselect lists
 * the memberships read from the OrganizationPersons All action, and its add and edit buttons call
 * suffixed script functions that reload the list afterwards. The C# values computed first (the
 * blank template, its JSON, the styles and the suffix) are read by the markup and script written
 * after them.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using System.Text.Encodings.Web;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Pelbefen.Web.Console.Extensions;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using Pelbefen.Shared;
    using System.Linq;
    using System.Net.Mail;
    using Microsoft.Extensions.Configuration;
    using Microsoft.AspNetCore.Http;
    using Pelbefen.Web.DTO.Core.Document;
    using Pelbefen.Web.DTO.Core.Session;
    using Pelbefen.Web.DTO.Core.Person;
    using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.ApiClient;
    using Flurl.Http;
    using System.Net.Http;
    using Pelbefen.Web.DTO.Core.OrganizationPerson;
    using Newtonsoft.Json;
    #nullable restore
    #line (1,1)-(1,52) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
    /// <summary>
    /// Record SHA-256 checksums of the view source and of the shared imports file, and the
    /// identifier under which this view is registered.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9d6edbc0d3cc65f4b430e6127dda7e5b6515bc98f9b993ee73791bdf89f61b62", @"/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_AttributeDefinition_PersonAttributes_PersonOrganizationPersonAttributeView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>
    {
        /// <summary>
        /// Context of the tag-helper element being rendered; it is reassigned by each Begin and End
        /// call on the scope manager.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The manager is created on first use and reused afterwards, so its writing-scope
        /// callbacks are bound once per page instance.
        /// </summary>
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
        /// <summary>
        /// One field serves every hidden input: each input creates a fresh helper, stores it here
        /// and sets its properties before running.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page strictly in source order. The C# statements at the top must run before
        /// any markup or script that reads their results.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line (2,2)-(4,39) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
// Blank membership template: the person id comes from IdValue and the organization from
// DictionaryValueId, and each becomes an empty Guid when its value is null.
Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto newOrganizationPerson = new Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto()
{
    PersonId = Model.IdValue.GetValueOrDefault(),
    OrganizationId = Model.DictionaryValueId.GetValueOrDefault()
};

#line default
#line hidden
#nullable disable
#nullable restore
#line (6,2)-(6,97) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
// Serialized once and used twice: as the field's starting value when it has none, and as the value
// the remove button puts back.
string newOrganizationPersonSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(newOrganizationPerson);

#line default
#line hidden
#nullable disable
#nullable restore
#line (7,2)-(7,82) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto organizationPerson;
// Existing JSON is shown as it stands. An empty value is replaced by the blank template, and
// StringValue is set so that the hidden input bound to it later holds that template.
if (!string.IsNullOrEmpty(Model.StringValue))
{
    // If StringValue is not JSON that fits the DTO, Newtonsoft throws here and the render stops.
    organizationPerson = Newtonsoft.Json.JsonConvert.DeserializeObject<Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto>(Model.StringValue);
}
else
{
    organizationPerson = newOrganizationPerson;

#line default
#line hidden
#nullable disable
#nullable restore
#line (9,2)-(9,34) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
    Model.StringValue = newOrganizationPersonSerialized;
}

#line default
#line hidden
#nullable disable
#nullable restore
#line (11,2)-(11,78) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
// Together with buttonStyle this makes exactly one of the detail panel and the assign button start
// visible. An empty Id hides the panel and shows the button; any other Id does the reverse.
string areaStyle = organizationPerson.Id == Guid.Empty ? "display:none;" : "";

#line default
#line hidden
#nullable disable
#nullable restore
#line (12,2)-(12,78) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
string buttonStyle = organizationPerson.Id == Guid.Empty ? "" : "display:none;";
// The suffix is appended to the names of the add and edit functions in the script and to the calls
// made by the two action buttons. Both sides use this one value, so they stay in step.
string jsSuffix = Html.JsIdentifierSuffix(ViewData.TemplateInfo.HtmlFieldPrefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            // First hidden input. The empty body delegate means the element has no child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "9d6edbc0d3cc65f4b430e6127dda7e5b6515bc98f9b993ee73791bdf89f61b628595", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            // The explicit type=hidden from the shared static attribute makes the helper render a
            // hidden field instead of inferring a type from Guid?.
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line (15,3)-(15,47) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
// asp-for binds the input to IdValue, which supplies its name, id and value under the current
// field prefix.
__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Guid?>(ViewData, __model => __model.IdValue);

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the element's tag helpers. If none of them replaced the content, the element's
            // own (empty) content is set before the output is written.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End pops this element and returns the enclosing context, which is null at top level.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            // Second hidden input with the same steps, bound to DictionaryValueId so the
            // organization id is part of the rendered form too.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "9d6edbc0d3cc65f4b430e6127dda7e5b6515bc98f9b993ee73791bdf89f61b6210354", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line (16,3)-(16,58) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Guid?>(ViewData, __model => __model.DictionaryValueId);

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Script emitted in both modes. getPersonName joins the values of the page's FirstName
            // and LastName inputs for window titles. addNewOrganizationPersonOnClick opens a
            // create window, sends the JSON currently in the hidden input and posts to the Persons
            // CreateNewOrganizationPerson action. On success it closes the window, logs the
            // response, stores res.serializedModel in the hidden input, hides the assign button,
            // fills the detail spans from res.dto and shows the panel. The text continues in the
            // next literal.
            WriteLiteral(@"

<script>
    function getPersonName(){
        return $('#FirstName').val() + ' ' + $('#LastName').val();
    }

    function addNewOrganizationPersonOnClick(){
            var serializedOrganizationPerson = $(""#serializedOrganizationPerson"").val();
            var personName = getPersonName();
            var v = new CRUDView();
            v.windowName = 'WindowCreateNewOrganizationPerson';
            v.createWindowTitle = translate('New user organization for {0}').replace('{0}', personName);
            v.createWindowData = { serializedOrganizationPerson: serializedOrganizationPerson};
            v.contentUrl = '/Persons/CreateNewOrganizationPerson';
            v.requestUrl = '/Persons/CreateNewOrganizationPerson';
            v.onSaveSuccess = function (res) {
                new _Window('WindowCreateNewOrganizationPerson').close();
                console.log(res);
                $(""#serializedOrganizationPerson"").val(res.serializedModel);
                $(""#addNewOrgani");
            // Continues the same script; the break falls inside a selector string, so the two
            // literals only form valid script together. Once the page is ready, the edit link in
            // the panel reuses the create window, and the remove link hides the panel and puts the
            // blank template back into the hidden input.
            WriteLiteral(@"zationPerson"").hide();

                $(""#organizationName"").text(res.dto.Organization.Name);
                $(""#locationStructureName"").text(res.dto.LocationStructure?.FullPathName);
                $(""#organizationalStructureName"").text(res.dto.OrganizationalStructure?.FullPathName);
                $(""#location"").text(res.dto.Location);
                $(""#department"").text(res.dto.Department);
                $(""#jobtitle"").text(res.dto.JobTitle);

                $(""#newOrganizationPersonArea"").show();
            }
            v.createNewModal(null, null, ""far fa-user-clock"");
    }

    $(function(){
        $(""#editNewOrganizationPerson"").click(function(e){
            addNewOrganizationPersonOnClick();
        });

         $(""#removeNewOrganizationPerson"").click(function(e){
             $(""#newOrganizationPersonArea"").hide();
             $(""#serializedOrganizationPerson"").val(`");
#nullable restore
#line (67,57)-(67,98) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                               // The blank-template JSON is written as raw text
                                               // into the backtick string, so after removal the
                                               // hidden input holds the same value a new field
                                               // starts with.
                                               Write(Html.Raw(newOrganizationPersonSerialized));

#line default
#line hidden
#nullable disable
            // After the reset, the assign button is shown again. The text then opens the add
            // function for the IdValue mode; its name ends with jsSuffix so it matches the call
            // wired to the add button below.
            WriteLiteral(@"`);
             $(""#addNewOrganizationPerson"").show();
             $("".organization-person-data"").val("""");
        });
    });

    function personOrganizationPersonAddNew_");
#nullable restore
#line (76,46)-(76,54) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                        Write(jsSuffix);

#line default
#line hidden
#nullable disable
            // The add function's success callback closes the window and appends res.id to the
            // multiselect's current values. It registers a one-time dataBound handler so those
            // values are applied again once the reloaded data has arrived, then starts the reload.
            WriteLiteral("() {\r\n        var personName = getPersonName();\r\n         var onSaveSuccess = function(res){\r\n              new _Window(\'WindowUserOrganization\').close();\r\n\r\n             var multiselect = new MultiSelect(\"");
#nullable restore
#line (80,48)-(80,67) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                          // The multiselect is looked up by Model.HtmlControlId,
                                          // the same id given to the Kendo MultiSelect below.
                                          Write(Model.HtmlControlId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\");\r\n\r\n             var values = multiselect.getValue();\r\n             values.push(res.id);\r\n\r\n           " +
"  multiselect.component.one(\"dataBound\", function() {\r\n             " +
"    multiselect.component.value(values);\r\n             });\r\n             mul" +
"tiselect.reload({id:\'");
#nullable restore
#line (86,33)-(86,46) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                               // The reload receives IdValue as its id, the same value the
                               // multiselect's own read action sends.
                               Write(Model.IdValue);

#line default
#line hidden
#nullable disable
            WriteLiteral("\'});\r\n         };\r\n         new OrganizationPersonCommon().createNewOrganizationPerson(\'");
#nullable restore
#line (88,69)-(88,82) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                                                                  // createNewOrganizationPerson receives IdValue in
                                                                                  // quotes, the person name, null and the success
                                                                                  // callback. A null IdValue would be written as an
                                                                                  // empty string, but the button that calls this
                                                                                  // function is rendered only when IdValue is set.
                                                                                  Write(Model.IdValue);

#line default
#line hidden
#nullable disable
            WriteLiteral("\',personName,null,onSaveSuccess);\r\n    }\r\n\r\n    function personOrganizationPersonEdit_");
#nullable restore
#line (91,43)-(91,51) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                      // Opens the edit function, also suffixed with jsSuffix to
                                      // match its button.
                                      Write(jsSuffix);

#line default
#line hidden
#nullable disable
            WriteLiteral("() {\r\n        var personName = getPersonName();\r\n        var multiselect = new MultiSelect(\"");
#nullable restore
#line (93,44)-(93,63) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                    Write(Model.HtmlControlId);

#line default
#line hidden
#nullable disable
            // The edit function reads the selected values once, before any window opens. Its
            // success callback closes the edit window and reloads the list for IdValue.
            WriteLiteral("\");\r\n        var values = multiselect.getValue();\r\n\r\n        var onSaveSuccessEdit = func" +
"tion(res) {\r\n                 new _Window(\'WindowUserOrganization\').close();\r" +
"\n                 multiselect.reload({id:\'");
#nullable restore
#line (98,43)-(98,56) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                    Write(Model.IdValue);

#line default
#line hidden
#nullable disable
            // With exactly one selected membership, that one is edited directly. With several, a
            // selection window opens first and the chosen entry is edited with the same success
            // callback. With none, nothing happens.
            WriteLiteral(@"'});
            };

        if(values.length == 1)
        {
            var id = values[0];
            new OrganizationPersonCommon().editOrganizationPerson(id ,personName ,onSaveSuccessEdit);
        }
        else if(values.length >1)
        {
            var onSaveSuccess = function(res) {
                 new _Window('WindowSelectOrganizationPerson').close();
                 new OrganizationPersonCommon().editOrganizationPerson(res.id ,personName ,onSaveSuccessEdit);
            }

            new OrganizationPersonCommon().selectOrganizationPerson('");
#nullable restore
#line (112,68)-(112,81) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                                                                Write(Model.IdValue);

#line default
#line hidden
#nullable disable
            // Closes the script block before the mode-specific markup.
            WriteLiteral("\',personName,onSaveSuccess);\r\n        }\r\n    }\r\n</script>\r\n\r\n");
#nullable restore
#line (117,2)-(117,32) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
// Chooses the mode: without IdValue, the JSON input, the assign button and the detail panel are
// rendered; with it, the multiselect and its action buttons.
if (!Model.IdValue.HasValue)
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    ");
            // Hidden input bound to StringValue, which carries the membership JSON that the create
            // window reads and replaces.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("input", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "9d6edbc0d3cc65f4b430e6127dda7e5b6515bc98f9b993ee73791bdf89f61b6219139", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.InputTypeName = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line (118,23)-(118,34) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, string>(ViewData, __model => __model.StringValue);

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // The fixed id serializedOrganizationPerson from the second static attribute is the id
            // every script above uses to read and write this input.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
            WriteLiteral("    <div>\r\n        ");
#nullable restore
#line (128,13)-(136,146) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
   // Assign button with the id addNewOrganizationPerson. Clicking it calls
   // addNewOrganizationPersonOnClick, and buttonStyle hides it from the start when a membership
   // already exists.
   Write(Html.Kendo().Button()
                                .Name("buttonAddNewOrganizationPerson")
                                .Icon("plus")
                                .Content(SharedLocalizer["Assign to organization"].Value)
                                .Events(e =>
                                {
                                    e.Click("addNewOrganizationPersonOnClick");
                                })
.HtmlAttributes(new { @class = "bg-primary-light color-primary padding-10 border-none", id = "addNewOrganizationPerson", style=buttonStyle }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n    </div>\r\n");
            WriteLiteral("    <div class=\"k-block p-1\"");
            // The panel's style is areaStyle, so the panel stays hidden while no membership is
            // assigned.
            BeginWriteAttribute("style", " style=\"", 5857, "\"", 5875, 1);
            WriteAttributeValue("", 5865, areaStyle, 5865, 10, false);
            EndWriteAttribute();
            WriteLiteral(" id=\"newOrganizationPersonArea\">\r\n        <div class=\"row\">\r\n            <div class=\"col\">\r\n                <label class=\"control-label\">");
            Write(Localizer["Organization"].Value);
            // Each span shows one DTO field, read through null-conditionals so that a missing
            // nested object renders as empty text. These span ids are the ones the create window's
            // success callback refills.
            WriteLiteral(": </label><span class=\"organization-person-data\" id=\"organizationName\">");
            Write(organizationPerson?.Organization?.Name);
            WriteLiteral("</span>\r\n                <br /><label class=\"control-label\">");
            Write(Localizer["Location structure"].Value);
            WriteLiteral(": </label><span class=\"organization-person-data\" id=\"locationStructureName\">");
            Write(organizationPerson?.LocationStructure?.FullPathName);
            WriteLiteral("</span>\r\n                <br /><label class=\"control-label\">");
            Write(Localizer["Organizational structure"].Value);
            WriteLiteral(": </label> <span class=\"organization-person-data\" id=\"organizationalStructureName\">");
            Write(organizationPerson?.OrganizationalStructure?.FullPathName);
            WriteLiteral("</span>\r\n                <br /><label class=\"control-label\">");
            Write(Localizer["Location"].Value);
            WriteLiteral(": </label> <span class=\"organization-person-data\" id=\"location\">");
            Write(organizationPerson?.Location);
            WriteLiteral("</span>\r\n                <br /><label class=\"control-label\">");
            Write(Localizer["Department"].Value);
            WriteLiteral(": </label> <span class=\"organization-person-data\" id=\"department\">");
            Write(organizationPerson?.Department);
            WriteLiteral("</span>\r\n                <br /><label class=\"control-label\">");
            Write(Localizer["JobTitle"].Value);
            WriteLiteral(": </label> <span class=\"organization-person-data\" id=\"jobtitle\">");
            Write(organizationPerson?.JobTitle);
            // The edit and delete links carry the ids that the ready handler in the script binds
            // its click handlers to.
            WriteLiteral(@"</span> 
            </div>
            <div class=""col-auto pl-0"">
                <a id=""editNewOrganizationPerson"" class=""k-button k-button-md k-button-rectangle k-rounded-md k-button-solid k-button-solid-base k-icon-button"" href=""javascript:void(0)"">
                    <span class=""k-icon k-font-icon k-i-edit""></span>
                </a>
            </div>
            <div class=""col-auto pl-0"">
                <a id=""removeNewOrganizationPerson"" class=""k-button k-button-md k-button-rectangle k-rounded-md k-button-solid k-button-solid-base k-icon-button"" href=""javascript:void(0)"">
                    <span class=""k-icon k-font-icon k-i-delete""></span>
                </a>
            </div>
        </div>
    </div>
");
#nullable restore
#line 158 "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
          
}
else
{

#line default
#line hidden
#nullable disable
            // IdValue mode: an input group that puts the organization icon in front of the
            // multiselect.
            WriteLiteral("    <div class=\"input-with-actions\">\r\n        <div class=\"input-with-actions-control\">\r\n            <div class=\"form-group input-group w-100\">\r\n                <div class=\"input-group-prepend\" style=\"width: 100%\">\r\n                    <span class=\"input-group-text attribute-icon\" aria-hidden=\"true\"><i class=\"far ");
#nullable restore
#line (161,103)-(161,143) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
                                                                                              Write(PelbefenIcon.UserManagement.Organization);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"></i></span>\r\n                    ");
#nullable restore
#line (162,21)-(174,73) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
               // The multiselect is bound to IdValueList; it shows OrganizationName, submits each
               // entry's Id and filters with contains. Its HTML id is Model.HtmlControlId, which
               // the add and edit scripts use to find it.
               Write(Html.Kendo().MultiSelectFor(x => x.IdValueList)
                                            .DataTextField("OrganizationName")
                                            .DataValueField("Id")
                                            .Filter("contains")
                                            .Placeholder(SharedLocalizer["Select..."].Value)
                                            .DataSource(x =>
                                            {
                                                x.Ajax().Read(r =>
                                                {
                                                    // Each read calls the All action of
                                                    // OrganizationPersons with IdValue as its id.
                                                    r.Action("All", "OrganizationPersons", new { id = (Guid?)Model.IdValue });
                                                });
                                            })
.HtmlAttributes(new { style = "width: 100%", id = Model.HtmlControlId }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                </div>\r\n            </div>\r\n        </div>\r\n        ");
#nullable restore
#line (177,10)-(177,200) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
   // The add button calls the suffixed add function, and its label joins the localized text with
   // the field's label.
   Write(Html.InputActionButton("OrganizationPerson_AddNew", PelbefenIcon.Common.Add, SharedLocalizer["Add new"].Value + ": " + Model.Label, "personOrganizationPersonAddNew_" + jsSuffix + "()", true, false));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n        ");
#nullable restore
#line (178,10)-(178,240) "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
   // The edit button calls the suffixed edit function and, unlike the add button, passes
   // InputActionRequiresValue.Any.
   Write(Html.InputActionButton("OrganizationPerson_EditNew", PelbefenIcon.Common.Edit, SharedLocalizer["Edit"].Value + ": " + Model.Label, "personOrganizationPersonEdit_" + jsSuffix + "()", true, false, requiresValue: InputActionRequiresValue.Any));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n");
#nullable restore
#line 180 "/Views/Partial/AttributeDefinition/PersonAttributes/PersonOrganizationPersonAttributeView.cshtml"
}

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These services are set on the page before it renders; default! only silences the null
        /// checks until then.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM> Html { get; private set; } = default!;
        #nullable disable
        /// <summary>
        /// A single runner executes the tag helpers of every element on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #nullable restore
        /// <summary>
        /// Shared by all three hidden inputs, setting type to hidden in double quotes.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "hidden", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Fixed id of the JSON input, given as an HtmlString so it is written unchanged.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("serializedOrganizationPerson"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
