/*
 * Converts warehouse inventory locations to their detail DTO and applies update commands to
 * existing location entities, including the parent link that the list DTO leaves out.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseInventoryLocationMapper
    {
        private readonly IMapper mapper;

        public WarehouseInventoryLocationMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        public WarehouseInventoryLocationDto DoToDto(WarehouseInventoryLocation _do) {
            return new WarehouseInventoryLocationDto
            {
                Id = _do.Id,
                WarehouseId = _do.WarehouseId,
                Code = _do.Code,
                Name = _do.Name,
                ParentId = _do.ParentId,
                CreatedDate = _do.CreatedDate,
                UpdatedDate = _do.UpdatedDate
            };
        }

        /// <summary>
        /// The given entity is overwritten in place and returned. Only the update date and the
        /// updating user id are taken from the command, so the creation fields are left unchanged.
        /// </summary>
        public WarehouseInventoryLocation DtoToDo(UpdateWarehouseInventoryLocationCommand dto, WarehouseInventoryLocation _do) {
            _do.Id = dto.Id;
            _do.WarehouseId = dto.WarehouseId;
            _do.Code = dto.Code;
            _do.Name = dto.Name;
            _do.ParentId = dto.ParentId;
            _do.UpdatedDate = dto.UpdatedDate;
            _do.UpdatedByUserId = dto.UpdatedByUserId;
            return _do;
        }
    }
}
