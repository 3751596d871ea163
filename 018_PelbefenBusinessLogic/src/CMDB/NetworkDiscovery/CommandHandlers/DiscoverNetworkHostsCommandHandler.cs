/*
 * Runs a network discovery for one network definition. It builds a NetworkScanService around the
 * request's NetworkDefinitionId and the injected context, mapper and service provider, then
 * returns whatever its TryScan reports.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.NetworkDiscovery.CommandHandlers
{
    public class DiscoverNetworkHostsCommandHandler : IRequestHandler<DiscoverNetworkHostsCommand, object>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        private readonly IServiceProvider serviceProvider;

        public DiscoverNetworkHostsCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.mapper = mapper;
            this.serviceProvider = serviceProvider;
        }

        public async Task<object> Handle(
            DiscoverNetworkHostsCommand request,
            CancellationToken cancellationToken)
        {

            // A fresh scan service is created for each command, so this handler holds nothing from
            // one scan to the next.
            var _networkScanService = new NetworkScanService(request.NetworkDefinitionId, context, mapper, serviceProvider);

            var result = await _networkScanService.TryScan();


            // The scan result is passed back as is, typed only as object.
            return result;
        }
    }
}
