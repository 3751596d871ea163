/*
 * Registers the AutoMapper type maps for reports, agent inventory and scans, help-desk workflows,
 * protocols, checklist templates, automation, AI prompts, agent groups, actions and tasks, and
 * contracts, as one part of a partial Profile. Each private method adds one group of CreateMap
 * calls: commands map onto entities for create and update, and entities map onto DTOs for reads.
 * Pairs marked ReverseMap also map back. The methods register nothing until they run, and
 * AutoMapper only sees maps added before the configuration is built. MapAgentsInventoryObjects
 * also runs the three agent task helpers at its end.
 */
using System;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AI;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Web.ApiClient.External;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;
using Pelbefen.Web.DTO.AI.AIPromptDefinition;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;
using Pelbefen.Web.DTO.Automation;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Translation = Pelbefen.Domain.Entities.Translations.Translation;

namespace Pelbefen.BusinessLogic.Helpers
{
    public partial class AutoMapProfile : Profile
    {

        private void MapReportsObjects()
        {
            // Name is ignored, so mapping a create command leaves the entity's Name at its
            // default. Name has to be set by separate code after the map.
            CreateMap<CreateReportDefinitionCommand, ReportDefinition>()
                .ForMember(x => x.Name, y => y.Ignore());
            // The Ignore on Name is set on this forward map. ReverseMap adds the entity-to-command
            // direction, which matches members by name.
            CreateMap<UpdateReportDefinitionCommand, ReportDefinition>()
                .ForMember(x => x.Name, y => y.Ignore())
                .ReverseMap();
            CreateMap<ReportDefinition, ReportDefinitionDto>();

            CreateMap<ReportDefinitionType, ReportDefinitionTypeDto>().ReverseMap();
            // This type is named from Web onward because its Commands namespace is not imported.
            // C# resolves Web through the enclosing Pelbefen namespace.
            CreateMap<Web.DTO.Reports.ReportDefinitionType.Commands.CreateReportDefinitionTypeCommand, ReportDefinitionType>();
            CreateMap<Web.DTO.Reports.ReportDefinitionType.Commands.UpdateReportDefinitionTypeCommand, ReportDefinitionType>();
        }
        private void MapAgentsInventoryObjects()
        {
            //Agents
            CreateMap<Domain.Entities.AgentsInventory.Agent, AgentDto>();
            // Create and update commands map onto the same Agent entity. Any member the command
            // lacks keeps its current or default value.
            CreateMap<CreateAgentCommand, Domain.Entities.AgentsInventory.Agent>();
            CreateMap<UpdateAgentCommand, Domain.Entities.AgentsInventory.Agent>();
            // The data-access AgentEF model maps to the same AgentDto as the domain Agent, so
            // either source yields an identical DTO shape.
            CreateMap<AgentEF, AgentDto>();
            // This lets a received AgentDto be turned back into a domain Agent. The names are
            // matched by convention.
            CreateMap<AgentDto, Domain.Entities.AgentsInventory.Agent>();
            CreateMap<AgentTypeDto, AgentType>().ReverseMap();

            //Windows Hardware Scan
            CreateMap<ScanHardware, ScanWindowsHardwareDto>();
            // Each hardware scan type has a map in both directions, so scan data can go from DTO
            // to entity for storage and back again for reads.
            CreateMap<ScanWindowsHardwareDto, ScanHardware>();
            
            CreateMap<ScanWindowsOperatingSystem, ScanWindowsOperatingSystemDto>();
            CreateMap<ScanWindowsOperatingSystemDto, ScanWindowsOperatingSystem>();
            
            CreateMap<ScanWindowsProcessor, ScanWindowsProcessorDto>();
            CreateMap<ScanWindowsProcessorDto, ScanWindowsProcessor>();
            
            CreateMap<ScanWindowsPhysicalMemory, ScanWindowsPhysicalMemoryDto>();
            CreateMap<ScanWindowsPhysicalMemoryDto, ScanWindowsPhysicalMemory>();
            
            CreateMap<ScanWindowsBios, ScanWindowsBiosDto>();
            CreateMap<ScanWindowsBiosDto, ScanWindowsBios>();

            CreateMap<ScanWindowsDiskDrive, ScanWindowsDiskDriveDto>();
            CreateMap<ScanWindowsDiskDriveDto, ScanWindowsDiskDrive>();

            CreateMap<ScanWindowsMotherboard, ScanWindowsMotherboardDto>();
            CreateMap<ScanWindowsMotherboardDto, ScanWindowsMotherboard>();

            CreateMap<ScanWindowsNetworkAdapter, ScanWindowsNetworkAdapterDto>();
            CreateMap<ScanWindowsNetworkAdapterDto, ScanWindowsNetworkAdapter>();

            CreateMap<ScanWindowsVideoController, ScanWindowsVideoControllerDto>();
            CreateMap<ScanWindowsVideoControllerDto, ScanWindowsVideoController>();
            
            CreateMap<ScanWindowsMonitor, ScanWindowsMonitorDto>();
            CreateMap<ScanWindowsMonitorDto, ScanWindowsMonitor>();

            // ReverseMap here gives the same two directions as the explicit pairs above in a
            // single call.
            CreateMap<ScanWindowsUserAccount, ScanWindowsUserAccountDto>().ReverseMap();

            //MAIN SCAN OBJECT
            CreateMap<ScanSoftware,ScanSoftwareDto>();
            // The main software scan object also maps both ways. Its nested collections follow the
            // element maps defined in this method, where one exists.
            CreateMap<ScanSoftwareDto,ScanSoftware>();

            CreateMap<VulnerabilitiesCveRecord, VulnerabilitiesCveRecordDto>();

            //ARP
            CreateMap<ScanARPRelation, ScanARPRelationDto>();
            // Entity-to-DTO goes by convention, so the nested UniqueARP, if loaded, is copied
            // through the UniqueArp map below.
            CreateMap<ScanArp, ScanArpDto>();
            // The DTO-to-entity direction keeps only the foreign key. UniqueARPId comes from the
            // nested UniqueARP's Id, or Guid.Empty when UniqueARP is null. The owning scan id and
            // all navigation properties are ignored, so the caller must set ScanSoftwareId and
            // attach relations. For example, a DTO whose UniqueARP has Id g yields UniqueARPId g
            // with UniqueARP unset.
            CreateMap<ScanArpDto, ScanArp>()
                .ForMember(d => d.UniqueARPId, o => o.MapFrom(s => s.UniqueARP != null ? s.UniqueARP.Id : Guid.Empty))
                .ForMember(d => d.ScanSoftwareId, o => o.Ignore())
                .ForMember(d => d.ScanSoftware, o => o.Ignore())
                .ForMember(d => d.UniqueARP, o => o.Ignore())
                .ForMember(d => d.ScanARPRelations, o => o.Ignore());

            CreateMap<UniqueArp, UniqueArpDto>().ReverseMap();
            CreateMap<ARPApplicationCount, ARPApplicationCountDto>();
            CreateMap<ARPApplicationWithVersionCount, ARPApplicationWithVersionCountDto>();
            
            // Only the read direction exists for ARP vulnerabilities, so these DTOs cannot be
            // mapped back to entities through this profile.
            CreateMap<ScanArpVulnerability, ScanArpVulnerabilityDto>();
            
            //PATH & FILE
            CreateMap<ScanFileDetail,ScanFileDetailDto>();
            CreateMap<UniqueFile,UniqueFileDto>();
            // File, path and file-detail entities are mapped only toward DTOs.
            CreateMap<UniquePath,UniquePathDto>();

            //Mobile
            CreateMap<CreateMobileDeviceTaskCommand, MobileDeviceTask>();
            CreateMap<UpdateMobileDeviceTaskCommand, MobileDeviceTask>();

            // Mobile scan commands convert to and from their WithTenantId variants. Members with
            // matching names copy across, and the extra tenant member is filled only where the
            // source has it.
            CreateMap<MobileAgentSoftwareScanCommand, MobileAgentSoftwareScanCommandWithTenantId>().ReverseMap();
            CreateMap<MobileDeviceFileScanCommand, MobileDeviceFileScanCommandWithTenantId>().ReverseMap();

            //Scans
            CreateMap<CreateWindowsHardwareScanCommand, CreateWindowsHardwareScanCommandWithTenantId>().ReverseMap();
            CreateMap<CreateWindowsSoftwareScanCommand, CreateWindowsSoftwareScanCommandWithTenantId>().ReverseMap();

            //Tasks for Agents
            MapAgentTaskPath();
            MapAgentTaskDefinition();
            MapAgentTaskScheduledLog();
        }
        private void MapWorkflowObjects()
        {
            // PreserveReferences makes AutoMapper track source objects it has already mapped. A
            // repeated or cyclic reference then maps to the same DTO instance instead of
            // recursing.
            CreateMap<IssueApproval, IssueApprovalDto>().PreserveReferences();

            // Workflow stages, actions, approvals, conditions and forms map both ways, so edited
            // DTOs can be written back onto entities.
            CreateMap<WorkflowStageAction, WorkflowStageActionDto>().ReverseMap();
            CreateMap<WorkflowStage, WorkflowStageDto>().ReverseMap();
            CreateMap<WorkflowApproval, WorkflowApprovalDto>().ReverseMap();
            CreateMap<WorkflowCondition, WorkflowConditionDto>().ReverseMap();
            CreateMap<WorkflowForm, WorkflowFormDto>().ReverseMap();
        }
        private void MapProtocolObjects()
        {
            CreateMap<CreateProtocolDefinitionCommand, ProtocolDefinition>();
            CreateMap<UpdateProtocolDefinitionCommand, ProtocolDefinition>();
        }

        private void MapTaskObjects()
        {
            CreateMap<IssueChecklistItemTemplate, IssueChecklistItemTemplateDto>();
        }

        private void MapAutomationObjects()
        {
            // The automation template map is two-way between the DO type and its DTO.
            CreateMap<TaskTemplateDefinitionDO, TaskTemplateDefinitionDto>().ReverseMap();
        }

        private void MapAIObjects()
        {
            CreateMap<CreateAIPromptDefinitionCommand, AIPromptDefinition>();
            CreateMap<UpdateAIPromptDefinitionCommand, AIPromptDefinition>();
            // AI prompt definitions have command-to-entity maps for writes and an entity-to-DTO
            // map for reads.
            CreateMap<AIPromptDefinition, AIPromptDefinitionDto>();
        }

        private void MapItems()
        {
            // The external agent DTO from the API client and the local item type convert in both
            // directions by matching member names.
            CreateMap<KaseyaAgentDto, KaseyaAgentItem>().ReverseMap();
        }

        private void MapAgentConditionalGroup()
        {
            // Only command-to-entity maps are registered for conditional groups. No read DTO map
            // is defined in this method.
            CreateMap<CreateAgentConditionalGroupCommand, AgentConditionalGroup>();
            CreateMap<UpdateAgentConditionalGroupCommand, AgentConditionalGroup>();
        }
        
        private void MapAgentActionDefinition()
        {
            // Action definitions likewise have only create and update maps onto the entity.
            CreateMap<CreateAgentActionDefinitionCommand, AgentActionDefinition>();
            CreateMap<UpdateAgentActionDefinitionCommand, AgentActionDefinition>();
        }

        private void MapAgentTaskPath()
        {
            CreateMap<CreateAgentTaskPathCommand, AgentTaskPath>();
            CreateMap<UpdateAgentTaskPathCommand, AgentTaskPath>();

            // The update-action command maps onto AgentTaskPathNode rather than onto a type named
            // for actions. Members are matched by name.
            CreateMap<UpdateAgentTaskPathActionCommand, AgentTaskPathNode>();
        }

        private void MapAgentTaskDefinition()
        {
            CreateMap<CreateAgentTaskDefinitionCommand, AgentTaskDefinition>();
            CreateMap<UpdateAgentTaskDefinitionCommand, AgentTaskDefinition>();
        }

        private void MapAgentTaskScheduledLog()
        {
            // Scheduled log commands map onto the log entity. No DTO map for reading logs is
            // defined here.
            CreateMap<CreateAgentTaskScheduledLogCommand, AgentTaskScheduledLog>();
            CreateMap<UpdateAgentTaskScheduledLogCommand, AgentTaskScheduledLog>();
        }

        private void MapCRUContract()
        {
            // Contracts are written from commands and read through CRUContractDto.
            CreateMap<CreateCRUContractCommand, CRUContract>();
            CreateMap<UpdateCRUContractCommand, CRUContract>();
            CreateMap<CRUContract, CRUContractDto>();
            // Changes and parties map both ways, so the DTO collections can be mapped back onto
            // entity collections.
            CreateMap<CRUContractChange, CRUContractChangeDto>().ReverseMap();
            CreateMap<CRUContractParty, CRUContractPartyDto>().ReverseMap();
        }
    }
}
