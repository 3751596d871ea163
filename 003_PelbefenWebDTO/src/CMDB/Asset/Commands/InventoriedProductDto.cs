/*
 * Pairs a product Id and Name with an integer Quantity.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class InventoriedProductDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public int Quantity { get; set; }
	}
}
