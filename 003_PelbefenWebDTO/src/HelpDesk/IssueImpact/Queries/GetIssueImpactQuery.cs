/*
 * Single impact query adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;

public class GetIssueImpactQuery : BaseQuery
{
   
}
