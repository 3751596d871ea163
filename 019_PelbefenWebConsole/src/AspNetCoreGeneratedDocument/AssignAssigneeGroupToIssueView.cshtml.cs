/*
 * Renders the form section for a helpdesk rule action that assigns an assignee group to an issue,
 * where the user picks one of three assignment modes: a chosen group, a group mask, or groups
 * related to a CI through selected relation types. The server sets the starting visibility of the
 * three mode-specific blocks from Model.TypeOfAssignment. An inline script shows and hides the
 * same blocks by element id when the mode dropdown changes. The script compares against the enum's
 * integer values, and the dropdown items carry those same integers as strings, so the server and
 * the browser agree on each mode.
 */
namespace AspNetCoreGeneratedDocument
{
    using global::Kendo.Mvc.UI;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::System.Collections.Generic;
    using global::System.Threading.Tasks;

    /// <summary>
    /// Razor page typed to AssignAssigneeGroupToIssueParamsVM; its injected localizers and helpers
    /// are used only inside ExecuteAsync.
    /// </summary>
    internal sealed class Views_Partial_HelpdeskRuleActionDefinitions_AssignAssigneeGroupToIssueView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM>
    {
        /// <summary>
        /// Writes the markup top to bottom. The script comes before the dropdown that names its
        /// handler as a string. The three block ids written further down must match the jQuery
        /// selectors in that script.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

            // Each string becomes the inline style of one field block and starts hidden. If Model
            // is null or TypeOfAssignment matches none of the three branches, all blocks stay
            // hidden until the user changes the dropdown.
            string groupRelatedToCIByRelationType = "display: none";
            string assigneeGroupMask = "display: none";
            string selectedAssigneeGroup = "display: none";

            // Model?. makes the comparison false for a null Model instead of throwing. Example:
            // with TypeOfAssignment set to AssigneeGroupMask, only assigneeGroupMask becomes
            // empty, so only the mask textarea is visible on first render.
            if (Model?.TypeOfAssignment == Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup)
            {
                selectedAssigneeGroup = "";
                assigneeGroupMask = "display: none";
                groupRelatedToCIByRelationType = "display: none";
            }
            else if (Model?.TypeOfAssignment == Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.AssigneeGroupMask)
            {
                selectedAssigneeGroup = "display: none";
                assigneeGroupMask = "";
                groupRelatedToCIByRelationType = "display: none";
            }
            else if (Model?.TypeOfAssignment == Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.GroupRelatedToCIByRelationType)
            {
                selectedAssigneeGroup = "display: none";
                assigneeGroupMask = "display: none";
                groupRelatedToCIByRelationType = "";
            }

            // Inside the Kendo change event, this is the dropdown widget and value() returns a
            // string. parseInt turns it into a number so the strict === comparisons match the
            // integer literals written between these literal chunks.
            WriteLiteral(@"
<script>
    function onTypeOfAssignAssigneeGroupToIssueChange(e) {
        const value = parseInt(this.value());

        if (value === ");
            // The cast writes the enum member's numeric value, not its name, so the script
            // compares against the same value the dropdown item holds.
            Write((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup);
            WriteLiteral(") {\r\n            $(\"#selectedAssigneeGroupField\").show();\r\n            $(\"#assigneeGroupMaskField\").hide();\r\n            $(\"#groupRelatedToCIByRelationTypeField\").hide();\r\n        }\r\n        else if (value === ");
            Write((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.AssigneeGroupMask);
            WriteLiteral(") {\r\n            $(\"#selectedAssigneeGroupField\").hide();\r\n            $(\"#assigneeGroupMaskField\").show();\r\n            $(\"#groupRelatedToCIByRelationTypeField\").hide();\r\n        }\r\n        else if (value === ");
            Write((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.GroupRelatedToCIByRelationType);
            WriteLiteral(@") {
             $(""#selectedAssigneeGroupField"").hide();
            $(""#assigneeGroupMaskField"").hide();
            $(""#groupRelatedToCIByRelationTypeField"").show();
        }
    }
</script>

<p>
    <span");
            // The span's class joins the "fal" prefix, the icon name from
            // PelbefenIcon.Issue.Assignee, and size and colour classes, separated by spaces.
            BeginWriteAttribute("class", " class=\"", 2510, "\"", 2570, 4);
            WriteAttributeValue("", 2518, "fal", 2518, 3, true);
            WriteAttributeValue(" ", 2521, Pelbefen.Shared.PelbefenIcon.Issue.Assignee, 2522, 25, false);
            WriteAttributeValue(" ", 2547, "icon-16", 2548, 8, true);
            WriteAttributeValue(" ", 2555, "k-text-success", 2556, 15, true);
            EndWriteAttribute();
            WriteLiteral(" style=\"float: right\"></span>\r\n</p>\r\n\r\n");
            // Renders the fields common to all rule actions with the same model and ViewData. It
            // is awaited so its markup lands before the mode dropdown.
            Write(await Html.PartialAsync("~/Views/Partial/RuleActionDefinitions/BaseActionParamsView.cshtml", Model, ViewData));
            WriteLiteral("\r\n\r\n<div class=\"form-group\">\r\n    ");
            Write(Html.LabelFor(x => x.TypeOfAssignment, new { @class = "control-label" }));
            WriteLiteral("\r\n    ");
            // Item values are the enum integers as strings, matching what the script parses. The
            // change handler is bound by name, so renaming the script function silently stops the
            // toggling.
            Write(Html.Kendo().DropDownListFor(x => x.TypeOfAssignment)
                  .DataTextField("Text")
                  .DataValueField("Value")
                  .BindTo(Html.GetEnumSelectList<Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue>())
                  .BindTo(new List<SelectListItem>
                  {
                      new SelectListItem { Text = ModelLocalizer["Assign assignee group"].Value, Value = ((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup).ToString() },
                      new SelectListItem { Text = ModelLocalizer["Assign assignee group by mask"].Value, Value = ((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.AssigneeGroupMask).ToString() },
                      new SelectListItem { Text = ModelLocalizer["Group related to CI given relation"].Value, Value = ((int)Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM.TypeOfAssignAssigneeGroupToIssue.GroupRelatedToCIByRelationType).ToString() }
                  })
                  .HtmlAttributes(new { style = "width: 100%" })
                  .Events(e => e.Change("onTypeOfAssignAssigneeGroupToIssueChange"))
            );
            // This id is the target of the first show/hide branch in the script. The style written
            // next sets its visibility on first load.
            WriteLiteral("\r\n</div>\r\n\r\n<div id=\"selectedAssigneeGroupField\"");
            BeginWriteAttribute("style", " style=\"", 3797, "\"", 3827, 1);
            WriteAttributeValue("", 3805, selectedAssigneeGroup, 3805, 22, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n\r\n    <div class=\"form-group\">\r\n        ");
            Write(Html.LabelFor(x => x.AssigneeGroupId, new { @class = "control-label" }));
            WriteLiteral("\r\n        ");
            // Passing nameof(Model.AssigneeGroupId) as the field name lets the posted value bind
            // back to AssigneeGroupId.
            Write(Pelbefen.Web.Console.Helpers.HtmlHelpers.AssigneeGroupSelectControlPartial(Html, Model.AssigneeGroupId, nameof(Model.AssigneeGroupId), null, null, null, null, null, null, true, null));
            WriteLiteral("\r\n        ");
            Write(Html.ValidationMessageFor(x => x.AssigneeGroupId, "", new { @class = "text-danger" }));
            // Block for the mask mode; its id matches the second script branch.
            WriteLiteral("\r\n    </div>\r\n</div>\r\n\r\n<div id=\"assigneeGroupMaskField\"");
            BeginWriteAttribute("style", " style=\"", 4161, "\"", 4187, 1);
            WriteAttributeValue("", 4169, assigneeGroupMask, 4169, 18, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n    <div class=\"form-group\">\r\n        ");
            Write(Html.LabelFor(x => x.AssigneeGroupMask, new { @class = "control-label" }));
            WriteLiteral("&nbsp;<i class=\"fas fa-info-square\" style=\"font-size: 16px\"");
            BeginWriteAttribute("title", " title=\"", 4353, "\"", 4401, 1);
            // The tooltip text comes from the view localizer under the UserGroupMaskTooltip key.
            WriteAttributeValue("", 4361, Localizer["UserGroupMaskTooltip"].Value, 4361, 40, false);
            EndWriteAttribute();
            WriteLiteral("></i>\r\n        ");
            Write(Html.Kendo().TextAreaFor(x => x.AssigneeGroupMask).Rows(3));
            WriteLiteral("\r\n        ");
            Write(Html.ValidationMessageFor(x => x.AssigneeGroupMask, "", new { @class = "text-danger" }));
            // Unlike the other two blocks, this toggled div carries the form-group class itself
            // rather than wrapping an inner form-group div.
            WriteLiteral("\r\n    </div>\r\n</div>\r\n\r\n<div class=\"form-group\" id=\"groupRelatedToCIByRelationTypeField\"");
            BeginWriteAttribute("style", " style=\"", 4648, "\"", 4687, 1);
            WriteAttributeValue("", 4656, groupRelatedToCIByRelationType, 4656, 31, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n    ");
            Write(Html.LabelFor(x => x.GroupRelatedToCIRelationTypeIds, new { @class = "control-label" }));
            WriteLiteral("\r\n    ");
            // Options load by Ajax from the All action of CIRelationTypes, filtered to the
            // UserGroup CI type code and sorted ascending by NameTranslated. Typed text filters
            // with contains, and the selected Id values bind to GroupRelatedToCIRelationTypeIds.
            Write(Html.Kendo().MultiSelectFor(x => x.GroupRelatedToCIRelationTypeIds)
                        .DataTextField("DisplayName")
                        .Placeholder(SharedLocalizer["Select..."].Value)
                        .DataValueField("Id")
                        .Filter("contains")
                        .DataSource(x => x.Ajax().Read("All", "CIRelationTypes", new { ciTypeCode = Pelbefen.Shared.AssetManagement.SystemAssetCITypeCode.UserGroup }).Sort(s => s.Add("NameTranslated").Ascending()))
                        .HtmlAttributes(new { style = "width: 100%" }));
            WriteLiteral("\r\n    ");
            Write(Html.ValidationMessageFor(x => x.GroupRelatedToCIRelationTypeIds, "", new { @class = "text-danger" }));
            WriteLiteral("\r\n</div>");
        }

        /// <summary>
        /// Supplies the three dropdown item texts. Like the other injected properties, it is
        /// assigned before ExecuteAsync runs; default! only silences the null warning.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlLocalizer<Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM> ModelLocalizer { get; private set; } = default!;

        /// <summary>
        /// Supplies the localized placeholder text of the relation type multiselect.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;

        /// <summary>
        /// View-scoped localizer, used here only for the mask tooltip.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewLocalizer Localizer { get; private set; } = default!;

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;

        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;

        /// <summary>
        /// Strongly typed to the view model, so the lambda expressions in ExecuteAsync resolve
        /// property names and values for labels, editors and validation messages.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssignAssigneeGroupToIssueParamsVM> Html { get; private set; } = default!;
    }
}
