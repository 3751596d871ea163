/*
 * Impact list query adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;

public class GetIssueImpactListQuery : BaseListQuery
{
}
