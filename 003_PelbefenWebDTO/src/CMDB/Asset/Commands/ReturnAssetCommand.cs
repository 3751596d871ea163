/*
 * Return request whose optional Ids give the destination: organizational structure, location
 * structure, warehouse and warehouse location.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class ReturnAssetCommand : UpdateCommand
	{
		public Guid? OrganizationalStructureId { get; set; }
		public Guid? LocationStructureId { get; set; }
		public Guid? WarehouseId { get; set; }
		public Guid? WarehouseLocationId { get; set; }
	}
}
