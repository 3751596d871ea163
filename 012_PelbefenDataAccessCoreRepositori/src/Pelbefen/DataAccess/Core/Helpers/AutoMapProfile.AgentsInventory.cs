/*
 * Registers the AutoMapper maps that convert agent inventory data between the EF persistence
 * models (suffixed EF) and the domain entities. It covers agents, hardware and software scans,
 * file and ARP scans, mobile device records and agent tasks. Maps from EF to domain copy every
 * matching member. Many domain-to-EF maps ignore navigation properties, so those members are never
 * assigned by the map and keep whatever the destination already held. Some maps are registered by
 * other methods of this profile, which this method calls in between its own registrations.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapAgentsInventoryObjects()
        {
            // PreserveReferences makes AutoMapper reuse the same destination instance when a
            // source object is reached again, so reference cycles back to an agent do not recurse
            // forever. MaxDepth(1) caps how deep this type map nests, so agents reached through
            // deeper navigation properties are not expanded further.
            CreateMap<AgentEF, Agent>()
                .PreserveReferences()
                .MaxDepth(1);

            // The domain-to-EF direction skips the agent type, organisational structure, latest
            // scan and latest mobile-state references, and the UsedBy and RemovedBy references.
            // Saving a mapped agent therefore does not overwrite those related objects through
            // this map.
            CreateMap<Agent, AgentEF>()
                .ForMember(x => x.AgentType, y => y.Ignore())
                .ForMember(x => x.OrganizationalStructure, y => y.Ignore())
                .ForMember(x => x.LastScanSoftware, y => y.Ignore())
                .ForMember(x => x.LastScanHardware, y => y.Ignore())
                .ForMember(x => x.LastScanMobileDeviceHardwareSIM, y => y.Ignore())
                .ForMember(x => x.LastMobileDeviceLocation, y => y.Ignore())
                .ForMember(x => x.MobileDeviceConnectivity, y => y.Ignore())
                .ForMember(x => x.LastMobileDeviceBatteryState, y => y.Ignore())
                .ForMember(x => x.UsedBy, y => y.Ignore())
                .ForMember(x => x.RemovedBy, y => y.Ignore());

            // ReverseMap registers both directions with identical member matching and no ignored
            // members. Neither direction has the exclusions that the agent map has.
            CreateMap<AgentTypeEF, AgentType>().ReverseMap();

            // The two one-way maps here have no options, so together they behave like a single
            // ReverseMap.
            CreateMap<AgentRelationEF, AgentRelation>();
            CreateMap<AgentRelation, AgentRelationEF>();

            MapAgentAttributeValue();

            CreateMap<MobileDeviceLocationEF, MobileDeviceLocation>()
                .ReverseMap();

            CreateMap<ScanHardwareEF, ScanHardware>();
            // The owning agent and the network host are not copied onto the EF hardware scan.
            CreateMap<ScanHardware, ScanHardwareEF>()
                .ForMember(dest => dest.Agent, opt => opt.Ignore())
                .ForMember(dest => dest.NetworkHost, opt => opt.Ignore());

            // These Windows component maps are registered only in the EF-to-domain direction.
            CreateMap<ScanWindowsOperatingSystemEF, ScanWindowsOperatingSystem>();
            CreateMap<ScanWindowsPhysicalMemoryEF, ScanWindowsPhysicalMemory>();
            CreateMap<ScanWindowsProcessorEF, ScanWindowsProcessor>();
            CreateMap<ScanWindowsBiosEF, ScanWindowsBios>();
            CreateMap<ScanWindowsDiskDriveEF, ScanWindowsDiskDrive>();
            CreateMap<ScanWindowsMotherboardEF, ScanWindowsMotherboard>();
            CreateMap<ScanWindowsNetworkAdapterEF, ScanWindowsNetworkAdapter>();
            CreateMap<ScanWindowsVideoControllerEF, ScanWindowsVideoController>();
            CreateMap<ScanWindowsMonitorEF, ScanWindowsMonitor>();

            CreateMap<ScanWindowsUserAccountEF, ScanWindowsUserAccount>();
            // The back-reference to the parent Windows scan is ignored, so mapping an account does
            // not rebuild its parent.
            CreateMap<ScanWindowsUserAccount, ScanWindowsUserAccountEF>()
                .ForMember(dest => dest.ScanWindows, opt => opt.Ignore());

            CreateMap<ScanMobileDeviceHardwareEF, ScanMobileDeviceHardware>();
            // The parent hardware scan reference is left unset on the EF mobile hardware record.
            CreateMap<ScanMobileDeviceHardware, ScanMobileDeviceHardwareEF>()
                .ForMember(x => x.ScanHardware, y => y.Ignore());

            CreateMap<ScanMobileDeviceHardwareSIMEF, ScanMobileDeviceHardwareSIM>().ReverseMap();
            CreateMap<ScanMobileDeviceSIMEF, ScanMobileDeviceSIM>().ReverseMap();

            CreateMap<ScanSoftwareEF, ScanSoftware>();
            // The owning agent, file scan and DralaDex link are left out; a software scan
            // saved on its own keeps those records untouched.
            CreateMap<ScanSoftware, ScanSoftwareEF>()
                .ForMember(dest => dest.Agent, opt => opt.Ignore())
                .ForMember(dest => dest.ScanFile, opt => opt.Ignore())
                .ForMember(dest => dest.DralaDex, opt => opt.Ignore());

            CreateMap<ScanArpEF, ScanArp>();
            CreateMap<ScanArp, ScanArpEF>();

            CreateMap<ScanARPRelationEF, ScanARPRelation>();
            CreateMap<ScanARPRelation, ScanARPRelationEF>();

            CreateMap<ScanFileEF, ScanFile>();
            CreateMap<ScanFile, ScanFileEF>();

            CreateMap<ScanFileDetailEF, ScanFileDetail>();
            // The shared UniqueFile and UniquePath records and the parent ScanFile are not mapped
            // from a file detail. A detail therefore does not carry copies of those shared objects
            // into the EF model.
            CreateMap<ScanFileDetail, ScanFileDetailEF>()
                .ForMember(x => x.UniqueFile, y => y.Ignore())
                .ForMember(x => x.UniquePath, y => y.Ignore())
                .ForMember(x => x.ScanFile, y => y.Ignore());

            CreateMap<ScanMobileDeviceAppEF, ScanMobileDeviceApp>();
            // The parent software scan and the shared unique app record are skipped in the EF
            // direction.
            CreateMap<ScanMobileDeviceApp, ScanMobileDeviceAppEF>()
                .ForMember(x => x.ScanSoftware, y => y.Ignore())
                .ForMember(x => x.UniqueMobileDeviceApp, y => y.Ignore());

            CreateMap<UniqueFileEF, UniqueFile>();
            CreateMap<UniqueFile, UniqueFileEF>();

            CreateMap<UniquePathEF, UniquePath>();
            CreateMap<UniquePath, UniquePathEF>();

            CreateMap<UniqueArpEF, UniqueArp>();
            CreateMap<UniqueArp, UniqueArpEF>();

            CreateMap<UniqueMobileDeviceAppEF, UniqueMobileDeviceApp>().ReverseMap();

            CreateMap<MobileDeviceTaskEF, MobileDeviceTask>();
            // Tasks and notifications leave the owning Agent unset when mapped to EF.
            CreateMap<MobileDeviceTask, MobileDeviceTaskEF>()
                .ForMember(x => x.Agent, y => y.Ignore());

            CreateMap<MobileDeviceNotificationEF, MobileDeviceNotification>();
            CreateMap<MobileDeviceNotification, MobileDeviceNotificationEF>()
                .ForMember(x => x.Agent, y => y.Ignore());

            CreateMap<MobileDeviceConnectivityEF, MobileDeviceConnectivity>().ReverseMap();
            CreateMap<MobileDeviceBatteryStateEF, MobileDeviceBatteryState>().ReverseMap();

            CreateMap<MobileDevicePolicyEF, MobileDevicePolicy>().ReverseMap();

            CreateMap<MobileDevicePolicyRelationEF, MobileDevicePolicyRelation>();
            // Both ends of the policy link, the agent and the policy, are ignored, and the profile
            // relation below is treated the same way.
            CreateMap<MobileDevicePolicyRelation, MobileDevicePolicyRelationEF>()
                .ForMember(x => x.Agent, y => y.Ignore())
                .ForMember(x => x.MobileDevicePolicy, y => y.Ignore());

            CreateMap<MobileDeviceProfileEF, MobileDeviceProfile>().ReverseMap();
            CreateMap<MobileDeviceProfileRelationEF, MobileDeviceProfileRelation>();
            CreateMap<MobileDeviceProfileRelation, MobileDeviceProfileRelationEF>()
                .ForMember(x => x.Agent, y => y.Ignore())
                .ForMember(x => x.MobileDeviceProfile, y => y.Ignore());

            CreateMap<MobileDeviceBackupEF, MobileDeviceBackup>().ReverseMap();

            CreateMap<MobileDeviceDataTransferEF, MobileDeviceDataTransfer>();
            // The agent and the unique app reference of a data transfer are not mapped to EF.
            CreateMap<MobileDeviceDataTransfer, MobileDeviceDataTransferEF>()
                .ForMember(x => x.Agent, y => y.Ignore())
                .ForMember(x => x.UniqueMobileDeviceApp, y => y.Ignore());

            // These calls add the task path and task definition maps before the task queue and
            // schedule maps below.
            MapAgentTaskPath();
            MapAgentTaskDefinition();

            // These maps are declared domain-first, but ReverseMap makes each one bidirectional,
            // so the declaration order of the two types does not matter.
            CreateMap<AgentTaskQueue, AgentTaskQueueEF>().ReverseMap();
            CreateMap<AgentTaskScheduled, AgentTaskScheduledEF>().ReverseMap();
            CreateMap<AgentTaskScheduledLog, AgentTaskScheduledLogEF>().ReverseMap();
            CreateMap<AgentTaskScheduledActionLog, AgentTaskScheduledActionLogEF>().ReverseMap();
        }
    }
}
