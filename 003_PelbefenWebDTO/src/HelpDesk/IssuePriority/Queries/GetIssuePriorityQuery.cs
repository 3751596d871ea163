/*
 * Adds no members, so a single-priority request carries only what BaseQuery defines.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries
{
    public class GetIssuePriorityQuery : BaseQuery
    {

    }
}
