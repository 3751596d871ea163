/*
 * Fixed column set for the helpdesk form definition grid, whose rows come from the "All" action of
 * FormDefinitions with module and businessObject both 0. After the name link and the Default flag,
 * each FormDefinitionVM flag gets its own column drawn by an icon template. The grid ends with a
 * column holding every CRUD action plus Preview form.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class HelpdeskFormDefinitionGridVM : GridReportVM<FormDefinitionVM>
    {
        private readonly IStringLocalizer _localizer;
        public HelpdeskFormDefinitionGridVM(IStringLocalizer localizer) : base("GridFormDefinitions") {
            _localizer = localizer;
		}

        /// <summary>
        /// The property initializer runs before the constructor body, so the data source is in
        /// place as soon as the object exists. Unlike the expression-bodied sources elsewhere, it
        /// is one instance that a caller may replace.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "FormDefinitions", new { module = 0, businessObject = 0 }, "");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDetailsColumn("Name", "HelpdeskFormDefinitions", null).MinWidth(500)
            .Template("HelpdeskFormDefinitionNameWithIconTemplate");

            yield return new GridDataColumn("Default")
                .Template("FormDefinitionDefaultIconTemplate");

            yield return new GridDataColumn("IsWorkflowForm")
                .Template("FormDefinitionIsWorkflowFormIconTemplate");

            // The five issue columns below show the flags that FormDefinitionVM derives from Type,
            // so at most one of them is true on any row.
            yield return new GridDataColumn("IsIssueClosingForm")
            .Template("FormDefinitionIsIssueClosingFormIconTemplate");

            yield return new GridDataColumn("IsIssueResumingForm")
            .Template("FormDefinitionIsIssueResumingFormIconTemplate");

            yield return new GridDataColumn("IsIssueConfirmationForm")
            .Template("FormDefinitionIsIssueConfirmFormIconTemplate");

            yield return new GridDataColumn("IsIssueQuestionnaireForm")
            .Template("FormDefinitionQuestionnaireFormIconTemplate");

            yield return new GridDataColumn("IsIssueChangeForm")
                .Template("FormDefinitionChangeFormIconTemplate");

            yield return new GridDataColumn("Agent")
                .Template("FormDefinitionAgentIconTemplate");

            yield return new GridDataColumn("User")
                .Template("FormDefinitionUserFormIconTemplate");

            // The preview label comes from the injected localizer and is resolved each time the
            // columns are enumerated.
            yield return new GridCrudColumn(GridCrudAction.All)
            .AddAction(new GridAction(_localizer["Preview form"].Value, "previewForm", "far fa-file-magnifying-glass"));
        }
    }
}
