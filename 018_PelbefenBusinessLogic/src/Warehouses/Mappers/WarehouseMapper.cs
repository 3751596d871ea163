/*
 * Builds the warehouse detail DTO. The name and description are mapped by AutoMapper into full
 * translation DTOs, so every language is passed on instead of one resolved text.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseMapper
    {
        private readonly IMapper mapper;

        public WarehouseMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        /// <summary>
        /// The name and description are both sent with their ids and their translation objects.
        /// </summary>
        public WarehouseDto DoToDto(Warehouse _do) {
            return new WarehouseDto
            {
                Id = _do.Id,
                NameId = _do.NameId,
                Name = mapper.Map<TranslationDto>(_do.Name),
                DescriptionId = _do.DescriptionId,
                Description = mapper.Map<TranslationDto>(_do.Description),
                Code = _do.Code,
                IsDefault = _do.IsDefault,
                CreatedBy = _do.CreatedBy,
                CreatedDate = _do.CreatedDate,
                UpdatedBy = _do.UpdatedBy,
                UpdatedDate = _do.UpdatedDate,
                RemovedBy = _do.RemovedBy,
                RemovedDate = _do.RemovedDate
            };
        }
    }
}
