/*
 * Issues goods to PersonId: individual assets by Id and products by quantity, optionally tied to
 * an issue through the nullable IssueId.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class IssueWarehouseGoodsCommand : UpdateCommand
	{
		public Guid PersonId { get; set; }
		public Guid? IssueId { get; set;}
		public List<Guid> AssetIds { get; set; }
		public List<InventoriedProductDto> InventoriedProducts { get; set; }
	}
}
