/*
 * Single history-entry query with no members beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

public class GetIssueHistoryQuery : BaseQuery
{
   
}
