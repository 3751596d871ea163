/*
 * Single issue type query that adds no members to BaseQuery; only its type tells it apart.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetIssueTypeQuery : BaseQuery
    {
    }
}
