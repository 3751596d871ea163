/*
 * Requests a status id by its non-nullable SystemCode.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries
{
    public class GetIssueStatusIdQuery : BaseQuery
    {
        public Guid SystemCode { get; set; }
    }
}
