/*
 * Provides the software product list by giving the generic GetListQueryHandler the
 * SoftwareProductRepository. It also declares MediatR's IRequestHandler for
 * GetSoftwareProductListQuery, with ICommandResult as the response.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.SoftwareProduct.QueryHandlers
{
    public class GetSoftwareProductListQueryHandler : GetListQueryHandler<GetSoftwareProductListQuery, Domain.Entities.Licenses.SoftwareProduct>, MediatR.IRequestHandler<GetSoftwareProductListQuery, ICommandResult>
    {
        public GetSoftwareProductListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Handle is inherited unchanged, so this is the only place that decides which store the
        /// list comes from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.SoftwareProduct> GetReadDAORepository()
        {
            return _context.SoftwareProductRepository;
        }
    }
}
