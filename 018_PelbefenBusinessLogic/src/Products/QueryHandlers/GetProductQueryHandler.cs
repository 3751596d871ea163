/*
 * Loads a single product by id and returns it as a ProductDto. Include paths bring in the
 * translation entries of the product and its product type. The AutoMapper profile builds the DTO,
 * and the handler fills in the name and description texts in the context's user language. This
 * handler uses AutoMapper rather than ProductMapper and has no issue permission check.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    public class GetProductQueryHandler : GetQueryHandler<GetProductQuery, Domain.Entities.Products.Product>
    {
        public GetProductQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Products.Product> GetReadDAORepository()
        {
            return _context.ProductRepository;
        }

        public override async Task<ICommandResult> Handle(GetProductQuery request, CancellationToken cancellationToken)
        {
            // These include paths load the translation entries that GetText reads below; the
            // product type's entries are needed for its translated texts too.
            request.AddWith("ProductType.Name.Entries");
            request.AddWith("ProductType.Description.Entries");
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            // GetAsync receives both the id and the request, so the include paths added above
            // apply to this lookup.
            var daoResult = await GetReadDAORepository().GetAsync(request.Id, request);
            CommandResult result = new CommandResult(daoResult.Convert(x =>
            {
                // The ProductDto comes from the AutoMapper profile here, while the list handler
                // builds it with ProductMapper.
                ProductDto dto = mapper.Map<ProductDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                // When the mapped DTO has no product type, the translated type texts are skipped
                // instead of being written to a null object.
                if (dto.ProductType != null)
                {
                    dto.ProductType.NameTranslated = x.ProductType?.Name?.GetText(_context.UserLanguage);
                    dto.ProductType.DescriptionTranslated = x.ProductType?.Description?.GetText(_context.UserLanguage);
                }
                return dto;
            }));
            return result;
        }
    }
}
