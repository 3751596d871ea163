/*
 * Single urgency query that adds no members to BaseQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetIssueUrgencyQuery : BaseQuery
    {
    }
}
