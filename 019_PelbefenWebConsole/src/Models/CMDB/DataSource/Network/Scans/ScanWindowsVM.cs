/*
 * Result of one Windows scan of a network host. It holds the host both as a DeviceVM and by Id,
 * the scan start and end times, and separate lists of processors, operating systems and physical
 * memory found.
 */
using Pelbefen.Web.Console.Models.Agent;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network.Scans
{
    public class ScanWindowsVM
    {
        public DeviceVM NetworkHost { get; set; }
        /// <summary>
        /// A plain Guid, so it has a value even when NetworkHost is not filled.
        /// </summary>
        public Guid NetworkHostId { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        [Display(Name = "Processors")]
        public List<ScanWindowsProcessorVM> Processors { get; set; }
        [Display(Name = "Operating systems")]
        public List<ScanWindowsOperatingSystemVM> OperatingSystems { get; set; }
        [Display(Name = "Physical memory")]
        public List<ScanWindowsPhysicalMemoryVM> PhysicalMemory { get; set; }

        public ScanWindowsVM() { }
    }
}
