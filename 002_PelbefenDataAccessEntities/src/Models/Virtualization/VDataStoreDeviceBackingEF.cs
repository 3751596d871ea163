/*
 * Entity Framework entity for one device that backs a data store. It holds the device's display
 * name, capacity in megabytes and UUID, and a required key ties it to exactly one data store.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VDataStoreDeviceBackingEF : HorizonEntityBase
    {
        public string DeviceDisplayName { get; set; } = null!;

        public int CapacityInMegabytes { get; set; }

        public string Uuid { get; set; } = null!;

        [ForeignKey(nameof(VDataStore))]
        public Guid VDataStoreId { get; set; }
        public VDataStoreEF VDataStore { get; set; }
    }
}
