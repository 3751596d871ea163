/*
 * Registers AutoMapper type maps between service-side DTOs and command objects and the web
 * console's view models, covering knowledge base content, report definitions, agent inventory
 * scans, data file imports, AI prompt definitions, Jira issue transfer and agent task paths. In
 * most maps data read as DTOs becomes view models, and view models sent back become create, update
 * or status-change commands. Each method only records maps on the profile, so it has to run while
 * the profile is being set up, before a mapper configuration is built from it. One custom
 * converter collapses a list of assets into a single asset view model.
 */
namespace Pelbefen.Web.Console.Helpers
{
    using AutoMapper;
    using Pelbefen.Web.Console.Models.CMDB.Asset;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    public partial class AutoMapProfile : Profile
    {
        private void MapKnowledgeBaseObjects()
        {
            CreateMap<DTO.HelpDesk.KnowledgeBase.KnowledgeBaseDto, Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM>()
                .ForMember(x => x.Description, y => y.MapFrom(x => x.Description));

            CreateMap<Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM, DTO.HelpDesk.KnowledgeBase.Commands.CreateKnowledgeBaseCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM, DTO.HelpDesk.KnowledgeBase.Commands.UpdateKnowledgeBaseCommand>();


            CreateMap<DTO.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryDto, Models.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryVM>()
                .ForMember(x => x.Description, y => y.MapFrom(x => x.Description));

            CreateMap<Models.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryVM, DTO.HelpDesk.KnowledgeBaseCategory.Commands.CreateKnowledgeBaseCategoryCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryVM, DTO.HelpDesk.KnowledgeBaseCategory.Commands.UpdateKnowledgeBaseCategoryCommand>();

            // A missing author or last author is shown as "-" rather than left null, so a post
            // whose Author is null gets AuthorFullName "-" and no null reference is hit while
            // reading FullName.
            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM>()
                .ForMember(x => x.LastAuthorFullName, y => y.MapFrom(x => x.LastAuthor != null ? x.LastAuthor.FullName : "-"))
                .ForMember(x => x.AuthorFullName, y => y.MapFrom(x => x.Author != null ? x.Author.FullName : "-"))
                .ForMember(x => x.Summary, y => y.MapFrom(x => x.Summary));

            // Commands are filled from the view model by matching member names, so a command
            // member with no same-named view model member keeps its default value.
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.CreateKnowledgeBasePostCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.UpdateKnowledgeBasePostCommand>();

            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.PublishKnowledgeBasePostCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.ArchiveKnowledgeBasePostCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.RemoveKnowledgeBasePostCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePost.Commands.ScheduleKnowledgeBasePostCommand>();



            // The same "-" fallback is repeated here because this map builds a summary view model
            // straight from the full post DTO; the summary DTO map below has no such rule and
            // copies names as they come.
            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostSummaryVM>()
                .ForMember(x => x.LastAuthorFullName, y => y.MapFrom(x => x.LastAuthor != null ? x.LastAuthor.FullName : "-"))
                .ForMember(x => x.AuthorFullName, y => y.MapFrom(x => x.Author != null ? x.Author.FullName : "-"));

            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostSummaryDto, Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostSummaryVM>();

            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostListDto, Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostListVM>();

            // The relation command names the post key KnowledgeBasePostId while the view model
            // holds it as Id, so this rule copies that value across; other members still pair by
            // name.
            CreateMap<Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, DTO.HelpDesk.KnowledgeBasePostRelation.Commands.UpdateKnowledgeBasePostRelationCommand>()
                .ForMember(x => x.KnowledgeBasePostId, y => y.MapFrom(x => x.Id));

            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostTagDto, Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostTagVM>();

            // Map Status

            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, DTO.HelpDesk.KnowledgeBasePost.Commands.RemoveKnowledgeBasePostCommand>();
            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, DTO.HelpDesk.KnowledgeBasePost.Commands.ScheduleKnowledgeBasePostCommand>();
            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, DTO.HelpDesk.KnowledgeBasePost.Commands.PublishKnowledgeBasePostCommand>();
            CreateMap<DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, DTO.HelpDesk.KnowledgeBasePost.Commands.ArchiveKnowledgeBasePostCommand>();

        // The inline status view model maps to both status commands and back from the status DTO,
        // so it serves for reading and saving alike.
        CreateMap<Models.HelpDesk.KnowledgeBasePostStatus.KnowledgeBastPostStatusInlineVM, DTO.HelpDesk.KnowledgeBasePostStatus.Commands.CreateKnowledgeBasePostStatusCommand>();
            CreateMap<Models.HelpDesk.KnowledgeBasePostStatus.KnowledgeBastPostStatusInlineVM, DTO.HelpDesk.KnowledgeBasePostStatus.Commands.UpdateKnowledgeBasePostStatusCommand>();
            CreateMap<DTO.HelpDesk.KnowledgeBasePostStatus.KnowledgeBasePostStatusDto, Models.HelpDesk.KnowledgeBasePostStatus.KnowledgeBastPostStatusInlineVM>();
        }

        /// <summary>
        /// ReverseMap registers the opposite direction too, so a create or update command, or a
        /// report definition DTO, can also be mapped back into a ReportDefinitionVM, for example to
        /// refill a form.
        /// </summary>
        public void MapReportsObjects()
        {

            CreateMap<
                Models.Reports.ReportDefinitionVM, 
                DTO.Reports.ReportDefinition.Commands.CreateReportDefinitionCommand>
                ().ReverseMap();


            CreateMap<
                Models.Reports.ReportDefinitionVM, 
                DTO.Reports.ReportDefinition.Commands.UpdateReportDefinitionCommand>
                ().ReverseMap();


            CreateMap<
                Models.Reports.ReportDefinitionVM, 
                DTO.Reports.ReportDefinition.ReportDefinitionDto>()
                .ReverseMap();
        }


        /// <summary>
        /// Agent and scan DTOs map one to one onto their view models by member name, with no custom
        /// rules.
        /// </summary>
        private void MapAgentsInventoryObjects()
        {
            CreateMap<DTO.AgentsInventory.AgentDto, Models.Agent.AgentVM>();
            CreateMap<DTO.AgentsInventory.AgentTypeDto, Models.Agent.AgentTypeVM>();

            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsHardwareDto, Models.Agent.ScanWindowsHardwareVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsElementDto, Models.Agent.ScanWindowsElementVM>();

            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsProcessorDto, Models.Agent.ScanWindowsProcessorVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsOperatingSystemDto, Models.Agent.ScanWindowsOperatingSystemVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsPhysicalMemoryDto, Models.Agent.ScanWindowsPhysicalMemoryVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsBiosDto, Models.Agent.ScanWindowsBiosVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsDiskDriveDto, Models.Agent.ScanWindowsDiskDriveVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsMotherboardDto, Models.Agent.ScanWindowsMotherboardVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsNetworkAdapterDto, Models.Agent.ScanWindowsNetworkAdapterVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsVideoControllerDto, Models.Agent.ScanWindowsVideoControllerVM>();
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsMonitorDto, Models.Agent.ScanWindowsMonitorVM>();
            // The user account view model sits in a different model namespace from the other
            // Windows hardware scan view models, so a new scan type should be checked for where
            // its view model lives.
            CreateMap<DTO.AgentsInventory.HardwareScans.ScanWindowsUserAccountDto, Models.AgentInventory.HardwareScans.ScanWindowsUserAccountVM>();


            CreateMap<DTO.AgentsInventory.SoftwareScan.ScanSoftwareDto, Models.AssetManagement.SoftwareScan.ScanSoftwareVM>();
            // The ScanArpDto => ScanArpVM map stands twice; the copy that builds is in AutoMapProfile.ArpScans.cs (its
            // CVSS score and CVE description come from VulnerabilitiesCveRecord, which ScanARPRelationDto carries).
            CreateMap<DTO.AgentsInventory.SoftwareScan.ScanArpVulnerabilityDto, Models.AssetManagement.SoftwareScan.ScanArpVulnerabilityVM>();
            CreateMap<DTO.AgentsInventory.SoftwareScan.UniqueArpDto, Models.AssetManagement.SoftwareScan.UniqueArpVM>();
            CreateMap<DTO.AgentsInventory.SoftwareScan.ScanFileDetailDto, Models.AssetManagement.SoftwareScan.ScanFileVM>();
            CreateMap<DTO.AgentsInventory.SoftwareScan.UniqueFileDto, Models.AssetManagement.SoftwareScan.UniqueFileVM>();
            CreateMap<DTO.AgentsInventory.SoftwareScan.UniquePathDto, Models.AssetManagement.SoftwareScan.UniquePathVM>();
            
            // A whole list of asset DTOs is turned into one asset view model through the converter
            // below instead of by member matching.
            CreateMap<List<DTO.CMDB.Asset.AssetDto>, Models.CMDB.Asset.AssetVM>().ConvertUsing(new AssetVmListConverter());
        }

        /// <summary>
        /// Only the first asset counts: a list of three assets yields the view model of the first,
        /// and the other two are ignored. The nested Map call depends on an AssetDto to AssetVM map
        /// being present in the same configuration.
        /// </summary>
        private class AssetVmListConverter : ITypeConverter<List<DTO.CMDB.Asset.AssetDto>, Models.CMDB.Asset.AssetVM>
        {
            public Models.CMDB.Asset.AssetVM Convert(List<DTO.CMDB.Asset.AssetDto> source, Models.CMDB.Asset.AssetVM destination, ResolutionContext context)
            {
                // For an empty list this gives null, and that null is what gets passed on to the
                // nested map.
                var firstAsset = source.FirstOrDefault();
                // The destination argument is not used; a new view model built from the first
                // asset is returned instead.
                var assetVm = context.Mapper.Map<Models.CMDB.Asset.AssetVM>(firstAsset);
                return assetVm;
            }
        }
        /// <summary>
        /// The create command is built one way only, while the DTO, options and result types map in
        /// both directions between DTO and view model.
        /// </summary>
        private void MapDataFileImport()
        {
            CreateMap<Models.Core.DataFileImport.DataFileImportVM, DTO.Core.DataFileImport.Commands.CreateDataFileImportCommand>();

            CreateMap<DTO.Core.DataFileImport.DataFileImportDto, Models.Core.DataFileImport.DataFileImportVM>().ReverseMap();
            CreateMap<DTO.Core.DataFileImport.DataFileImportOptionsDto, Models.Core.DataFileImport.DataFileImportOptionsVM>().ReverseMap();
            CreateMap<DTO.Core.DataFileImport.DataFileImportResultDto, Models.Core.DataFileImport.DataFileImportResultVM>().ReverseMap();
        }
        /// <summary>
        /// Prompt definitions are read as DTOs and written back only as create or update commands,
        /// so there is no map from a command back to the view model.
        /// </summary>
        private void MapAIObjects()
        {
            CreateMap<DTO.AI.AIPromptDefinition.AIPromptDefinitionDto, Models.AI.AIPromptDefinition.AIPromptDefinitionVM>();
            CreateMap<Models.AI.AIPromptDefinition.AIPromptDefinitionVM, DTO.AI.AIPromptDefinition.Commands.CreateAIPromptDefinitionCommand>();
            CreateMap<Models.AI.AIPromptDefinition.AIPromptDefinitionVM, DTO.AI.AIPromptDefinition.Commands.UpdateAIPromptDefinitionCommand>();
        }
        private void MapJiraObjects()
        {
            // The transfer view model comes from the help desk issue model namespace imported
            // above, which is why it needs no namespace prefix here.
            CreateMap<JiraTransferIssueVM, DTO.HelpDesk.Issue.Commands.JiraTransferIssueCommand>();
        }

        private void MapAgentTaskPathObjects()
        {
            // A single read-only map; no command is built from the task path view model here.
            CreateMap<DTO.AgentsInventory.AgentTaskPath.AgentTaskPathDto, Models.AgentInventory.AgentTaskPath.AgentTaskPathVM>();
        }
    }
}
