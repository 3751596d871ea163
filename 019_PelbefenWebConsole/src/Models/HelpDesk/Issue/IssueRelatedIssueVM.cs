using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Row of the related-issues list. Dates arrive preformatted as strings, so the view does no
    /// date formatting.
    /// </summary>
    public class IssueRelatedIssueVM : ITranslatable
    {
        /// <summary>
        /// Issue Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Issue number
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Issue status color
        /// </summary>
        public string IssueStatusColor { get; set; }

        /// <summary>
        /// Issue assignees
        /// </summary>
        public string IssueAssigneePerson { get; set; }

        /// <summary>
        /// Issue assignee groups
        /// </summary>
        public string IssueAssigneeGroup { get; set; }

        /// <summary>
        /// Issue type name
        /// </summary>
        public string IssueTypeName { get; set; }

        /// <summary>
        /// Issue type icon
        /// </summary>
        public string IssueTypeIcon { get; set; }

        /// <summary>
        /// DueDate property
        /// </summary>
        public string DueDate { get; set; }

        /// <summary>
        /// Subject property
        /// </summary>
        public string Subject { get; set; }

        public string ReporterName { get; set; }

        public string IssueStatusName { get; set; }

        public string CreatedDateDisplay { get; set; }

        /// <summary>
        /// Parameterless constructor leaves every property null or empty for binding or manual
        /// filling.
        /// </summary>
        public IssueRelatedIssueVM()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dto">Issue related issue</param>
        public IssueRelatedIssueVM(IssueRelatedIssueDto dto)
        {
            Id = dto.Id;
            Number = dto.Number;
            IssueStatusColor = dto.IssueStatusColor;
            IssueAssigneePerson = dto.IssueAssigneePerson;
            IssueAssigneeGroup = dto.IssueAssigneeGroup;
            IssueTypeName = dto.IssueTypeName;
            IssueTypeIcon = dto.IssueTypeIcon;
            // Converted to the server's local time before formatting, e.g. "05.03.2024 14:30". A
            // null due date stays null.
            DueDate = dto.DueDate?.ToLocalTime().ToString("dd.MM.yyyy HH:mm") ?? null;
            Subject = dto.Subject;
            ReporterName = dto.ReporterName;
            IssueStatusName = dto.IssueStatusName;
            // Unlike DueDate, formatted without ToLocalTime, so it shows the DTO value's own clock
            // time. A null date stays null.
            CreatedDateDisplay = dto.CreatedDate?.ToString("dd.MM.yyyy HH:mm") ?? null;
        }

        public async Task Translate(TranslationService translationService)
        {
            // Only the number is translated; subject and names stay as received.
            Number = await translationService.Translate(Number);
        }
    }
}
