/*
 * Converts a ProductType entity into a ProductTypeDto. Ids, audit fields and AssetTypeId are
 * copied directly, and the name and description translations go through AutoMapper.
 */
using AutoMapper;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Domain.Entities.Products;

namespace Pelbefen.BusinessLogic.Products.Mappers
{
    public class ProductTypeMapper
    {
        private readonly IMapper mapper;
        public ProductTypeMapper(IMapper mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// Nothing here sets the translated text or the asset type name;
        /// GetProductTypeListQueryHandler fills those in after calling this method.
        /// </summary>
        public ProductTypeDto DoToDto(ProductType _do)
        {
            return new ProductTypeDto
            {
                Id = _do.Id,
                NameId = _do.NameId,
                Name = mapper.Map<Web.DTO.Settings.Translation.TranslationDto>(_do.Name),
                DescriptionId = _do.DescriptionId,
                Description = mapper.Map<Web.DTO.Settings.Translation.TranslationDto>(_do.Description),
                AssetTypeId = _do.AssetTypeId,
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
