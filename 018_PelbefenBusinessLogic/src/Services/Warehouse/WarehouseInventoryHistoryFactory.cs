/*
 * Builds a history record from a current inventory entry: the record gets a fresh Guid Id before
 * the mapper fills it from the entry and returns it.
 */
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.Domain.Entities.Warehouses;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseInventoryHistoryFactory
	{
		public WarehouseInventoryHistory Create(WarehouseInventory inventory)
		{
			var result = new WarehouseInventoryHistory();
			var mapper = new WarehouseInventoryHistoryMapper();

			result.Id = System.Guid.NewGuid();

			return mapper.InventoryToHistory(inventory, result);
		}
	}
}
