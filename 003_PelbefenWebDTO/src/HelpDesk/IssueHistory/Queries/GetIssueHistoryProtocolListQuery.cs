/*
 * History list query taking a list of issue IDs instead of one.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries
{
    public class GetIssueHistoryProtocolListQuery : BaseListQuery
    {
        public List<Guid> IssueIds { get; set; }
    }
}
