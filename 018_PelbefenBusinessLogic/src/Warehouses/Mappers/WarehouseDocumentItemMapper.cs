/*
 * Builds a warehouse document item DTO from its domain object by copying each field by hand,
 * including product, product type and inventory location details reached through navigation
 * properties. Any of those navigations may be absent, so every nested read is guarded, and a
 * missing part leaves the matching DTO field null or at its default. The product name is resolved
 * in the language the caller passes in.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseDocumentItemMapper
    {
        private readonly IMapper mapper;

        public WarehouseDocumentItemMapper(IMapper mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// The item itself must not be null, because its own members are read directly; only the
        /// navigations hanging off it are null-checked.
        /// </summary>
        public WarehouseDocumentItemDto DoToDto(WarehouseDocumentItem _do, LanguageCode languageCode)
        {
            WarehouseDocumentItemDto dto = new WarehouseDocumentItemDto();
            dto.Id = _do.Id;
            dto.WarehouseDocumentId = _do.WarehouseDocumentId;
            dto.DocumentPositionNumber = _do.DocumentPositionNumber;
            dto.ProductId = _do.ProductId;
            dto.ProductIdentifier = _do.Product?.Identifier;
            dto.ProductName = _do.Product?.Name?.GetText(languageCode);
            // With no loaded Product, ProductTypeId, AssetTypeId and RequireSerialNo keep their
            // DTO defaults. With a Product but no ProductType, only ProductTypeId is set.
            if (_do.Product != null)
            {
                dto.ProductTypeId = _do.Product.ProductTypeId;
                if (_do.Product.ProductType != null)
                {
                    dto.AssetTypeId = _do.Product.ProductType.AssetTypeId;
                    dto.RequireSerialNo = _do.Product.ProductType.RequireSerialNo;
                }
            }
            dto.Quantity = _do.Quantity;
            dto.Unit = _do.Unit;
            dto.NetPrice = _do.NetPrice;
            dto.GrossPrice = _do.GrossPrice;
            dto.VATRate = _do.VATRate;
            dto.NetValue = _do.NetValue;
            dto.GrossValue = _do.GrossValue;
            dto.SerialNumbers = _do.SerialNumbers;
            dto.WarehouseInventoryLocationId = _do.WarehouseInventoryLocationId;
            // Both location names are null when the matching navigation is not loaded, even if the
            // location id beside them is set.
            dto.WarehouseInventoryLocationName = _do.WarehouseInventoryLocation?.Name;
            dto.TargetWarehouseInventoryLocationId = _do.TargetWarehouseInventoryLocationId;
            dto.TargetWarehouseInventoryLocationName = _do.TargetWarehouseInventoryLocation?.Name;
            dto.CreatedBy = _do.CreatedBy;
            dto.CreatedDate = _do.CreatedDate;
            dto.UpdatedBy = _do.UpdatedBy;
            dto.UpdatedDate = _do.UpdatedDate;
            dto.RemovedBy = _do.RemovedBy;
            dto.RemovedDate = _do.RemovedDate;
            return dto;
        }
    }
}
