/*
 * Looks up asset Ids from inventory numbers that are passed as a single string.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetIdsByInventoryNumbersListQuery: BaseListQuery
	{
		public string InventoryNumbers { get; set; }
	}
}
