/*
 * Holds the result of one Windows hardware scan. The agent and the network host each appear both
 * as a view model and as a nullable id. Each hardware category is a list, so it can hold several
 * entries, such as two disk drives, and the lists stay null until assigned.
 */
using Pelbefen.Web.Console.Models.CMDB.DataSource.Network;

namespace Pelbefen.Web.Console.Models.Agent
{
	public class ScanWindowsHardwareVM
	{
		public Guid Id { get; set; }

		public AgentVM Agent { get; set; }

		public Guid? AgentId { get; set; }

		public DeviceVM NetworkHost { get; set; }

		public Guid? NetworkHostId { get; set; }

		public DateTime? ScanDate { get; set; }

		public List<ScanWindowsProcessorVM> Processors { get; set; }

		public List<ScanWindowsOperatingSystemVM> OperatingSystems { get; set; }

		public List<ScanWindowsPhysicalMemoryVM> PhysicalMemory { get; set; }

		public List<ScanWindowsBiosVM> Bios { get; set; }

		public List<ScanWindowsDiskDriveVM> DiskDrives { get; set; }

		public List<ScanWindowsMotherboardVM> Motherboards { get; set; }

		public List<ScanWindowsNetworkAdapterVM> NetworkAdapters { get; set; }

		public List<ScanWindowsVideoControllerVM> VideoControllers { get; set; }

		public List<ScanWindowsMonitorVM> Monitors { get; set; }

	}
}
