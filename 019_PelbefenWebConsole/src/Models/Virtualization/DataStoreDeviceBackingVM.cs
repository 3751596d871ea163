/*
 * Describes one storage device behind a datastore, converting its megabyte capacity to terabytes.
 */
namespace Pelbefen.Web.Console.Models.Virtualization
{
    public class DataStoreDeviceBackingVM
	{
		public string DeviceDisplayName { get; set; }

		public long CapacityInMegabytes { get; set; }

		public string Uuid { get; set; }

		public double CapacityInTerabytes
		{
			get
			{
				// Zero or negative megabytes give 0, and 3,145,728 MB gives 3.0 after rounding to
				// two decimals.
				if (CapacityInMegabytes > 0)
				{
					return Math.Round((double)(CapacityInMegabytes / 1024f / 1024f), 2);
				}

				return 0;
			}
		}
	}
}
