/*
 * Returns protocol rows for the products whose ids the query lists. It bypasses include paths,
 * mapping and translation. It passes the ids straight to the product repository and wraps the
 * repository's result in a DataAccessResult of ProductProtocolDto.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Product.Queries;

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    public class GetProductProtocolListQueryHandler : GetListQueryHandler<GetProductProtocolListQuery, Domain.Entities.Products.Product>,
        IRequestHandler<GetProductProtocolListQuery, ICommandResult>
    {
        public GetProductProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base handler requires this repository. Handle below uses _context.ProductRepository
        /// directly rather than going through this method.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Products.Product> GetReadDAORepository()
        {
            return _context.ProductRepository;
        }

        public async override Task<ICommandResult> Handle(GetProductProtocolListQuery request, CancellationToken cancellationToken)
        {
            // request.Ids goes unchanged to GetProductProtocolList; no filtering or permission
            // check happens in this handler.
            CommandResult result = new CommandResult(new DataAccessResult<ProductProtocolDto>(await _context.ProductRepository.GetProductProtocolList(request.Ids)));
            return result;
        }
    }
}
