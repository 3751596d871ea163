/*
 * Registers two-way AutoMapper maps between the domain networking models and their EF entities.
 * The maps into EF skip navigation properties: an interface's host, a connection's two interfaces
 * and a scan log's network definition. Mapping onto an EF entity therefore leaves those related
 * objects untouched.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.Domain.Entities.Networking;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile
    {
        private void MapNetworking()
        {
            this.CreateMap<NetworkHost, NetworkHostEF>();
            this.CreateMap<NetworkHostEF, NetworkHost>();

            this.CreateMap<NetworkHostInterfaceEF, NetworkHostInterface>();
            this.CreateMap<NetworkHostInterface, NetworkHostInterfaceEF>().ForMember(x => x.NetworkHost, y => y.Ignore());

            this.CreateMap<NetworkHostInterfaceConnectionEF, NetworkHostInterfaceConnection>();
            this.CreateMap<NetworkHostInterfaceConnection, NetworkHostInterfaceConnectionEF>().ForMember(x => x.NetworkHostInterface1, y => y.Ignore()).ForMember(x => x.NetworkHostInterface2, y => y.Ignore());

            this.CreateMap<NetworkScanLogEF, NetworkScanLog>();
            // The definition link is still carried: the ignored navigation is replaced by an
            // explicit copy of the NetworkDefinitionId value.
            this.CreateMap<NetworkScanLog, NetworkScanLogEF>().ForMember(x => x.NetworkDefinition, y => y.Ignore()).ForMember(x => x.NetworkDefinitionId, y => y.MapFrom(x => x.NetworkDefinitionId));
        }
    }
}
