/*
 * Mobile list filter by inventory number, serial number or location structure Id, on top of
 * BaseListQuery.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetMobileListQuery : BaseListQuery
	{
		public string InventoryNo { get; set; }
		public string SerialNo { get; set; }
		public Guid? LocationStructureId { get; set; }
	}
}
