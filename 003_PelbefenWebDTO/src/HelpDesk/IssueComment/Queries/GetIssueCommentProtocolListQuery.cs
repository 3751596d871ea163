/*
 * List query that takes several issue IDs at once rather than one optional IssueId.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries
{
    public class GetIssueCommentProtocolListQuery : BaseListQuery
    {
        public List<Guid> IssueIds { get; set; }
    }
}
