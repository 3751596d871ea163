/*
 * Reads agent records from the Entity Framework context and returns them as domain Agent objects
 * or as lightweight DTOs, on top of a generic CRUD base that runs the queries and does the
 * mapping. Most queries start from the Agent set, narrow it by agent type system code (Android or
 * Windows) and by removed, archived and liquidated dates, then pass the IQueryable with a
 * DataQuery to the base GetAllAsync. Grid filtering uses a local DataFilterBuilder: providers are
 * registered first, then it is applied to the query's DataSourceRequest, and only after that is
 * the base call made, so that order must hold. Single-agent reads can instead start from the
 * newest hardware scan and return the agent reached through it, while the two inline list methods
 * project straight to DTOs inside the database query.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {
        #region Property

        /// <summary>
        /// Five of these values (ORGANIZATIONALSTRUCTURE_NAME, CONFIGURATIONGROUP_NAME,
        /// USEDBY_FULLNAME, LASTLOGGEDPERSON_FULLNAME, ARCHIVINGBY_FULLNAME) are exactly the names
        /// of AgentGridInlineDto properties filled in GetWindowsAgentListForGrid, so renaming
        /// either side breaks the match.
        /// </summary>
        public const string HORIZON_FILTER = "HorizonFilter";
        public const string ATTRIBUTES = "Attributes";
        public const string ORGANIZATIONALSTRUCTURE_NAME = "OrganizationalStructureName";
        public const string CONFIGURATIONGROUP_NAME = "ConfigurationGroupName";
        public const string USEDBY_FULLNAME = "UsedByFullName";
        public const string LASTLOGGEDPERSON_FULLNAME = "LastLoggedPersonFullName";
        public const string ARCHIVINGBY_FULLNAME = "ArchivingByFullName";
        public const string LIQUIDATEDBY_FULLNAME = "LiquidatedByFullName";
        #region Asset

        /// <summary>
        /// Unlike the flat names above, these are dotted paths that reach through a navigation
        /// property (for example UsedBy) to its FullName.
        /// </summary>
        private const string USED_BY_FULL_NAME_ATTRIBUTE_NAME = "UsedBy.FullName";
        private const string RECEIPT_CONFIRMATION_BY_FULL_NAME_ATTRIBUTE_NAME = "ReceiptConfirmationBy.FullName";
        private const string RECEIPT_CONFIRMATION_DATE = "ReceiptConfirmationDate";
        private const string RETURN_CONFIRMATION_BY_FULL_NAME_ATTRIBUTE_NAME = "ReturnConfirmationBy.FullName";
        private const string RETURN_CONFIRMATION_DATE = "ReturnConfirmationDate";
        private const string MANAGED_BY_FULL_NAME_ATTRIBUTE_NAME = "ManagedBy.FullName";
        private const string ASSET_TYPE_ATTRIBUTE_NAME = "AssetTypeId";

        #endregion
        public const string ALL_USERACCOUNTS = "AllUserAccounts";
        public const string ALLOWED_USERACCOUNTS = "AllowedUserAccounts";
        public const string DISALLOWED_USERACCOUNTS = "DisAllowedUserAccounts";
        public const string GUARANTORS = "Guarantors";
        public const string LICENSE_NAME = "LicenseName";
        #endregion

        public AgentDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Tells the CRUD base which DbSet every inherited read works on.
        /// </summary>
        protected override DbSet<AgentEF> GetEntityRepository()
        {
            return _context.Agent;
        }

        public async override Task<DataAccessResult<Agent>> GetAsync(Guid id, DataQuery dataQuery)
        {
            // Remove both tests for and deletes the "LastWindowsScan" entry, so the caller's With
            // collection no longer holds it after this call; a null With counts as false and takes
            // the normal base path.
            if (dataQuery.With?.Remove("LastWindowsScan") ?? false)
            {
                return await GetAgentWithLastScan(id, dataQuery);
            }

            return await base.GetAsync(id, dataQuery);
        }

        public async Task<DataAccessResult<Agent>> GetAsNoTrackingAsync(Guid id)
        {
            // Same lookup as the base read, but over an untracked query with an empty DataQuery,
            // so no includes or grid filters are applied and the context does not track the loaded
            // entity.
            return await base.GetAsync(GetEntityRepository().AsNoTracking(), id, new DataQuery());
        }

        public async Task<DataAccessResult<Agent>> GetFirstAsync(DataQuery dataQuery)
        {
            // Loads the full agent list through the base, takes the first agent's Id and reloads
            // that agent through its newest hardware scan.
            return await GetAgentWithLastScan((await base.GetAllAsync()).Data.FirstOrDefault().Id, dataQuery);
        }

        public async Task<DataAccessResult<Agent>> GetAgentWithLastScan(Guid agentId, DataQuery dataQuery)
        {
            // Sorting scans by ScanDate descending before FirstOrDefaultAsync picks this agent's
            // newest scan; the includes bring its operating systems, memory and processors along
            // with the Agent navigation that is then mapped.
            var result = await _context.ScanHardware?
                .Include(s => s.OperatingSystems)
                .Include(s => s.PhysicalMemory)
                .Include(s => s.Processors)
                .Include(s => s.Agent)
                .OrderByDescending(s => s.ScanDate)
                .FirstOrDefaultAsync(s => s.AgentId == agentId);
            var agent = result?.Agent;

            // An agent with no scan rows yields a null here, so it is read the plain way instead
            // of coming back empty.
            if (agent == null)
            {
                return await GetAsync(agentId);
            }

            return new DataAccessResult<Agent>(agent != null ? mapper.Map<Agent>(agent) : null);
        }

        public override Task<DataAccessResult<Agent>> GetAllAsync(DataQuery dataQuery)
        {
            // The builder is local, so it can affect the base query only through the
            // DataSourceRequest it is applied to before base.GetAllAsync runs.
            var filter = new DataFilterBuilder<AgentEF>();
            ApplyHorizonFilter(filter);
            filter.BuildAndApply(dataQuery.DataSourceRequest);
            return base.GetAllAsync(dataQuery);
        }

        public async Task<DataAccessResult<Agent>> GetAndroidAgentList(DataQuery dataQuery = null)
        {
            // Every attribute definition is read on each call, because the attribute-based filter
            // and sort providers below are built from them.
            var attributeDefinitions = await _context.AttributeDefinition.ToListAsync();
            dataQuery ??= new DataQuery();
            var query = _context.Agent.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeAndroid);            
            var dataFilter = new DataFilterBuilder<AgentEF>();
            ApplyHorizonFilter(dataFilter);
            ApplyDataSourceRequestFilter(dataFilter, attributeDefinitions);
            ApplyDataSourceRequestSort(dataFilter, attributeDefinitions);
            // Providers must be registered before BuildAndApply, since it is this call that writes
            // them into the request used by the base query.
            dataFilter.BuildAndApply(dataQuery?.DataSourceRequest);

            return await base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<Agent>> GetWindowsAgentList(DataQuery dataQuery = null)
        {
            dataQuery ??= new DataQuery();
            var query = _context.Agent.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && x.RemovedDate == null);

            // Archived and liquidated exclusions apply only to a GetWindowsAgentListQuery; a plain
            // DataQuery returns archived and liquidated agents as long as they are not removed.
            if (dataQuery is GetWindowsAgentListQuery)
            {
                var includeArchivedQuery = dataQuery as GetWindowsAgentListQuery;
                // Example: includeArchived false and includeLiquidated true keeps only agents with
                // a null ArchivingDate, whatever their LiquidatedDate.
                if (!includeArchivedQuery.includeArchived)
                {
                    query = query.Where(x => x.ArchivingDate == null);
                }

                var includeLiquidatedQuery = dataQuery as GetWindowsAgentListQuery;
                if (!includeLiquidatedQuery.includeLiquidated)
                {
                    query = query.Where(x => x.LiquidatedDate == null);
                }

                if (dataQuery is GetWindowsAgentListQuery q && q.FilterByConfigurationGroup)
                    query = query.Where(x => x.ConfigurationGroupId == q.ConfigurationGroupId);

                // The include and omit filters stack, so with both set an agent must be in
                // ConfigurationGroupId and also not in OmmitConfigurationGroupId.
                if (dataQuery is GetWindowsAgentListQuery q2 && q2.FilterByOmmitConfigurationGroup)
                    query = query.Where(x => x.ConfigurationGroupId != q2.OmmitConfigurationGroupId);
            }

            var dataFilter = new DataFilterBuilder<AgentEF>();
            ApplyHorizonFilter(dataFilter);
            dataFilter.BuildAndApply(dataQuery?.DataSourceRequest);

            return await base.GetAllAsync(query, dataQuery);
        }

        public Task<List<Guid>> GetWindowsAgentIdsByOrganizationalStructureId(Guid organizationalStructureId)
        {
            return _context.Agent
                .Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && x.RemovedDate == null)
                .Where(x => x.OrganizationalStructure.Id == organizationalStructureId)
                .Select(x => x.Id)
                .ToListAsync();
        }

        public async Task<DataAccessResult<AgentListInlineDto>> GetWindowsAgentListForList(GetWindowsAgentListInlineListQuery dataQuery)
        {
            var query = _context.Agent.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && x.RemovedDate == null);

            var filter = new DataFilterBuilder<AgentEF>();
            // The provider turns the request's filter value into a case-insensitive substring
            // search: a value of "pc-1" becomes "PC-1" and matches any agent whose upper-cased
            // network name, last IP or name contains it; a null value becomes an empty string.
            filter.AddFilterProvider(x =>
            {
                string normalizedValue = $"{x.Value?.ToString() ?? ""}".ToString().ToUpper();

                return (AgentEF y) =>
                    y.NetworkName.ToUpper().Contains(normalizedValue) ||
                    y.LastIP.ToUpper().Contains(normalizedValue) ||
                    y.Name.ToUpper().Contains(normalizedValue);
            });

            filter.BuildAndApply(dataQuery.DataSourceRequest);


            // The projection keeps only the four columns the inline list shows, so full agent
            // entities are never loaded.
            var data = await query
                .ApplyDataQuery(dataQuery)
                .Select(x => new AgentListInlineDto { Id = x.Id, NetworkName = x.NetworkName, LastIP = x.LastIP, Name = x.Name })
                .ToListAsync();

            var _result = new DataAccessResult<AgentListInlineDto>(data);

            // The count repeats includes, filters and sorts on the same base query but has no
            // paging step, so it counts every matching row rather than the rows on the current
            // page.
            var totalCount = await query
                .ApplyIncludes(dataQuery.With)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .CountAsync();

            _result.SetTotalCount(totalCount);

            return _result;

        }

        public async Task<List<Agent>> GetAllAgentListExcludedLiquidatedByAgentTypeCode(Guid systemCode)
        {
            // Removed and liquidated agents are left out, but archived ones stay in.
            var query = _context.Agent.Where(x => x.AgentType.SystemCode == systemCode && x.LiquidatedDate == null && x.RemovedDate == null);

            return (await base.GetAllAsync(query, new DataQuery())).Data;
        }

        private List<string> GetAssetVisibleColumnName(GridSettings s)
        {
            // Keeps the fields of visible columns that start with "Asset."; null settings or null
            // columns give an empty list, and columns with an empty Field are skipped.
            return s?.Columns?.Where(x => (!string.IsNullOrEmpty(x.Field) && x.Field.StartsWith("Asset.") && !x.Hidden)).Select(x => x.Field).ToList() ?? new();
        }

        public async Task<DataAccessResult<Agent>> GetAndroidAgentByParams(string serialNo, string imei, string macAddress, DataQuery dataQuery = null)
        {
            IQueryable<AgentEF> query = _context.Agent;

            query = query.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeAndroid);

            if (!string.IsNullOrEmpty(serialNo))
            {
                // Concatenating "" lets a null column compare as an empty string, and lowering
                // both sides makes the match exact but case-insensitive.
                query = query.Where(x => (x.SerialNo + "").ToLower() == serialNo.ToLower());
            }

            if (!string.IsNullOrEmpty(imei))
            {
                query = query.Where(x => (x.IMEINo + "").ToLower() == imei.ToLower());
            }

            if (!string.IsNullOrEmpty(macAddress))
            {
                query = query.Where(x => (x.MacAddress + "").ToLower() == macAddress.ToLower());
            }

            // Each non-empty argument adds one more AND condition, so with every argument empty
            // all Android agents match; no RemovedDate condition is applied, so removed agents can
            // match too.
            return await base.GetAllAsync(query, dataQuery ?? new DataQuery());
        }

        public async Task<DataAccessResult<Agent>> GetWindowsAgentByParams(string serviceTag, string networkName, string hddSN, string motherBoardSN, DataQuery dataQuery = null)
        {
            IQueryable<AgentEF> query = _context.Agent;

            query = query.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows);

            if (!string.IsNullOrEmpty(serviceTag))
            {
                // Same scheme as the Android lookup: each given identifier must match exactly,
                // ignoring case, with null columns read as empty strings.
                query = query.Where(x => (x.ServiceTag + "").ToLower() == serviceTag.ToLower());
            }

            if (!string.IsNullOrEmpty(networkName))
            {
                query = query.Where(x => (x.NetworkName + "").ToLower() == networkName.ToLower());
            }

            if (!string.IsNullOrEmpty(hddSN))
            {
                query = query.Where(x => (x.HddSerialNumber + "").ToLower() == hddSN.ToLower());
            }

            if (!string.IsNullOrEmpty(motherBoardSN))
            {
                query = query.Where(x => (x.MotherBoardSerialNumber + "").ToLower() == motherBoardSN.ToLower());
            }

            // With every argument empty this returns every Windows agent, including removed,
            // archived and liquidated ones.
            return await base.GetAllAsync(query, dataQuery ?? new DataQuery());
        }

        public async Task<DataAccessResult<Agent>> GetWindowsAgentByConfigurationGroups(List<Guid?> configurationGroupIds)
        {
            IQueryable<AgentEF> query = _context.Agent;

            // Contains is applied to the nullable ConfigurationGroupId, and no removed, archived
            // or liquidated condition is added here.
            query = query.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && configurationGroupIds.Contains(x.ConfigurationGroupId));

            return await base.GetAllAsync(query, new DataQuery());
        }
            /// <summary>
        /// Windows agents (not removed) the user may see, as grid rows: archived and liquidated
        /// ones only when the query asks for them, narrowed by configuration group, agent ids,
        /// organizational structures and conditional groups (their members) when given; filtered,
        /// sorted and paged by the grid request.
        /// </summary>
        public async Task<DataAccessResult<AgentGridInlineDto>> GetWindowsAgentListForGrid(GetWindowsAgentGridInlineListQuery dataQuery, List<Pelbefen.Domain.Entities.AccessLevels.Levels.DesktopAgentDataAccessLevel> accessLevels)
        {
            // No-tracking fits here because the rows are only projected into DTOs and never
            // changed through the context.
            var query = _context.Agent.AsNoTracking()
                .Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && x.RemovedDate == null);

            // A null accessLevels list means no access restriction at all, whereas a non-null list
            // narrows the rows through the specification's expression.
            if (accessLevels != null)
            {
                query = query.Where(new Pelbefen.Domain.Specifications.WindowsLinuxAgents.DesktopAgentAccessibleSpecification(accessLevels).ToExpression());
            }
            if (!dataQuery.includeArchived)
            {
                query = query.Where(x => x.ArchivingDate == null);
            }
            if (!dataQuery.includeLiquidated)
            {
                query = query.Where(x => x.LiquidatedDate == null);
            }
            if (dataQuery.FilterByConfigurationGroup)
            {
                query = query.Where(x => x.ConfigurationGroupId == dataQuery.ConfigurationGroupId);
            }
            if (dataQuery.FilterByOmmitConfigurationGroup)
            {
                query = query.Where(x => x.ConfigurationGroupId != dataQuery.OmmitConfigurationGroupId);
            }
            // Each optional id list narrows the rows only when it has at least one element; a null
            // or empty list leaves the query as it was rather than returning nothing.
            if (dataQuery.AgentIds?.Any() == true)
            {
                query = query.Where(x => dataQuery.AgentIds.Contains(x.Id));
            }
            if (dataQuery.OrganizationalStructureIds?.Any() == true)
            {
                // The null check comes before reading Value, so agents without a structure are
                // dropped instead of being compared.
                query = query.Where(x => x.OrganizationalStructureId != null && dataQuery.OrganizationalStructureIds.Contains(x.OrganizationalStructureId.Value));
            }
            if (dataQuery.AgentConditionalGroupIds?.Any() == true)
            {
                // Conditional group membership is kept in AgentRelation rows, so an agent
                // qualifies when any of its relations points to one of the requested groups.
                query = query.Where(x => _context.AgentRelation.Any(r => r.AgentId == x.Id && r.AgentConditionalGroupId != null && dataQuery.AgentConditionalGroupIds.Contains(r.AgentConditionalGroupId.Value)));
            }

            // Names are joined as first and last name with a single space, and a missing related
            // record gives null instead of a stray space.
            var rows = query.Select(x => new AgentGridInlineDto
            {
                Id = x.Id,
                IsActive = x.IsActive,
                RegistrationStatus = x.RegistrationStatus,
                AgentTypeName = x.AgentType.Name,
                CreatedDate = x.CreatedDate,
                LastSeenDate = x.LastSeenDate,
                LastRebootTime = x.LastRebootTime,
                FirstCheckInTime = x.FirstCheckInTime,
                LastCheckInTime = x.LastCheckInTime,
                AgentVersion = x.AgentVersion,
                Name = x.Name,
                NetworkName = x.NetworkName,
                ServiceTag = x.ServiceTag,
                MotherBoardManufacturer = x.MotherBoardManufacturer,
                MotherBoardModel = x.MotherBoardModel,
                MotherBoardVersion = x.MotherBoardVersion,
                MotherBoardSerialNumber = x.MotherBoardSerialNumber,
                CpuModel = x.CpuModel,
                HddSerialNumber = x.HddSerialNumber,
                HddType = x.HddType,
                MemorySizeInMegabytes = x.MemorySizeInMegabytes,
                MemoryMaxSize = x.MemoryMaxSize,
                MemorySlotsNumber = x.MemorySlotsNumber,
                InstallationId = x.InstallationId,
                LastIP = x.LastIP,
                IMEINo = x.IMEINo,
                ConnectionGatewayIP = x.ConnectionGatewayIP,
                DNSServer1 = x.DNSServer1,
                DNSServer2 = x.DNSServer2,
                DHCPServer = x.DHCPServer,
                MacAddress = x.MacAddress,
                Model = x.Model,
                Vendor = x.Vendor,
                SerialNo = x.SerialNo,
                OperatingSystem = x.OperatingSystem,
                OperatingSystemVersion = x.OperatingSystemVersion,
                OperatingSystemBuildVersion = x.OperatingSystemBuildVersion,
                LoggedUser = x.LoggedUser,
                LastLoggedUserLogin = x.LastLoggedUserLogin,
                TeamViewerId = x.TeamViewerId,
                DomainControllerName = x.DomainControllerName,
                DomainControllerId = x.DomainControllerId,
                ITMAgentId = x.ITMAgentId,
                OrganizationalStructureId = x.OrganizationalStructureId,
                OrganizationalStructureName = x.OrganizationalStructure != null ? x.OrganizationalStructure.Name : null,
                ConfigurationGroupName = x.ConfigurationGroup != null ? x.ConfigurationGroup.Name : null,
                UsedById = x.UsedById,
                UsedByFullName = x.UsedBy != null ? x.UsedBy.FirstName + " " + x.UsedBy.LastName : null,
                LastLoggedPersonId = x.LastLoggedPersonId,
                LastLoggedPersonFullName = x.LastLoggedPerson != null ? x.LastLoggedPerson.FirstName + " " + x.LastLoggedPerson.LastName : null,
                ArchivingDate = x.ArchivingDate,
                ArchivingByFullName = x.ArchivingBy != null ? x.ArchivingBy.FirstName + " " + x.ArchivingBy.LastName : null,
                LiquidatedDate = x.LiquidatedDate,
                WarrantyExpired = x.WarrantyExpired,
                ExternalKey = x.ExternalKey,
                ChassisType = x.ChassisType,
                ChassisSerialNumber = x.ChassisSerialNumber,
            });

            // The projected DTO query goes to the generic GetAllAsync overload, so grid filters
            // and sorts act on DTO property names such as UsedByFullName rather than on entity
            // paths.
            return await GetAllAsync(rows, dataQuery);
        }
}
}
