/*
 * Builds the list-row DTO for a warehouse inventory entry from its quantity, price and audit
 * fields. The product type and asset type are added when the product is loaded with the entry.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseInventoryListMapper
    {
        private readonly IMapper mapper;

        public WarehouseInventoryListMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        public WarehouseInventoryListDto DoToDto(WarehouseInventory _do) {
            WarehouseInventoryListDto dto = new WarehouseInventoryListDto
            {
                Id = _do.Id,
                WarehouseId = _do.WarehouseId,
                ProductId = _do.ProductId,
                QuantityOnHand = _do.QuantityOnHand,
                QuantityReserved = _do.QuantityReserved,
                QuantityAvailable = _do.QuantityAvailable,
                Unit = _do.Unit,
                NetPrice = _do.NetPrice,
                GrossPrice = _do.GrossPrice,
                VATRate = _do.VATRate,
                NetValue = _do.NetValue,
                GrossValue = _do.GrossValue,
                CreatedDate = _do.CreatedDate,
                UpdatedDate = _do.UpdatedDate,
                RemovedDate = _do.RemovedDate
            };
            // When Product is not loaded, ProductTypeId and AssetTypeId keep their defaults. When
            // ProductType alone is missing, only AssetTypeId stays null.
            if (_do.Product != null)
            {
                dto.ProductTypeId = _do.Product.ProductTypeId;
                dto.AssetTypeId = _do.Product.ProductType?.AssetTypeId;
            }
            return dto;
        }
    }
}
