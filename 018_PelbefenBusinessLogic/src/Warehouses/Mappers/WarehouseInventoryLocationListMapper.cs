/*
 * Builds the list-row DTO for a warehouse inventory location by copying its identity, code, name
 * and dates; the parent link is not included.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseInventoryLocationListMapper
    {
        private readonly IMapper mapper;

        public WarehouseInventoryLocationListMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        public WarehouseInventoryLocationListDto DoToDto(WarehouseInventoryLocation _do) {
            return new WarehouseInventoryLocationListDto
            {
                Id = _do.Id,
                WarehouseId = _do.WarehouseId,
                Code = _do.Code,
                Name = _do.Name,
                CreatedDate = _do.CreatedDate,
                UpdatedDate = _do.UpdatedDate,
            };
        }
    }
}
