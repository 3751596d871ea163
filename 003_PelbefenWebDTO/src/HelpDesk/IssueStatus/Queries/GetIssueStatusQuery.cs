/*
 * Adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries
{
    public class GetIssueStatusQuery : BaseQuery
    {

    }
}
