/*
 * List query for work log types that adds no members to BaseListQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetWorkLogTypeListQuery : BaseListQuery
    {
    }
}
