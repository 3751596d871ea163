/*
 * AutoMapper maps between the schedule, site, device, configuration and user-login commands, DTOs
 * and domain entities, and between WMI scan records and the stored ScanWindows* entities. All maps
 * are declared in one constructor. Most pairs map by matching member names. Custom rules handle
 * renamed members, values whose types differ (the start time as TimeSpan or "hh:mm" text), child
 * collections built from plain values, and scan details flattened into newline-separated text.
 * CanDelete and CanUpdate are always ignored, so these maps leave them unset. ReverseMap pairs get
 * both directions, and any ForMember placed after ReverseMap affects only the reversed direction.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using System.Globalization;

namespace Pelbefen.BusinessLogic.Helpers;

/// <summary>
/// AutoMapper reads these maps from the constructor when the profile is added to a mapper
/// configuration.
/// </summary>
public class AutoMapProfile : Profile
{
    public AutoMapProfile()
    {


        // The Configuration entity is mapped purely by member-name convention, with no custom
        // rules.
        CreateMap<UpdateConfigurationCommand, Pelbefen.Domain.Entities.Configurations.Configuration>();

        #region Device Management



        // StartTime is formatted with an escaped colon, so 9 h 5 min becomes "09:05" and any days
        // part is dropped. ExcludedDays are flattened to their bare Date values. Description goes
        // to SchedulerDescription because the names differ.
        CreateMap<ScheduleDefinition, ScheduleDefinitionDTO>()
            .ForMember(d => d.CanDelete, m => m.Ignore())
            .ForMember(d => d.CanUpdate, m => m.Ignore())
            .ForMember(d => d.StartTime, m => m.MapFrom(x => x.StartTime.ToString(@"hh\:mm")))
            .ForMember(d => d.ExcludedDates, m => m.MapFrom(x => x.ExcludedDays.Select(d => d.Date)))
            .ForMember(d => d.SchedulerDescription, m => m.MapFrom(x => x.Description));

        // Each excluded date becomes a new ScheduleExcludedDay with a fresh Guid. StartTime uses
        // the lenient TimeSpan.Parse, so "9:05" and "09:05:30" are both accepted, and a null value
        // throws despite the null-forgiving operator.
        CreateMap<CreateScheduleDefinitionCommand, ScheduleDefinition>()
            .ForPath(d => d.ExcludedDays, y => y.MapFrom(
                x => x.ExcludedDates.Select(d =>
                    new ScheduleExcludedDay { Id = Guid.NewGuid(), Date = d })))
            .ForMember(d => d.StartTime, m => m.MapFrom(x => TimeSpan.Parse(x.StartTime!, CultureInfo.InvariantCulture)));

        // Unlike create, update parses StartTime with ParseExact, so only the hours:minutes form
        // is accepted and "12:30:00" fails. Every mapping builds new excluded-day objects with new
        // Ids rather than matching existing ones.
        CreateMap<UpdateScheduleDefinitionCommand, ScheduleDefinition>()
            .ForPath(d => d.ExcludedDays, y => y.MapFrom(x => x.ExcludedDates.Select(d => new ScheduleExcludedDay { Id = Guid.NewGuid(), Date = d })))
            .ForMember(d => d.StartTime, m => m.MapFrom(x => TimeSpan.ParseExact(x.StartTime!, @"hh\:mm",
                                                                                                              CultureInfo.InvariantCulture)));






        // The permission flags are ignored here as well, so this map never fills them.
        CreateMap<ConfigurationItem, ConfigurationItemDTO>()
            .ForMember(dest => dest.CanDelete, m => m.Ignore())
            .ForMember(dest => dest.CanUpdate, m => m.Ignore());

        CreateMap<CreateConfigurationItemCommand, ConfigurationItem>();
        CreateMap<UpdateConfigurationItemCommand, ConfigurationItem>();


        #endregion
        #region Device Scan

        // Both directions are declared as separate maps instead of using ReverseMap, and both map
        // by name only.
        CreateMap<ScanDeviceCommand, ScheduleDefinitionScanOption>();
        CreateMap<ScheduleDefinitionScanOption, ScanDeviceCommand>();

        // Sensinfo options share the same ScheduleDefinitionScanOption entity as device scans,
        // again in both directions by name.
        CreateMap<SubmitSensinfoOptionsCommand, ScheduleDefinitionScanOption>();
        CreateMap<ScheduleDefinitionScanOption, SubmitSensinfoOptionsCommand>();


        // The explicit Address rule maps a same-named member, so it behaves like the convention
        // mapping.
        CreateMap<Site, SiteDTO>()
            .ForMember(dest => dest.CanUpdate, m => m.Ignore())
            .ForMember(dest => dest.CanDelete, m => m.Ignore())
            .ForMember(dest => dest.Address, m => m.MapFrom(x => x.Address));

        CreateMap<CreateSiteCommand, Site>();
        CreateMap<UpdateSiteCommand, Site>();

        // The Microsoft Graph address fills only its matching fields. Id and Parent are ignored so
        // that the entity's identity and owner are not set from Graph data.
        CreateMap<Microsoft.Graph.Models.PhysicalAddress, Address>()
            .ForMember(dest => dest.Id, m => m.Ignore())
            .ForMember(dest => dest.Parent, m => m.Ignore());

        // The join-type enum is exposed as its member name through ToString.
        CreateMap<Device, DeviceDTO>()
            .ForMember(dest => dest.CanDelete, m => m.Ignore())
            .ForMember(dest => dest.CanUpdate, m => m.Ignore())
            .ForMember(dest => dest.DeviceJoinTypeName, m => m.MapFrom(x => x.DeviceJoinType.ToString()));

        // Adapters with a blank DeviceId, or one that trims to "0", are skipped, so DeviceIds "0"
        // and "7" yield only the second adapter's name. Each drive becomes one line, for example
        // "Index:0, Capacity:…, Model:…", and lines are joined with Environment.NewLine. Serial
        // joins every Identifyings value the same way.
        CreateMap<SoftwareScan, SoftwareScanDTO>()
            .ForMember(dest => dest.CanDelete, m => m.Ignore())
            .ForMember(dest => dest.CanUpdate, m => m.Ignore())
            .ForMember(dest => dest.ComputerSystemState, m => m.MapFrom(x => x.ComputerSystem.State))
            .ForMember(dest => dest.NetworkAdapterNames, m => m.MapFrom(x => string.Join<string>(Environment.NewLine,
                                                                                   x.NetworkAdapters.Where(f => !string.IsNullOrWhiteSpace(f.DeviceId)
                                                                                                             && f.DeviceId.ToString(CultureInfo.InvariantCulture).Trim() != "0")
                                                                                   .Select(na => na.Name))))
            .ForMember(dest => dest.DriveCapacity, m => m.MapFrom(x => string.Join(Environment.NewLine, x.Drives.Select(d => $"""
            Index:{d.Index}, Capacity:{d.Size}, Model:{d.Model}
            """))))
            .ForMember(dest => dest.DriveFreeSpace, m => m.MapFrom(x => string.Join(Environment.NewLine, x.Drives.Select(d => $"""
            Index:{d.Index}, FreeSpace:{d.FreeSpace}, SerialNumber:{d.SerialNumber}
            """))))
            .ForMember(dest => dest.Serial, m => m.MapFrom(x => string.Join(Environment.NewLine, x.ComputerSystemProduct.Identifyings.Select(d => d.Value))))
            .ForMember(dest => dest.WindowsVersion, m => m.MapFrom(x => x.OperatingSystem.Name))
            .ForMember(dest => dest.AccessTypeName, m => m.MapFrom(x => x.TargetDevice.AccessType!.ToString()));


        // The join rule follows ReverseMap, so it applies only to WmiMonitor → ScanWindowsMonitor.
        // There a capability list such as [1, 3] is stored as "1;3".
        CreateMap<ScanWindowsMonitor, Pelbefen.DevicesDiscovery.WMI.Infrastructure.WmiMonitor>().ReverseMap()
            .ForMember(m => m.PowerManagementCapabilities, m => m.MapFrom(src => string.Join(';', src.PowerManagementCapabilities)));



        // As with monitors, only the WMI → scan direction joins PowerManagementCapabilities with
        // ';'.
        CreateMap<ScanWindowsVideoController, WmiVideoController>().ReverseMap()
            .ForMember(m => m.PowerManagementCapabilities, m => m.MapFrom(src => string.Join(';', src.PowerManagementCapabilities)));

        // From here on, ReverseMap pairs map both ways by member name unless a rule follows.
        CreateMap<WmiPortableBattery, ScanWindowsPortableBattery>().ReverseMap();
        CreateMap<WmiPhysicalMemory, ScanWindowsPhyiscalMemory>().ReverseMap();

        CreateMap<WmiComputerSystemEmbeddedControllerConfiguration, ScanWindowsEmbeddedControllerConfiguration>().ReverseMap();

        // Partitions declare both directions explicitly rather than with ReverseMap.
        CreateMap<SoftwareScanDiskPartition, ScanWindowsDiskPartition>();
        CreateMap<ScanWindowsDiskPartition, SoftwareScanDiskPartition>();


        // Each id in UserIdentitiesIds becomes a UserIdentity stub with only Id set, so two ids
        // yield two stubs. ForPath writes the collection onto the UserLogin.
        CreateMap<UpdateUserLoginCommand, UserLogin>().ForPath(x => x.UserIdentities, y => y.MapFrom(x =>
                                                     x.UserIdentitiesIds.Select(z => new UserIdentity { Id = z })));

        // Create builds the identity stubs the same way as update.
        CreateMap<CreateUserLoginCommand, UserLogin>().ForPath(x => x.UserIdentities, y => y.MapFrom(x =>
                                                     x.UserIdentitiesIds.Select(z => new UserIdentity { Id = z })));

        CreateMap<WmiKeyboard, ScanWindowsKeyboard>().ReverseMap();

        // This member applies on the reverse direction only. A MACAddress is swapped for a random
        // Guid string when DeviceId is "16" and a MAC is present, or when it starts with
        // "00126256". A null MACAddress is kept as null for any DeviceId.
        CreateMap<WmiNetworkAdapter, ScanWindowsNetworkAdapter>().ReverseMap()
                       .ForMember(m => m.MACAddress, e => e.MapFrom(src => src.MACAddress != null && (src.DeviceId == "16" || src.MACAddress.StartsWith("00126256"))
                       ? Guid.NewGuid().ToString()
                       : src.MACAddress));

        CreateMap<ScanWindowsComputerSystem, WmiComputerSystem>().ReverseMap();



        CreateMap<ScanWindowsDisplayLink, WmiDisplayLink>().ReverseMap();
        CreateMap<ScanWindowsHIDInterface, WmiHIDInterface>().ReverseMap();
        CreateMap<ScanWindowsInstalledApplication, WmiInstalledApplication>().ReverseMap();
        CreateMap<ScanWindowsMouse, WmiMouse>().ReverseMap();
        CreateMap<ScanWindowsNetExtendedStatistic, WmiNetExtendedStatistic>().ReverseMap();

        CreateMap<ScanWindowsComputerSystem, WmiVideoController>().ReverseMap();


        CreateMap<ScanWindowsStorageExtendedStatusInfo, WmiStorageExtendedStatusInfo>().ReverseMap();
        CreateMap<ScanWindowsTapeDrive, WmiTapeDrive>().ReverseMap();
        CreateMap<ScanWindowsTCPIPNetworkAdapter, WmiTCPIPNetworkAdapter>().ReverseMap();
        CreateMap<ScanWindowsUbuntuAdapterInformationOutput, WmiUbuntuAdapterInformationOutput>().ReverseMap();
        CreateMap<ScanWindowsUnused3rdPartySoftware, WmiUnused3rdPartySoftware>().ReverseMap();
        CreateMap<ScanWindowsV4MappedTCPIPNetworkAdapter, WmiV4MappedTCPIPNetworkAdapter>().ReverseMap();

        CreateMap<ScanWindowsVoltProbe, WmiVoltProbe>().ReverseMap();
        CreateMap<ScanWindowsWindowsOperatingSystem, WmiWindowsOperatingSystem>().ReverseMap();
        CreateMap<ScanWindowsComputerSystemProduct, WmiComputerSystemProduct>().ReverseMap();
        #endregion


    }
}
