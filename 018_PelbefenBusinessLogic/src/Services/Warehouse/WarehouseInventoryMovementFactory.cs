/*
 * Turns one warehouse document item into an inventory movement record. It copies the item's prices
 * and values and stamps the record with the local creation time and the calling user's identity.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseInventoryMovementFactory
	{
		private readonly ICallingUserService callingUserService;

		public WarehouseInventoryMovementFactory(ICallingUserService callingUserService)
		{
			this.callingUserService = callingUserService;
		}

		public WarehouseInventoryMovement Create(WarehouseInventoryMovementType type, WarehouseDocumentItem documentItem)
		{
			var result = new WarehouseInventoryMovement();

			result.Id = System.Guid.NewGuid();
			result.Type = type;
			result.WarehouseDocumentItemId = documentItem.Id;
			// The warehouse comes from the item's parent document, so the WarehouseDocument
			// navigation must be loaded before Create is called.
			result.WarehouseId = documentItem.WarehouseDocument.WarehouseId;
			result.ProductId = documentItem.ProductId;
			result.Unit = documentItem.Unit;
			result.NetPrice = documentItem.NetPrice;
			result.VATRate = documentItem.VATRate;
			result.GrossPrice = documentItem.GrossPrice;
			result.NetValue = documentItem.NetValue;
			result.GrossValue = documentItem.GrossValue;

			// Incoming stock starts fully available, so QuantityAvailable equals the received
			// quantity. Outgoing movements leave it untouched, and any other type sets no quantity
			// or serial fields.
			if (result.Type == WarehouseInventoryMovementType.Incoming)
			{
				result.QuantityIncoming = documentItem.Quantity;
				result.QuantityAvailable = documentItem.Quantity;
				result.SerialNumbersIncoming = documentItem.SerialNumbers;
			}

			if (result.Type == WarehouseInventoryMovementType.Outgoing)
			{
				result.QuantityOutgoing = documentItem.Quantity;
				result.SerialNumbersOutgoing = documentItem.SerialNumbers;
			}

			result.CreatedDate = System.DateTime.Now;
			result.CreatedByUserId = this.callingUserService.IdentityId;

			return result;
		}
	}
}
