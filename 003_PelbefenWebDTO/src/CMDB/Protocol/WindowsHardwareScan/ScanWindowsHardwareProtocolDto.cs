/*
 * Hardware scan summary holding lists of processors, memory modules, disk drives and video
 * controllers. It adds read-only totals of memory capacity and disk size, both as raw sums and
 * divided into GB.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan
{
    public class ScanWindowsHardwareProtocolDto
    {
        public List<ScanWindowsProcessorProtocolDto> Processors { get; set; }
        public List<ScanWindowsPhysicalMemoryProtocolDto> PhysicalMemories { get; set; }
        public List<ScanWindowsDiskDriveProtocolDto> DiskDrives { get; set; }
        public List<ScanWindowsVideoControllerProtocolDto> VideoControllers { get; set; }


        /// <summary>
        /// Recomputed on each read; nothing is cached.
        /// </summary>
        public ulong TotalPhysicalMemoriesCapacity
        {
            get
            {
                ulong sum = 0;
                // The lists have no initializers, so a null list gives 0 here instead of a
                // NullReferenceException from foreach, and an empty list gives 0 as well.
                if (PhysicalMemories == null || PhysicalMemories.Count == 0)
                    return sum;

                foreach (var memory in PhysicalMemories)
                {
                    sum += memory.Capacity;
                }

                return sum;
            }
        }

        public ulong TotalDiskDrivesSize
        {
            get
            {
                ulong sum = 0;
                if (DiskDrives == null || DiskDrives.Count == 0)
                    return sum;

                foreach (var disk in DiskDrives)
                {
                    sum += disk.Size;
                }

                return sum;
            }
        }

        // Getter GB
        public decimal TotalPhysicalMemoriesCapacityInGB {            
            // Divides by 1024 three times and rounds to two places with Math.Round's default
            // banker's rounding: 17179869184 gives 16.00, and an exact midpoint goes to the even
            // digit.
            get { return Math.Round(((decimal)TotalPhysicalMemoriesCapacity / 1024 / 1024 / 1024), 2); }
        }

        public decimal TotalDiskDrivesSizeInGB
        {
            get { return Math.Round(((decimal)TotalDiskDrivesSize / 1024 / 1024 / 1024), 2); }
        }
    }
}
