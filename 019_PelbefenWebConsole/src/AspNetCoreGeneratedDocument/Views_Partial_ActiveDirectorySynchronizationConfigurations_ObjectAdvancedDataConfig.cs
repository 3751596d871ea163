/*
 * Renders a partial form for editing directory-service synchronization settings held in a
 * DirectoryServiceSynchronizationConfigurationPageVM. The form is an object-type drop-down
 * followed by six panels: organizational units, users, computers, groups, domains and
 * configuration items. Each panel is a Kendo tab strip whose controls bind to paths under
 * Model.Config. ExecuteAsync writes the markup in document order, and each tab body is a lambda
 * that uses PushWriter/PopWriter to send its output into the writer Kendo supplies. Model-bound
 * inputs, labels and validation messages go through WriteInputAsync, WriteLabelAsync and
 * WriteValidationMessageAsync, which all end in RunTagHelperAsync and share one execution-context
 * field, so each tag-helper run must finish before the next starts. An inline script supports the
 * two editable grids and shows or hides the prefix/suffix option according to the assignee-groups
 * mask.
 */
#pragma warning disable 1591


namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
#nullable restore
    // These attributes tie the class to its view source and to the shared _ViewImports file by
    // SHA-256 checksum and path. The Identifier metadata is the view path MVC uses to locate this
    // page.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"677206c9010325b0a61790ec7937933745a27e8d59aea679a34493f1bf850945", @"/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml")]
    #nullable disable
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_ActiveDirectorySynchronizationConfigurations_ObjectAdvancedDataConfig : Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>
    {
        /// <summary>
        /// Combined with each call's unique suffix, this prefix forms the unique id that the scope
        /// manager gives to every tag-helper occurrence. Each call site passes a different suffix,
        /// and a new call needs one that no other call uses.
        /// </summary>
        private const string TagHelperUniqueIdPrefix = "677206c9010325b0a61790ec7937933745a27e8d59aea679a34493f1bf850945";

        /// <summary>
        /// These attribute instances are static and shared by every render and every call site.
        /// They are only read, passed as params arrays and added to the execution context one by
        /// one.
        /// </summary>
        private static readonly TagHelperAttribute FormControlClass = new TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute TextDangerClass = new TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("text-danger"), HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The mr-2 variants leave room between the identification name input, its message and the
        /// data-type drop-down that sit in one flex row.
        /// </summary>
        private static readonly TagHelperAttribute FormControlInlineClass = new TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control mr-2"), HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The auto width lets the identification name input share the flex row with the data-type
        /// drop-down instead of taking the whole line.
        /// </summary>
        private static readonly TagHelperAttribute AutoWidthStyle = new TagHelperAttribute("style", new global::Microsoft.AspNetCore.Html.HtmlString("width:auto;"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute TextDangerInlineClass = new TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("text-danger mr-2"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute ControlLabelClass = new TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("control-label"), HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Gives the assignee-groups mask input the exact id that the inline script selects with
        /// $("#assigneeGroupsMaskId"). If either side is renamed, the show/hide behaviour stops
        /// working.
        /// </summary>
        private static readonly TagHelperAttribute AssigneeGroupsMaskIdAttribute = new TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("assigneeGroupsMaskId"), HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// Holds the context of the tag helper currently running. Every RunTagHelperAsync call sets
        /// it through Begin and restores it through End, so calls must be awaited one after another
        /// and never interleaved.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the processing of each tag helper added to a context. One instance is reused for
        /// the whole page render.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the lazily built scope manager below. It stays null until the first
        /// tag helper runs.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The manager wraps the page's writing-scope methods. It is built on first use, so
                // a render that runs no tag helper never creates one.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// These fields are replaced by a fresh instance on every call of the matching Write*Async
        /// method. They only hold the instance currently being run.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.LabelTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole form top to bottom. Kendo builders passed to Write are HTML content and
        /// are written as-is, while strings such as Localizer[...].Value are HTML-encoded by Write.
        /// The method needs a non-null Model, Model.Config and Model.Config.AdvancedOptions.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 7 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
           
	// IsNullOrEmpty treats a whitespace-only mask as not empty, so in that case the prefix/suffix
	// option starts visible. The client change handler matches this, since it compares the raw
	// value with '' without trimming.
	bool isGroupMaskEmpty = string.IsNullOrEmpty(Model.Config.AdvancedOptions.AssigneeGroupsNameMask);

#line default
#line hidden
#nullable disable
            // The script defines the helpers the grid cell templates call and wires the
            // assignee-mask input. _collection caches value-to-text lookups per key, so each
            // foreign-key column's value list is scanned once per page load. In the jQuery change
            // handler, an empty mask hides the block with id removePrefixSuffixId and any other
            // value shows it.
            WriteLiteral("\r\n<script>\r\n\tfunction _indexOf(dataItem, gridName) {\r\n\tvar g = new Grid(gridName)\r\n\treturn g.indexOf(dataItem);\r\n\t}\r\n\r\n\tvar _collection = [];\r\n\tfunction _getTextByValue(data, columnIndex, keyName, gridName) {\r\n\tvar g = new Grid(gridName);\r\n\treturn g.getTextByValue(data, columnIndex, keyName, _collection);\r\n\t}\r\n\r\n\tfunction toggleElementVisibility(inputId, elementId) {\r\n\r\n\t\tconst inputElement = document.getElementById(inputId);\r\n\t\tconst targetElement = $(\"#\" + elementId);\r\n\t\tconsole.log(targetElement);\r\n\t\tif (!inputElement || !targetElement) {\r\n\t\t\treturn;\r\n\t\t}\r\n\r\n\t\tinputElement.addEventListener('input', () => {\r\n\t\t\tif (inputElement.value.trim() === '') {\r\n\t\t\t\ttarget.hide();\r\n\t\t\t} else {\r\n\t\t\t\ttarget.show();\r\n\t\t\t}\r\n\t\t});\r\n\t}\r\n\r\n\t\t$(document).ready(function () {\r\n\r\n\t\t\tdocument.addEventListener(\'DOMContentLoaded\', () => {\r\n\t\t\t\ttoggleElementVisibility('assigneeGroupsMaskId', 'removePrefixSuffixId');\r\n\t\t\t});\r\n\r\n\t\t\t$(\"#assigneeGroupsMaskId\").change(function(){\r\n\t\t\t\tif( $(this).val() === ''){\r\n\t\t\t\t\t$(\"#removePrefixSuffixId\").hide();\r\n\t\t\t\t}\r\n\t\t\t\telse\r\n\t\t\t\t\t$(\"#removePrefixSuffixId\").show();\r\n\t\t\t});\r\n\r\n\t\t\tif('");
            // Writing the bool produces "True" or "False" inside the quoted JavaScript literal.
            // For example, a null mask makes the script compare 'True' === 'True', which hides the
            // prefix/suffix block when the page loads.
            Write(isGroupMaskEmpty);
            // getTextByValueAdvancedOptions reads the Kendo grid by the same name given to the
            // role-mapping grid below. On first use for a key it copies the column's values into
            // _collection[keyName], mapping value to text, and then returns the text for
            // data[keyName]. indexAdvancedOptions returns the row's position in that grid's data
            // source, or -1 if the item is absent.
            WriteLiteral("' === 'True'){\r\n\t\t\t\t $(\"#removePrefixSuffixId\").hide();\r\n\t\t\t}\r\n\t});\r\n\r\n\tfunction getTextByValueAdvancedOptions(data, columnIndex, keyName) {\r\n\t\tvar dGrid = $(\"#Config_AdvancedOptions_UserGroupDefaultRoleMappings\").data(\"kendoGrid\");\r\n\t\tvaluesCollection = dGrid.options.columns[columnIndex].values;\r\n\r\n\t\tif (!_collection[keyName]) {\r\n\t\t\t_collection[keyName] = {};\r\n\t\t\tfor (var value in valuesCollection) {\r\n\t\t\t\t_collection[keyName][valuesCollection[value].value] = valuesCollection[value].text;\r\n\t\t\t}\r\n\t\t}\r\n\t\treturn _collection[keyName][data[keyName]];\r\n\t}\r\n\r\n\r\n\tfunction indexAdvancedOptions(dataItem) {\r\n\t\tvar data = $(\"#Config_AdvancedOptions_UserGroupDefaultRoleMappings\").data(\"kendoGrid\").dataSource.data();\r\n\t\treturn data.indexOf(dataItem);\r\n\t}\r\n\t\r\n</script>\r\n\r\n<div class=\"form-group\">\r\n\t<label class=\"control-label\">");
#nullable restore
#line 64 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
            // Only the plain string value is written, so Write HTML-encodes the localized text.
            Write(Localizer["Object type"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</label>\r\n\t");
#nullable restore
#line 65 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
// The item values 0 to 5 match the order of the panels below, and "0" (organizational units) is
// preselected, matching the one panel that is not hidden. A change raises the client function
// DirectoryServiceObjectType_Change.
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().DropDownList().Name("DirectoryServiceObjectType").DataTextField("Text").DataValueField("Value").Events(e => e.Change("DirectoryServiceObjectType_Change")).BindTo(new List<SelectListItem>()
	{
		new SelectListItem() { Text = SharedLocalizer["Organizational Unit (OU)"].Value, Value = "0" },
		new SelectListItem() { Text = SharedLocalizer["User / Person"].Value, Value = "1" },
		new SelectListItem() { Text = SharedLocalizer["Computer"].Value, Value = "2" },
		new SelectListItem() { Text = SharedLocalizer["Group"].Value, Value = "3" },
		new SelectListItem() { Text = SharedLocalizer["Domain"].Value, Value = "4" },
		new SelectListItem() { Text = SharedLocalizer["Configuration item"].Value, Value = "5" }
	}).Value("0").HtmlAttributes(new { style = "width: 100%" }));

#line default
#line hidden
#nullable disable
            // This organizational-unit panel is the only one rendered without the hidden
            // attribute, in line with the drop-down's initial value "0".
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"ouObjectConfig\" class=\"objectConfig\">\r\n\t");
#nullable restore
#line 77 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
// Every tab strip gets its own Name, which Kendo uses as the element id. The names must stay
// distinct across the six panels on the page.
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip1").Items(tabstrip =>
	{
		// Content receives a HelperResult whose callback Kendo runs with its own writer. The
		// Selected(true) tab is the one open when the strip first shows.
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			// Sends every following Write and WriteLiteral into Kendo's writer instead of the page
			// output. The matching PopWriter must run at the end of the lambda, or the rest of the
			// page would go to the wrong writer.
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// CheckBoxFor takes its name and id from the expression path, so the posted value
			// binds back to Config.ObjectsSynchronize.SynchronizeOUs.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.ObjectsSynchronize.SynchronizeOUs).Label(Localizer["Synchronize organizational units"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n");
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs).Label(Localizer["Automatically create or update organizational units in ITManager"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t");
			// Restores the page writer that PushWriter replaced.
			PopWriter();
		}));
		// Each Identification tab follows the same pattern: a filter text box with its validation
		// message, then an identification name box beside a data-type drop-down.
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t\t");
			// The string is the unique-id suffix for this tag-helper occurrence. The input tag
			// helper derives name, id and value from Config.ObjectFilters.FilterOUs, so the field
			// posts back to that property.
			await WriteInputAsync("16439", m => m.Config.ObjectFilters.FilterOUs, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t\t");
			// The span is filled with any model-state error for the same property, so the
			// expression must match the one given to the input above.
			await WriteValidationMessageAsync("18176", m => m.Config.ObjectFilters.FilterOUs, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t\t");
			// Both the inline class and the auto-width style are added to this input as HTML
			// attributes.
			await WriteInputAsync("20574", m => m.Config.ObjectsIdentification.IdentificationOUs.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t\t");
			await WriteValidationMessageAsync("22419", m => m.Config.ObjectsIdentification.IdentificationOUs.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t\t");
			// GetEnumSelectList builds one item per DirectoryServiceDataType member, with the item
			// value taken from the member's integer value. DataTextField and DataValueField point
			// the drop-down at those items' Text and Value.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationOUs.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            // The user panel, like every panel after it, starts hidden.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"userObjectConfig\" class=\"objectConfig\" hidden>\r\n\t");
#nullable restore
#line 128 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
// This strip's name has no number, unlike the others. It must still not clash with any other strip
// name on the page.
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip").Items(tabstrip =>
	{
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.ObjectsSynchronize.SynchronizePersons).Label(Localizer["Synchronize persons"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.SynchronizeUserTechnicalAccounts).Label(Localizer["Synchronize user technical accounts"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts).Label(Localizer["Not sync disabled user accounts"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t\t\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			// Each CheckBoxFor posts its value under the path in its expression, so moving a box
			// between tabs does not change how it binds.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled).Label(Localizer["Mark unsynchronized people, user accounts, and contacts as inactive"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t\t\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.UpdatePersonOrganization).Label(Localizer["Update the organization assigned to the person"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems).Label(Localizer["Automatically create configuration items"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons).Label(Localizer["Automatically create or update people in ITManager"].Value));
			WriteLiteral("\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t");
			// Writes a label tag helper for DefaultLanguage. Its text comes from the property's
			// display metadata, and control-label is added as the class.
			await WriteLabelAsync("29778", m => m.Config.AdvancedOptions.DefaultLanguage, ControlLabelClass);
			WriteLiteral("\r\n");
			WriteLiteral("\t\t\t\t\t");
			// The item list holds every LanguageCode member, with the value set to its integer as
			// a string and the text to its short culture string. Wrapping the list in a SelectList
			// on Value and Text and casting it back gives the IEnumerable<SelectListItem> that
			// BindTo takes. OptionLabel adds a leading "Select..." entry with no value.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().DropDownListFor(x => x.Config.AdvancedOptions.DefaultLanguage).DataTextField("Text").DataValueField("Value").BindTo(new SelectList(Enum.GetValues<Pelbefen.Shared.LanguageCode>().Select(x => new SelectListItem { Value = ((int)x).ToString(), Text = Pelbefen.Shared.LanguageCodeExtensions.GetCultureStringShort(x) }).ToList(), "Value", "Text") as IEnumerable<SelectListItem>).OptionLabel(SharedLocalizer["Select..."].Value).HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\t\r\n\t\t\t\t</div>\r\n            ");
			PopWriter();
		}));
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t\t");
			// Same filter layout as the other panels, bound to Config.ObjectFilters.FilterUsers.
			await WriteInputAsync("33948", m => m.Config.ObjectFilters.FilterUsers, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t\t");
			await WriteValidationMessageAsync("35687", m => m.Config.ObjectFilters.FilterUsers, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t\t");
			await WriteInputAsync("38087", m => m.Config.ObjectsIdentification.IdentificationUsers.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t\t");
			await WriteValidationMessageAsync("39934", m => m.Config.ObjectsIdentification.IdentificationUsers.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationUsers.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
		// The CMDB tab title is a fixed string and is not localized, unlike its sibling tabs.
		tabstrip.Add().Text("CMDB").Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\r\n                <div class=\"form-group\">\r\n                    ");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations).Label(Localizer["Automatically create relationships between configuration items based on the 'Manager' field from the directory service"].Value));
			WriteLiteral("\r\n                </div>\r\n\r\n                <div class=\"form-group\">\r\n                    ");
			// The list loads over Ajax from the All action of CIRelationTypes, with forClassTypeId
			// set to the Person code. Results are sorted by NameTranslated, DisplayName is shown
			// and Id is posted. The "contains" filter lets users narrow the list by any part of
			// the text.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId)
				.DataTextField("DisplayName")
				.DataValueField("Id")
				.Filter("contains")
				.OptionLabel(SharedLocalizer["Select..."].Value)
				.DataSource(ds =>
					ds.Ajax()
					.Read("All", "CIRelationTypes", new { forClassTypeId = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.Person })
					.Sort(s => s.Add("NameTranslated").Ascending()))
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n                    ");
			// The validation message is paired with the relation-type drop-down above through the
			// same expression.
			await WriteValidationMessageAsync("44685", m => m.Config.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId, TextDangerClass);
			WriteLiteral("\r\n                </div>\r\n\r\n            ");
			PopWriter();
		}));
		// The Others tab holds the manager-groups mask and the grid that maps organizational units
		// to user roles.
		tabstrip.Add().Text(SharedLocalizer["Others"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber).Label(Localizer["Automatically assign a location unit to a person based on the matching identification number in the organizational unit"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\t\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// No class attribute is passed here, so the params array is empty and only asp-for is
			// added.
			await WriteLabelAsync("47844", m => m.Config.AdvancedOptions.ManagerGroupsNameMask);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteInputAsync("49512", m => m.Config.AdvancedOptions.ManagerGroupsNameMask, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("51261", m => m.Config.AdvancedOptions.ManagerGroupsNameMask, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// Html.LabelFor gives the same kind of label as the label tag helper, by a different
			// route.
			Write(Html.LabelFor(c => c.Config.AdvancedOptions.OUsUserRole));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			// The grid's initial rows come from Model.Config.AdvancedOptions.OUsUserRole on the
			// server. The grid name must equal the 'AdvancedOptions_OUsUserRole' string in the
			// cell templates, because _indexOf and _getTextByValue look the grid up by that name.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().Grid<Pelbefen.Web.Console.Models.Settings.DirectoryService.DirectoryServiceOUUserRoleVM>(Model.Config.AdvancedOptions.OUsUserRole)
				.Name("AdvancedOptions_OUsUserRole")
				.ToolBar(tools =>
				{
					// The toolbar button adds an empty row. Because CreateAt(Top) is used, the new
					// row goes above the existing ones and is edited in the cell.
					tools.Create().Text(SharedLocalizer["Add new value"].Value);
				})
				.Editable(editable => editable
					.Mode(GridEditMode.InCell)
					.CreateAt(GridInsertRowPosition.Top)
				)
				.Columns(columns =>
				{
					// ForeignKey gives the column Model.UserRoleList as its value list, and
					// _getTextByValue is given column index 0 because this column comes first. The
					// hidden input posts the raw UserRoleId under
					// Config.AdvancedOptions.OUsUserRole[n].UserRoleId, where n is the row's
					// position from _indexOf. For example, the third row posts
					// OUsUserRole[2].UserRoleId.
					columns.ForeignKey(p => p.UserRoleId, Model.UserRoleList)
						.ClientTemplate("#= _getTextByValue(data, 0, 'UserRoleId', 'AdvancedOptions_OUsUserRole') #" +
						"<input class='form-control' type='hidden' name='Config.AdvancedOptions.OUsUserRole[#= _indexOf(data, 'AdvancedOptions_OUsUserRole')#].UserRoleId' value='#= UserRoleId #' />");
					// The #: form HTML-encodes OuId both in the visible text and in the hidden
					// input's value, whereas #= in the role column writes its value unencoded.
					columns.Bound(p => p.OuId).ClientTemplate(
						"#: OuId #" +
						"<input class='form-control' type='hidden' name='Config.AdvancedOptions.OUsUserRole[#= _indexOf(data, 'AdvancedOptions_OUsUserRole')#].OuId' value='#: OuId #' />");

					// Destroy removes the row from the client data source. Its hidden inputs go
					// with it, so the removed entry is not posted.
					columns.Command(command => { command.Destroy().Text(SharedLocalizer["Delete"].Value); }).Width(100);
				})
				.DataSource(dataSource =>
				{
					// With ServerOperation(false), paging, sorting and editing stay in the
					// browser. Rows reach the server only through the hidden inputs when the
					// surrounding form posts.
					dataSource.Ajax().Model(model =>
						{
							// New rows start with both fields null, so a row the user never edits
							// posts empty values.
							model.Field(p => p.OuId).DefaultValue(null as string);
							model.Field(p => p.UserRoleId).DefaultValue(null as string);
						})
						.ServerOperation(false);
				})
				.HtmlAttributes(new
				{
					style = "height: 200px;"
				}));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            // The computer panel reuses the same tab layout under the name SettingsTabStrip3.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"computerObjectConfig\" class=\"objectConfig\" hidden>\r\n\t");
#nullable restore
#line 248 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip3").Items(tabstrip =>
	{
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.ObjectsSynchronize.SynchronizeWorkstations).Label(Localizer["Synchronize workstations"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled).Label(Localizer["Mark unsynchronized workstations as inactive"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs).Label(Localizer["Automatically create or update workstations in ITManager"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t\t");
			// Filter and identification fields here bind to the computer-specific paths under
			// ObjectFilters and ObjectsIdentification.
			await WriteInputAsync("59043", m => m.Config.ObjectFilters.FilterComputers, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t\t");
			await WriteValidationMessageAsync("60786", m => m.Config.ObjectFilters.FilterComputers, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t\t\t");
			await WriteInputAsync("63196", m => m.Config.ObjectsIdentification.IdentificationComputers.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t\t\t");
			await WriteValidationMessageAsync("65049", m => m.Config.ObjectsIdentification.IdentificationComputers.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationComputers.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text("CMDB").Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations).Label(Localizer["Automatically create relationships between configuration items based on the 'ManagedBy' field from the directory service"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// Same Ajax relation-type list as on the user panel, except that forClassTypeId is the
			// Workstation code.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId)
				.DataTextField("DisplayName")
				.DataValueField("Id")
				.Filter("contains")
				.OptionLabel(SharedLocalizer["Select..."].Value)
				.DataSource(ds =>
					ds.Ajax()
					.Read("All", "CIRelationTypes", new { forClassTypeId = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.Workstation })
					.Sort(s => s.Add("NameTranslated").Ascending()))
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("69618", m => m.Config.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n            ");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            // The group panel carries the most tabs: General, Identification, CMDB and Others.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"groupObjectConfig\" class=\"objectConfig\" hidden>\r\n\t");
#nullable restore
#line 326 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip4").Items(tabstrip =>
	{
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.ObjectsSynchronize.SynchronizeUserGroups).Label(Localizer["Synchronize user groups"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.SynchronizeUserGroupsWithoutMembers).Label(Localizer["Synchronize user groups without members"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// These check boxes bind to flags under Config.AdvancedOptions, while the first box
			// binds under Config.ObjectsSynchronize.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationOfDynamicUserGroups).Label(Localizer["Automatic creation of dynamic user groups"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups).Label(Localizer["Automatic creation or updating user groups in ITM"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden).Label(Localizer["Mark synchronized user groups as hidden"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled).Label(Localizer["Mark unsynchronized user groups as disabled"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("76914", m => m.Config.ObjectFilters.FilterGroups, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("78652", m => m.Config.ObjectFilters.FilterGroups, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("81041", m => m.Config.ObjectsIdentification.IdentificationGroups.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("82887", m => m.Config.ObjectsIdentification.IdentificationGroups.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationGroups.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text("CMDB").Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems).Label(Localizer["Automatically create configuration items of type"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// A drop-down tree instead of a list lets the user pick a configuration-item type from
			// a hierarchy. It posts the node's "id" field and shows its "Name".
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownTreeFor(x => x.Config.AdvancedOptions.UserGroupConfigurationItemTypeId)
				.DataValueField("id")
				.DataTextField("Name")
				.Filter(FilterType.Contains)
				.Placeholder(SharedLocalizer["Select..."].Value)
				.DataSource(x =>
				{
					// The tree loads from the AllChildsForCIType action of AssetCITypes, with
					// forClassTypeId set to the ConfigurationItem type.
					x.Read(y => y.Action("AllChildsForCIType", "AssetCITypes", new { forClassTypeId = Pelbefen.Shared.AssetCIType.ConfigurationItem }));
				})
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("87256", m => m.Config.AdvancedOptions.UserGroupConfigurationItemTypeId, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations).Label(Localizer["Automatically create relationships between configuration items based on the 'Member' field from the directory service"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// Each relation-type drop-down on this tab sends the Person code as forClassTypeId.
			// Each one is paired with its own validation message below.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId)
				.DataTextField("DisplayName")
				.DataValueField("Id")
				.Filter("contains")
				.OptionLabel(SharedLocalizer["Select..."].Value)
				.DataSource(x =>
					x.Ajax()
					.Read("All", "CIRelationTypes", new { forClassTypeId = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.Person })
					.Sort(s => s.Add("NameTranslated").Ascending()))
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("90624", m => m.Config.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations).Label(Localizer["Automatically create relationships between configuration items based on the 'ManagedBy' field from the directory service"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId)
				.DataTextField("DisplayName")
				.DataValueField("Id")
				.Filter("contains")
				.OptionLabel(SharedLocalizer["Select..."].Value)
				.DataSource(x =>
					x.Ajax()
					.Read("All", "CIRelationTypes", new { forClassTypeId = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.Person })
					.Sort(s => s.Add("NameTranslated").Ascending()))
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("94016", m => m.Config.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n            ");
			PopWriter();
		}));
		tabstrip.Add().Text(SharedLocalizer["Others"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// These three elements bind to AssigneeGroupsNameMask, the same property that sets
			// isGroupMaskEmpty at the start of the render.
			await WriteLabelAsync("96519", m => m.Config.AdvancedOptions.AssigneeGroupsNameMask);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			// The extra id attribute is what the inline script looks up to show or hide the
			// prefix/suffix option as the mask changes.
			await WriteInputAsync("98188", m => m.Config.AdvancedOptions.AssigneeGroupsNameMask, FormControlClass, AssigneeGroupsMaskIdAttribute);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("100025", m => m.Config.AdvancedOptions.AssigneeGroupsNameMask, TextDangerClass);
			// The id removePrefixSuffixId is the block the script hides when the mask is empty,
			// both when the page loads and on change.
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\" id=\"removePrefixSuffixId\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask).Label(Localizer["Remove prefix/suffix from assignee groups name mask"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div>\r\n\t\t\t\t\t\t");
			Write(Html.LabelFor(c => c.Config.AdvancedOptions.UserGroupDefaultRoleMappings));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			// The grid name must match the "#Config_AdvancedOptions_UserGroupDefaultRoleMappings"
			// selector in getTextByValueAdvancedOptions and indexAdvancedOptions. Its initial rows
			// come from Model.Config.AdvancedOptions.UserGroupDefaultRoleMappings.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().Grid<Pelbefen.Web.Console.Models.Settings.DirectoryService.UserGroupDefaultRoleMappingVM>(Model.Config.AdvancedOptions.UserGroupDefaultRoleMappings)
				.Name("Config_AdvancedOptions_UserGroupDefaultRoleMappings")
				.ToolBar(tools =>
				{
					tools.Create().Text(SharedLocalizer["Add new value"].Value);
				})
				.Editable(editable => editable
					.Mode(GridEditMode.InCell)
					.CreateAt(GridInsertRowPosition.Top)
				)
				.Columns(columns =>
				{
					// The mask is shown and posted HTML-encoded under
					// UserGroupDefaultRoleMappings[n].UserGroupMask, where n comes from
					// indexAdvancedOptions.
					columns.Bound(p => p.UserGroupMask)
						.ClientTemplate("#: UserGroupMask #" +
						"<input class='form-control' type='hidden' name='Config.AdvancedOptions.UserGroupDefaultRoleMappings[#= indexAdvancedOptions(data)#].UserGroupMask' value='#: UserGroupMask #' />");

					// The column index 1 passed to getTextByValueAdvancedOptions matches this
					// column's position after UserGroupMask. That index is how the helper finds
					// the Model.UserRoleList values the ForeignKey column carries.
					columns.ForeignKey(p => p.DefaultRoleId, Model.UserRoleList)
						.ClientTemplate("#= getTextByValueAdvancedOptions(data, 1, 'DefaultRoleId') #" +
						"<input class='form-control' type='hidden' name='Config.AdvancedOptions.UserGroupDefaultRoleMappings[#= indexAdvancedOptions(data)#].DefaultRoleId' value='#= DefaultRoleId #' />");

					// Deleting a row removes it from the data source, so it no longer posts and
					// the remaining rows take new positions.
					columns.Command(command => { command.Destroy().Text(SharedLocalizer["Delete"].Value); }).Width(100);
				})
				.DataSource(dataSource =>
				{
					dataSource.Ajax().Model(model =>
						{
							model.Field(p => p.UserGroupMask).DefaultValue(null as string);
							// New rows default to the first role in Model.UserRoleList. First
							// throws on an empty list, and new Guid throws if that entry's Value
							// is not a GUID string, so the list must hold at least one entry with
							// a GUID value.
							model.Field(p => p.DefaultRoleId).DefaultValue(new Guid(Model.UserRoleList.First().Value));
						})
						.ServerOperation(false);
				})
				.Scrollable(s => s.Height(250)));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            // The domain panel's General tab is empty, so only its Identification tab has fields.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"domainObjectConfig\" class=\"objectConfig\" hidden>\r\n\t");
#nullable restore
#line 421 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip5").Items(tabstrip =>
	{
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			// The tab exists only to keep the same tab order as the other panels; its body writes
			// nothing but whitespace.
			PushWriter(writer);
			WriteLiteral("\r\n\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("106852", m => m.Config.ObjectFilters.FilterDomains, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("108592", m => m.Config.ObjectFilters.FilterDomains, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("110983", m => m.Config.ObjectsIdentification.IdentificationDomains.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("112831", m => m.Config.ObjectsIdentification.IdentificationDomains.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationDomains.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"configurationItemObjectConfig\" class=\"objectConfig\" hidden>\r\n\t");
#nullable restore
#line 459 "/Views/Partial/ActiveDirectorySynchronizationConfigurations/ObjectAdvancedDataConfig.cshtml"
// The configuration-item panel sets the synchronize flag, the item type and a ManagedBy relation
// type.
Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().TabStrip().Name("SettingsTabStrip6").Items(tabstrip =>
	{
		tabstrip.Add().Text(SharedLocalizer["General"].Value).Selected(true).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.ObjectsSynchronize.SynchronizeConfigurationItems).Label(Localizer["Synchronize configuration items"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// Same tree source as the group CMDB tab, but the chosen node is posted to
			// ConfigurationItemTypeId.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownTreeFor(x => x.Config.AdvancedOptions.ConfigurationItemTypeId)
				.DataValueField("id")
				.DataTextField("Name")
				.Filter(FilterType.Contains)
				.Placeholder(SharedLocalizer["Select..."].Value)
				.DataSource(x =>
				{
					x.Read(y => y.Action("AllChildsForCIType", "AssetCITypes", new { forClassTypeId = Pelbefen.Shared.AssetCIType.ConfigurationItem }));
				})
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("117673", m => m.Config.AdvancedOptions.ConfigurationItemTypeId, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>().CheckBoxFor(x => x.Config.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations).Label(Localizer["Automatically create relationships between configuration items based on the 'ManagedBy' field from the directory service"].Value));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\r\n\t\t\t\t\t<div class=\"form-group\">\r\n\t\t\t\t\t\t");
			// This ManagedBy relation-type list also sends the Person code as forClassTypeId.
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId)
				.DataTextField("DisplayName")
				.DataValueField("Id")
				.Filter("contains")
				.OptionLabel(SharedLocalizer["Select..."].Value)
				.DataSource(x =>
					x.Ajax()
					.Read("All", "CIRelationTypes", new { forClassTypeId = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.Person })
					.Sort(s => s.Add("NameTranslated").Ascending()))
				.HtmlAttributes(new { style = "width: 100%" }));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t");
			PopWriter();
		}));
		tabstrip.Add().Text(Localizer["Identification"].Value).Content(item => new HelperResult(async writer =>
		{
			PushWriter(writer);
			WriteLiteral("\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Filter"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("122122", m => m.Config.ObjectFilters.FilterConfigurationItems, FormControlClass);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("123873", m => m.Config.ObjectFilters.FilterConfigurationItems, TextDangerClass);
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\r\n\t\t\t\t<div class=\"form-group row align-items-center mx-0\">\r\n\t\t\t\t\t<label class=\"control-label col-sm-3\">");
			Write(Localizer["Identification"].Value);
			WriteLiteral("</label>\r\n\t\t\t\t\t<div class=\"col-sm-9 d-flex align-items-center\">\r\n\t\t\t\t\t\t");
			await WriteInputAsync("126275", m => m.Config.ObjectsIdentification.IdentificationConfigurationItems.Name, FormControlInlineClass, AutoWidthStyle);
			WriteLiteral("\r\n\t\t\t\t\t\t");
			await WriteValidationMessageAsync("128134", m => m.Config.ObjectsIdentification.IdentificationConfigurationItems.Name, TextDangerInlineClass);
			WriteLiteral("\r\n\r\n\t\t\t\t\t\t");
			Write(Html.Kendo<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM>()
				.DropDownListFor(x => x.Config.ObjectsIdentification.IdentificationConfigurationItems.DataType)
				.DataTextField("Text")
				.DataValueField("Value")
				.BindTo(Html.GetEnumSelectList<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>()));
			WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t");
			PopWriter();
		}));
	}));

#line default
#line hidden
#nullable disable
            // Closes the last panel and ends the page output.
            WriteLiteral("\r\n</div>");
        }
        #pragma warning restore 1998

        /// <summary>
        /// Creates a fresh input tag helper, sets its For from the lambda through
        /// ModelExpressionProvider, and hands it to RunTagHelperAsync as a self-closing input. The
        /// asp-for attribute is recorded as a tag-helper attribute, and htmlAttributes are added as
        /// plain HTML attributes.
        /// </summary>
        private Task WriteInputAsync<TValue>(string uniqueIdSuffix, global::System.Linq.Expressions.Expression<Func<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM, TValue>> expression, params TagHelperAttribute[] htmlAttributes)
        {
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.InputTagHelper>();
            __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            return RunTagHelperAsync("input", TagMode.SelfClosing, uniqueIdSuffix, __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper, "asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_InputTagHelper.For, htmlAttributes);
        }

        /// <summary>
        /// Same pattern as WriteInputAsync, but for a span that the validation tag helper fills
        /// with the model-state error for the expression. Start and end tags are written.
        /// </summary>
        private Task WriteValidationMessageAsync<TValue>(string uniqueIdSuffix, global::System.Linq.Expressions.Expression<Func<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM, TValue>> expression, params TagHelperAttribute[] htmlAttributes)
        {
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ValidationMessageTagHelper>();
            __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            return RunTagHelperAsync("span", TagMode.StartTagAndEndTag, uniqueIdSuffix, __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper, "asp-validation-for", __Microsoft_AspNetCore_Mvc_TagHelpers_ValidationMessageTagHelper.For, htmlAttributes);
        }

        /// <summary>
        /// Same pattern for a label. LabelTagHelper supplies the for attribute and, when the tag
        /// has no content of its own, the display name.
        /// </summary>
        private Task WriteLabelAsync<TValue>(string uniqueIdSuffix, global::System.Linq.Expressions.Expression<Func<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM, TValue>> expression, params TagHelperAttribute[] htmlAttributes)
        {
            __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.LabelTagHelper>();
            __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper.For = ModelExpressionProvider.CreateModelExpression(ViewData, expression);
            return RunTagHelperAsync("label", TagMode.StartTagAndEndTag, uniqueIdSuffix, __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper, "asp-for", __Microsoft_AspNetCore_Mvc_TagHelpers_LabelTagHelper.For, htmlAttributes);
        }

        /// <summary>
        /// Shared runner for the three Write*Async helpers. It opens a scope, attaches the helper
        /// and its attributes, runs it, writes the output and closes the scope. Begin and End must
        /// pair up, because End restores the context that was active before Begin.
        /// </summary>
        private async Task RunTagHelperAsync(string tagName, TagMode tagMode, string uniqueIdSuffix, ITagHelper tagHelper, string forAttributeName, ModelExpression forExpression, TagHelperAttribute[] htmlAttributes)
        {
            // The id is the fixed prefix plus the call-site suffix. The child-content delegate is
            // an empty completed task, because these elements have no Razor body.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin(tagName, tagMode, TagHelperUniqueIdPrefix + uniqueIdSuffix, () => Task.CompletedTask);
            __tagHelperExecutionContext.Add(tagHelper);
            // asp-for is added as a bound tag-helper attribute carrying the ModelExpression, not
            // as an HTML attribute.
            __tagHelperExecutionContext.AddTagHelperAttribute(forAttributeName, forExpression, HtmlAttributeValueStyle.DoubleQuotes);
            // Static attributes are added in the order the caller passed them. With the params
            // array empty, as in the label calls without a class, nothing is added.
            foreach (var htmlAttribute in htmlAttributes)
            {
                __tagHelperExecutionContext.AddHtmlAttribute(htmlAttribute);
            }
            // The runner initializes and processes each helper in the context, which fills the
            // output element.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper set the content, it is taken from the child-content delegate, which
            // here produces nothing.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writing the TagHelperOutput emits the finished element into the current writer, so
            // inside a tab lambda it lands in Kendo's writer.
            Write(__tagHelperExecutionContext.Output);
            // End returns the enclosing context, which is null at the top level.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }

        /// <summary>
        /// The [RazorInject] properties are filled by the framework when the page is activated,
        /// before ExecuteAsync runs; null! only satisfies the nullable check until then.
        /// SharedLocalizer reads shared resource strings, and Localizer reads strings for this
        /// view.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = null!;
        /// <summary>
        /// ModelExpressionProvider turns the lambdas in the Write*Async helpers into
        /// ModelExpression values for asp-for.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
        /// <summary>
        /// Html is typed to the page model, which lets Html.Kendo&lt;...&gt;() and the LabelFor
        /// calls take strongly typed lambdas.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationPageVM> Html { get; private set; } = null!;
    }
}
#pragma warning restore 1591
