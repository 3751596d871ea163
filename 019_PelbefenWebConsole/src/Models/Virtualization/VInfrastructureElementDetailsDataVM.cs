/*
 * Turns a virtual infrastructure element's detail DTO into a display model. It copies scalar
 * fields, wraps the optional cluster and host, and converts the related networks, data stores,
 * custom attributes and tags into view models. It also creates two grids that load the element's
 * data stores and networks by id. Computed properties turn the raw MHz, megabyte and second counts
 * into GHz, GB, TB and readable uptime, rounded to two decimals.
 */
using Humanizer;
using System;
using System.Collections.Generic;
using Dates.Recurring;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VInfrastructureElementDetailsDataVM
{
    public VInfrastructureElementDetailsDataVM()
    {
    }

    public VInfrastructureElementDetailsDataVM(VInfrastructureElementDetailsDataDto dto)
    {
        IsHost = dto.IsHost;
        Name = dto.Name;
        Notes = dto.Notes;
        Status = dto.Status;
        State = dto.State;
        Vendor = dto.Vendor;
        Model = dto.Model;
        DNSName = dto.DNSName;
        IPv4Address = dto.IPv4Address;
        OperatingSystem = dto.OperatingSystem;
        UptimeInSeconds = dto.UptimeInSeconds;
        VirtualMachinesCount = dto.VirtualMachinesCount;
        VirtualizationSource = dto.VirtualizationSource;
        TotalCPUInMhz = dto.TotalCPUInMhz;
        CPUMhz = dto.CPUMhz;
        CPUModel = dto.CPUModel;
        CPUCoresNumber = dto.CPUCoresNumber;
        CPUUsageInMhz = dto.CPUUsageInMhz;
        MemorySizeInMegabytes = dto.MemorySizeInMegabytes;
        MemoryUsageInMegabytes = dto.MemoryUsageInMegabytes;
        TotalStorageInMegabytes = dto.TotalStorageInMegabytes;
        StorageUsageInMegabytes = dto.StorageUsageInMegabytes;

        // Cluster and Host are built only when present and stay null otherwise.
        if (dto.Cluster != null)
        {
            Cluster = new VInfrastructureElementToDisplayVM(dto.Cluster);
        }

        if (dto.Host != null)
        {
            Host = new VInfrastructureElementToDisplayVM(dto.Host);
        }

        // The four DTO collections are iterated directly, so each must be non-null; an empty
        // collection yields an empty list.
        RelatedNetworks = new List<VNetworkToDisplayVM>();
        foreach (var relatedNetwork in dto.RelatedNetworks)
        {
            RelatedNetworks.Add(new VNetworkToDisplayVM(relatedNetwork));
        }

        RelatedDataStores = new List<VDataStoreToDisplayVM>();
        foreach (var relatedDataStore in dto.RelatedDataStores)
        {
            RelatedDataStores.Add(new VDataStoreToDisplayVM(relatedDataStore));
        }

        CustomAttributeValues = new List<VCustomAttributeValueVM>();
        foreach (var customAttributeValue in dto.CustomAttributeValues)
        {
            CustomAttributeValues.Add(new VCustomAttributeValueVM(customAttributeValue));
        }

        TagValues = new List<VTagValueVM>();
        foreach (var tagValue in dto.TagValues)
        {
            TagValues.Add(new VTagValueVM(tagValue));
        }

        // The grids receive only the element id and load their rows separately.
        RelatedDataStoresGrid = new VDataStoreGridVM(dto.Id);
        RelatedNetworksGrid = new VNetworkGridVM(dto.Id);
    }

    public bool IsHost { get; set; }
    public string Name { get; set; }
    public string Notes { get; set; }
    public int Status { get; set; }
    public int State { get; set; }
    public string Vendor { get; set; }
    public string Model { get; set; }
    public string DNSName { get; set; }
    public string IPv4Address { get; set; }
    public string OperatingSystem { get; set; }
    public int UptimeInSeconds { get; set; }
    public int VirtualMachinesCount { get; set; }
    public int VirtualizationSource { get; set; }
    public int TotalCPUInMhz { get; set; }
    public int CPUMhz { get; set; }
    public string CPUModel { get; set; }
    public int CPUCoresNumber { get; set; }
    public int CPUUsageInMhz { get; set; }
    public int MemorySizeInMegabytes { get; set; }
    public int MemoryUsageInMegabytes { get; set; }

    public int TotalStorageInMegabytes { get; set; }
    public int StorageUsageInMegabytes { get; set; }

    public VInfrastructureElementToDisplayVM Cluster { get; set; }
    public VInfrastructureElementToDisplayVM Host { get; set; }
    public List<VNetworkToDisplayVM> RelatedNetworks { get; set; }
    public List<VDataStoreToDisplayVM> RelatedDataStores { get; set; }
    public List<VCustomAttributeValueVM> CustomAttributeValues { get; set; }
    public List<VTagValueVM> TagValues { get; set; }

    public IGridReport RelatedDataStoresGrid { get; set; }
    public IGridReport RelatedNetworksGrid { get; set; }

    public double TotalCPUInGHz
    {
        get
        {
            // A zero or negative total returns 0. Otherwise, for example, 2600 MHz / 1000 = 2.6
            // GHz.
            if (TotalCPUInMhz > 0)
            {
                var valueInGHz = TotalCPUInMhz / 1000f;
                return Math.Round(valueInGHz, 2);
            }

            return 0;
        }
    }

    /// <summary>
    /// This can go negative when usage exceeds the total.
    /// </summary>
    public int CPUUFreeInMhz => TotalCPUInMhz - CPUUsageInMhz;

    public double CPUUFreeInGHz
    {
        get
        {
            // A non-positive free value returns 0 GHz, so a negative free amount is shown as 0.
            if (CPUUFreeInMhz > 0)
            {
                var valueInGHz = CPUUFreeInMhz / 1000f;
                return Math.Round(valueInGHz, 2);
            }

            return 0;
        }
    }

    public double CPUUsageInGHz
    {
        get
        {
            if (CPUUsageInMhz > 0)
            {
                var valueInGHz = CPUUsageInMhz / 1000f;
                return Math.Round(valueInGHz, 2);
            }

            return 0;
        }
    }

    /// <summary>
    /// 16384 MB / 1024 = 16 GB, rounded to two decimals.
    /// </summary>
    public double MemorySizeInGibabytes => Math.Round(MemorySizeInMegabytes / 1024f, 2);

    public double MemoryUsageInGigabytes => Math.Round(MemoryUsageInMegabytes / 1024f, 2);

    /// <summary>
    /// Unlike the CPU GHz values, the free memory and storage values below are not clamped at zero.
    /// </summary>
    public double MemoryFreeInMegabytes => MemorySizeInMegabytes - MemoryUsageInMegabytes;

    public double MemoryFreeInGigabytes => Math.Round(MemoryFreeInMegabytes / 1024, 2);

    /// <summary>
    /// Two divisions by 1024 convert MB to TB: 2097152 MB gives 2 TB.
    /// </summary>
    public double TotalStorageInTerabytes => Math.Round(TotalStorageInMegabytes / 1024f / 1024f, 2);

    public double TotalStorageInGigabytes => Math.Round(TotalStorageInMegabytes / 1024f, 2);

    public double StorageUsageInTerabytes => Math.Round(StorageUsageInMegabytes / 1024f / 1024f, 2);

    public double StorageUsageInGigabytes => Math.Round(StorageUsageInMegabytes / 1024f, 2);

    public double StorageFreeInMegabytes => TotalStorageInMegabytes - StorageUsageInMegabytes;

    /// <summary>
    /// StorageFreeInMegabytes is a double, so these divisions keep their fractions.
    /// </summary>
    public double StorageFreeInTerabytes => Math.Round(StorageFreeInMegabytes / 1024 / 1024, 2);

    public string UptimeInDisplayFormat
    {
        get
        {
            if (UptimeInSeconds > 0)
            {
                // Shows up to three time units, so 90061 seconds gives "1 day, 1 hour, 1 minute".
                // Zero or negative uptime gives an empty string.
                return TimeSpan.FromSeconds(UptimeInSeconds).Humanize(3);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
