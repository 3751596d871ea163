/*
 * Adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries
{
    public class GetIssueTemplateQuery : BaseQuery
    {

    }
}
