/*
 * Answers a product list query. It adds include paths so the translation entries of each product
 * and its product type load with the query. It refuses with Forbidden when the query is tied to an
 * issue the caller cannot read. Otherwise it fetches the list through the product repository and
 * converts each row with ProductMapper. It then adds the name and description texts in the
 * context's user language.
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
    public class GetProductListQueryHandler : GetListQueryHandler<GetProductListQuery, Product, Web.DTO.Product.ProductDto>, IRequestHandler<GetProductListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Decides whether the caller may read the issue named in AssetToIssue-scoped queries; no
        /// other check in Handle uses it.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        public GetProductListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Product> GetReadDAORepository()
        {
            return _context.ProductRepository;
        }

        public override async Task<ICommandResult> Handle(GetProductListQuery request, CancellationToken cancellationToken)
        {
            // These include paths load the translation entries that GetText reads during
            // conversion, for the product and for its product type.
            request.AddWith("ProductType.Name.Entries");
            request.AddWith("ProductType.Description.Entries");
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            // A list tied to an issue is returned only when the caller has read access to that
            // issue. Otherwise the handler answers Forbidden before any query runs.
            if (request.AssignedToIssueId.HasValue && !await this.dataPermissionService.IsAccessibleAsync(Pelbefen.Shared.Common.BusinessObjectType.Issue, request.AssignedToIssueId.Value, Pelbefen.Shared.Common.AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // The whole request is passed to GetAllAsync, so its filters and the include paths
            // added above shape the query.
            var daoResult = await (GetReadDAORepository().GetAllAsync(request));
            // One mapper instance serves every row of the result.
            ProductMapper protocolMapper = new ProductMapper(mapper);
            CommandResult result = new CommandResult(daoResult.Convert(x => {
                var productDto = protocolMapper.DoToDto(x);
                // A product without a Name or Description gets null translated text instead of an
                // error.
                productDto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                productDto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                // ProductMapper gives a null ProductType DTO when the entity has no product type
                // loaded, so the translated type texts are only set when one exists.
                if (productDto.ProductType != null)
                {
                    productDto.ProductType.NameTranslated = x.ProductType?.Name?.GetText(_context.UserLanguage);
                    productDto.ProductType.DescriptionTranslated = x.ProductType?.Description?.GetText(_context.UserLanguage);
                }
                return productDto;
            }));
            return result;
        }
    }
}
