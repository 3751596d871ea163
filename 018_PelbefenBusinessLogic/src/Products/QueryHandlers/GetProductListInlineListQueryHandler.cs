/*
 * Returns the product list for inline lists. The handler reads straight from the product
 * repository and passes along the request's asset type and product id filters. It wraps the
 * repository's result in a CommandResult.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Queries;                      // query DTO
using Pelbefen.Domain.Entities.Core; 

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    /// <summary>
    /// Registered as the MediatR handler for GetProductListInlineListQuery, and it inherits the
    /// shared list-query plumbing from GetListQueryHandler for Product.
    /// </summary>
    public class GetProductListInlineListQueryHandler : GetListQueryHandler<GetProductListInlineListQuery, Product>, IRequestHandler<GetProductListInlineListQuery, ICommandResult>
    {

        public GetProductListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Points the base class at the product repository, which Handle also queries directly.
        /// </summary>
        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Product> GetReadDAORepository()
            => _context.ProductRepository;

        public override async Task<ICommandResult> Handle(GetProductListInlineListQuery request, CancellationToken cancellationToken)
        {
            
            // The request goes in as the query object, together with its AssetTypeId and
            // ProductIds. The repository's list result is returned as it stands, without mapping
            // to a DTO.
            return new CommandResult(
                 (await _context
                     .ProductRepository
                     .GetAllForListAsync(request, request.AssetTypeId, request.ProductIds))
             );
        }
    }
}
