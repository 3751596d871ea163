/*
 * Sets the same device type on every network host listed in the command, making one repository
 * update per host id.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.NetworkDiscovery.CommandHandlers
{
    public class UpdateNetworkDiscoveryDeviceTypeCommandHandler : IRequestHandler<UpdateNetworkDiscoveryDeviceTypeCommand, object>
    {
        private readonly DAOContext context;

        public UpdateNetworkDiscoveryDeviceTypeCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<object> Handle(
            UpdateNetworkDiscoveryDeviceTypeCommand request,
            CancellationToken cancellationToken)
        {
            // Updates run in sequence, each awaited before the next. An empty Ids list makes no
            // calls, and an exception stops the loop before later ids are reached.
            foreach (var networkHostId in request.Ids)
            {
                await context.NetworkHosts
                .UpdateDeviceType(networkHostId, request.DeviceType);
            }

            // Returns true after the loop no matter what each individual update did.
            return true;
        }
    }
}
