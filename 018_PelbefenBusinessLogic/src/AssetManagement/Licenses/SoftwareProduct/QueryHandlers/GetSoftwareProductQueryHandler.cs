/*
 * Answers GetSoftwareProductQuery through the generic GetQueryHandler, with
 * SoftwareProductRepository as the only piece this class supplies.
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
    public class GetSoftwareProductQueryHandler : GetQueryHandler<GetSoftwareProductQuery, Domain.Entities.Licenses.SoftwareProduct>
    {
        public GetSoftwareProductQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Swapping the repository returned here is the only way this class changes what the
        /// inherited handling reads.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.SoftwareProduct> GetReadDAORepository()
        {
            return this._context.SoftwareProductRepository;
        }
    }
}
