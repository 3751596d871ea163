/*
 * Lists battery states recorded for mobile devices. Listing and result building are inherited from
 * GetListQueryHandler, and this class contributes only the battery state repository as the data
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
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceBatteryState.QueryHandlers
{
    public class GetMobileDeviceBatteryStateListQueryHandler : GetListQueryHandler<GetMobileDeviceBatteryStateListQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceBatteryState>
    {
        public GetMobileDeviceBatteryStateListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// The base list handler reads from whatever this returns, so the query's results come from
        /// the battery state repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceBatteryState> GetReadDAORepository()
        {
            return _context.MobileDeviceBatteryStateRepository;
        }
    }
}
