/*
 * Holds the id, title and active flag of an issue widget, and builds an attachment template that
 * lists the files of the issue together with those of its parent and child issues.
 */
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;


namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class IssueWidgetVM : ITitled, IWidgetIsActive
{
    public IssueWidgetVM(Guid id, bool isActive)
    {
        Id = id;
        IsActive = isActive;
    }

    public IssueWidgetVM(Guid id)
    {
        Id = id;
    }
    public string? Title { get; set; }
    public Guid Id { get; set; }
    public bool IsActive { get; set;}

    /// <summary>
    /// The widget id serves both as the template id and as the issueId route value.
    /// </summary>
    public FileAttachmentTemplateVM GetFileAttachmentTemplate() => FileAttachmentTemplateVM.Create(this.Id, "AllRelatedFileAttachments", "Issues", new { issueId = this.Id, IncludeChildIssues = true, IncludeParentIssues = true }).WithName("Issue_ListViewFileAttachments");
}
