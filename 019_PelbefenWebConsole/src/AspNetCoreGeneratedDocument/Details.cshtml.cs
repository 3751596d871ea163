/*
 * Renders the details page of one rule definition as an interactive Kendo diagram with its
 * toolbar, breadcrumbs and inline script. ExecuteAsync first picks a breadcrumb id from the
 * model's module and business object. It then configures the shared toolbar with every button
 * disabled, and writes a heading, a template script element, the diagram and a script block. The
 * diagram reads its shapes and connections from the RuleDefinitions AllElements and AllConnections
 * actions by rule id, and draws them through the script's visualTemplate and
 * connectionVisualTemplate. Toolbar and script are tied by button ids: onSelect enables buttons by
 * the selected element's ElementType, and each button's handler reads the diagram's selection and
 * calls the _page object built from the model's Id, Name and Module.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Security.Claims;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Kendo.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Primitives;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Common;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Common;
    using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
    using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
    using Pelbefen.Web.Console.Models.HelpDesk.RuleElement;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Models.Settings;
    using Pelbefen.Web.Console.Models.UserManagement;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.ApiClient;

    /// <summary>
    /// Page typed on RuleDefinitionVM; the body reads Model.Id, Name, Module and BusinessObject,
    /// and casts Module to MHModule, so Module must hold a value that cast accepts.
    /// </summary>
    internal sealed class Views_RuleDefinitions_Details : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition.RuleDefinitionVM>
    {
        /// <summary>
        /// Context of the tag helper element being rendered; Begin on the scope manager sets it and
        /// End replaces it once the element's output is written.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Executes every tag helper added to the current execution context; one runner serves the
        /// whole page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use and then reused; it is given the page's StartTagHelperWritingScope
        /// and EndTagHelperWritingScope so an element's child content is buffered instead of
        /// written straight to the response.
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
        /// Instance bound to the template script element; a new one is created each time that
        /// element is rendered.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        /// <summary>
        /// Plain HTML attribute; wrapping the value in HtmlString keeps it from being encoded again
        /// when written.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("testTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The type value is assigned to ScriptTagHelper.Type and also recorded on the element; a
        /// script of type text/x-kendo-template is not executed by the browser, so its body is only
        /// available as template text.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Output is produced strictly in sequence, so the toolbar and breadcrumbs are set up
            // before any markup below is written.
            WriteLiteral("\r\n");
#nullable restore
#line (1,2)-(26,2) "/Views/RuleDefinitions/Details.cshtml"
  
	var module = (MHModule)Model.Module;
	// The switch tests guarded cases before each module's plain case, so order matters: for CMDB
	// with businessObject equal to (int)BusinessObjectType.CIRelation, the second CMDB arm yields
	// "cmdb.rules.rules-ci-relations.details", while any other CMDB object falls to
	// "cmdb.rules.details". A module not listed throws ArgumentOutOfRangeException and the page
	// does not render.
	var businessObject = Model.BusinessObject;
	(string breadcrumbId, string ancestorCode) = 
		module switch {
			MHModule.DocumentManagement => ("document-management.rules.details", "document-management.rules"),
			MHModule.CMDB when businessObject == (int)BusinessObjectType.ConfigurationItem => ("cmdb.rules.rules-configuration-items.details", "cmdb.rules.rules-configuration-items"),
			MHModule.CMDB when businessObject == (int)BusinessObjectType.CIRelation => ("cmdb.rules.rules-ci-relations.details", "cmdb.rules.rules-ci-relations"),
			MHModule.CMDB => ("cmdb.rules.details", "cmdb.rules"),
			MHModule.HelpDesk when businessObject == (int)BusinessObjectType.KnowledgeBasePost => ("helpdesk.rules.rules-knowledge-base.details", "helpdesk.rules.rules-knowledge-base"),
			MHModule.HelpDesk => ("helpdesk.rules.rules-issues.details", "helpdesk.rules.rules-issues"),
			MHModule.UserManagement => ("manage-users.rules.details", "manage-users.rules"),
			MHModule.AssetManagement => ("asset-management.rules.details", "asset-management.rules"),
			MHModule.MobileDeviceManagement => ("mobile-management.rules.details", "mobile-management.rules"),
			MHModule.DTM => ("desktop-agents.rules.details", "desktop-agents.rules"),
			_ => throw new ArgumentOutOfRangeException(nameof(module)),
		};
	// One ancestor entry keyed by the ancestor code from the switch; its first two arguments are
	// null and the third carries ModuleType and BusinessObject for that crumb.
	var breadcrumbAncestors = new Dictionary<string, PageBreadcrumbArguments> {
		[ancestorCode] = new(null, null, new { ModuleType = module, BusinessObject = businessObject })
	};
	
#line default
#line hidden
#nullable disable
#nullable restore
#line (28,2)-(57,4) "/Views/RuleDefinitions/Details.cshtml"

// Only DocumentManagement awaits the DocumentTreatAsRegister configuration entry, and the flag is
// true only when the entry equals "True" exactly, the result of true.ToString(); other modules
// pass false without reading configuration. The current crumb gets the rule's Name.
var breadcrumbItems = await PageNavigation.GetBreadcrumbsAsync(breadcrumbId, module == MHModule.DocumentManagement ? await apiContext.Configuration.GetEntry(ConfigurationKey.DocumentTreatAsRegister) == true.ToString() : false, new PageBreadcrumbArguments(Model.Name, null, null), breadcrumbAncestors);
// Stored in ViewData under BreadcrumbItems so code rendered later in the same request can read the
// list.
ViewData["BreadcrumbItems"] = breadcrumbItems;

// Every button starts disabled through Enable(false); the script's onSelect enables them by the
// ids set here, so an id changed here must change there too.
ToolBarBuilder.Configure(cfg => {
	// Doubled braces emit literal braces in the interpolated string, and Module and BusinessObject
	// are written with ToString() as bare JavaScript arguments; with values 3 and 5 the handler
	// becomes function(e){assignAction(true,3,5);}.
	cfg.AddCreateButton($"function(e){{assignAction(true,{Model.Module.ToString()},{Model.BusinessObject.ToString()});}}", Localizer["Assign action on true"].Value).Id("btnCreateActionTrue").Primary(false).Enable(false);
	cfg.AddCreateButton($"function(e){{assignAction(false,{Model.Module.ToString()},{Model.BusinessObject.ToString()});}}", Localizer["Assign action on false"].Value).Id("btnCreateActionFalse").Primary(false).Enable(false);
	// These handlers call the script's selectCondition, which also passes the selected element's
	// Id when that element is a condition.
	cfg.AddCreateButton($"function(e){{selectCondition(true,{Model.Module.ToString()}, {Model.BusinessObject.ToString()});}}", Localizer["Assign condition on true"].Value).Primary(false).Id("btnCreateConditionTrue").Enable(false);
	cfg.AddCreateButton($"function(e){{selectCondition(false,{Model.Module.ToString()}, {Model.BusinessObject.ToString()});}}", Localizer["Assign condition on false"].Value).Primary(false).Id("btnCreateConditionFalse").Enable(false);

	cfg.AddSeparator();
	// The strings 'foward' and 'back' are passed unchanged to _page.moveSelectedAction. Both move
	// buttons show the same text, Move, so only their icon and aria-label tell them apart.
	cfg.Add().Type(CommandType.Button).Click("function(e){ moveAction('foward'); }").Text(Localizer["Move"].Value).SpriteCssClass("far " + PelbefenIcon.Common.MoveDown + " icon-16").HtmlAttributes(new Dictionary<string, object> { { "aria-label", Localizer["Move down"].Value } }).Primary(false).Id("btnMoveActionBefore").Enable(false);
	cfg.Add().Type(CommandType.Button).Click("function(e){ moveAction('back'); }").Text(Localizer["Move"].Value).SpriteCssClass("far " + PelbefenIcon.Common.MoveUp + " icon-16").HtmlAttributes(new Dictionary<string, object> { { "aria-label", Localizer["Move up"].Value } }).Primary(false).Id("btnMoveActionAfter").Enable(false);

	cfg.AddSeparator();
	// Edit passes the module so a condition can be edited in its module's context; remove takes no
	// arguments here because removeNode in the script supplies the module itself.
	cfg.AddEditButton($"function(e){{editNode({Model.Module.ToString()})}}").HtmlAttributes(new Dictionary<string, object> { { "aria-label", SharedLocalizer["Edit"].Value } }).Id("btnEditNode").Primary(false).Enable(false);
	cfg.AddRemoveButton($"function(e){{removeNode()}}").HtmlAttributes(new Dictionary<string, object> { { "aria-label", SharedLocalizer["Delete"].Value } }).Id("btnRemoveNode").Primary(false).Enable(false);
});

#line default
#line hidden
#nullable disable
            // Heading is visually hidden by the sr-only class and names the rule for assistive
            // technology.
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
#nullable restore
#line (61,24)-(61,67) "/Views/RuleDefinitions/Details.cshtml"
                  // The rule name fills the {0} slot of the localized format, and Write
                  // HTML-encodes the resulting text.
                  Write(string.Format(Localizer["Rule configuration: {0}"].Value, Model.Name));

#line default
#line hidden
#nullable disable
            // The wrapper id is what the resize handler and onDataBound pass to kendo.resize, and
            // its overflow:hidden clips the 800px diagram to the card.
            WriteLiteral("</h1>\r\n\r\n<div class=\"k-card\" id=\"diagram-wrapper\" style=\"overflow:hidden;\">\r\n\t");
            // The element's body is a Kendo template whose #: # expression calls
            // toolbarButtonTemplate, a function defined in the script block further down the page.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "4f55acdf0b261d01b0fd888cf2682b5ead30a27f1992c87ff730949e877deb9d11640", async() => {
                WriteLiteral("\r\n\t\t<div>\r\n\t\t\t#:toolbarButtonTemplate()#\r\n\t\t</div>\r\n\t");
            }
            );
            // The steps must run in this order: create the helper, attach it and its attributes,
            // run it, render the buffered body only if the helper left the content untouched,
            // write the output, and close the scope.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End pops this element's scope and restores any enclosing context.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n\t");
#nullable restore
#line (71,2)-(120,4) "/Views/RuleDefinitions/Details.cshtml"
// Name("diagram") is the id that every $("#diagram") lookup in the script uses. Both data sources
// read by ruleId = Model.Id. Label is mapped to the connection's text, which the connection
// templates read as dataItem.text.
Write(Html.Kendo().Diagram<RuleElementVM, RuleElementConnectionVM>().Name("diagram").HtmlAttributes(new { style = "height: 800px;" })
	.DataSource(dataSource => dataSource
		.ShapeDataSource().Read(read => read.Action("AllElements", "RuleDefinitions", new { ruleId = Model.Id }))
		.Model(shape =>
		{
			// Shapes are identified by Id, and the connections' From and To fields must hold these
			// same ids to join two shapes.
			shape.Id(m => m.Id);
			// Name reaches visualTemplate as dataItem.Name, which sets both the node's text and
			// its font size.
			shape.Field(m => m.Name);
		}))
	.ConnectionsDataSource(dataSource => dataSource
		.Read(read => read.Action("AllConnections", "RuleDefinitions", new { ruleId = Model.Id }))
		.Model(m =>
		{
			m.From(m => m.From);
			m.To(m => m.To);
			m.Id(m => m.Id);
			// Label is also declared as a field so the connection's data item carries it alongside
			// text.
			m.Text(m => m.Label);
			m.Field(m => m.Label);
		}))
	.Editable(e => {
		e.Resize(false);
		e.Rotate(false);
		// Resize and rotate are off and the tool list holds one custom entry; the resize handler
		// also sets editable.tools to false and the style block at the end hides the diagram
		// toolbar.
		e.Tools(t => { t.Custom().Type("false"); });
	})
	.Selectable(s => { s.Multiple(false); })
	.Layout(l => l
		.Type(DiagramLayoutType.Tree)
		.Subtype(DiagramLayoutSubtype.Right)
		.NodeDistance(50)
		.LayerSeparation(100)
	)
	.ShapeDefaults(sd => sd.Visual("visualTemplate").Editable(false))
	.ConnectionDefaults(cd => cd
		.Content(c => c.Template("#=connectionLabelTemplate(dataItem)#").Visual("connectionVisualTemplate"))
		.Stroke(s => s.Color("black").Width(2))
		.Editable(false)
		.EndCap(e => e.Type("ArrowEnd"))
	)
	.Events(events => events.DataBound("onDataBound").Select("onSelect").Change("onChange")));

#line default
#line hidden
#nullable disable
            // Usage hint is absolutely positioned at the lower left corner of the diagram wrapper.
            WriteLiteral("\r\n\r\n\t<div style=\"position: absolute !important; left: 8px; bottom:6px; font-size:11px; color:grey;\">\r\n\t\t<div>");
#nullable restore
#line (121,8)-(121,51) "/Views/RuleDefinitions/Details.cshtml"
   // Shared localizer text is HTML-encoded by Write.
   Write(SharedLocalizer["Zoom: Scroll wheel"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n\t\t<div>");
#nullable restore
#line (122,10)-(122,65) "/Views/RuleDefinitions/Details.cshtml"
   Write(SharedLocalizer["Pan view: Ctrl + Left Mouse Button"].Value);

#line default
#line hidden
#nullable disable
            // toolbarButtonTemplate returns fixed button markup with a literal label that does not
            // go through the Localizer. The page object is created with the rule's Id, Name and
            // Module written as single-quoted string arguments.
            WriteLiteral("</div>\r\n\t</div>\r\n</div>\r\n<script>\r\n\tfunction toolbarButtonTemplate() {\r\n\t\treturn `<button aria-label=\"Przypisz akcję dla PRAWDY\" type=\"button\" role=\"button\"\r\n\t\t\t\t\t\t   onclick=\"\"\r\n\t\t\t\t\t\t   tabindex=\"0\"\r\n\t\t\t\t\t\t   class=\"k-button k-button-md k-rounded-md k-button-solid k-button-solid-primary\"\r\n\t\t\t\t\t\t   data-overflow=\"auto\"\r\n\t\t\t\t\t\t   aria-disabled=\"false\">\r\n\t\t\t\t\t\t<span class=\"k-icon k-font-icon k-i-plus\"></span>Przypisz akcję dla PRAWDY</button>`;\r\n\t}\r\n\r\n\tfunction customShape(e) {\r\n\r\n\t}\r\n\tvar _page = new RuleDefinitionDetailsPage(\'");
#nullable restore
#line (163,46)-(163,58) "/Views/RuleDefinitions/Details.cshtml"
                                            // Write HTML-encodes the value, so the script receives
                                            // the encoded text inside the quotes.
                                            Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line (163,63)-(163,76) "/Views/RuleDefinitions/Details.cshtml"
                  Write(Model.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line (163,81)-(163,94) "/Views/RuleDefinitions/Details.cshtml"
                           Write(Model.Module);

#line default
#line hidden
#nullable disable
            // The resize handler refits the wrapper, clears the diagram's tools and brings every
            // shape into view. visualTemplate asks _page.getNodeStyle for the element's style and
            // draws a background path for each known shape name: rectangle, diamond, start or
            // narrowrectangle. Any other shape name gets no background, only its text and icon.
            WriteLiteral("\');\r\n\r\n\t$(window).on(\"resize\", function () {\r\n\t\tkendo.resize($(\"#diagram-wrapper\"));\r\n\r\n\t\tvar diagram = $(\"#diagram\").getKendoDiagram();\r\n\t\tdiagram.editable.tools = false;\r\n\t\tdiagram.bringIntoView(diagram.shapes);\r\n\t});\r\n\r\n\tfunction visualTemplate(options) {\r\n\r\n\t\tvar dataviz = kendo.dataviz;\r\n\t\tvar g = new dataviz.diagram.Group();\r\n\t\tvar dataItem = options.dataItem;\r\n\r\n\t\tvar style = _page.getNodeStyle(dataItem);\r\n\r\n\r\n\t\tif (style.shape == \'rectangle\') {\r\n\t\t\tg.append(new dataviz.diagram.Path({\r\n\t\t\t\twidth: 192,\r\n\t\t\t\theight: 128,\r\n\t\t\t\tstroke: {\r\n\t\t\t\t\twidth: 1,\r\n\t\t\t\t\tcolor: style.border\r\n\t\t\t\t},\r\n\t\t\t\tfill: {\r\n\t\t\t\t\tcolor: style.color\r\n\t\t\t\t},\r\n\t\t\t\tdata: \"M0,9 C0,4.0294371 4.0294371,0 9,0 L103,0 C107.97057,0 112,4.0294371 112,9 L112,66 C112,70.970566 107.97057,75 103,75 L9,75 C4.0294371,75 0,70.970566 0,66 z\"\r\n\t\t\t}));\r\n\t\t}\r\n\t\telse if (style.shape == \'diamond\') {\r\n\t\t\tg.append(new dataviz.diagram.Path({\r\n\t\t\t\twidth: 192,\r\n\t\t\t\theight: 192,\r\n\t\t\t\tstroke: {\r\n\t\t\t\t\twidth: 1,\r\n\t\t\t\t\tcolor: style.border\r\n\t\t\t\t},\r\n\t\t\t\tfill: style.c");
                WriteLiteral(@"olor,
				data: ""M 84.95 8 Q 96.45 -3.5 107.95 8 L 184.95 85 Q 196.45 96.5 184.95 108 L 107.95 185 Q 96.45 196.5 84.95 185 L 7.95 108 Q -3.55 96.5 7.95 85 Z"",
				//data: ""M0 50 L100 100 L200 50 L100 0 Z""
			}));
		}
		else if (style.shape == 'start') {
			g.append(new dataviz.diagram.Path({
				width: 192,
				height: 192,
				stroke: {
					width: 1,
					color: style.border
				},
				fill: style.color,
				data: ""M74.5,37.5 C74.5,57.91 57.91,74.5 37.5,74.5 C17,74.5 0.5,57.91 0.5,37.5 C0.5,17 17,0.5 37.5,0.5 C57.91,0.5 74.5,17 74.5,37.5 z""
			}));
		}
		else if (style.shape == 'narrowrectangle') {
			g.append(new dataviz.diagram.Path({
				width: 192,
				height: 128,
				stroke: {
					width: 1,
					color: style.border
				},
				fill: {
					color: style.color
				},
				data: ""M0,9 C0,4.0294371 4.0294371,0 9,0 L103,0 C107.97057,0 112,4.0294371 112,9 L112,66 C112,70.970566 107.97057,75 103,75 L9,75 C4.0294371,75 0,70.970566 0,66 z""
			}));
		}

		var layoutHeight = style.");
                // A diamond gets a 192-high content area and every other shape 128. The area
                // starts at x 20 and is 152 wide, leaving a 20-unit margin on each side of the
                // 192-wide shape. Font size shrinks with name length: more than 40 characters
                // gives 16, more than 30 gives 18, more than 20 gives 20, otherwise 22, so a
                // 25-character name gets 20.
                WriteLiteral("shape == \'diamond\' ? 192 : style.shape == \'narrowrectangle\' ? 128 : 128;\r\n\r\n\t\tvar layout = new dataviz.diagram.Layout(new dataviz.diagram.Rect(20, 0, 152, layoutHeight), {\r\n\t\t\talignContent: \"center\",\r\n\t\t\talignItems: \"center\",\r\n\t\t\tjustifyContent: \"center\",\r\n\t\t\twrap: true,\r\n\t\t\torientation: \"horizontal\",\r\n\t\t\tspacing: 4\r\n\t\t});\r\n\r\n\t\tg.append(layout);\r\n\r\n\t\tvar fontSize = dataItem.Name.length > 40\r\n\t\t\t? 16 : dataItem.Name.length > 30\r\n\t\t\t\t? 18 : dataItem.Name.length > 20\r\n\t\t\t\t\t? 20 : 22;\r\n\r\n\t\tif (style.icon) {\r\n\t\t\tlayout.append(new dataviz.diagram.Image({\r\n\t\t\t\tsource: \'");
#nullable restore
#line (218,10)-(218,41) "/Views/RuleDefinitions/Details.cshtml"
                    // Url.Content resolves the ~ prefix against the application's base path, and
                    // the script then appends the style's icon file name; the icon is sized to the
                    // font size.
                    Write(Url.Content("~/images/icons/diagram/"));

#line default
#line hidden
#nullable disable
                // An automatic stage action gets a bold [AUTO] block before the name. The name is
                // split on spaces, and a word followed by a one-character word is joined with it
                // into one block. For "Set a value", "Set" is followed by "a", which is pushed as
                // "Set a" and skipped, and then "value" is pushed. Each block is its own
                // TextBlock, which the wrapping horizontal layout flows onto lines.
                WriteLiteral("\' + style.icon,\r\n\t\t\t\twidth: fontSize,\r\n\t\t\t\theight: fontSize\r\n\t\t\t}));\r\n\t\t}\r\n\r\n\t\tif (dataItem.StageAction) {\r\n\t\t\tif (dataItem.StageAction.IsAutomatic) {\r\n\t\t\t\tlayout.append(new dataviz.diagram.TextBlock({\r\n\t\t\t\t\ttext: `[AUTO]`,\r\n\t\t\t\t\tcolor: style.font,\r\n\t\t\t\t\tfontStyle: \'bold\',\r\n\t\t\t\t\tfontFamily: \'Switzer\',\r\n\t\t\t\t\tfontSize: fontSize\r\n\t\t\t\t}));\r\n\t\t\t}\r\n\t\t}\r\n\r\n\r\n\t\tvar texts = dataItem.Name.split(\" \");\r\n\t\tvar textsFixed = [];\r\n\r\n\t\tfor (var i = 0; i < texts.length; i++) {\r\n\t\t\tif (i + 1 < texts.length && texts[i + 1].length == 1) {\r\n\t\t\t\ttextsFixed.push(texts[i] + \' \' + texts[i + 1]);\r\n\t\t\t\ti++;\r\n\t\t\t} else {\r\n\t\t\t\ttextsFixed.push(texts[i]);\r\n\t\t\t}\r\n\t\t}\r\n\t\ttexts = textsFixed;\r\n\r\n\t\tfor (var i = 0; i < texts.length; i++) {\r\n\t\t\tlayout.append(new dataviz.diagram.TextBlock({\r\n\t\t\t\ttext: texts[i],\r\n\t\t\t\tcolor: style.font,\r\n\t\t\t\tfontFamily: \'Switzer\',\r\n\t\t\t\tfontSize: fontSize\r\n\t\t\t}));\r\n\t\t}\r\n\r\n\t\tif (dataItem.Stage || dataItem.StageAction) {\r\n\t\t\tlayout.append(new dataviz.diagram.TextBlock({\r\n\t\t\t\ttext: `#${dataItem.Stage?.OrderIndex ?? dataI");
                // The order number shown as #n comes from Stage.OrderIndex, or from
                // StageAction.OrderIndex when there is no Stage. Calling reflow positions the
                // appended blocks before the group is returned. connectionVisualTemplate draws
                // nothing for a connection without a data item. Otherwise it builds a 30x30 circle
                // filled #7ee6e2 when the text is 'TrueShort' and white for any other text.
                WriteLiteral(@"tem.StageAction?.OrderIndex}`,
				color: style.font,
				fontFamily: 'Switzer',
				fontSize: fontSize
			}));
		}

		layout.reflow();

		return g;
	}

	function connectionVisualTemplate(e) {
		// if(e.Id && e.text)
		// {
		// 	return new kendo.dataviz.diagram.TextBlock({
		// 	text: 'X',
		// 	//fontStyle: (e.text == 'Tak' || e.text == 'Y' || e.text == 'W') ? 'bold' : 'normal',
		// 	fontSize: 22,
		// 	fontFamily: 'Switzer',
		// 	});
		// }

		if(!e.dataItem){
			return null;
		}

		var g = new kendo.dataviz.diagram.Group({
			autoSize: true
		});

		var layout = new kendo.dataviz.diagram.Layout(new kendo.dataviz.diagram.Rect(0, 0, 30, 30), {
			alignContent: ""center"",
			alignItems: ""center"",
			justifyContent: ""center"",
			wrap: false,
			orientation: ""horizontal""
		});

		var rect = new kendo.dataviz.diagram.Path({
			width: 30,// measureText(e.text) + 10,
			height: 30,
			stroke: {
				width: 1,
				color: '#f5f5f5' //(e.text == 'Tak' || e.text == 'T' || e");
                // The label is the result of translate, or '' when that is null or undefined. The
                // circle and label are appended only when the connection has text; otherwise the
                // group holds just an empty layout.
                WriteLiteral(@".text == 'Y' || e.text == 'W') ? ""#bcb027"" : ""white"",
			},
			fill: {
				color: (e.dataItem.text == 'TrueShort') ? ""#7ee6e2"" : ""white"",
			},
			data: 'M74.5,37.5 C74.5,57.91 57.91,74.5 37.5,74.5 C17,74.5 0.5,57.91 0.5,37.5 C0.5,17 17,0.5 37.5,0.5 C57.91,0.5 74.5,17 74.5,37.5 z'
			//data: 'M0,9 C0,4.0294371 4.0294371,0 9,0 L103,0 C107.97057,0 112,4.0294371 112,9 L112,66 C112,70.970566 107.97057,75 103,75 L9,75 C4.0294371,75 0,70.970566 0,66 z'
		})



		var text = new kendo.dataviz.diagram.TextBlock({
			text: translate(e.dataItem.text) ?? '',
			//fontStyle: (e.text == 'Tak' || e.text == 'Y' || e.text == 'W') ? 'bold' : 'normal',
			fontSize: 22,
			fontFamily: 'Switzer',
		});

		if (e.dataItem.text) {
			g.append(rect);
			layout.append(text);
		}
		g.append(layout);

		layout.reflow();

		return g;
		function measureText(text) {
			var canvas = document.createElement(""canvas"");
			var context = canvas.getContext(""2d"");
			context.font = '22px Switzer';
			var metrics = co");
                // onChange redraws each added connection with stroke #4B4E53, overriding the black
                // set in ConnectionDefaults. onDataBound defers the resize and bringIntoView with
                // a zero-delay timeout so they run after the current binding completes.
                WriteLiteral(@"ntext.measureText(text);

			return metrics.width;
		}
	}

	function onChange(e) {
		for (var idx = 0; idx < e.added.length; idx++) {
			if (e.added[idx] instanceof kendo.dataviz.diagram.Connection) {
				//console.log(e.added[idx].dataItem);
				e.added[idx].redraw({
					stroke: {
						color: ""#4B4E53""// e.added[idx].dataItem.text == ""True"" ? ""#1abc9c"" : ""#e74c3c""
					}
				})
			}
		}
	}

	function onDataBound() {
		var that = this;
		setTimeout(function () {
			kendo.resize($(""#diagram-wrapper""));
			that.bringIntoView(that.shapes);
		}, 0);
	}

	function onSelect(e) {
		//var toolbar2 = $(""div[data-role='popup'] > div[data-role='toolbar']"").data(""kendoToolBar"");

		//toolbar2.enable($(""#btnRemoveNode""), false);

		var toolbar = $(""#mainToolBar"").data(""kendoToolBar"");

		if (e.selected.length) {
			var selected = e.selected[0].dataItem;
			var isEvent = selected.ElementType == 2;
			var isAction = selected.ElementType == 1;
			var isCondition = selected.ElementType ");
                // The enable rules are as follows. An event enables action-on-true, and
                // condition-on-true unless one is assigned. A condition enables both action
                // buttons, each condition button whose branch is still free, edit and remove. An
                // action enables edit, remove and both move buttons. For example, a condition with
                // HasOnTrueCondition set and no false condition gets every button except
                // condition-on-true and the two moves.
                WriteLiteral(@"== 0;
			var trueConditionAssigned = selected.HasOnTrueCondition;
			var falseConditionAssigned = selected.HasOnFalseCondition;

			toolbar.enable($(""#btnCreateActionTrue""), isEvent || isCondition);
			toolbar.enable($(""#btnCreateActionFalse""), isCondition);
			toolbar.enable($(""#btnCreateConditionTrue""), (isEvent || isCondition) && !trueConditionAssigned);
			toolbar.enable($(""#btnCreateConditionFalse""), (isCondition && !falseConditionAssigned));
			toolbar.enable($(""#btnEditNode""), isCondition || isAction);
			toolbar.enable($(""#btnRemoveNode""), isCondition || isAction);
			toolbar.enable($(""#btnMoveActionBefore""), isAction);
			toolbar.enable($(""#btnMoveActionAfter""), isAction);


		} else if (e.deselected.length) {
			toolbar.enable($(""#btnCreateActionTrue""), false);
			toolbar.enable($(""#btnCreateActionFalse""), false);
			toolbar.enable($(""#btnCreateConditionTrue""), false);
			toolbar.enable($(""#btnCreateConditionFalse""), false);
			toolbar.enable($(""#btnEditNode""), false);
			toolbar");
                // A pure deselection disables all eight buttons. editNode and removeNode read the
                // first selected shape, relying on their buttons being enabled only while a
                // condition or action is selected.
                WriteLiteral(@".enable($(""#btnRemoveNode""), false);
			toolbar.enable($(""#btnMoveActionBefore""), false);
			toolbar.enable($(""#btnMoveActionAfter""), false);
		}
	}

	function editNode(module) {
		var diagram = $(""#diagram"").getKendoDiagram();
		var selected = diagram.select()[0].dataItem;
		var isAction = selected.ElementType == 1;
		var isCondition = selected.ElementType == 0;

		if (isAction) {
			_page.editSelectedAction();
		}
		else if (isCondition) {
			_page.editSelectedCondition(module);
		}
	}

	function removeNode() {
		var diagram = $(""#diagram"").getKendoDiagram();
		var selected = diagram.select()[0].dataItem;
		var isAction = selected.ElementType == 1;
		var isCondition = selected.ElementType == 0;

		if (isAction) {
			_page.removeSelectedActionAssignment(");
#nullable restore
#line (352,41)-(352,54) "/Views/RuleDefinitions/Details.cshtml"
                                         // Module is written unquoted, so the value becomes a bare
                                         // argument to removeSelectedActionAssignment.
                                         Write(Model.Module);

#line default
#line hidden
#nullable disable
                // selectCondition passes the selected element's Id only when it is a condition,
                // and null otherwise, for example when an event is selected.
                // connectionLabelTemplate returns '' for a connection without text and the
                // translated text otherwise.
                WriteLiteral(");\r\n\t\t}\r\n\t\telse if (isCondition) {\r\n\t\t\t_page.removeSelectedCondition();\r\n\t\t}\r\n\t}\r\n\r\n\tfunction selectCondition(checkOnTrue, module, businessObject) {\r\n\t\tvar diagram = $(\"#diagram\").getKendoDiagram();\r\n\t\tvar selected = diagram.select()[0].dataItem;\r\n\t\tvar isCondition = selected.ElementType == 0;\r\n\r\n\t\t_page.selectCondition(checkOnTrue, module, businessObject, isCondition ? selected.Id : null);\r\n\t}\r\n\r\n\tfunction assignAction(runOnTrue, module, businessObject) {\r\n\t\tconsole.log(module, businessObject)\r\n\t\t_page.assignAction(runOnTrue, module, businessObject);\r\n\t}\r\n\r\n\tfunction moveAction(direction) {\r\n\t\t_page.moveSelectedAction(direction);\r\n\t}\r\n\r\n\tfunction connectionLabelTemplate(dataItem) {\r\n\t\t// if (dataItem.OnTrue == false && dataItem.OnFalse == false)\r\n\t\t// \treturn \'\';\r\n\r\n\t\tif(!dataItem.text)\r\n\t\treturn \'\';\r\n\r\n\t\treturn translate(dataItem.text);\r\n\r\n\t\t//return (dataItem.OnTrue == true && dataItem.OnFalse == true) ? \'\' : dataItem.OnTrue ? translate(\'TrueShort\') : dataItem.OnFalse ? translate(\'FalseShort\') : \'\'\r\n");
                // Collapsing the diagram's built-in toolbar leaves the page toolbar as the only
                // editing controls.
                WriteLiteral("\t}\r\n</script>\r\n\r\n<style>\r\n\t.k-diagram .k-toolbar {\r\n\t\tvisibility: collapse;\r\n\t}\r\n</style>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Each [RazorInject] property is set from dependency injection before ExecuteAsync runs.
        /// apiContext supplies the configuration lookup used for the breadcrumbs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        /// <summary>
        /// Configured once per render with the rule buttons whose ids the script's onSelect
        /// enables.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        /// <summary>
        /// Builds the breadcrumb list from the breadcrumb id and ancestor arguments chosen at the
        /// top of ExecuteAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Used to resolve the application-relative path of the diagram icons.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html.Kendo() on this helper builds the diagram over RuleElementVM shapes and
        /// RuleElementConnectionVM connections.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<RuleDefinitionVM> Html { get; private set; }
    }
}
#pragma warning restore 1591
