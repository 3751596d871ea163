/*
 * Describes a datastore's backing device by its display name, its capacity in megabytes and its
 * UUID.
 */
namespace Pelbefen.Web.DTO.Virtualization
{
    public class DataStoreDeviceBackingDto
    {
        public string DeviceDisplayName { get; set; }
        public long CapacityInMegabytes { get; set; }
        public string Uuid { get; set; }
    }
}
