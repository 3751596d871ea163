/*
 * Collects the fields of one issue for a widget block: each classifier appears as a key plus a
 * display name, dates carry an Issue prefix, and the tag list is annotated as nullable.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueWidgetBlockDto : BaseDto
    {
        public Guid IssueId { get; set; }

        public Guid? IssueTypeId { get; set; }
        public string Subject { get; set; }

        public Guid? IssueCategoryId { get; set; }
        public string IssueCategoryFullPathName { get; set; }

        public Guid? IssueStatusId { get; set; }
        public string IssueStatusName { get; set; }

        /// <summary>
        /// Jira status and priority sit beside the issue's own status and priority, with a separate
        /// JiraIssueKey, so a block can carry both sets; nothing here relates them.
        /// </summary>
        public Guid? JiraIssueStatusId { get; set; }
        public string JiraIssueStatusName { get; set; }

        public Guid? IssuePriorityId { get; set; }
        public string IssuePriorityName { get; set; }

        public Guid? JiraIssuePriorityId { get; set; }
        public string JiraIssuePriorityName { get; set; }

        public string JiraIssueKey { get; set; }

        public Guid? IssueImpactId { get; set; }
        public string IssueImpactName { get; set; }

        public Guid? IssueUrgencyId { get; set; }
        public string IssueUrgencyName { get; set; }

        public DateTime? IssueCreatedDate { get; set; }
        public DateTime? IssueDueDate { get; set; }
        public DateTime? IssueDueDateSLA { get; set; }
        public DateTime? IssueSuspendedToDate { get; set; }
        public DateTime? IssueClosedDate { get; set; }

        public List<TagDto>? Tags { get; set; }
        public bool IsActive { get; set; }
        public string IssueChangeNumber { get; set; }
    }
}
