/*
 * Entity Framework entity for a data store, with capacity and free space in megabytes. Its
 * collection of link rows joins it many-to-many to infrastructure elements.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VDataStoreEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public string IdentificationKey { get; set; }
        public int CapacityInMegabytes { get; set; }
        public int FreeSpaceInMegabytes { get; set; }
        public int VirtualizationSource { get; set; }

        public ICollection<VInfrastructureElementDataStoreEF> VInfrastructureElementDataStore { get; set; }
    }
}
