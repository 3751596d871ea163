/*
 * Registers AutoMapper maps that turn an agent scan and its WMI hardware objects into domain scan
 * entities. Members with matching names are copied by AutoMapper's naming convention. Each
 * array-valued WMI property is flattened into one semicolon-separated string, and the scan's
 * timestamp text is parsed into a date.
 */
namespace Pelbefen.BusinessLogic.Helpers;

using System;

using AutoMapper;

using Pelbefen.DevicesDiscovery.WMI.Infrastructure;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;


public class AutoMapProfile: Profile {
    public AutoMapProfile() {
        // MemberList.None turns off the unmapped-member check during configuration validation, so
        // destination members with no matching source keep their defaults. The timestamp goes
        // through DateTime.Parse, which uses the current culture and throws on text it cannot
        // read.
        this.CreateMap<WindowsAgents.Scan, Domain.Entities.AgentsInventory.AgentScan>(MemberList.None)
            .ForMember(dest => dest.CoreWindows, opt => opt.MapFrom(src => src.windowsScan))
            .ForMember(dest => dest.CoreLinux, opt => opt.MapFrom(src => src.linuxScan))
            .ForMember(dest => dest.dateScanned, opt => opt.MapFrom(src => System.DateTime.Parse(src.timeScanned)));


        // Each list becomes one string. For example, languages "en-US" and "de-DE" map to
        // "en-US;de-DE", and an empty array maps to an empty string.
        this.CreateMap<WmiOperatingSystem, ScanWindowsOperatingSystem>(MemberList.None)
              .ForMember(dest => dest.muiLanguages, opt => opt.MapFrom(src => string.Join(';', src.MUILanguages)));

        this.CreateMap<WmiCpu, ScanWindowsProcessor>(MemberList.None)
             .ForMember(dest => dest.powerManagementCapabilities, opt => opt.MapFrom(src => string.Join(';', src.PowerManagementCapabilities)));


        // Three BIOS arrays are flattened the same way. A value that itself contains ';' cannot be
        // told apart from a separator once joined.
        this.CreateMap<WmiBios, ScanWindowsBios>(MemberList.None)
             .ForMember(dest => dest.biosCharacteristics, opt => opt.MapFrom(src => string.Join(';', src.BiosCharacteristics)))
             .ForMember(dest => dest.biosVersion, opt => opt.MapFrom(src => string.Join(';', src.BIOSVersion)))
             .ForMember(dest => dest.listOfLanguages, opt => opt.MapFrom(src => string.Join(';', src.ListOfLanguages)));

        this.CreateMap<WmiPhysicalDrive, ScanWindowsDiskDrive>(MemberList.None)
             .ForMember(dest => dest.capabilities, opt => opt.MapFrom(src => string.Join(';', src.Capabilities)))
             .ForMember(dest => dest.capabilityDescriptions, opt => opt.MapFrom(src => string.Join(';', src.CapabilityDescriptions)))
             .ForMember(dest => dest.powerManagementCapabilities, opt => opt.MapFrom(src => string.Join(';', src.PowerManagementCapabilities)));

        this.CreateMap<WmiMotherboard, ScanWindowsMotherboard>(MemberList.None)
             .ForMember(dest => dest.configOptions, opt => opt.MapFrom(src => string.Join(';', src.ConfigOptions)));

        this.CreateMap<WmiNetworkAdapter, ScanWindowsNetworkAdapter>(MemberList.None)
            .ForMember(dest => dest.networkAddresses, opt => opt.MapFrom(src => string.Join(';', src.NetworkAddresses)))
            .ForMember(dest => dest.powerManagementCapabilities, opt => opt.MapFrom(src => string.Join(';', src.PowerManagementCapabilities)));

        this.CreateMap<WmiVideoController, ScanWindowsVideoController>(MemberList.None)
            .ForMember(dest => dest.acceleratorCapabilities, opt => opt.MapFrom(src => string.Join(';', src.AcceleratorCapabilities)))
            .ForMember(dest => dest.capabilityDescriptions, opt => opt.MapFrom(src => string.Join(';', src.CapabilityDescriptions)));
    }
}
