using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM
{
    public class VNetwork : BaseModel
    {
        /// <summary>
        /// Every new network starts with a fresh Guid Id.
        /// </summary>
        public VNetwork()
        {
            this.Id = Guid.NewGuid();
        }
        public string Name { get; set; } = null!; // Network name
        public string IdentificationKey { get; set; } = null!; // Unique identifier for the network
        public int VirtualizationSource { get; set; }// Virtualization source
        public string? VlanId { get; set; } // Optional VLAN identifier

    }
}
