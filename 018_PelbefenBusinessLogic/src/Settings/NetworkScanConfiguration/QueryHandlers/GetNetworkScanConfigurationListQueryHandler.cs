/*
 * Binds the shared list-query handler to network scan configuration entities. The constructor
 * forwards context and mapper to the base, and GetReadDAORepository returns the same
 * NetworkScanConfigurations repository that the create handler uses, typed here as
 * IReadDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.NetworkScanConfiguration.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Networking;

    public class GetNetworkScanConfigurationListQueryHandler : GetListQueryHandler<GetNetworkScanConfigurationListQuery, Domain.NetworkScanConfiguration>
    {
        public GetNetworkScanConfigurationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.NetworkScanConfiguration> GetReadDAORepository()
        {
            return _context.NetworkScanConfigurations;
        }
    }
}
