/*
 * Answers a product type list query. Include paths load the name and description translation
 * entries and the asset type's name entries. The list comes through the product type repository,
 * and ProductTypeMapper converts each row. The handler then adds the translated name, description
 * and asset type name in the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Products.Mappers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.Products;

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    public class GetProductTypeListQueryHandler : GetListQueryHandler<GetProductTypeListQuery, ProductType, ProductTypeDto>, IRequestHandler<GetProductTypeListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;
        public GetProductTypeListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<ProductType> GetReadDAORepository()
        {
            return _context.ProductTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetProductTypeListQuery request, CancellationToken cancellationToken)
        {
            // The include paths cover every navigation that GetText reads below, including the
            // asset type's name used for AssetTypeName.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("AssetType.Name.Entries");
            // The full request is passed so its filters and include paths shape the query.
            var daoResult = await (GetReadDAORepository().GetAllAsync(request));
            // One mapper instance is built per call and reused for every row.
            ProductTypeMapper productTypeMapper = new ProductTypeMapper(mapper);
            CommandResult result = new CommandResult(daoResult.Convert(x => {
                var productTypeDto = productTypeMapper.DoToDto(x);
                productTypeDto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                productTypeDto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                // AssetTypeName is null when the type has no asset type or that asset type has no
                // name; ProductTypeMapper has already copied the AssetTypeId.
                productTypeDto.AssetTypeName = x.AssetType?.Name?.GetText(_context.UserLanguage);
                return productTypeDto;
            }));
            return result;
        }
    }
}
