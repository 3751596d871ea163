/*
 * Grid of checklist item templates, with rows from the "All" action of
 * IssueChecklistItemTemplates.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;


namespace Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate
{
    public class IssueChecklistItemTemplateGridVM : GridReportVM<IssueChecklistItemTemplateVM>
    {
        public IssueChecklistItemTemplateGridVM()
            : base("GridIssueChecklistItemTemplates")
        {
        }
        /// <summary>
        /// The expression body builds a new data source each time the property is read.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "IssueChecklistItemTemplates", null, "");
        public override IEnumerable<GridColumn> GetColumns()
        {
            // The text columns bind to the plain-text fields of IssueChecklistItemTemplateVM
            // rather than the HTML Title and Description.
            yield return new GridDataColumn("TitlePlainText").Template("IssueChecklistItemTemplateTitleWithIconTemplate");
			yield return new GridDataColumn("DescriptionPlainText").Template("IssueChecklistItemTemplateDescriptionPlainText");
			// Only Update and Delete are offered per row.
			yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
		}
    }
}
