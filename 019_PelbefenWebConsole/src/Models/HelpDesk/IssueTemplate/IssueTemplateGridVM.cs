/*
 * Defines the grid for issue templates, fed by an Ajax data source built from "All" and
 * "IssueTemplates". GetColumns yields the columns lazily in display order. The Name column uses a
 * cell template, nested issue fields are addressed by dotted paths, and a CRUD column offering
 * every action closes the row.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate;

public class IssueTemplateGridVM : GridReportVM<IssueTemplateVM>
{
    public IssueTemplateGridVM() : base("GridIssueTemplates")
    {
    }

    public override GridDataSource DataSource =>
        new AjaxGridDataSource("All", "IssueTemplates");


    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(IssueTemplateDto.Name)).Template("IssueTemplateNameTemplate");
        yield return new GridDataColumn(nameof(IssueTemplateDto.Description));
        // The path is built with nameof, so it reads "Issue.Subject" here and
        // "Issue.IssueCategory.NameTranslated" on the next line. Each column is given its own
        // header: "Subject" and "Category".
        yield return new GridDataColumn(nameof(IssueTemplateDto.Issue) + "." + nameof(DTO.HelpDesk.Issue.IssueDto.Subject)).Titled(nameof(DTO.HelpDesk.Issue.IssueDto.Subject));
        yield return new GridDataColumn(nameof(IssueTemplateDto.Issue) + "." + nameof(DTO.HelpDesk.Issue.IssueDto.IssueCategory) + "." + nameof(DTO.HelpDesk.IssueCategory.IssueCategoryDto.NameTranslated)).Titled("Category");
        yield return new GridCrudColumn(GridCrudAction.All);
    }
}
