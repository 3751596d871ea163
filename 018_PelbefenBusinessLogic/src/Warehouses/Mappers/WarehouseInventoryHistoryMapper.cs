/*
 * Copies the current state of a warehouse inventory row into a history record, so the history
 * holds a snapshot of quantities, prices, serial numbers and audit data.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseInventoryHistoryMapper
    {
        /// <summary>
        /// The caller supplies the history object, which is filled and returned as the same
        /// instance. WarehouseInventoryId links it back to the inventory row. The created and
        /// updated fields repeat the inventory's own values rather than the time of the snapshot,
        /// and the history's Id is left untouched.
        /// </summary>
        public WarehouseInventoryHistory InventoryToHistory(WarehouseInventory inventory, WarehouseInventoryHistory history)
        {
            history.WarehouseInventoryId = inventory.Id;
            history.WarehouseId = inventory.WarehouseId;
            history.ProductId = inventory.ProductId;
            history.QuantityOnHand = inventory.QuantityOnHand;
            history.QuantityReserved = inventory.QuantityReserved;
            history.QuantityAvailable = inventory.QuantityAvailable;
            history.Unit = inventory.Unit;
            history.NetPrice = inventory.NetPrice;
            history.GrossPrice = inventory.GrossPrice;
            history.VATRate = inventory.VATRate;
            history.NetValue = inventory.NetValue;
            history.GrossValue = inventory.GrossValue;
            history.SerialNumbers = inventory.SerialNumbers;
            history.CreatedDate = inventory.CreatedDate;
            history.CreatedByUserId = inventory.CreatedByUserId;
            history.CreatedBy = inventory.CreatedBy;
            history.UpdatedDate = inventory.UpdatedDate;
            history.UpdatedByUserId = inventory.UpdatedByUserId;
            history.UpdatedBy = inventory.UpdatedBy;
            return history;
        }
    }
}
