/*
 * List query for checklist items, optionally limited to those assigned to one issue.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries
{
    public class GetIssueChecklistItemListQuery : BaseListQuery
    {
        public Guid? AssignedToIssueId { get; set; }
    }
}
