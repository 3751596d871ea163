/*
 * Holds summary data for a virtual infrastructure element, copied from its DTO, and derives
 * rounded storage and memory sizes from the nullable megabyte counts.
 */
using System;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VInfrastructureElementVM
{
    public VInfrastructureElementVM()
    {
    }

    public VInfrastructureElementVM(VInfrastructureElementDto dto)
    {
        Status = dto.Status;
        State = dto.State;
        Vendor = dto.Vendor;
        Model = dto.Model;
        DNSName = dto.DNSName;
        IPv4Address = dto.IPv4Address;
        OperatingSystem = dto.OperatingSystem;
        CPUModel = dto.CPUModel;
        CPUCoresNumber = dto.CPUCoresNumber;
        MemorySizeInMegabytes = dto.MemorySizeInMegabytes;
        TotalStorageInMegabytes = dto.TotalStorageInMegabytes;
        VirtualMachinesCount = dto.VirtualMachinesCount;
    }

    public int Status { get; set; }
    public int State { get; set; }
    public string Vendor { get; set; }
    public string Model { get; set; }
    public string DNSName { get; set; }
    public string IPv4Address { get; set; }
    public string OperatingSystem { get; set; }
    public string CPUModel { get; set; }
    public int CPUCoresNumber { get; set; }
    /// <summary>
    /// These two sizes are nullable, so the derived properties below return 0 when no value is
    /// present.
    /// </summary>
    public int? MemorySizeInMegabytes { get; set; }
    public int? TotalStorageInMegabytes { get; set; }
    public int VirtualMachinesCount { get; set; }

    public double TotalStorageInTerabytes
    {
        get
        {
            // A lifted comparison with null is false, so a null size drops to the 0 return just
            // like zero or a negative value.
            if (TotalStorageInMegabytes > 0)
            {
                if (TotalStorageInMegabytes.HasValue)
                {
                    // 1048576 MB / 1024 / 1024 = 1 TB, rounded to two decimals.
                    return Math.Round(TotalStorageInMegabytes.Value / 1024f / 1024f, 2);
                }
            }

            return 0;
        }
    }

    public double TotalStorageInGigabytes
    {
        get
        {
            if (TotalStorageInMegabytes > 0)
            {
                if (TotalStorageInMegabytes.HasValue)
                {
                    return Math.Round(TotalStorageInMegabytes.Value / 1024f, 2);
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Works like the storage properties: 8192 MB gives 8 GB, and a null size gives 0.
    /// </summary>
    public double MemorySizeInGibabytes
    {
        get
        {
            if (MemorySizeInMegabytes > 0)
            {
                if (MemorySizeInMegabytes.HasValue)
                {
                    return Math.Round(MemorySizeInMegabytes.Value / 1024f, 2);
                }
            }

            return 0;
        }
    }
}
