/*
 * Loads a single product type by id and returns it as a ProductTypeDto. The handler adds include
 * paths for its name, description and asset type name translations. It maps the entity with
 * AutoMapper and then fills in the translated texts in the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.Utilities;
using System;
using System.Text;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Products;

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    public class GetProductTypeQueryHandler : GetQueryHandler<GetProductTypeQuery, ProductType>
    {
        public GetProductTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ProductType> GetReadDAORepository()
        {
            return _context.ProductTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetProductTypeQuery request, CancellationToken cancellationToken)
        {
            // These include paths load the entries that GetText reads during conversion.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("AssetType.Name.Entries");
            // The request travels with the id so the include paths above apply to the lookup.
            var daoResult = await (GetReadDAORepository().GetAsync(request.Id, request));
            CommandResult result = new CommandResult(daoResult.Convert(x => {
                // This uses the AutoMapper profile, while the list handler uses ProductTypeMapper;
                // the translated fields are set afterwards in both.
                var productTypeDto = mapper.Map<ProductTypeDto>(x);
                productTypeDto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                productTypeDto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                // A missing asset type or name leaves AssetTypeName null instead of raising an
                // error.
                productTypeDto.AssetTypeName = x.AssetType?.Name?.GetText(_context.UserLanguage);
                return productTypeDto;
            }));
            return result;
        }
    }
}
