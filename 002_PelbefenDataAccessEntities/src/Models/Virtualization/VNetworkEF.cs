/*
 * Entity Framework entity for a network with an identification key and an integer virtualization
 * source, linked to infrastructure elements through separate link rows.
 */
namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VNetworkEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public string IdentificationKey { get; set; }
        public int VirtualizationSource { get; set; }
        public string? VlanId { get; set; }
        public ICollection<VInfrastructureElementNetworkEF> VInfrastructureElementNetwork { get; set; }
    }
}
