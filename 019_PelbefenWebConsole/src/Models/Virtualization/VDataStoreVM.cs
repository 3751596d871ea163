/*
 * Builds a datastore view model from its DTO. Capacity and free space arrive in megabytes and are
 * also exposed as rounded terabytes, and each device backing entry is copied into a
 * DataStoreDeviceBackingVM.
 */
using wtdoVM = Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization
{
    public class VDataStoreVM
	{
        public VDataStoreVM() { }

        public VDataStoreVM(wtdoVM.VDataStoreDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            CapacityInMegabytes = dto.CapacityInMegabytes;
            FreeSpaceInMegabytes = dto.FreeSpaceInMegabytes;
            VirtualizationSource = dto.VirtualizationSource;
            // If the DTO's DeviceBacking is null, this property stays null rather than becoming an
            // empty list.
            DeviceBacking = dto?.DeviceBacking?.Select(x => new DataStoreDeviceBackingVM { 
                Uuid = x.Uuid,
                CapacityInMegabytes = x.CapacityInMegabytes,
                DeviceDisplayName = x.DeviceDisplayName
            }).ToList();
        }

        public Guid? Id { get; set; }
		public string Name { get; set; }

		public int CapacityInMegabytes { get; set; }
        public double CapacityInTerabytes
        {
            get
            {
                // Uses the same conversion as the device backing: 1,048,576 MB gives 1.0, and zero
                // or negative gives 0.
                if (CapacityInMegabytes > 0) 
                {
                    return Math.Round((double)(CapacityInMegabytes / 1024f / 1024f),2);
                }

                return 0;
            }
        }

		public int FreeSpaceInMegabytes { get; set; }
        public double FreeSpaceInTerabytes
        {
            get
            {
                // Free space follows the same rule and is rounded to two decimals.
                if (FreeSpaceInMegabytes > 0)
                {
                    return Math.Round((double)(FreeSpaceInMegabytes / 1024f / 1024f), 2);
                }

                return 0;
            }
        }

        public int VirtualizationSource { get; set; }
		public List<DataStoreDeviceBackingVM> DeviceBacking { get; set; }
	}
}
