/*
 * List query for compact cost center rows, with no extra filters.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CostCenter.Queries;

public class GetCostCenterListInlineListQuery : BaseListQuery
{
}
