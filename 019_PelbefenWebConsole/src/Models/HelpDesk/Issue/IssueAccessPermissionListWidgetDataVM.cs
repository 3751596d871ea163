using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Data of the issue access permission list widget: reporter, service recipient, the access
    /// relations with their items and, when asked for, the issue's own attributes.
    /// </summary>
    public class IssueAccessPermissionListWidgetDataVM : ITitled
    {
        public IssueAccessPermissionListWidgetDataVM(IssueAccessPermisssionListWidgetDataDto dto)
        {
            Data = dto;
        }

        public Guid IssueId { get; set; }

        public string Title { get; set; }

        public IssueAccessPermisssionListWidgetDataDto Data { get; }
    }
}
