/*
 * List query for one issue, with an optional category system code and a non-nullable issue type
 * system code.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries
{
    public class GetAllRelatedIssuesForGridListQuery: BaseListQuery
    {
        public Guid IssueId { get; set; }
        public Guid? IssueCategorySystemCode { get; set; }
        /// <summary>
        /// Defaults to IssueTypeCode.Task, so a caller who leaves it unset sends that code.
        /// </summary>
        public Guid IssueTypeSystemCode { get; set; } = IssueTypeCode.Task; 
    }
}
