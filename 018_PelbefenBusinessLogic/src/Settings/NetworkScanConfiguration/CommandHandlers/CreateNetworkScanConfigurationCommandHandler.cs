/*
 * Binds the shared create-command handler to network scan configuration entities. The constructor
 * passes the data context and mapper to the base, and GetCRUDDAORepository returns the context's
 * NetworkScanConfigurations repository for the base to work on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;

namespace Pelbefen.BusinessLogic.Settings.NetworkScanConfiguration.CommandHandlers
{
    using Domain = Pelbefen.Domain.Entities.Networking;

    public class CreateNetworkScanConfigurationCommandHandler : CreateCommandHandler<CreateNetworkScanConfigurationCommand, Domain.NetworkScanConfiguration>
    {
        public CreateNetworkScanConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.NetworkScanConfiguration> GetCRUDDAORepository()
        {
            return _context.NetworkScanConfigurations;
        }
    }
}
