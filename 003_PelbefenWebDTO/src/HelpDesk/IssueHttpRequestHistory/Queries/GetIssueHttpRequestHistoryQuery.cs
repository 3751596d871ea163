/*
 * Single HTTP history query adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

public class GetIssueHttpRequestHistoryQuery : BaseQuery
{
   
}
