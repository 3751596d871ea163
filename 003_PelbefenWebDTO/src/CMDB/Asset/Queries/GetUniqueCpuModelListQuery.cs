/*
 * List query with no filters beyond those of BaseListQuery.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetUniqueCpuModelListQuery : BaseListQuery
	{
	}
}
