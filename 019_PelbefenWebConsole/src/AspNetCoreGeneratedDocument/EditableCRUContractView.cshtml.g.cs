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

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"327ea0cf3e4aa7c5c0fe43b0eea4499e3cd370c7ba52b24467c8981fe5043b0f", @"/Views/Partial/CRUContracts/EditableCRUContractView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/CRUContracts/EditableCRUContractView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed partial class Views_Partial_CRUContracts_EditableCRUContractView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Document.CRUContractFormVM>
    #nullable disable
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("stepIconTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("text-danger"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/CRUContracts/_ContractOrganization.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_4 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/CRUContracts/_ContractChangeRow.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer = null;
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Document.CRUContractFormVM> Html { get; private set; }

        #pragma warning disable 1998
        private async Task RenderStepIconTemplateAsync()
        {
            WriteLiteral("\r\n    <span class=\"fa #= icon #\"></span>\r\n");
        }
        #pragma warning restore 1998

        private void AddSteps(global::Kendo.Mvc.UI.Fluent.StepperStepFactory s)
        {
            s.Add().Label(SharedLocalizer["Step 1"].Value).IconTemplateId("stepIconTemplate").Icon("fa-1").Selected(true);
            s.Add().Label(SharedLocalizer["Step 2"].Value).IconTemplateId("stepIconTemplate").Icon("fa-2");
            s.Add().Label(SharedLocalizer["Step 3"].Value).IconTemplateId("stepIconTemplate").Icon("fa-3");
            s.Add().Label(SharedLocalizer["Step 4"].Value).IconTemplateId("stepIconTemplate").Icon("fa-4");
        }

        private void ContractNumberLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(Localizer["Contract number*"].Value);
        }

        private void WithoutContractNumberLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content(Localizer["Without contract number"].Value);
        }

        private void ConclusionDateLabel(global::Kendo.Mvc.UI.Fluent.DatePickerLabelSettingsBuilder l)
        {
            l.Content(Localizer["Date of conclusion*"].Value);
        }

        private void DataEntryMethodLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content(Localizer["Sposób wprowadzenia danych*"].Value);
        }

        private void PeriodNumberLabel(global::Kendo.Mvc.UI.Fluent.NumericTextBoxLabelSettingsBuilder<int> l)
        {
            l.Content(Localizer["Period - number*"].Value);
        }

        private void UnitTypeLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content(Localizer["Unit type"].Value);
        }

        private void CountryLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content(SharedLocalizer["Country"].Value);
        }

        private void NameLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Name"].Value + "*");
        }

        private void StreetLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Street"].Value);
        }

        private void CityLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["City"].Value + "*");
        }

        private void HouseNumberLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["House number"].Value + "*");
        }

        private void CommuneLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Commune"].Value + "*");
        }

        private void ApartmentNumberLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Apartment number"].Value);
        }

        private void CountyLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["County"].Value + "*");
        }

        private void ZipCodeLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Zip code"].Value + "*");
        }

        private void ProvinceLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content(SharedLocalizer["Province"].Value + "*");
        }

        private void ContractSubjectLabel(global::Kendo.Mvc.UI.Fluent.TextAreaLabelSettingsBuilder l)
        {
            l.Content(Localizer["Contract subject*"].Value);
        }

        private static IEnumerable<global::Microsoft.AspNetCore.Mvc.ModelBinding.ModelError> GetErrors(global::Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateEntry v)
        {
            return v.Errors;
        }

        private static void StepperEvents(global::Kendo.Mvc.UI.Fluent.StepperEventBuilder events)
        {
            events.Select("onStepSelect");
        }

        private static void WithoutContractNumberEvents(global::Kendo.Mvc.UI.Fluent.DropDownListEventBuilder e)
        {
            e.Change("withoutContractNumberChange");
        }

        private static void IndefinitePeriodEvents(global::Kendo.Mvc.UI.Fluent.CheckBoxEventBuilder e)
        {
            e.Change("onIsIndefinitePeriodChange");
        }

        private static void PeriodTypeEvents(global::Kendo.Mvc.UI.Fluent.DropDownListEventBuilder e)
        {
            e.Change("onPeriodTypeChange");
        }

        private static void PeriodFromLabel(global::Kendo.Mvc.UI.Fluent.DatePickerLabelSettingsBuilder l)
        {
            l.Content("Okres na jaki umowa została zawarta \"od\"");
        }

        private static void PeriodToLabel(global::Kendo.Mvc.UI.Fluent.DatePickerLabelSettingsBuilder l)
        {
            l.Content("Okres na jaki umowa została zawarta \"do\"");
        }

        private static void ContractPartyClassLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content("Rodzaj strony umowy");
        }

        private static void RegonLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content("REGON*");
        }

        private static void NipLabel(global::Kendo.Mvc.UI.Fluent.TextBoxLabelSettingsBuilder<string> l)
        {
            l.Content("NIP");
        }

        private static int GetPartyIndex(Pelbefen.Web.Console.Models.Core.CRUContract.CRUContractPartyVM x)
        {
            return x.Index;
        }

        private static void DisableSubjectVisibilityEvents(global::Kendo.Mvc.UI.Fluent.DropDownListEventBuilder e)
        {
            e.Change("disableContractSubjectVisChange");
        }

        private static void DisableSubjectVisibilityLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content("Wyłącz jawność przedmiotu umowy");
        }

        private static void EditSubjectDisclosureEvents(global::Kendo.Mvc.UI.Fluent.ButtonEventBuilder e)
        {
            e.Click("editSubjectDisclosure");
        }

        private static void DisableValueVisibilityEvents(global::Kendo.Mvc.UI.Fluent.DropDownListEventBuilder e)
        {
            e.Change("disableContractValueVisChange");
        }

        private static void DisableValueVisibilityLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content("Wyłącz jawność wartości przedmiotu umowy");
        }

        private static void EditSubjectValueDisclosureEvents(global::Kendo.Mvc.UI.Fluent.ButtonEventBuilder e)
        {
            e.Click("editSubjectValueDisclosure");
        }

        private static void NetValueLabel(global::Kendo.Mvc.UI.Fluent.NumericTextBoxLabelSettingsBuilder<decimal> l)
        {
            l.Content("Wartość umowy netto*");
        }

        private static void ValueDescriptionLabel(global::Kendo.Mvc.UI.Fluent.TextAreaLabelSettingsBuilder l)
        {
            l.Content("Opis wartości umowy");
        }

        private static void PublicFinancingLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content("Czy umowa jest finansowana ze środków, o których mowa w art. 5 ust. 1 pkt 2–3 ustawy o finansach publicznych?");
        }

        private static int GetChangeIndex(Pelbefen.Web.Console.Models.Core.Document.CRUContractChangeVM x)
        {
            return x.Index;
        }

        private static void StatusEvents(global::Kendo.Mvc.UI.Fluent.DropDownListEventBuilder e)
        {
            e.Change("onStatusChange");
        }

        private static void StatusLabel(global::Kendo.Mvc.UI.Fluent.DropDownListLabelSettingsBuilder l)
        {
            l.Content("Status umowy*");
        }

        private static void EndDateLabel(global::Kendo.Mvc.UI.Fluent.DatePickerLabelSettingsBuilder c)
        {
            c.Content("Data zakończenia umowy");
        }
    }
}
#pragma warning restore 1591
