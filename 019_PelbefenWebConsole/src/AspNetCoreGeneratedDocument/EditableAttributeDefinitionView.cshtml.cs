/*
 * Renders the form for creating or editing an attribute definition from an
 * AttributeDefinitionFormVM, together with an inline script that shows only the settings that fit
 * the chosen data type. Each render gets a fresh formUid. The outer div's id, every Kendo event
 * string and the script's closure all use it to find their own container, and the script publishes
 * its handlers on that container as formActions. The server fixes the layout from the model
 * (Module, IsIssueAttribute, UserDefined, whether Id is set). The script's renderUI then toggles
 * the hidden attribute of sections as the data type, control type and custom datasource change.
 * Small local helpers run every ASP.NET Core tag helper through one shared begin, run, write and
 * end sequence.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AttributeDefinition;
    using Pelbefen.Shared.Common;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor;
    using HtmlAttributeValueStyle = Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle;
    using TagHelperAttribute = Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute;
    using TagMode = Microsoft.AspNetCore.Razor.TagHelpers.TagMode;

    internal sealed partial class Views_Partial_AttributeDefinition_EditableAttributeDefinitionView : RazorPage<AttributeDefinitionFormVM>
    {
        /// <summary>
        /// Writes the markup strictly from top to bottom. The script block comes before the Kendo
        /// widgets, so formActions is already stored on the container when the widgets whose event
        /// strings call it are created.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Joined with each call's numeric suffix in RunTagHelperAsync to give every tag helper
            // scope its own id. The suffixes only need to differ from each other within this
            // method.
            const string tagHelperIdPrefix = "f4094bafa58c841cdf7eb576c5b97d204416ad601967b83b83a1153d14d546cf";

            WriteLiteral("\r\n");

            // Null for user-defined attributes and the text readonly for system ones. Its only use
            // is as the Required HTML attribute of the control-type dropdown below.
            string readonlyVal = Model!.Attribute!.UserDefined ? null : "readonly";
            // The culture only chooses which help page the mask label links to: LanguageCode.EN_US
            // gets the second address, and every other culture keeps the first.
            var currentCulture = User.GetCulture();
            var maskLinkDocs = "https://help.pelbefen.com/index/zgoszenie-atrybuty#Zgłoszenie-atrybuty-Nowyatrybutzgłoszenia";
            if(currentCulture == LanguageCode.EN_US)
            {
                maskLinkDocs = "https://help.pelbefen.com/pelbefen-en/ticket-attributes#Ticket-attributes-Newticketattribute";
            }
            // Sets up the calculation-formula editor with the field name from Html.NameFor and the
            // current formula, then hands it to the horizon-editor view component in the
            // data-format section. Height and SingleLine keep it to one 32-pixel line.
            var editor = new HorizonEditor(
                Html.NameFor(m => m.Attribute.CalculationFormula),
                Model.Attribute.CalculationFormula, "attributeCalculationFormula",
                "attributeCalculationFormulaTheme")
            {
                Height = "32px",
                SingleLine = true
            };

            // Bound to the Currency dropdown as plain strings, so each code is both the text shown
            // and the value posted, and the list order is the order users see.
            List<string> currencies = new List<string> { "USD", "EUR", "GBP", "CHF", "JPY", "PLN", "SEK", "NOK", "DKK", "CZK", "HUF", "RON", "CNY", "HKD", "SGD", "INR", "KRW", "TWD", "THB", "MYR", "IDR", "CAD", "AUD", "NZD", "BRL", "MXN", "ARS", "CLP", "COP", "AED", "SAR", "ILS", "QAR", "ZAR", "EGP", "NGN", "TRY", "UAH", "RUB" };

            // The N format gives 32 hex digits without hyphens, so the value can go straight into
            // an element id, a CSS selector and a quoted JavaScript string. Every selector in the
            // script and in the widget event strings starts from form-container-{formUid}, so two
            // copies of this form on one page neither read nor toggle each other's fields.
            var formUid = Guid.NewGuid().ToString("N");

            WriteLiteral("\r\n<div id=\"form-container-");
            Write(formUid);
            WriteLiteral("\">\r\n    ");
            // Posts the existing Id back. It is empty for a new attribute, and the same test on Id
            // is how the script's isEdit flag tells create from edit.
            await HiddenInputAsync("12547", m => m.Attribute.Id);

            // The alphaNumericOnly handler is bound on document with a selector, so it also covers
            // inputs added later. On each input event it strips every character outside A–Z, a–z
            // and 0–9, turning ab-1 c into ab1c. Everything after it runs inside an immediately
            // invoked function, so uid, $context, isInitialized, cfg and state belong to this form
            // instance only.
            WriteLiteral(@"

    <script>
        $(document).on(""input"", "".alphaNumericOnly"", function () {
            if(this.value != null){
                this.value = this.value.replace(/[^A-Za-z0-9]/g, """");
            }
        });

        (function () {
            const uid = '");
            // Ties the script to the div opened above. $context is the jQuery object that every
            // later lookup searches within.
            Write(formUid);
            WriteLiteral(@"';
            const $context = $(`#form-container-${uid}`);
            let isInitialized = false;
        
            // Stałe konfiguracyjne
            const cfg = {
                DataType: {
                    TEXT: '");
            // Enum members are written as integers inside quotes because Kendo's value() returns
            // strings and renderUI compares with ===. A bare number here would never equal the
            // string read back from a dropdown.
            Write((int)AttributeDataType.String);
            WriteLiteral(@"',
                    DICTIONARY_REFERENCE: '");
            Write((int)AttributeDataType.DictionaryReference);
            WriteLiteral(@"',
                    DICTIONARY_VALUE: '");
            Write((int)AttributeDataType.DictionaryValue);
            WriteLiteral(@"',
                    DESCRIPTIVE: '");
            Write((int)AttributeDataType.Descriptive);
            WriteLiteral(@"',
                    NUMERIC: '");
            Write((int)AttributeDataType.Numeric);
            WriteLiteral(@"',
                    DECIMAL: '");
            Write((int)AttributeDataType.Decimal);
            WriteLiteral(@"',
                    DATE_TIME: '");
            Write((int)AttributeDataType.DateTime);
            WriteLiteral(@"',
                    RELATION_AUTO_CREATOR: '");
            Write((int)AttributeDataType.CIRelationMapper);
            WriteLiteral(@"'
                },
                ControlType: {
                    MULTISELECT: '");
            // Both of these control types allow several values, and either one makes renderUI show
            // the maximum-count field.
            Write((int)ControlType.SelectMultiple);
            WriteLiteral(@"',
                    CHECKBOXGROUP: '");
            Write((int)ControlType.CheckBoxGroup);
            WriteLiteral(@"',
                    SINGLE_LINE: '");
            Write((int)ControlType.SingleLine);
            WriteLiteral(@"'
                },
                CustomDatasource: {
                    CONFIGURATION_ITEMS: '");
            // This is the only datasource value that changes the layout: together with the
            // dictionary-reference type, it turns on the relation-type section.
            Write((int)AttributeCustomDatasourceType.ConfigurationItems);
            WriteLiteral(@"'
                }
            };
        
            const state = {
                isEdit: ");
            // isEdit is true whenever the model already has an Id. In that case onDataTypeSelected
            // keeps the current control type when it rereads the list, instead of resetting to the
            // first entry.
            Write(Model.Attribute.Id != null ? "true" : "false");
            WriteLiteral(@",
                systemAttributeCode: '");
            // systemAttributeCode drives the special cases in renderUI. AssetUsedBy hides the
            // control-type field. IssueWorkTime hides max length, control type and the data-type
            // field itself. IssueConfigurationItems shows the relation type, and any code in
            // maxCountSystemCodes shows the maximum count.
            Write(Model.Attribute.SystemAttributeCode);
            WriteLiteral(@"',
                userDefined: ");
            // bool.ToString gives True or False, and lowering it makes a valid JavaScript boolean
            // literal. The suggestValues section appears only when this is true.
            Write(Model.Attribute.UserDefined.ToString().ToLower());
            // toggle shows an element by removing its hidden attribute and hides it by setting an
            // empty one, so sections marked hidden in the markup stay hidden until renderUI
            // decides otherwise. updateFormulaCompletionItems sends no request unless the type
            // value is numeric or decimal.
            WriteLiteral(@",
                maxCountSystemCodes: ['IssueAssets', 'IssueConfigurationItems', 'IssuePersons', 'DocumentPersons', 'CIRelationMapper']
            };
        
            // Funkcja pomocnicza do przełączania widoczności
            function toggle(selector, condition) {
                const $el = $context.find(selector);
                condition ? $el.removeAttr('hidden') : $el.attr('hidden', '');
            }
        
            // Funkcja pobierająca atrybuty numeric i decimal dla pola formuły (atrybutu wyliczającego)
            function updateFormulaCompletionItems(dataTypeId) {
                if (dataTypeId === cfg.DataType.NUMERIC || dataTypeId === cfg.DataType.DECIMAL) {
                    $.ajax({
                        url: '/Calculations/GetNumericAttributesForFormula',
                        type: 'GET',
                        data: {
                            businessObject: '");
            // Together with currentAttributeId, this limits the hint request to attributes of the
            // same business object. The value sits inside a quoted string, so a null property
            // becomes an empty parameter.
            Write(Model.Attribute.BusinessObject);
            WriteLiteral(@"',
                            currentAttributeId: '");
            // For a new attribute Id is null and Write emits nothing, so the request sends an
            // empty currentAttributeId.
            Write(Model.Attribute.Id);
            // The success handler stores the response in window.horizonEditorsData under the input
            // id. If the editor is already registered in window.horizonEditors it updates it at
            // once, and it also raises a document event, so hints reach the editor whether it
            // starts before or after the answer. renderUI returns early until the data-type widget
            // exists, then derives flags from the three dropdown values and toggles each section.
            // The ready callback sets isInitialized and renders once the widget exists, and the 50
            // ms timer renders again in case it did not exist yet.
            WriteLiteral(@"',
                        },
                        success: function (response) {
                            const inputId = 'Attribute_Calculation_Formula';
        
                            if (!window.horizonEditorsData) { window.horizonEditorsData = {}; }
                            window.horizonEditorsData[inputId] = response;
        
                            // Jeśli komponent Monaco już zdążył się zainicjalizować, aktualizujemy go natychmiast
                            if (window.horizonEditors && window.horizonEditors[inputId]) {
                                window.horizonEditors[inputId].updateCompletionItems(response);
                            }
        
                            // Rzucamy zdarzenie dla pewności
                            $(document).trigger(`horizon-editor-${inputId}-update`, [response]);
                        },
                        error: function (err) {
                            console.error(""Error while retrieving calculation formula hints."", err);
                        }
                    });
                }
            }
        
            // Główna funkcja sterująca interfejsem
            function renderUI() {
                const dataTypeDD = $context.find(""#Attribute_DataTypeId"").data(""kendoDropDownList"");
                const controlTypeDD = $context.find(""#Attribute_ControlTypeId"").data(""kendoDropDownList"");
                const customDatasourceDD = $context.find(""#Attribute_CustomDatasourceType"").data(""kendoDropDownList"");
        
                if (!dataTypeDD) return;
        
                const dataType = String(dataTypeDD.value() || '');
                const controlType = String(controlTypeDD?.value() || '');
                const customDatasource = String(customDatasourceDD?.value() || '');
        
                const isDictionary = dataType === cfg.DataType.DICTIONARY_REFERENCE || dataType === cfg.DataType.DICTIONARY_VALUE;
                const isDescriptive= dataType === cfg.DataType.DESCRIPTIVE;
                const isDictionaryReference = dataType === cfg.DataType.DICTIONARY_REFERENCE;
                const isDictionaryValue = dataType === cfg.DataType.DICTIONARY_VALUE;
                const isDecimal = dataType === cfg.DataType.DECIMAL;
                const isCIRelationMapper = dataType === cfg.DataType.RELATION_AUTO_CREATOR;
        
                const hasControlTypes = dataType === cfg.DataType.TEXT || dataType === cfg.DataType.DATE_TIME || isDictionary || isDescriptive;
                const isAssetUsedBy = state.systemAttributeCode === 'AssetUsedBy';
        
                toggle('#controlType', hasControlTypes && !isAssetUsedBy);
                toggle('#controlContent', dataType === cfg.DataType.DESCRIPTIVE);
        
                const isNumeric = dataType === cfg.DataType.NUMERIC;
                toggle('#dataFormat', isNumeric);
                // Wywołujemy dociąganie danych przy renderowaniu/zmianie typu danych
                if (isNumeric && isInitialized) {
                    updateFormulaCompletionItems(dataType);
                }
                toggle('#maxLength', dataType === cfg.DataType.TEXT && state.systemAttributeCode !== 'IssueWorkTime');
                toggle('#divUniqueExcludes', dataType === cfg.DataType.TEXT);
                toggle('#suggestValues', dataType === cfg.DataType.TEXT && state.userDefined);
        
                const showMask = (dataType === cfg.DataType.TEXT) || (controlType === cfg.ControlType.SINGLE_LINE);
                toggle('#maskAttribute', showMask);
                toggle('#regexAttribute', dataType === cfg.DataType.TEXT);
        
                toggle('#currencyDiv', isDecimal);
                toggle('#dictionaryDefinition', isDictionary);
                toggle('#customDatasourceType', isDictionaryReference);
                toggle('#customValueDatasourceType', isDictionaryValue);
        
                const isMaxCountCode = state.maxCountSystemCodes.includes(state.systemAttributeCode);
                const isMultiControl = controlType === cfg.ControlType.MULTISELECT || controlType === cfg.ControlType.CHECKBOXGROUP;
                toggle('#maxCount', isMaxCountCode || isMultiControl || isCIRelationMapper);
        
                const isCiCustomDatasource = isDictionaryReference && customDatasource === cfg.CustomDatasource.CONFIGURATION_ITEMS;
                const isCiRelation = state.systemAttributeCode === 'IssueConfigurationItems' ||
                                     dataType === 'CIRelationMapper' ||
                                     isCIRelationMapper ||
                                     isCiCustomDatasource;
        
                toggle('#relationType', isCiRelation);
        
                const showAdvancedSection = hasControlTypes || isCiRelation || isDictionary || isDecimal || isNumeric || showMask || isMaxCountCode || isDescriptive;
                toggle('#advancedSection', showAdvancedSection);
        
                if (state.systemAttributeCode === 'IssueWorkTime') {
                    toggle('#controlType', false);
                    toggle('#dataType', false);
                }
            }
        
            // Handlery zdarzeń
            function onDataTypeSelected(e) {
                const dataType = String(e.dataItem.Id);
                if (dataType !== cfg.DataType.DICTIONARY_REFERENCE && dataType !== cfg.DataType.DICTIONARY_VALUE) {
                    const dictDD = $context.find(""#dictionaryDefinitionDD"").data(""kendoDropDownList"");
                    if (dictDD) dictDD.select(0);
                }
        
                const controlTypeDD = $context.find(""#Attribute_ControlTypeId"").data(""kendoDropDownList"");
                if (controlTypeDD) {
                    const currentControlType = controlTypeDD.value() || null;
                    const data = { 'dataType': dataType, 'controlType': state.isEdit ? currentControlType : null };
        
                    // Poprawione przeładowanie kaskadowe Kendo
                    controlTypeDD.dataSource.read(data);
                    if (!state.isEdit) {
                        controlTypeDD.select(0);
                    }
                }
                renderUI();
            }
        
            function onControlTypeBound(e) {
                if (e.sender.selectedIndex === -1) {
                    e.sender.select(0);
                }
                if (isInitialized) {
                    renderUI();
                }
            }
        
            function onDecimalPointChange(e) {
                const numeric = $context.find(""#decimalPoint"").data(""kendoNumericTextBox"");
                if (numeric) {
                    $context.find(""#Attribute_DecimalPoint"").val(""n"" + numeric.value());
                }
            }
        
            // Przycisk dodawania słownika
            function addNewDictionary() {
                var v = new CRUDView();
                v.windowName = 'WindowAddDictionaryDefinition';
                v.controllerName = 'DictionaryDefinitions';
                v.createWindowTitle = translate('New dictionary definition');
                v.onSaveSuccess = function () {
                    new _Window('WindowAddDictionaryDefinition').close();
                    $context.find(""#dictionaryDefinitionDD"").data(""kendoDropDownList"")?.dataSource.read();
                }
                v.createNewModal();
            }

            // Przycisk edycji słownika
            function editDictionary() {
                const dictDD = $context.find(""#dictionaryDefinitionDD"").data(""kendoDropDownList"");
                var val = dictDD ? dictDD.value() : null;
                if (val) {
                    var v = new CRUDView();
                    v.windowName = 'WindowAddDictionaryDefinition';
                    v.controllerName = 'DictionaryDefinitions';
                    v.editWindowTitle = translate('Edit');
                    v.onSaveSuccess = function () {
                        new _Window('WindowAddDictionaryDefinition').close();
                        dictDD.dataSource.read();
                    }
                    v.editModal(val);
                }
            }

            // Ekspozycja akcji dla widoku i Kendo
            $context.data('formActions', {
                renderUI: renderUI,
                onDataTypeSelected: onDataTypeSelected,
                onControlTypeBound: onControlTypeBound,
                onDecimalPointChange: onDecimalPointChange,
                addNewDictionary: addNewDictionary,
                editDictionary: editDictionary
            });

            // Kendo Ready Init
            $context.ready(function () {
                const dataTypeDD = $context.find(""#Attribute_DataTypeId"").data(""kendoDropDownList"");
                if (dataTypeDD) {
                    isInitialized = true;
                    renderUI();
                }
            });
        
            setTimeout(renderUI, 50);
        })();
    </script>

    ");
            // These three values have no visible control but are posted with the form. UserDefined
            // and SystemAttributeCode are also written into the script's state above.
            await HiddenInputAsync("31776", m => m.Attribute.UserDefined);
            WriteLiteral("\r\n    ");
            await HiddenInputAsync("33533", m => m.Attribute.SystemAttributeCode);
            WriteLiteral("\r\n    ");
            await HiddenInputAsync("35298", m => m.IsIssueAttribute);

            WriteLiteral("\r\n\r\n    <div class=\"form-group\">\r\n        ");
            await LabelAsync("37092", m => m.Attribute.Name, __tagHelperAttribute_1);
            WriteLiteral("\r\n        ");
            // Name can be edited only for user-defined attributes. For system attributes the text
            // box is read-only, just as readonlyVal marks them.
            await RunTagHelperAsync("kendo-textbox", TagMode.StartTagAndEndTag, "38727", context =>
            {
                var textBox = CreateTagHelper<Kendo.Mvc.TagHelpers.TextBoxTagHelper>();
                context.Add(textBox);
                textBox.For = ModelExpressionProvider.CreateModelExpression(ViewData, m => m.Attribute.Name);
                context.AddTagHelperAttribute("for", textBox.For, HtmlAttributeValueStyle.DoubleQuotes);
                textBox.Readonly = !Model.Attribute.UserDefined;
                context.AddTagHelperAttribute("readonly", textBox.Readonly, HtmlAttributeValueStyle.DoubleQuotes);
                context.AddHtmlAttribute(__tagHelperAttribute_2);
            });
            WriteLiteral("\r\n        ");
            await ValidationMessageAsync("41254", m => m.Attribute.Name);

            WriteLiteral("\r\n    </div>\r\n\r\n    <div class=\"form-group\">\r\n        ");
            await LabelAsync("43011", m => m.Attribute.Label, __tagHelperAttribute_1);
            WriteLiteral("\r\n        ");
            // Label is edited through a partial whose name comes from __tagHelperAttribute_4, with
            // For bound to Attribute.Label.
            await RunTagHelperAsync("partial", TagMode.SelfClosing, "44647", context =>
            {
                var partial = CreateTagHelper<PartialTagHelper>();
                context.Add(partial);
                partial.Name = (string)__tagHelperAttribute_4.Value;
                context.AddTagHelperAttribute(__tagHelperAttribute_4);
                partial.For = ModelExpressionProvider.CreateModelExpression(ViewData, m => m.Attribute.Label);
                context.AddTagHelperAttribute("for", partial.For, HtmlAttributeValueStyle.DoubleQuotes);
            });
            WriteLiteral("\r\n        ");
            await ValidationMessageAsync("46404", m => m.Attribute.Label);

            WriteLiteral("\r\n    </div>\r\n\r\n    <div id=\"dataType\" class=\"form-group\">\r\n        ");
            await LabelAsync("48178", m => m.Attribute.DataTypeId, __tagHelperAttribute_1);
            WriteLiteral("\r\n        ");
            // Options come from Model.DataTypes on the server, so no request is needed, and
            // renderUI and the control-type read data look this widget up by the id
            // Attribute_DataTypeId. On select, onDataTypeSelected resets the dictionary dropdown
            // to index 0, the option label, when the new type is not a dictionary type. It then
            // rereads the control types for the new type, selects the first one when creating, and
            // finally calls renderUI.
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.DataTypeId)
                    .BindTo(Model.DataTypes)
                    .DataValueField("Id")
                    .DataTextField("DisplayName")
                    .Events(e => e.Select("function(e) { $('#form-container-' + '" + formUid + "').data('formActions').onDataTypeSelected(e); }"))
                    .HtmlAttributes(new { @style = "width: 100%", @id = "Attribute_DataTypeId" }));
            WriteLiteral("\r\n        ");
            await ValidationMessageAsync("50798", m => m.Attribute.DataTypeId);

            // renderUI shows this wrapper whenever any flag that owns a section inside it is true,
            // and hides it otherwise.
            WriteLiteral("\r\n    </div>\r\n\r\n    <div id=\"advancedSection\">\r\n        <div class=\"mt-3 p-3 border rounded\">\r\n            <div class=\"small text-muted mb-3\">\r\n                ");
            Write(Localizer["Additional settings depend on type"]);
            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"controlType\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("53114", m => m.Attribute.ControlTypeId, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            // Options come from GetControlTypesFiltered in EnumerationDynamics rather than a fixed
            // list, so they depend on the chosen data type. After each load, onControlTypeBound
            // selects the first item when none is selected and calls renderUI once the form is
            // initialized. A change also calls renderUI, because control type affects the mask and
            // maximum-count sections.
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.ControlTypeId)
                    .DataValueField("Id")
                    .HtmlAttributes(new { @Style = "width: 100%", @Required = readonlyVal, @id = "Attribute_ControlTypeId" })
                    .DataTextField("DisplayName")
                    .DataSource(s => {
                        s.Read(r =>
                        {
                            r.Action("GetControlTypesFiltered", "EnumerationDynamics");
                            // The default read data sends the current data type and the control
                            // type the page was rendered with. onDataTypeSelected calls read with
                            // its own object, which carries the control type only in edit mode.
                            r.Data("function() { return { 'dataType': $('#form-container-" + formUid + " #Attribute_DataTypeId').data('kendoDropDownList').value(), 'controlType': '" + Model.Attribute.ControlTypeId + "' }; }");
                        });
                    })
                    .Events(e => e
                        .Change("function(e) { $('#form-container-' + '" + formUid + "').data('formActions').renderUI(); }")
                        .DataBound("function(e) { $('#form-container-" + formUid + "').data('formActions').onControlTypeBound(e); }")));
            WriteLiteral("\r\n                ");
            await ValidationMessageAsync("56102", m => m.Attribute.ControlTypeId);

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"relationType\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("57919", m => m.Attribute.CIRelationTypeId, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            // Shown by renderUI for the IssueConfigurationItems system code, for the
            // relation-mapper data type, or for a dictionary reference whose custom datasource is
            // configuration items.
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.CIRelationTypeId)
                    .DataValueField("Id")
                    .DataTextField("DisplayName")
                    .OptionLabel(SharedLocalizer["Select..."].Value)
                    .DataSource(ReadCIRelationTypes)
                    .HtmlAttributes(new { @style = "width: 100%" }));
            WriteLiteral("\r\n                ");
            await ValidationMessageAsync("60319", m => m.Attribute.CIRelationTypeId);
            WriteLiteral("\r\n\r\n");

            // Only the CMDB module offers the dependent-attribute choice. It is loaded from
            // GetBaseList in CIAttributeDefinitions and displayed by LabelTranslated.
            if (Model!.Module == MHModule.CMDB)
            {
                WriteLiteral("                    <div class=\"mt-3\">\r\n                        ");
                await LabelAsync("62420", m => m.Attribute.DependentCIAttributeId, __tagHelperAttribute_1);
                WriteLiteral("\r\n                        ");
                Write(Html.InfoIconTooltip(Localizer["DependentCIAttributeIdTooltip"].Value));
                WriteLiteral("\r\n\r\n                        ");
                Write(
                    Html.Kendo().DropDownListFor(x => x.Attribute.DependentCIAttributeId)
                        .DataValueField("Id")
                        .DataTextField("LabelTranslated")
                        .OptionLabel(SharedLocalizer["Select..."].Value)
                        .DataSource(s => s.Read(r => r.Action("GetBaseList", "CIAttributeDefinitions")))
                        .HtmlAttributes(new { @style = "width:100%" }));
                WriteLiteral("\r\n                        ");
                await ValidationMessageAsync("65299", m => m.Attribute.DependentCIAttributeId);
                WriteLiteral("\r\n                    </div>\r\n");
            }
            WriteLiteral("\r\n");

            // Also rendered outside CMDB when SyncCIRelations is already true, so an existing
            // setting stays visible and editable in other modules.
            if (Model!.Module == MHModule.CMDB || Model.Attribute.SyncCIRelations)
            {
                WriteLiteral("                    <div class=\"my-3\">\r\n                        ");
                Write(Html.Kendo().CheckBoxFor(x => x.Attribute.SyncCIRelations));
                WriteLiteral("\r\n                    </div>\r\n                    ");
                await LabelAsync("68147", m => m.Attribute.AttributeValueIsRelationParent, __tagHelperAttribute_1);
                WriteLiteral("\r\n");
                // The options carry bool.TrueString and bool.FalseString, and the selected value
                // is the property's ToString, which yields the same True or False text. A true
                // property therefore preselects the parent option.
                Write(
                    Html.Kendo().DropDownListFor(x => x.Attribute.AttributeValueIsRelationParent)
                        .DataTextField("Text")
                        .DataValueField("Value")
                        .BindTo(new List<SelectListItem>
                        {
                            new SelectListItem() { Text = Localizer["The value of this attribute is the parent object of the relationship"].Value, Value = bool.TrueString },
                            new SelectListItem() { Text = Localizer["The value of this attribute is the child object of the relationship"].Value, Value = bool.FalseString }
                        })
                        .Value(Model.Attribute.AttributeValueIsRelationParent.ToString()));
            }

            // Shown for both dictionary data types. onDataTypeSelected resets this dropdown to its
            // option label when the type changes to anything else.
            WriteLiteral("            </div>\r\n\r\n            <div id=\"dictionaryDefinition\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("71144", m => m.Attribute.DictionaryDefinitionId, __tagHelperAttribute_1);
            WriteLiteral("\r\n                <div class=\"input-with-actions mb-3\">\r\n                    <div class=\"input-with-actions-control\">\r\n                        ");
            // The script's select, add and edit functions look this widget up by the id
            // dictionaryDefinitionDD. The list is disabled as soon as the model has either custom
            // datasource type set. Contains filtering matches typed text anywhere in a name.
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.DictionaryDefinitionId)
                    .HtmlAttributes(new { @style = "width: 100%", @id = "dictionaryDefinitionDD" })
                    .DataValueField("Id")
                    .DataTextField("Name")
                    .OptionLabel(SharedLocalizer["Select..."].Value)
                    .Filter(FilterType.Contains)
                    .DataSource(s =>
                    {
                        s.Read(r => r.Action("SelectList", "DictionaryDefinitions"));
                    })
                    .Enable(Model.Attribute.CustomDatasourceType == null && Model.Attribute.CustomValueDatasourceType == null));
            WriteLiteral("\r\n                    </div>\r\n                    ");
            // Writes DictionaryDefinitionId a second time as a hidden input. Browsers do not
            // submit disabled controls, so this keeps the current value in the posted form when
            // the dropdown above is disabled.
            await HiddenInputAsync("74031", m => m.Attribute.DictionaryDefinitionId);
            WriteLiteral("\r\n                    ");
            // Both buttons find their form with closest on the form-container- id prefix instead
            // of formUid, which reaches the nearest enclosing instance. addNewDictionary opens a
            // create window for DictionaryDefinitions; after a save it closes the window and
            // reloads the dictionary list so the new entry can be picked.
            Write(Html.InputActionButton(
                id: "addNewDictionary",
                icon: PelbefenIcon.Common.Add,
                text: SharedLocalizer["Add new"].Value + ": " + Html.DisplayNameFor(x => x.Attribute.DictionaryDefinitionId),
                onClick: "$(this).closest('[id^=form-container-]').data('formActions').addNewDictionary()"
            ));
            WriteLiteral("\r\n                    ");
            // editDictionary does nothing while the dropdown has no value. Otherwise it opens the
            // edit window for the selected id and reloads the list after a save, so renamed
            // entries show their new names.
            Write(Html.InputActionButton(
                id: "editDictionary",
                icon: PelbefenIcon.Common.Edit,
                text: SharedLocalizer["Edit"].Value + ": " + Html.DisplayNameFor(x => x.Attribute.DictionaryDefinitionId),
                onClick: "$(this).closest('[id^=form-container-]').data('formActions').editDictionary()",
                requiresValue: InputActionRequiresValue.Any
            ));
            WriteLiteral("\r\n                </div>\r\n                ");
            Write(Html.Kendo().CheckBoxFor(x => x.Attribute.ItemsSideBySide));

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"customDatasourceType\" class=\"form-group\" hidden>\r\n");
            // For issue attributes the type is chosen in a dropdown with the id
            // Attribute_CustomDatasourceType, which renderUI reads. Other attributes post the
            // model value through a hidden input; no Kendo widget exists there, so renderUI treats
            // the datasource as empty. The option values are hand-written strings and must match
            // the enum integer that cfg writes for configuration items. The dropdown is enabled
            // only while Id has no value, so the choice is fixed after creation.
            if (Model.IsIssueAttribute)
            {
                WriteLiteral("                    ");
                await LabelAsync("77960", m => m.Attribute.CustomDatasourceType, __tagHelperAttribute_1);
                WriteLiteral("\r\n");
                Write(
                    Html.Kendo().DropDownListFor(x => x.Attribute.CustomDatasourceType)
                        .Events(e => e.Change("function(e) { $('#form-container-' + '" + formUid + "').data('formActions').renderUI(); }"))
                        .BindTo(new List<SelectListItem>
                        {
                            new SelectListItem() { Text = SharedLocalizer["Assets"].Value, Value = "0" },
                            new SelectListItem() { Text = SharedLocalizer["Configuration items"].Value, Value = "1" },
                            new SelectListItem() { Text = SharedLocalizer["Persons"].Value, Value = "2" },
                            new SelectListItem() { Text = SharedLocalizer["Location structure"].Value, Value = "3" },
                            new SelectListItem() { Text = SharedLocalizer["Organizational structure"].Value, Value = "4" },
                        })
                        .DataValueField("Value")
                        .DataTextField("Text")
                        .OptionLabel(SharedLocalizer["Select..."].Value)
                        .HtmlAttributes(new { @style = "width:100%;", @id = "Attribute_CustomDatasourceType" })
                        .Enable(!Model.Attribute.Id.HasValue));
            }
            else
            {
                WriteLiteral("                    ");
                await HiddenInputAsync("81628", m => m.Attribute.CustomDatasourceType);
                WriteLiteral("\r\n");
            }

            WriteLiteral("            </div>\r\n\r\n            <div id=\"customValueDatasourceType\" class=\"form-group\" hidden>\r\n");
            // Same pattern as the custom datasource above, with a single option, Departments,
            // posted as 0. The section itself is shown only for the dictionary-value data type.
            if (Model.IsIssueAttribute)
            {
                WriteLiteral("                    ");
                await LabelAsync("84066", m => m.Attribute.CustomValueDatasourceType, __tagHelperAttribute_1);
                WriteLiteral("\r\n");
                Write(
                    Html.Kendo().DropDownListFor(x => x.Attribute.CustomValueDatasourceType)
                        .Events(e => e.Change("function(e) { $('#form-container-' + '" + formUid + "').data('formActions').renderUI(); }"))
                        .BindTo(new List<SelectListItem>
                        {
                            new SelectListItem() { Text = SharedLocalizer["Departments"].Value, Value = "0" },
                        })
                        .DataValueField("Value")
                        .DataTextField("Text")
                        .OptionLabel(SharedLocalizer["Select..."].Value)
                        .HtmlAttributes(new { @style = "width:100%;", @id = "Attribute_CustomValueDatasourceType" })
                        .Enable(!Model.Attribute.Id.HasValue));
            }
            else
            {
                WriteLiteral("                    ");
                await HiddenInputAsync("87267", m => m.Attribute.CustomValueDatasourceType);
                WriteLiteral("\r\n");
            }

            WriteLiteral("            </div>\r\n\r\n            <div id=\"controlContent\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("89406", m => m.Attribute.Content, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            // Shown only for the descriptive data type. The toolbar is cleared first and then
            // rebuilt, so only the listed formatting tools appear.
            Write(
                Html.Kendo().EditorFor(x => x.Attribute.Content)
                    .HtmlAttributes(new { @style = "width: 100%;height:auto" })
                    .Tools(tools => tools
                        .Clear()
                        .Undo().Redo()
                        .FontName()
                        .FontSize()
                        .Bold().Italic().Underline().Strikethrough()
                        .FormatPainter()
                        .ForeColor().BackColor()
                        .Subscript().Superscript()
                        .ViewHtml()
                    ));

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"dataFormat\" class=\"form-group\" hidden>\r\n");
            // Turns the stored format string into a digit count for the spinner below. For n2,
            // which contains no null, the n is removed and 2 is shown. A null property makes the
            // whole test null, which ?? turns into false, giving 0. A value containing null also
            // falls back to 0. The result then goes through Double.Parse.
            string decimalPoint = !Model.Attribute.DecimalPoint?.Contains("null") ?? false
                ? Model.Attribute.DecimalPoint?.Replace("n", "") ?? "0"
                : "0";
            WriteLiteral("                <label class=\"control-label\">");
            Write(Localizer["Decimal point"].Value);
            WriteLiteral("</label>\r\n                ");
            // This hidden input carries the DecimalPoint that is posted. onDecimalPointChange
            // finds it by the id Attribute_DecimalPoint and writes n followed by the spinner
            // value, so choosing 3 posts n3, the form that the parsing above reads back as 3.
            await HiddenInputAsync("92997", m => m.Attribute.DecimalPoint, __tagHelperAttribute_5);
            WriteLiteral("\r\n                ");
            // Min 0, step 1 and no decimals keep the value a whole, non-negative count. The name
            // DecimalPoint differs from the hidden field's name, and the value reaches that field
            // only through the change handler.
            Write(
                Html.Kendo().NumericTextBox<double>()
                    .Name("DecimalPoint")
                    .Min(0).Step(1).Decimals(0)
                    .HtmlAttributes(new { @Style = "width: 100%;", @Id = "decimalPoint" })
                    .Value(Double.Parse(decimalPoint))
                    .Format("n0")
                    .Events(e => e.Change("function(e) { $('#form-container-' + '" + formUid + "').data('formActions').onDecimalPointChange(e); }")));

            WriteLiteral("\r\n\r\n                <div class=\"mt-3\">\r\n                    ");
            // renderUI requests hints for this editor only for the numeric data type and only
            // after initialization. It fetches them again on every renderUI call while numeric is
            // selected.
            await LabelAsync("95941", m => m.Attribute.CalculationFormula, __tagHelperAttribute_1);
            WriteLiteral("\r\n                    ");
            Write(Html.InfoIconTooltip(Localizer["CalculationFormulaTooltip"].Value));
            WriteLiteral("\r\n\r\n                    ");
            // The hidden CalculationFormula input sits next to the horizon editor, which was
            // created with the same NameFor value and the current formula.
            await HiddenInputAsync("97974", m => m.Attribute.CalculationFormula);
            WriteLiteral("\r\n                    ");
            await RunTagHelperAsync("vc:horizon-editor", TagMode.StartTagAndEndTag, "100529", context =>
            {
                var horizonEditor = CreateTagHelper<__Generated__HorizonEditorViewComponentTagHelper>();
                context.Add(horizonEditor);
                horizonEditor.editor = editor;
                context.AddTagHelperAttribute("editor", horizonEditor.editor, HtmlAttributeValueStyle.DoubleQuotes);
            });

            // Everything down to the icon input sits inside this one container. The maxLength
            // toggle therefore shows or hides min and max length, letter case, uniqueness,
            // exclusions and icon together: only for the text data type, and never for
            // IssueWorkTime.
            WriteLiteral("\r\n                </div>\r\n            </div>\r\n\r\n            <div id=\"maxLength\" hidden>\r\n                <div class=\"form-group\">\r\n                    ");
            await LabelAsync("102202", m => m.Attribute.MaxLength, __tagHelperAttribute_1);
            WriteLiteral("\r\n                    ");
            Write(
                Html.Kendo().NumericTextBoxFor(x => x.Attribute.MaxLength)
                    .Min(0)
                    .Step(1)
                    .Format("n0")
                    .HtmlAttributes(new { @class = "w-100" }));
            WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group\">\r\n                    ");
            await LabelAsync("104460", m => m.Attribute.MinLength, __tagHelperAttribute_1);
            WriteLiteral("\r\n                    ");
            Write(
                Html.Kendo().NumericTextBoxFor(x => x.Attribute.MinLength)
                    .Min(0)
                    .Step(1)
                    .Format("n0")
                    .HtmlAttributes(new { @class = "w-100" }));
            WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group\">\r\n                    ");
            // IsUppercase and IsLowercase are posted from these hidden inputs. The dropdown below
            // only edits the two together and is not bound to the model itself.
            Write(Html.HiddenFor(x => x.Attribute.IsUppercase));
            WriteLiteral("\r\n                    ");
            Write(Html.HiddenFor(x => x.Attribute.IsLowercase));
            WriteLiteral("\r\n\r\n                    <label class=\"control-label\">");
            Write(Localizer["Automatic capitalization"]);
            WriteLiteral("</label>\r\n                    ");
            // The initial mode is upper when IsUppercase is set, even if IsLowercase is also set;
            // lower when only IsLowercase is set; and none otherwise. On change, jQuery's val
            // writes each comparison as the text true or false. Choosing lower writes false to
            // IsUppercase and true to IsLowercase, and none writes false to both.
            Write(
                Html.Kendo().DropDownList()
                    .Name("LetterCaseMode")
                    .DataTextField("Text")
                    .DataValueField("Value")
                    .Value(Model.Attribute.IsUppercase ? "upper" : (Model.Attribute.IsLowercase ? "lower" : "none"))
                    .BindTo(new[]
                    {
                        new { Text = SharedLocalizer["BoolValueNone"].Value, Value = "none" },
                        new { Text = ModelAttributeDefinitionLocalizer["Is uppercase"].Value, Value = "upper" },
                        new { Text = ModelAttributeDefinitionLocalizer["Is lowercase"].Value, Value = "lower" }
                    })
                    .Events(e => e.Change("function(e) { const v=this.value(); $('#form-container-'+'" + formUid + "').find('#" + Html.IdFor(m => m.Attribute.IsUppercase) + "').val(v==='upper'); $('#form-container-'+'" + formUid + "').find('#" + Html.IdFor(m => m.Attribute.IsLowercase) + "').val(v==='lower'); }")));
            WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group\">\r\n                    ");
            Write(Html.Kendo().CheckBoxFor(x => x.Attribute.Unique));
            // The separator ; lets the autocomplete hold several exclusions in one string.
            // renderUI toggles this group on its own, but it only shows while its enclosing
            // container is visible.
            WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group\" id=\"divUniqueExcludes\">\r\n                    ");
            await LabelAsync("109544", m => m.Attribute.UniqueExcludes, __tagHelperAttribute_6);
            WriteLiteral("\r\n                    ");
            Write(
                Html.Kendo().AutoCompleteFor(x => x.Attribute.UniqueExcludes)
                    .Separator(";")
                    .HtmlAttributes(new { @style = "width:100%;" }));
            WriteLiteral("\r\n                </div>\r\n                <div class=\"form-group\">\r\n                    ");
            await LabelAsync("111699", m => m.Attribute.Icon, __tagHelperAttribute_6);
            WriteLiteral("\r\n                    ");
            await InputAsync("113347", m => m.Attribute.Icon, __tagHelperAttribute_7, __tagHelperAttribute_8);

            // Shown for the system codes in maxCountSystemCodes, for the multiselect and
            // checkbox-group control types, and for the relation-mapper data type.
            WriteLiteral("\r\n                </div>\r\n            </div>\r\n\r\n            <div id=\"maxCount\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("115185", m => m.Attribute.MaxCount, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            Write(
                Html.Kendo().NumericTextBoxFor(x => x.Attribute.MaxCount)
                    .HtmlAttributes(new { @style = "width: 100%;" })
                    .Min(0)
                    .Step(1)
                    .Format("n0"));

            // Unlike the sections around it, this div has no hidden attribute in the markup. It
            // stays visible until renderUI first runs and hides it for every type except decimal.
            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"currencyDiv\" class=\"form-group\">\r\n                ");
            await LabelAsync("117454", m => m.Attribute.Currency, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.Currency)
                    .BindTo(currencies)
                    .HtmlAttributes(new { @style = "width: 100%" })
                    .OptionLabel(SharedLocalizer["Select..."].Value));
            WriteLiteral("\r\n                ");
            await ValidationMessageAsync("119646", m => m.Attribute.DataTypeId);

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"suggestValues\" class=\"form-group\" hidden>\r\n                ");
            // Shown only for text attributes that are user-defined, based on the lower-cased
            // UserDefined flag in the script state.
            Write(Html.Kendo().CheckBoxFor(x => x.Attribute.SuggestValues));

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"maskAttribute\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("121912", m => m.Attribute.Mask, __tagHelperAttribute_1);
            WriteLiteral("\r\n                <a href=\"");
            // The label link and the tooltip link both use the culture-specific address chosen at
            // the top.
            Write(maskLinkDocs);
            WriteLiteral("\" target=\"_blank\" style=\"color: var(--theme-base-text);\">\r\n                    ");
            Write(Html.InfoIconTooltip("<a href=\"" + maskLinkDocs + "\" target=\"_blank\" style=\"color: var(--theme - base - text); \">help.pelbefen.com</a>"));
            WriteLiteral("\r\n                </a>\r\n                ");
            await InputAsync("124541", m => m.Attribute.Mask, __tagHelperAttribute_7);
            WriteLiteral("\r\n                ");
            await ValidationMessageAsync("126179", m => m.Attribute.Mask);

            WriteLiteral("\r\n            </div>\r\n\r\n            <div id=\"regexAttribute\" class=\"form-group\" hidden>\r\n                ");
            await LabelAsync("127990", m => m.Attribute.Regex, __tagHelperAttribute_1);
            WriteLiteral("\r\n                ");
            await InputAsync("129635", m => m.Attribute.Regex, __tagHelperAttribute_7);
            WriteLiteral("\r\n                ");
            await ValidationMessageAsync("131274", m => m.Attribute.Regex);

            WriteLiteral("\r\n            </div>\r\n\r\n        </div>\r\n    </div>\r\n\r\n    <div class=\"mt-3 p-3 border rounded\">\r\n        <div class=\"small text-muted mb-3\">\r\n            ");
            Write(Localizer["Basic settings"]);
            WriteLiteral("\r\n        </div>\r\n\r\n        <div class=\"form-group\">\r\n            ");
            Write(Html.Kendo().CheckBoxFor(x => x.Attribute.Required));
            WriteLiteral("\r\n        </div>\r\n\r\n        <div class=\"form-group\">\r\n            ");
            Write(Html.Kendo().CheckBoxFor(x => x.Attribute.IsVisibleOutsideForm));
            WriteLiteral("\r\n        </div>\r\n\r\n        <details class=\"form-group\"");
            // The tooltip group starts expanded when the attribute already has tooltip text, so an
            // existing value is not hidden behind a closed summary.
            if (!string.IsNullOrEmpty(Model.Attribute.ToolTip))
            {
                WriteLiteral(" open=\"open\"");
            }
            WriteLiteral(">\r\n            <summary class=\"control-label\">\r\n                ");
            Write(ModelAttributeDefinitionLocalizer["ToolTip"]);
            WriteLiteral("\r\n            </summary>\r\n\r\n            <div class=\"pt-2 mb-4 ml-4\">\r\n                <div class=\"form-group\">\r\n                    ");
            await LabelAsync("135365", m => m.Attribute.ToolTip, __tagHelperAttribute_1);
            WriteLiteral("\r\n\r\n                    <div class=\"row align-items-center\">\r\n                        <div class=\"col\">\r\n                            ");
            await InputAsync("137137", m => m.Attribute.ToolTip, __tagHelperAttribute_7);
            WriteLiteral("\r\n                        </div>\r\n                        <div class=\"col-auto\">\r\n                            ");
            // The partial named by __tagHelperAttribute_9 receives the string Attribute.ToolTip as
            // its model, not the tooltip value.
            await RunTagHelperAsync("partial", TagMode.SelfClosing, "138876", context =>
            {
                var partial = CreateTagHelper<PartialTagHelper>();
                context.Add(partial);
                partial.Name = (string)__tagHelperAttribute_9.Value;
                context.AddTagHelperAttribute(__tagHelperAttribute_9);
                partial.Model = "Attribute.ToolTip";
                context.AddTagHelperAttribute("model", partial.Model, HtmlAttributeValueStyle.SingleQuotes);
            });
            WriteLiteral("\r\n                        </div>\r\n                    </div>\r\n\r\n                    ");
            await ValidationMessageAsync("140649", m => m.Attribute.ToolTip);
            WriteLiteral("\r\n                </div>\r\n\r\n                <div class=\"form-group\">\r\n                    ");
            await LabelAsync("142446", m => m.Attribute.TooltipType, __tagHelperAttribute_1);
            WriteLiteral("\r\n\r\n                    ");
            // The values 0 and 1 are posted as strings, and the widget's events are set up by
            // ConfigureTooltipTypeEvents.
            Write(
                Html.Kendo().DropDownListFor(x => x.Attribute.TooltipType)
                    .Events(ConfigureTooltipTypeEvents)
                    .BindTo(new List<SelectListItem>
                    {
                        new SelectListItem { Text = Localizer["TextBelow"].Value, Value = "0" },
                        new SelectListItem { Text = Localizer["IconNextToLabel"].Value, Value = "1" }
                    })
                    .DataValueField("Value")
                    .DataTextField("Text")
                    .HtmlAttributes(new { @style = "width:100%;" }));
            WriteLiteral("\r\n\r\n                    ");
            await ValidationMessageAsync("145241", m => m.Attribute.TooltipType);
            WriteLiteral("\r\n                </div>\r\n            </div>\r\n        </details>\r\n\r\n\r\n");

            // The value display template field exists only in the CMDB module, like the
            // dependent-attribute field above.
            if (Model!.Module == MHModule.CMDB)
            {
                WriteLiteral("            <div class=\"form-group\">\r\n            ");
                await LabelAsync("147370", m => m.Attribute.ValueDisplayTemplate, __tagHelperAttribute_1);
                WriteLiteral("\r\n            ");
                Write(Html.InfoIconTooltip(Localizer["ValueDisplayTemplateTooltip"].Value));
                WriteLiteral("\r\n            ");
                await InputAsync("149388", m => m.Attribute.ValueDisplayTemplate, __tagHelperAttribute_7);
                WriteLiteral("\r\n            ");
                await ValidationMessageAsync("151038", m => m.Attribute.ValueDisplayTemplate);
                WriteLiteral("\r\n        </div>   \r\n");
            }

            WriteLiteral("\r\n        <div class=\"form-group\">\r\n            ");
            await LabelAsync("153078", m => m.Attribute.OrderIndex, __tagHelperAttribute_1);
            WriteLiteral("\r\n            ");
            // Accepts whole numbers from 0 upward, shown without decimals.
            Write(
                Html.Kendo().NumericTextBoxFor(x => x.Attribute.OrderIndex)
                    .Min(0)
                    .Step(1)
                    .HtmlAttributes(new { @style = "width: 100%;" })
                    .Format("n0"));
            WriteLiteral("\r\n        </div>\r\n\r\n        <div class=\"form-group\">\r\n            ");
            await LabelAsync("155300", m => m.Attribute.ExternalKey, __tagHelperAttribute_1);
            WriteLiteral("\r\n            ");
            await InputAsync("156947", m => m.Attribute.ExternalKey, __tagHelperAttribute_7);
            WriteLiteral("\r\n            ");
            await ValidationMessageAsync("158588", m => m.Attribute.ExternalKey);
            WriteLiteral("\r\n        </div>\r\n\r\n        <div class=\"form-group mb-0\">\r\n            ");
            // The Id appears as plain text after its label. Writing a null Id emits nothing, so a
            // new attribute shows an empty value.
            await LabelAsync("160370", m => m.Attribute.Id, __tagHelperAttribute_1);
            WriteLiteral(":\r\n            <label class=\"control-label\">");
            Write(Model.Attribute.Id);
            WriteLiteral(@"</label>
        </div>
    </div>
</div>

<style>
    .gap-2 > * {
        margin-right: 0.5rem;
    }

        .gap-2 > *:last-child {
            margin-right: 0;
        }
</style>");

            // Every tag helper here goes through this sequence. Begin opens a scope under the
            // prefix plus the suffix, with a child-content delegate that writes nothing. configure
            // creates the helpers and records their attributes, and the runner executes them. If
            // no helper changed the content, SetOutputContentAsync fills it from that empty child
            // content. The finished element is then written, and End closes the scope. Begin and
            // End must stay paired because the scope manager nests scopes.
            async Task RunTagHelperAsync(string tagName, TagMode tagMode, string uniqueIdSuffix, Action<TagHelperExecutionContext> configure)
            {
                var context = __tagHelperScopeManager.Begin(tagName, tagMode, tagHelperIdPrefix + uniqueIdSuffix, () => Task.CompletedTask);
                configure(context);
                await __tagHelperRunner.RunAsync(context);
                if (!context.Output.IsContentModified)
                {
                    await context.SetOutputContentAsync();
                }
                Write(context.Output);
                __tagHelperScopeManager.End();
            }

            // Emits a label whose asp-for is bound to the given expression, plus the one HTML
            // attribute the caller passes. Every call here passes __tagHelperAttribute_1 or
            // __tagHelperAttribute_6.
            Task LabelAsync<TValue>(string uniqueIdSuffix, Expression<Func<AttributeDefinitionFormVM, TValue>> expression, TagHelperAttribute htmlAttribute) =>
                RunTagHelperAsync("label", TagMode.StartTagAndEndTag, uniqueIdSuffix, context =>
                {
                    var label = CreateTagHelper<LabelTagHelper>();
                    context.Add(label);
                    label.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
                    context.AddTagHelperAttribute("asp-for", label.For, HtmlAttributeValueStyle.DoubleQuotes);
                    context.AddHtmlAttribute(htmlAttribute);
                });

            // Like InputAsync, but the input type is fixed from __tagHelperAttribute_0, which is
            // set on the helper and also recorded as an attribute. Any extra attributes are
            // appended in the order given.
            Task HiddenInputAsync<TValue>(string uniqueIdSuffix, Expression<Func<AttributeDefinitionFormVM, TValue>> expression, params TagHelperAttribute[] htmlAttributes) =>
                RunTagHelperAsync("input", TagMode.SelfClosing, uniqueIdSuffix, context =>
                {
                    var input = CreateTagHelper<InputTagHelper>();
                    context.Add(input);
                    input.InputTypeName = (string)__tagHelperAttribute_0.Value;
                    context.AddTagHelperAttribute(__tagHelperAttribute_0);
                    input.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
                    context.AddTagHelperAttribute("asp-for", input.For, HtmlAttributeValueStyle.DoubleQuotes);
                    foreach (var attribute in htmlAttributes)
                    {
                        context.AddHtmlAttribute(attribute);
                    }
                });

            // Sets no InputTypeName, so the input tag helper picks the type from the expression's
            // model metadata. Extra attributes, such as __tagHelperAttribute_7, are added in the
            // order given.
            Task InputAsync<TValue>(string uniqueIdSuffix, Expression<Func<AttributeDefinitionFormVM, TValue>> expression, params TagHelperAttribute[] htmlAttributes) =>
                RunTagHelperAsync("input", TagMode.SelfClosing, uniqueIdSuffix, context =>
                {
                    var input = CreateTagHelper<InputTagHelper>();
                    context.Add(input);
                    input.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
                    context.AddTagHelperAttribute("asp-for", input.For, HtmlAttributeValueStyle.DoubleQuotes);
                    foreach (var attribute in htmlAttributes)
                    {
                        context.AddHtmlAttribute(attribute);
                    }
                });

            // Emits a span holding the expression's validation message, always with
            // __tagHelperAttribute_3 added.
            Task ValidationMessageAsync<TValue>(string uniqueIdSuffix, Expression<Func<AttributeDefinitionFormVM, TValue>> expression) =>
                RunTagHelperAsync("span", TagMode.StartTagAndEndTag, uniqueIdSuffix, context =>
                {
                    var validationMessage = CreateTagHelper<ValidationMessageTagHelper>();
                    context.Add(validationMessage);
                    validationMessage.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
                    context.AddTagHelperAttribute("asp-validation-for", validationMessage.For, HtmlAttributeValueStyle.DoubleQuotes);
                    context.AddHtmlAttribute(__tagHelperAttribute_3);
                });
        }
    }
}
#pragma warning restore 1591
