/*
 * Builds the DTO for a relation between an inventory row and a storage location. It copies the
 * quantities, prices and serial numbers, and looks up the product name in the requested language
 * through the linked inventory.
 */
using System;
using System.Linq;
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseInventoryRelationMapper
    {
        private readonly IMapper mapper;

        public WarehouseInventoryRelationMapper(
            IMapper mapper
        ) {
            this.mapper = mapper;
        }

        /// <summary>
        /// The product name is the text of the first translation entry whose language equals code.
        /// It is null if the inventory, product, name or a matching entry is missing. The location
        /// name is taken as stored, with no language lookup.
        /// </summary>
        public WarehouseInventoryRelationDto DoToDto(WarehouseInventoryRelation _do, LanguageCode code) {
            return new WarehouseInventoryRelationDto()
            {
                Id = _do.Id,
                WarehouseInventoryId = _do.WarehouseInventoryId,
                WarehouseInventoryLocationId = _do.WarehouseInventoryLocationId,
                WarehouseInventoryLocationName = _do.WarehouseInventoryLocation?.Name,
                ProductName = _do.WarehouseInventory?.Product?.Name?.Entries?.Where(x=>x.LanguageCode.Equals(code))?.FirstOrDefault()?.Text,
                QuantityOnHand = _do.QuantityOnHand,
                QuantityReserved = _do.QuantityReserved,
                QuantityAvailable = _do.QuantityAvailable,
                Unit = _do.Unit,
                NetPrice = _do.NetPrice,
                GrossPrice = _do.GrossPrice,
                VATRate = _do.VATRate,
                NetValue = _do.NetValue,
                GrossValue = _do.GrossValue,
                SerialNumbers = _do.SerialNumbers,
                CreatedDate = _do.CreatedDate,
                UpdatedDate = _do.UpdatedDate,
                RemovedDate = _do.RemovedDate
            };
        }
    }
}
