/*
 * Single-item query for a service category, adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

public class GetServiceCategoryQuery : BaseQuery
{
}
