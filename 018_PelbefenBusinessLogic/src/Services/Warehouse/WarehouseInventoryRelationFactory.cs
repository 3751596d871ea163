/*
 * Builds a relation that ties an inventory entry to a location taken from a document item. It
 * copies unit, VAT rate and serial numbers, and stamps the creation time and calling user.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Warehouses;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseInventoryRelationFactory
	{
		private readonly ICallingUserService callingUserService;

		public WarehouseInventoryRelationFactory(ICallingUserService callingUserService)
		{
			this.callingUserService = callingUserService;
		}

		public WarehouseInventoryRelation Create(WarehouseInventory inventoryItem, WarehouseDocumentItem documentItem, bool targetLocation = false)
		{
			var result = new WarehouseInventoryRelation();

			result.WarehouseInventoryId = inventoryItem.Id;
			result.WarehouseInventory = inventoryItem;
			result.WarehouseInventoryLocationId = documentItem.WarehouseInventoryLocationId;
			result.WarehouseInventoryLocation = documentItem.WarehouseInventoryLocation;

			// With targetLocation set, the item's target location replaces its source location, so
			// the same item can give one relation for its source and another for its target.
			if (targetLocation)
			{
				result.WarehouseInventoryLocationId = documentItem.TargetWarehouseInventoryLocationId;
				result.WarehouseInventoryLocation = documentItem.TargetWarehouseInventoryLocation;
			}

			result.Unit = documentItem.Unit;
			result.VATRate = documentItem.VATRate;
			result.SerialNumbers = documentItem.SerialNumbers;
			result.CreatedDate = System.DateTime.Now;
			result.CreatedByUserId = this.callingUserService.IdentityId;

			return result;
		}
	}
}
