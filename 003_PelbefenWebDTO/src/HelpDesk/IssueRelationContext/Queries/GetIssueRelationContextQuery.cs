/*
 * Adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries
{
    public class GetIssueRelationContextQuery : BaseQuery
    {

    }
}
