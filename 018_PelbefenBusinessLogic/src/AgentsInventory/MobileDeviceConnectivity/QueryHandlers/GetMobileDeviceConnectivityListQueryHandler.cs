/*
 * Lists connectivity records for mobile devices. Listing and result building are inherited from
 * GetListQueryHandler, and this class contributes only the connectivity repository as the data
 * source.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceConnectivity.QueryHandlers
{
    public class GetMobileDeviceConnectivityListQueryHandler : GetListQueryHandler<GetMobileDeviceConnectivityListQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity>
    {
        public GetMobileDeviceConnectivityListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// The base list handler reads from whatever this returns, so the query's results come from
        /// the connectivity repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity> GetReadDAORepository()
        {
            return _context.MobileDeviceConnectivityRepository;
        }
    }
}
