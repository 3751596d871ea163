/*
 * Binds the shared single-item query handler to network scan configuration entities. Context and
 * mapper go to the base constructor, and GetReadDAORepository gives the base the context's
 * NetworkScanConfigurations repository through its read interface.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.NetworkScanConfiguration.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Networking;

    public class GetNetworkScanConfigurationQueryHandler : GetQueryHandler<GetNetworkScanConfigurationQuery, Domain.NetworkScanConfiguration>
    {
        public GetNetworkScanConfigurationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.NetworkScanConfiguration> GetReadDAORepository()
        {
            return _context.NetworkScanConfigurations;
        }
    }
}
