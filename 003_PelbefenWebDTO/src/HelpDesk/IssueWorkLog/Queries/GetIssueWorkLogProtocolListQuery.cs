/*
 * List query that takes a list of issue ids for a protocol listing.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries
{
    using System.Collections.Generic;

    using Pelbefen.Web.DTO.Common.Queries;

    public class GetIssueWorkLogProtocolListQuery : BaseListQuery
    {
        /// <summary>
        /// Declared non-nullable but has no initializer, so it is null until set.
        /// </summary>
        public List<Guid> IssueIds { get; set; }
    }
}
