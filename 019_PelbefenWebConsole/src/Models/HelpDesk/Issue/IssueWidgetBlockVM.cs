/*
 * Holds the fields of an issue's main details widget, copied from its dto together with the
 * widget's display parameters. Most reference values come as a nullable id plus a separate name
 * string. Dates are nullable DateTime values, each with a read-only string version for display.
 * Tags are a list of TagVM. Display attributes supply the label text for the id and date fields.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Title is not set by either constructor and has to be assigned by the caller.
    /// </summary>
    public class IssueWidgetBlockVM : ITitled, IWidgetIsActive
    {
        /// <summary>
        /// Display parameters passed in beside the dto; null after the parameterless constructor.
        /// </summary>
        public WidgetIssueBlockViewParametersVM Parameters { get; set; }
        public string? Title { get; set; }

        public Guid IssueId { get; set; }
        public Guid? IssueTypeId { get; set; }
        public bool IsActive { get; set; }

        [Display(Name = "Subject")]
        public string? Subject { get; set; }

        /// <summary>
        /// Labels sit on the id properties; the name or full-path strings next to them have no
        /// label and carry text copied from the dto.
        /// </summary>
        [Display(Name = "Category")]
        public Guid? IssueCategoryId { get; set; }
        public string? IssueCategoryFullPathName { get; set; }

        [Display(Name = "Status")]
        public Guid? IssueStatusId { get; set; }

        /// <summary>
        /// Status and priority each have a second id and name pair, copied separately from the dto;
        /// nothing here derives one pair from the other.
        /// </summary>
        [Display(Name = "Jira Status")]
        public Guid? JiraIssueStatusId { get; set; }
        public string? IssueStatusName { get; set; }
        public string? JiraIssueStatusName { get; set; }

        [Display(Name = "Priority")]
        public Guid? IssuePriorityId { get; set; }

        [Display(Name = "Jira Priority")]
        public Guid? JiraIssuePriorityId { get; set; }
        public string? IssuePriorityName { get; set; }
        public string? JiraIssuePriorityName { get; set; }

        /// <summary>
        /// Stored only as the key string; this class builds no link from it.
        /// </summary>
        [Display(Name = "Jira issue link")]
        public string? JiraIssueKey { get; set; }

        [Display(Name = "Impact")]
        public Guid? IssueImpactId { get; set; }
        public string? IssueImpactName { get; set; }

        [Display(Name = "Urgency")]
        public Guid? IssueUrgencyId { get; set; }
        public string? IssueUrgencyName { get; set; }
        
        [Display(Name = "Created date")]
        public DateTime? IssueCreatedDate { get; set; }
        /// <summary>
        /// A null date gives a null string, not an empty one; HH gives a 24-hour clock, so an
        /// afternoon time at two shows as 14. The four *Display properties below use the same
        /// pattern.
        /// </summary>
        public string? IssueCreatedDateDisplay => IssueCreatedDate?.ToString("yyyy.MM.dd HH:mm");

        [Display(Name = "Due date")]
        public DateTime? IssueDueDate { get; set; }
        public string? IssueDueDateDisplay => IssueDueDate?.ToString("yyyy.MM.dd HH:mm");

        [Display(Name = "Due date SLA")]
        public DateTime? IssueDueDateSLA { get; set; }
        public string? IssueDueDateSLADisplay => IssueDueDateSLA?.ToString("yyyy.MM.dd HH:mm");

        [Display(Name = "Suspended to")]
        public DateTime? IssueSuspendedToDate { get; set; }
        public string? IssueSuspendedToDateDisplay => IssueSuspendedToDate?.ToString("yyyy.MM.dd HH:mm");

        [Display(Name = "Closed date")]
        public DateTime? IssueClosedDate { get; set; }
        public string? IssueClosedDateDisplay => IssueClosedDate?.ToString("yyyy.MM.dd HH:mm");

        /// <summary>
        /// Never null after the dto constructor, because a null dto list becomes an empty one; the
        /// parameterless constructor leaves it null.
        /// </summary>
        [Display(Name = "Tags")]
        public List<TagVM> Tags { get; set; }

        [Display(Name = "Change number")]
        public string? IssueChangeNumber { get; set; }
        /// <summary>
        /// Leaves Parameters, Tags and every other property at their defaults.
        /// </summary>
        public IssueWidgetBlockVM() { }
        /// <summary>
        /// Copies the dto field by field; dto must not be null, since its members are read
        /// directly.
        /// </summary>
        public IssueWidgetBlockVM(IssueWidgetBlockDto dto, WidgetIssueBlockViewParametersVM _params)
        {
            Parameters = _params;
            IssueId = dto.IssueId;
            // IsActive comes straight from dto.IsActive here, while the person block reads
            // IssueIsActive.
            IsActive = dto.IsActive;
            IssueTypeId = dto.IssueTypeId;
            Subject = dto.Subject;
            IssueCategoryId = dto.IssueCategoryId;
            IssueCategoryFullPathName = dto.IssueCategoryFullPathName;
            IssueStatusId = dto.IssueStatusId;
            IssueStatusName = dto.IssueStatusName;
            JiraIssueStatusId = dto.JiraIssueStatusId;
            JiraIssueStatusName = dto.JiraIssueStatusName;
            IssuePriorityId = dto.IssuePriorityId;
            IssuePriorityName = dto.IssuePriorityName;
            JiraIssuePriorityId = dto.JiraIssuePriorityId;
            JiraIssuePriorityName = dto.JiraIssuePriorityName;
            JiraIssueKey = dto.JiraIssueKey;
            IssueImpactId = dto.IssueImpactId;
            IssueImpactName = dto.IssueImpactName;
            IssueUrgencyId = dto.IssueUrgencyId;
            IssueUrgencyName = dto.IssueUrgencyName;
            IssueCreatedDate = dto.IssueCreatedDate;
            IssueDueDate = dto.IssueDueDate;
            IssueDueDateSLA = dto.IssueDueDateSLA;
            IssueSuspendedToDate = dto.IssueSuspendedToDate;
            IssueClosedDate = dto.IssueClosedDate;
            IssueChangeNumber = dto.IssueChangeNumber;
            // Each tag is rebuilt as a new TagVM from only its id, title and color.
            Tags = dto.Tags?.Select(x => new TagVM { Id = x.Id, Title = x.Title, Color = x.Color }).ToList() ?? new();
        }
    }

}
