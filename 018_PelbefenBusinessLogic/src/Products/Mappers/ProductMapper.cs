/*
 * Converts a Product entity into a ProductDto for the web layer. Scalar fields and foreign-key ids
 * are copied one by one. The nested product type, name and description translations, image file
 * resource and task template definition are handed to AutoMapper.
 */
using AutoMapper;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Domain.Entities.Products;

namespace Pelbefen.BusinessLogic.Products.Mappers
{
    public class ProductMapper
    {
        private readonly IMapper mapper;
        public ProductMapper(IMapper mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// The _do argument is read directly, so a null argument throws. The translated text fields
        /// are not set here; the list query handler fills them in afterwards for the user's
        /// language.
        /// </summary>
        public ProductDto DoToDto(Product _do)
        {
            return new ProductDto
            {
                Id = _do.Id,
                ProductTypeId = _do.ProductTypeId,
                ProductType = mapper.Map<Web.DTO.Product.ProductTypeDto>(_do.ProductType),
                Identifier = _do.Identifier,
                NameId = _do.NameId,
                Name = mapper.Map<Web.DTO.Settings.Translation.TranslationDto>(_do.Name),
                DescriptionId = _do.DescriptionId,
                Description = mapper.Map<Web.DTO.Settings.Translation.TranslationDto>(_do.Description),
                Status = _do.Status,
                ImageFileResourceId = _do.ImageFileResourceId,
                ImageFileResource = mapper.Map<Web.DTO.Core.FileResource.FileResourceDto>(_do.ImageFileResource),
                CollectionType = _do.CollectionType,
                NetPrice = _do.NetPrice,
                GrossPrice = _do.GrossPrice,
                VATRate = _do.VATRate,
                Unit = _do.Unit,
                Vendor = _do.Vendor,
                Model = _do.Model,
                TaskTemplateDefinitionId = _do.TaskTemplateDefinitionId,
                TaskTemplateDefinition = mapper.Map<Web.DTO.Automation.TaskTemplateDefinitionDto>(_do.TaskTemplateDefinition),
                CreatedBy = _do.CreatedBy,
                CreatedDate = _do.CreatedDate,
                UpdatedBy = _do.UpdatedBy,
                UpdatedDate = _do.UpdatedDate,
                RemovedBy = _do.RemovedBy,
                RemovedDate = _do.RemovedDate,
            };
        }
    }
}
