/*
 * Registers AutoMapper maps between domain entities and their Entity Framework models for UI
 * settings, UI item templates, network definitions and Windows hardware scan items. Each private
 * method only adds map definitions to the profile, so it takes effect only if run before the
 * mapper configuration is built. Most pairs copy members by matching names; where the
 * domain-to-model direction must skip a member, the two directions are declared as separate maps
 * so the skip applies only toward the model.
 */
using System;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile
{

    /// <summary>
    /// Every pair here except the item template pair is mapped both ways through ReverseMap, so a
    /// renamed member on either side changes both directions at once.
    /// </summary>
    private void MapUserUIConfiguration()
    {
        this.CreateMap<Domain.Entities.UserConfiguration.UIConfiguration, DataAccess.Entities.Models.UserSettings.UIConfigurationEF>()
            .ReverseMap();

        this.CreateMap<Domain.Entities.UIItemTemplates.UIItemTemplateUIViewDefinition, DataAccess.Entities.Models.UIItemTemplateUIViewDefinitionEF>().ReverseMap();
        // Ignoring ViewDefinitions means mapping a domain template onto a model leaves the model's
        // ViewDefinitions as they were, so this map never carries changes to that collection.
        this.CreateMap<Domain.Entities.UIItemTemplates.UIItemTemplate, UIItemTemplateEF>()
            .ForMember(x => x.ViewDefinitions, y => y.Ignore());

        // Declared separately so that the ignore above does not apply when models are read back
        // into domain templates.
        this.CreateMap<UIItemTemplateEF, Domain.Entities.UIItemTemplates.UIItemTemplate>();

        // The IsAgent and UIViewDataFilters settings come before ReverseMap, so ReverseMap derives
        // the model-to-domain map from this configuration.
        this.CreateMap<Domain.Entities.UserConfiguration.UIViewDefinition, DataAccess.Entities.Models.UserSettings.UIViewDefinitionEF>()
            .ForMember(x => x.IsAgent, y => y.MapFrom(x => x.IsAgent))
            .AddCollectionMap(_ => _.UIViewDataFilters, _ => _.UIViewDataFilters, null)
            .ReverseMap()
            ;
        this.CreateMap<Domain.Entities.UserConfiguration.UIViewDataFilter, DataAccess.Entities.Models.UserConfiguration.UIViewDataFilterEF>().ReverseMap();

        this.CreateMap<Domain.Entities.UserConfiguration.UIViewDefinitionUserConditionalGroup, DataAccess.Entities.Models.UserConfiguration.UIViewDefinitionUserConditionalGroupEF>()
            .ReverseMap();
    }
    
    /// <summary>
    /// NetworkDefinition has no ignored members, so both of its maps copy every member whose name
    /// matches.
    /// </summary>
    private void MapSettingsNetworkDefinition()
    {
        // Convert the NetworkDefinitionEF to NetworkDefinition (both ways)
        this.CreateMap<NetworkDefinitionEF, NetworkDefinition>();
        this.CreateMap<NetworkDefinition, NetworkDefinitionEF>();

        // Operating System
        this.CreateMap<ScanWindowsOperatingSystemEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsOperatingSystem>();
        // Ignoring ScanWindows stops the domain-to-model map from writing the model's ScanWindows
        // member, which keeps its existing value, or its default on a newly created model; every
        // hardware item below repeats this pattern.
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsOperatingSystem, ScanWindowsOperatingSystemEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Physical Memory
        this.CreateMap<ScanWindowsPhysicalMemoryEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsPhysicalMemory>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsPhysicalMemory, ScanWindowsPhysicalMemoryEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Processor
        this.CreateMap<ScanWindowsProcessorEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsProcessor>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsProcessor, ScanWindowsProcessorEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Bios
        this.CreateMap<ScanWindowsBiosEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsBios>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsBios, ScanWindowsBiosEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Disk Drive
        this.CreateMap<ScanWindowsDiskDriveEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsDiskDrive>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsDiskDrive, ScanWindowsDiskDriveEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Motherboard
        this.CreateMap<ScanWindowsMotherboardEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsMotherboard>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsMotherboard, ScanWindowsMotherboardEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Network Adapter
        this.CreateMap<ScanWindowsNetworkAdapterEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsNetworkAdapter>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsNetworkAdapter, ScanWindowsNetworkAdapterEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Video Controller
        this.CreateMap<ScanWindowsVideoControllerEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsVideoController>();
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsVideoController, ScanWindowsVideoControllerEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

        // Monitor
        this.CreateMap<ScanWindowsMonitorEF, Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsMonitor>();
        // Like the other hardware items, the model-to-domain map on the line above ignores
        // nothing.
        this.CreateMap<Domain.Entities.AgentsInventory.HardwareScans.ScanWindowsMonitor, ScanWindowsMonitorEF>()
            .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());
    }


}
