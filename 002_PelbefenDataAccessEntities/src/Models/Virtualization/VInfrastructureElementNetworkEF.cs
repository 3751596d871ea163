/*
 * Entity Framework link entity that joins one infrastructure element to one network, with both
 * keys required.
 */
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementNetworkEF : HorizonEntityBase
    {
        [ForeignKey(nameof(VInfrastructureElement))]
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElementEF VInfrastructureElement { get; set; }

        [ForeignKey(nameof(VNetwork))]
        public Guid VNetworkId { get; set; }
        public VNetworkEF VNetwork { get; set; }
        /// <summary>
        /// This VLAN id is stored per link, apart from the VLAN id on the network itself, so each
        /// element's link can hold its own value.
        /// </summary>
        public string? VlanId { get; set; }
    }
}
