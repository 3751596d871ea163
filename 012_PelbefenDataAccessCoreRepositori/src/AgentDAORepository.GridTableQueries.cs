/*
 * Reads and changes agent inventory rows through the shared EF Core context: single agents with
 * large eagerly loaded navigation graphs, paged grid queries over the agent table and the agent
 * info view, and set-based state changes. The grid methods share one pattern: a default or
 * validated dynamic sort, then skip/length paging, then free-text search, column search and
 * string-based column filters fed to System.Linq.Dynamic.Core. IsPropertyPath checks every
 * caller-supplied sort field before it reaches the dynamic parser. Archive, liquidation and
 * removal each write ElementArchiveHistory rows with a bulk insert first and then change the agent
 * rows with ExecuteUpdateAsync. Entity results are mapped to domain or DTO types through the
 * injected mapper, while the view query returns its rows as loaded.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.AgentsInventory;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {
        /// <summary>
        /// Finds the agent tied to a login in two steps. It reads the login's username and domain
        /// controller, then looks for an agent whose LoggedUser equals that username ignoring case
        /// and that has the same domain controller. Returns null when the login does not exist or
        /// no agent matches.
        /// </summary>
        public async Task<Guid?> GetAppUserByDomainUsername(Guid userLoginId)
        {
            // Only the two columns needed by the second query are projected, so no full UserLogin
            // entity is loaded.
            var u = await _context.UserLogin
                    .Where(x => x.Id == userLoginId)
                    .Select(x => new { x.Username, x.DomainControllerId })
                    .FirstOrDefaultAsync();

            // An unknown login id ends here with null, so the agent query never runs with a
            // missing username.
            if (u == null)
            {
                return null;
            }

            // Both sides are upper-cased, so the match ignores case whatever the column collation
            // is; a login "jdoe" matches an agent whose LoggedUser is "JDOE". If several agents
            // match, the first row returned is taken, since no order is set.
            var agentId = await _context.Agent
                        .Where(x => x.LoggedUser.ToUpper() == u.Username.ToUpper() && x.DomainControllerId == u.DomainControllerId)
                        .Select(x => x.Id)
                        .FirstOrDefaultAsync();

            // The default Guid returned when nothing matched becomes null, so callers only need a
            // null check.
            return agentId != Guid.Empty ? agentId : null;
        }

        /// <summary>
        /// Loads every active agent with its hardware, location, lifecycle, network and storage
        /// navigations eagerly included. An optional extra predicate can narrow the set, and the
        /// list is then mapped to the domain type.
        /// </summary>
        public override async Task<List<Agent>> GetAllAsync(string? name = null, string? orderBy = null, bool orderByAsc = true, Expression<Func<AgentEF, bool>>? filter = null, CancellationToken cancellationToken = default)
        {
            // A navigation with two branches below it, such as NetworkAdapter to Network and
            // NetworkAdapter to IPAddresses, is named again with Include. Each Include/ThenInclude
            // chain describes only one path from the root.
            var query = _dbSet
                        .Include(x => x.WorkstationArchetype)
                        .ThenInclude(x => x.OperatingSystem)
                        .Include(x => x.Unit)
                        .ThenInclude(x => x.Location)
                        .Include(x => x.EndOfSupportOperatingSystemVersion)
                        .ThenInclude(x => x.LifecycleVersion)
                        .ThenInclude(x => x.LifecycleProduct)
                        .Include(x => x.MainMemory)
                        .Include(x => x.Printer)
                        .Include(x => x.AgentDevice)
                        .Include(x => x.Motherboard)
                        .Include(x => x.GraphicsAdapter)
                        .Include(x => x.Microprocessor)
                        .Include(x => x.AgentDeviceType)
                        .Include(x => x.PersonAssignedAgent)
                        .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.Network)
                        .ThenInclude(x => x.Gateways)
                        .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.IPAddresses)
                        .Include(x => x.MobileDevice)
                        .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceManufacturer)
                        .ThenInclude(x => x.VendorNumberAssignment)
                        .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                        .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageCapabilities)
                        .Where(x => x.IsActive == true);

            // The caller's predicate is added on top of the IsActive condition. It can only narrow
            // the active set and never brings back agents that archiving or liquidation marked
            // inactive.
            if (filter != null)
            {
                query = query.Where(filter);
            }

            // The query runs here, and mapping happens afterwards on the loaded entities, so the
            // mapper sees populated navigations rather than an IQueryable.
            var agentsEf = await query.ToListAsync(cancellationToken);
            return _mapper.Map<List<Agent>>(agentsEf);
        }

        /// <summary>
        /// Returns one agent by id with the largest include set of the methods here. It covers WiFi
        /// profiles and capabilities, mobile device storage, logical disks, storage volumes and
        /// network shares.
        /// </summary>
        public override async Task<Agent> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // AsNoTracking keeps the loaded graph out of the change tracker, so edits to the
            // result are not picked up by a later SaveChanges. AsSingleQuery asks for one joined
            // SQL statement. There is no IsActive condition, so archived, liquidated or removed
            // agents can still be read by id.
            return _mapper.Map<Agent>(await _dbSet.AsNoTracking()
                    .Include(x => x.WorkstationArchetype)
                        .ThenInclude(x => x.OperatingSystem)
                    .Include(x => x.PropertiesArray)
                    .Include(x => x.Unit)
                        .ThenInclude(x => x.Location)
                    .Include(x => x.PersonAssignedAgent)
                    .Include(x => x.EndOfSupportOperatingSystemVersion)
                        .ThenInclude(x => x.LifecycleVersion)
                        .ThenInclude(x => x.LifecycleProduct)
                    .Include(x => x.MainMemory)
                    .Include(x => x.MfpDevice)
                    .Include(x => x.Printer)
                    .Include(x => x.AgentDevice)
                    .Include(x => x.Motherboard)
                        .ThenInclude(x => x.Medias)
                    .Include(x => x.GraphicsAdapter)
                    .Include(x => x.Microprocessor)
                    .Include(x => x.AgentDeviceType)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.Network)
                        .ThenInclude(x => x.Gateways)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.IPAddresses)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.WiFiAdapter)
                        .ThenInclude(x => x.WiFiAdapterWiFiProfiles)
                        .ThenInclude(x => x.WiFiProfile)
                        .ThenInclude(x => x.WiFiProfileHotspot20)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.WiFiAdapter)
                        .ThenInclude(x => x.WiFiAdapterCapability)
                        .ThenInclude(x => x.WiFiAdapterCapabilityDevice)
                    .Include(x => x.MobileDevice)
                        .ThenInclude(x => x.MobileDeviceStoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                    .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceManufacturer)
                        .ThenInclude(x => x.VendorNumberAssignment)
                    .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                    .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageCapabilities)
                    .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageMediaLogicalDisks)
                        .ThenInclude(x => x.LogicalDisk)
                    .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageMediaVolume)
                    .Include(x => x.NetworkStorage)
                        .ThenInclude(x => x.NetworkStorageNetworkShare)
                        .ThenInclude(x => x.LogicalDisk)
                    .AsSingleQuery()
                    .FirstOrDefaultAsync(x => x.Id == id));
        }

        /// <summary>
        /// Collects the ids of agents whose unit is at the given location or at a direct child of
        /// it; only one level of nesting is followed. With location A, child B and grandchild C,
        /// agents in A and B are returned and agents in C are not. Inactive agents are included
        /// because there is no IsActive condition.
        /// </summary>
        public async Task<List<Guid>?> GetAgentsIdsFromUnitLocationAsync(Guid locationId)
            => await _context.Agent
                    .Include(x => x.Unit.Location)
                    .Where(x => x.Unit.LocationId == locationId || x.Unit.Location.ParentId == locationId)
                    .Select(x => x.Id)
                    .ToListAsync();

        /// <summary>
        /// Returns every agent whose linked storage physical device has the given id, with an empty
        /// list when nothing matches. The graph is the same as GetByIdAsync's except that storage
        /// volumes and network storage are left out.
        /// </summary>
        public async Task<List<Agent>?> GetByBaseIdAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // AsSingleQuery comes before Where but still covers the whole query, so all included
            // collections load in one statement.
            return _mapper.Map<List<Agent>>(await _dbSet.AsNoTracking()
                    .Include(x => x.WorkstationArchetype)
                        .ThenInclude(x => x.OperatingSystem)
                    .Include(x => x.PropertiesArray)
                    .Include(x => x.Unit)
                        .ThenInclude(x => x.Location)
                    .Include(x => x.PersonAssignedAgent)
                    .Include(x => x.EndOfSupportOperatingSystemVersion)
                        .ThenInclude(x => x.LifecycleVersion)
                        .ThenInclude(x => x.LifecycleProduct)
                    .Include(x => x.MainMemory)
                    .Include(x => x.MfpDevice)
                    .Include(x => x.Printer)
                    .Include(x => x.AgentDevice)
                    .Include(x => x.Motherboard)
                        .ThenInclude(x => x.Medias)
                    .Include(x => x.GraphicsAdapter)
                    .Include(x => x.Microprocessor)
                    .Include(x => x.AgentDeviceType)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.Network)
                        .ThenInclude(x => x.Gateways)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.IPAddresses)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.WiFiAdapter)
                        .ThenInclude(x => x.WiFiAdapterWiFiProfiles)
                        .ThenInclude(x => x.WiFiProfile)
                        .ThenInclude(x => x.WiFiProfileHotspot20)
                    .Include(x => x.NetworkAdapter)
                        .ThenInclude(x => x.WiFiAdapter)
                        .ThenInclude(x => x.WiFiAdapterCapability)
                        .ThenInclude(x => x.WiFiAdapterCapabilityDevice)
                    .Include(x => x.MobileDevice)
                        .ThenInclude(x => x.MobileDeviceStoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                    .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceManufacturer)
                        .ThenInclude(x => x.VendorNumberAssignment)
                    .Include(x => x.StoragePhysicalDevice)
                        .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                    .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageCapabilities)
                    .Include(x => x.StorageMedia)
                        .ThenInclude(x => x.StorageMediaLogicalDisks)
                        .ThenInclude(x => x.LogicalDisk)
                    .AsSingleQuery()
                    .Where(x => x.StoragePhysicalDevice.Id == id)
                    .ToListAsync());
        }

        /// <summary>
        /// Builds a new AgentEF from a subset of the domain fields and stages it in the context.
        /// Alongside it go its multi-value attribute rows, tag rows and a workstation archetype
        /// link row. Nothing is written to the database in this method; the rows are inserted when
        /// the context is saved. The caller-supplied Id is used both as the agent's key and as
        /// ParentId on the child rows.
        /// </summary>
        public override async Task<AgentEF> AddAsync(Agent agentEntity, CancellationToken cancellationToken = default)
        {
            // Only the fields listed here are copied; every other AgentEF property keeps its
            // default. When EnrollmentDate is a nullable date without a value, the explicit cast
            // throws InvalidOperationException before anything is staged.
            var agent = new AgentEF
            {
                Id = agentEntity.Id,
                UnitId = agentEntity.UnitId,
                SerialNumber = agentEntity.SerialNumber,
                AgentName = agentEntity.AgentName,
                WorkstationArchetypeId = agentEntity.WorkstationArchetypeId,
                OS = agentEntity.OS,
                OSArchitecture = agentEntity.OSArchitecture,
                Domain = agentEntity.Domain,
                TeamViewerId = agentEntity.TeamViewerId,
                EnrollmentDate = (DateTime)agentEntity.EnrollmentDate
            };

            // The mapper's output for the newly built entity is what is added to the set for
            // insert.
            _dbSet.Add(_mapper.Map<AgentEF>(agent));

            // Add multi attribute
            foreach (var item in agentEntity.PropertiesArray ?? [])
            {
                // Each entry of PropertiesArray becomes one attribute value row keyed to the new
                // agent. A null array is treated as empty, so no rows are added.
                _context.AgentsMultiValueAttributeValues.Add(new()
                {
                    Id = new Guid(),
                    ParentId = agent.Id,
                    AttributeValue = item.Value
                });
            }

            // Add tags
            foreach (var item in agentEntity.Tags ?? [])
            {
                // Each tag adds one link row that holds only its TagId. Duplicate tags in the
                // input produce duplicate link rows, and a null Tags list adds none.
                _context.AgentsTags.Add(new()
                {
                    Id = new Guid(),
                    ParentId = agent.Id,
                    TagId = item.Id
                });
            }

            // Add Archetype
            _context.AgentWorkstationArchetypes.Add(new()
            {
                Id = new Guid(),
                AgentsInventoryId = agent.Id,
                WorkstationArchetypeId = agentEntity.WorkstationArchetypeId
            });

            // The returned entity is the locally built one, so its Id is agentEntity.Id.
            return agent;
        }

        /// <summary>
        /// Archives the given agents in two steps: one history row per id, then an update that
        /// marks the agents inactive with the archiving date and person. The return value counts
        /// updated agent rows and can be lower than the number of ids. For AgentIds [a, a, b] where
        /// only a exists, three history rows are written and 1 is returned.
        /// </summary>
        public async Task<int> ArchiveAsync(AgentsArchiveCommandModel agents, CancellationToken cancellationToken = default)
        {
            // The ids are collected once so the same values feed both the history insert and the
            // update's Contains filter.
            var agentsId = agents.AgentIds.Select(a => a.Id).ToList();

            // The bulk insert runs as its own statement before the update. Each history row takes
            // UtcNow when the row object is built and stores the literal table name "Agent".
            _ = await _context.ElementArchiveHistory.BulkInsertAsync(
                [.. agentsId.Select(a => new ElementArchiveHistoryEF()
                {
                    Date = DateTime.UtcNow,
                    ArchivingById = agents.PersonId,
                    RecId = a,
                    TableName = "Agent",
                    Reason = agents.ArchivingReason
                })],
                (options) =>
                {
                    // No related entities are inserted along with the history rows.
                    options.IncludeGraph = false;
                    options.IncludeGraphOperationBuilder = null;
                    options.IncludeGraphNode = null;
                    // Rows go out in batches of 100, and each batch gets a timeout of 90.
                    options.DefaultBatchSize = 100;
                    options.BatchTimeout = 90;
                    // Rows are inserted in list order, and generated keys are not read back, since
                    // the method only reports the update count.
                    options.PreserveInsertOrder = true;
                    options.SetOutputIdentity = false;
                    options.InsertIfNotExists = false;
                    // The Id column is left out of the insert, so its value comes from the
                    // database side.
                    options.irgnoreColumns.Add(nameof(ElementArchiveHistoryEF.Id));
                },
                cancellationToken);

            // ExecuteUpdateAsync sends one UPDATE straight to the database and bypasses the change
            // tracker. Agents already tracked in this context keep their old IsActive and archive
            // values in memory.
            var rowsAffected = await _context.Agent
                .Where(a => agentsId.Contains(a.Id))
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.IsActive, x => false)
                        .SetProperty(x => x.ArchivingDate, x => DateTime.UtcNow)
                        .SetProperty(x => x.ArchivingById, x => agents.PersonId),
                    cancellationToken);

            // Only rows that matched are counted; an id without an agent still left a history row.
            return rowsAffected;
        }

        /// <summary>
        /// Liquidates the given agents the same way ArchiveAsync archives them. The differences are
        /// that the history reason comes from agents.Reason and that the update sets LiquidatedDate
        /// and LiquidatedById instead of the archiving columns. It returns the number of agent rows
        /// updated.
        /// </summary>
        public async Task<int> LiquidationAsync(AgentsLiquidateCommandModel agents, CancellationToken cancellationToken = default)
        {
            var agentsId = agents.AgentIds.Select(a => a.Id).ToList();

            // TableName is "Agent" here as in archiving, so within a history row only the Reason
            // text shows which of the two actions wrote it.
            _ = await _context.ElementArchiveHistory.BulkInsertAsync(
                [.. agentsId.Select(a => new ElementArchiveHistoryEF()
                {
                    Date = DateTime.UtcNow,
                    ArchivingById = agents.PersonId,
                    RecId = a,
                    TableName = "Agent",
                    Reason = agents.Reason
                })],
                (options) =>
                {
                    options.IncludeGraph = false;
                    options.IncludeGraphOperationBuilder = null;
                    options.IncludeGraphNode = null;
                    // Batching, timeout, ordering and the skipped Id column match the archive
                    // insert.
                    options.DefaultBatchSize = 100;
                    options.BatchTimeout = 90;
                    options.PreserveInsertOrder = true;
                    options.SetOutputIdentity = false;
                    options.InsertIfNotExists = false;
                    options.irgnoreColumns.Add(nameof(ElementArchiveHistoryEF.Id));
                },
                cancellationToken);

            // As in archiving, IsActive becomes false, so liquidated agents drop out of every
            // query here that filters on IsActive.
            var rowsAffected = await _context.Agent
                .Where(a => agentsId.Contains(a.Id))
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.IsActive, x => false)
                        .SetProperty(x => x.LiquidatedDate, x => DateTime.UtcNow)
                        .SetProperty(x => x.LiquidatedById, x => agents.PersonId),
                    cancellationToken);

            // The count covers only existing agents among the given ids.
            return rowsAffected;
        }

        /// <summary>
        /// Removes the agent reported by a Windows session. It finds the agent by serial number
        /// plus logged user and the acting person by identity card, then records one history row
        /// with the session's date and reason. Finally it marks that agent inactive with the
        /// removal time and person, and returns the number of agent rows updated.
        /// </summary>
        public async Task<int> RemoveAgentsAsync(WindowsSessionDto windowsSessionInfo, CancellationToken cancellationToken = default)
        {
            // These two lookups run synchronously. When several agents share the serial and user,
            // only the first one returned is removed, and no order decides which.
            var agentId = _context.Agent
                .Where(x => x.SerialNumber == windowsSessionInfo.SerialNumber && x.LoggedUser == windowsSessionInfo.LoggedUser)
                .Select(x => x.Id)
                .FirstOrDefault();

            // Any person with the matching identity card is accepted except the one fixed id
            // excluded in the condition. The same exclusion appears in both session methods below.
            var personId = _context.Person
                .Where(x => x.IdentityCardId == windowsSessionInfo.IdentityCardId && x.Id != new Guid("F39F6091-B3C5-4A3E-B8D7-310CBC220771"))
                .Select(x => x.Id)
                .FirstOrDefault();

            // The history Date comes from the session record rather than the clock, while
            // RemovedDate below uses the current UTC time, so the two timestamps can differ.
            _ = await _context.ElementArchiveHistory.BulkInsertAsync(
                [new() {
                    Date = windowsSessionInfo.Date,
                    ArchivingById = personId,
                    RecId = agentId,
                    TableName = "Agent",
                    Reason = windowsSessionInfo.Reason
                }],
                    (options) =>
                    {
                        // The insert options are the same as for archiving: no graph, batches of
                        // 100, insert order kept, Id left to the database.
                        options.IncludeGraph = false;
                        options.IncludeGraphOperationBuilder = null;
                        options.IncludeGraphNode = null;
                        options.DefaultBatchSize = 100;
                        options.BatchTimeout = 90;
                        options.PreserveInsertOrder = true;
                        options.SetOutputIdentity = false;
                        options.InsertIfNotExists = false;
                        options.irgnoreColumns.Add(nameof(ElementArchiveHistoryEF.Id));
                    },
                cancellationToken);

            // Only the single id found above is targeted, so at most that agent is updated.
            return await _context.Agent
                .Where(a => agentId == a.Id)
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.IsActive, x => false)
                        .SetProperty(x => x.RemovedDate, x => DateTime.UtcNow)
                        .SetProperty(x => x.RemovedById, x => personId),
                    cancellationToken);
        }

        /// <summary>
        /// Records the last logged-on user and person on every agent that matches the session by
        /// external code, by name, or by serial number. The three conditions are OR-ed, so one call
        /// can update several agents, and the returned count says how many.
        /// </summary>
        public async Task<int> SaveWindowsSessionAsync(WindowsSessionDto windowsSessionInfo, CancellationToken cancellationToken = default)
        {
            // FirstAsync throws InvalidOperationException when no person other than the excluded
            // id has this identity card. The method then fails before any agent is updated.
            var personId = await _context.Person
                .Where(x => x.IdentityCardId == windowsSessionInfo.IdentityCardId && x.Id != new Guid("F39F6091-B3C5-4A3E-B8D7-310CBC220771"))
                .Select(x => x.Id)
                .FirstAsync();

            // An agent whose serial number is the literal "To Be Filled By O.E.M." is never
            // matched by serial, only by external code or name. A session that reports that serial
            // can therefore match agents only by those two fields.
            return await _context.Agent
                .Where(a =>
                    a.ExternalCode == windowsSessionInfo.ExternalCode ||
                    a.AgentName == windowsSessionInfo.AgentName ||
                    (a.SerialNumber == windowsSessionInfo.SerialNumber && a.SerialNumber != "To Be Filled By O.E.M."))
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.LastLoggedUserLogin, _ => windowsSessionInfo.LoggedUser)
                        .SetProperty(x => x.LastLoggedPersonId, _ => personId),
                    cancellationToken);

        }

        /// <summary>
        /// Writes the session's logged user into LoggedUser on every agent that the same three-way
        /// rule as SaveWindowsSessionAsync matches, and returns how many agents changed.
        /// </summary>
        public async Task<int> PublishLoginOnWindowsSessionAsync(WindowsSessionDto windowsSessionInfo, CancellationToken cancellationToken = default)
        {
            // The person lookup works as a precondition: without a matching identity card
            // FirstAsync throws and no agent is touched.
            var personId = await _context.Person
                .Where(x => x.IdentityCardId == windowsSessionInfo.IdentityCardId && x.Id != new Guid("F39F6091-B3C5-4A3E-B8D7-310CBC220771"))
                .Select(x => x.Id)
                .FirstAsync();

            // The value written here is the LoggedUser that GetAppUserByDomainUsername compares
            // with a login's username and that RemoveAgentsAsync uses to find the agent.
            return await _context.Agent
                .Where(a =>
                    a.ExternalCode == windowsSessionInfo.ExternalCode ||
                    a.AgentName == windowsSessionInfo.AgentName ||
                    (a.SerialNumber == windowsSessionInfo.SerialNumber && a.SerialNumber != "To Be Filled By O.E.M."))
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.LoggedUser, _ => windowsSessionInfo.LoggedUser),
                    cancellationToken);

        }

        /// <summary>
        /// Sets TeamViewerId on the agent with the given id in one UPDATE. It returns the number of
        /// rows changed, which is 0 when no agent matches.
        /// </summary>
        public async Task<int> SaveTeamViewerIdAsync(int agentId, string teamViewerId, CancellationToken cancellationToken = default)
        {
            return await _context.Agent
                .Where(a => a.Id == agentId)
                .ExecuteUpdateAsync(x => x
                        .SetProperty(x => x.TeamViewerId, _ => teamViewerId),
                    cancellationToken);
        }

        /// <summary>
        /// Loads the attribute definitions whose AttributeCode appears in attributes. Correlated
        /// subqueries resolve the data type name, reference type code, type enum code and category
        /// code. Each definition also gets InlineGridPosition, its index in inlineAttributeCodes,
        /// or null when it is not an inline column. For inlineAttributeCodes [c1, c2], a definition
        /// with code c2 gets 1 and one with code c3 gets null.
        /// </summary>
        public async Task<List<AttributeDefinitionEF>> GetAgentAttributesAsync(List<Guid> attributes, List<Guid> inlineAttributeCodes, CancellationToken cancellationToken)
        {
            // The filter uses AttributeCode values, not definition ids. The data type name is
            // trimmed, and a lookup with no matching row gives null for that name.
            return await _context.AttributeDefinition
                .Where(x => attributes.Contains(x.AttributeCode))
                .Select(x => new AttributeDefinitionEF
                {
                    Id = x.Id,
                    AttributeCode = x.AttributeCode,
                    Name = x.Name,
                    DataTypeName = _context.DataType.Where(y => y.Id == x.DataTypeId).Select(s => s.Name.Trim()).FirstOrDefault(),
                    AttributeReferenceTypeName = _context.AttributeReferenceType.Where(y => y.Id == x.AttributeReferenceTypeId).Select(s => s.Code).FirstOrDefault(),
                    AttributeTypeEnumName = _context.AttributeTypeEnum.Where(y => y.Id == x.AttributeTypeEnumId).Select(s => s.Code).FirstOrDefault(),
                    AttributeCategoryCode = _context.AttributeCategory.Where(y => y.Id == x.AttributeCategoryId).Select(s => s.Code).FirstOrDefault(),
                    InlineGridPosition = inlineAttributeCodes.Contains(x.AttributeCode)
                        ? inlineAttributeCodes.IndexOf(x.AttributeCode)
                        : (int?)null
                })
                .AsNoTracking()
                .ToListAsync(cancellationToken);
        }

        // --- AGENT GRID ---

        public async Task<IEnumerable<AgentGridInlineDto>?> GetAllForGridWithMultiattributesAsync(IEnumerable<AttributeDefinitionEF>? attributes = null, Expression<Func<AgentEF, bool>>? filter = null, CancellationToken cancellationToken = default)
        {
            // BEST PRACTICE FOR READ-ONLY GRIDS: Disable tracking and split the query
            var query = _dbSet.AsNoTracking().AsSplitQuery()
                .Include(x => x.WorkstationArchetype)
                .ThenInclude(x => x.OperatingSystem)
                .Include(x => x.EndOfSupportOperatingSystemVersion)
                .ThenInclude(x => x.LifecycleVersion)
                .ThenInclude(x => x.LifecycleProduct)
                .Include(x => x.MainMemory)
                .Include(x => x.StoragePhysicalDevice)
                .Include(x => x.Unit.Location)
                .Include(x => x.StoragePhysicalDevice)
                .ThenInclude(x => x.StoragePhysicalDeviceManufacturer)
                .ThenInclude(x => x.VendorNumberAssignment.ZipCodeRangeMappings)
                .Include(x => x.StoragePhysicalDevice)
                .ThenInclude(x => x.StoragePhysicalDeviceSmartAttributes)
                .Include(x => x.StorageMedia)
                .ThenInclude(x => x.StorageCapabilities)
                .Where(x => x.IsActive == true);

            // Builds grid rows for active agents with a reduced include set. When attribute
            // definitions are given, it also attaches each agent's multi-value attribute values as
            // a dictionary from name to value. The caller's predicate only narrows the active set.
            if (filter != null)
            {
                query = query.Where(filter);
            }

            // The entities are loaded first, because both the mapping and the attribute value
            // query need the loaded agents and their ids.
            var agentsEf = await query.ToListAsync(cancellationToken);

            // Mapping runs over an in-memory queryable of entities that are already loaded, so no
            // further SQL is sent here.
            var mappedAgents = _mapper
                .ProjectToWithUnmapped<Agent, AgentGridInlineDto>(agentsEf.AsQueryable())
                .ToList();

            // With no agents, or no attribute list at all, there is nothing to attach, and the
            // mapped rows are returned as they are.
            if (mappedAgents.Count == 0 || attributes == null)
            {
                return mappedAgents;
            }

            var attributesList = attributes.AsList();
            // An empty attribute list skips the value query and falls through to the plain mapping
            // at the end of the method.
            if (attributesList.Count > 0)
            {
                // The loaded agents' ids restrict the value query to this result set.
                var parentIds = agentsEf.Select(a => a.Id).ToList();

                // Goes from each stored value row to its definition links and keeps only links
                // whose definition id is among the requested definitions. The result is flattened
                // to agent id, attribute name and value.
                var attributeValuesAggregated = await _context.AgentsMultiValueAttributeValues
                    .AsNoTracking()
                    .Where(x => parentIds.Contains(x.ParentId))
                    .SelectMany(x => x.AttributeValueMultiAttributeDefinition
                        .Where(attr => attributesList.Select(d => d.Id).Contains(attr.AttributeDefinitionId))
                        .Select(x => new
                        {
                            ParentId = x.AgentsMultiValueAttributeValue!.ParentId,
                            AttributeName = x.AttributeDefinition.Name,
                            Value = x.AttributeValue.Value,
                        }))
                    .ToListAsync(cancellationToken);

                // Each agent's values become a dictionary keyed by attribute name, and an agent
                // with no values gets an empty dictionary. Two values with the same attribute name
                // for one agent make ToDictionary throw ArgumentException.
                mappedAgents.ForEach(x => x.Values = attributeValuesAggregated
                    .Where(y => y.ParentId == x.Id)
                    .ToDictionary(k => k.AttributeName, v => v.Value));

                return mappedAgents;
            }

            // Reached only when attributes is non-null but empty. The entities are then mapped
            // again with the plain mapper rather than the projection used above.
            return _mapper.Map<IEnumerable<AgentGridInlineDto>>(agentsEf);
        }

        /// <summary>
        /// Returns one page of active agents for the agent grid. Sorting is either ModifyDate
        /// ascending then AgentName descending, or a caller-supplied field checked by
        /// IsPropertyPath, and paging follows skip and length. The free-text search, the column
        /// search and each kept column filter are then added as conditions before the query runs
        /// and the rows are mapped to grid DTOs.
        /// </summary>
        public async Task<IEnumerable<AgentGridInlineDto>?> GetAgentsForGridTableAsync(string? columnSearch = null, string? search = null, int skip = 0, int length = 0, IEnumerable<GridFilterRule>? columnFilters = null, string? orderBy = null, bool orderByAsc = true, CancellationToken cancellationToken = default)
        {
            // BEST PRACTICE FOR READ-ONLY GRIDS: Disable tracking and split the query
            var query = _dbSet.AsNoTracking().AsSplitQuery()
                .Include(x => x.WorkstationArchetype)
                .ThenInclude(x => x.OperatingSystem)
                .Include(x => x.WorkstationArchetype)
                .ThenInclude(x => x.WorkstationArchetypeType)
                .Include(x => x.MainMemory)
                .Include(x => x.MfpDevice)
                .Include(x => x.Printer)
                .Include(x => x.AgentDevice)
                .Include(x => x.StoragePhysicalDevice)
                .Include(x => x.EndOfSupportOperatingSystemVersion)
                .ThenInclude(x => x.LifecycleVersion)
                .ThenInclude(x => x.LifecycleProduct)
                .Include(x => x.Motherboard)
                .Include(x => x.GraphicsAdapter)
                .Include(x => x.Microprocessor)
                .Include(x => x.AgentDeviceType)
                .Include(x => x.Unit.Location)
                .Where(x => x.IsActive == true);

            // --- DYNAMIC SORTING ---
            if (string.IsNullOrWhiteSpace(orderBy))
            {
                // Without orderBy, orderByAsc is ignored and this fixed two-key order is used.
                query = query.OrderBy(x => x.ModifyDate).ThenByDescending(x => x.AgentName);
            }
            else
            {
                // orderBy must be a plain dotted path of AgentEF properties. "Unit.Name" passes
                // when those properties exist, while "Unit.Name desc" fails because "Name desc" is
                // not a property name. The direction comes only from orderByAsc.
                if (!IsPropertyPath(typeof(AgentEF), orderBy))
                {
                    // An unknown field is rejected with ArgumentException before it can reach the
                    // dynamic OrderBy parser.
                    throw new ArgumentException($"Unknown sort field '{orderBy}'.", nameof(orderBy));
                }

                // IsPropertyPath also trims before checking, so the checked text and the parsed
                // text agree. For orderBy " AgentName " with orderByAsc false, the parser gets
                // "AgentName desc".
                query = query.OrderBy($"{orderBy.Trim()} {(orderByAsc ? "asc" : "desc")}");
            }

            // When length and skip are both 0, no paging is applied. A positive length takes that
            // many rows after skip, and a negative length takes 1000. With skip 20 and length -1,
            // rows 21 to 1020 of the sorted set are taken.
            if (length != 0)
            {
                query = query.Skip(skip).Take(length > 0 ? length : 1000);
            }
            else if (skip != 0)
            {
                // With length 0, a non-zero skip still drops the leading rows but sets no upper
                // limit.
                query = query.Skip(skip);
            }

            // --- FILTERING ---
            if (!string.IsNullOrWhiteSpace(search))
            {
                // The term is tested with Contains over six agent and unit columns, which EF Core
                // turns into SQL substring tests. Case sensitivity therefore follows the database
                // collation.
                query = query.Where(x => x.SerialNumber.Contains(search) ||
                                         x.ExternalCode.Contains(search) ||
                                         x.AgentName.Contains(search) ||
                                         x.Unit.Name.Contains(search) ||
                                         x.OS.Contains(search) ||
                                         x.OSArchitecture.Contains(search));
            }

            if (!string.IsNullOrWhiteSpace(columnSearch))
            {
                // Null columns are turned into empty strings before Contains. Unlike the free-text
                // search, this one also checks unit and location codes and names.
                query = query.Where(
                    x => (x.AgentName ?? "").Contains(columnSearch) ||
                         (x.SerialNumber ?? "").Contains(columnSearch) ||
                         (x.ExternalCode ?? "").Contains(columnSearch) ||
                         (x.Unit.ExternalCode ?? "").Contains(columnSearch) ||
                         (x.Unit.Name ?? "").Contains(columnSearch) ||
                         (x.Unit.Location.ExternalCode ?? "").Contains(columnSearch) ||
                         (x.Unit.Location.Name ?? "").Contains(columnSearch) ||
                         (x.OS ?? "").Contains(columnSearch));
            }

            // --- OPTIMIZED COLUMN FILTERS ---
            if (columnFilters != null)
            {
                // A column filter is kept only when it belongs to the grid named in supportedGrid
                // and its field either has no dot or contains one of these substrings. "AgentName"
                // is kept, "Unit.Name" is dropped, and "Unit.RemoveDate" is kept because it
                // contains "RemoveDate".
                var exceptions = new[] { "Size", "TeamViewerCode", "RemoveDate", "Removed" };
                var supportedGrid = new[] { "grid-agents" };

                foreach (var addition in columnFilters
                    .Where(au => supportedGrid.Contains(au.name) &&
                                (exceptions.Any(e => au.field.Contains(e)) || !au.field.Contains('.')))
                    .Select(fs =>
                    {
                        // Kept fields become dynamic LINQ predicate strings. The Unit.Location
                        // test comes before the Unit. test because every Unit.Location field also
                        // starts with "Unit.".
                        if (fs.field.StartsWith("Unit.Location"))
                        {
                            // FilterString gets the rule together with a case-insensitive pattern
                            // built from the field's last piece. Its result is prefixed with the
                            // navigation path, so the predicate is evaluated against AgentEF.
                            return $"Unit.Location.{columnFilters.FilterString(fs, $"(?i)\"Unit.Location.{fs.field.SplitToLower(".").Last()}\":")}";
                        }

                        if (fs.field.StartsWith("Unit."))
                        {
                            return $"Unit.{columnFilters.FilterString(fs, $"(?i)\"Unit.{fs.field.SplitToLower(".").Last()}\":")}";
                        }

                        if (fs.field.StartsWith("WorkstationArchetypeType."))
                        {
                            // Fields under WorkstationArchetypeType are reached through
                            // WorkstationArchetype on AgentEF, which is why the prefix is longer.
                            return $"WorkstationArchetype.WorkstationArchetypeType.{columnFilters.FilterString(fs, $"(?i)\"WorkstationArchetypeType.{fs.field.SplitToLower(".").Last()}\":")}";
                        }

                        // The alias field is compared without regard to case.
                        if (fs.field.ToLowerInvariant() == "alias")
                        {
                            var val = columnFilters.FilterString(fs);
                            // A predicate that begins with "(this.AElias" is rewritten to target
                            // AgentName; any other predicate is used unchanged.
                            return val.StartsWith("(this.AElias") ? val.Replace("(this.AElias", "(this.AgentName") : val;
                        }

                        // Every other field goes through FilterString with no pattern.
                        return columnFilters.FilterString(fs);
                    }))
                {
                    // Each string becomes its own Where, so several column filters combine with
                    // AND.
                    query = query.Where(addition);
                }
            }

            // EXECUTE QUERY WITHOUT OBJECT TRACKING
            var result = await query.ToListAsync(cancellationToken);

            // Entities with their included navigations are mapped to grid DTOs in memory.
            return _mapper.Map<IEnumerable<AgentGridInlineDto>>(result);
        }

        /// <summary>
        /// Returns a page of rows from the agent info view with the same sorting, paging, search
        /// and column filter steps as the agent grid. It works on view columns and returns the rows
        /// without mapping.
        /// </summary>
        public async Task<IEnumerable<VWAgentInfo>?> GetVWAgentInfoForGridTableAsync(string? columnSearch = null, string? search = null, int skip = 0, int length = 0, IEnumerable<GridFilterRule>? columnFilters = null, string? orderBy = null, bool orderByAsc = true, CancellationToken cancellationToken = default!)
        {
            var query = _context.VWAgentInfo.AsNoTracking().AsQueryable();

            // Without orderBy the view is sorted by ModifyDate. Unlike the agent grid, orderByAsc
            // still applies to this default, and no second sort key is added.
            var sortField = orderBy ?? nameof(VWAgentInfo.ModifyDate);
            // The sort field is checked against VWAgentInfo, so a path that is valid on AgentEF
            // can be rejected here.
            if (!IsPropertyPath(typeof(VWAgentInfo), sortField))
            {
                throw new ArgumentException($"Unknown sort field '{sortField}'.", nameof(orderBy));
            }

            query = query.OrderBy($"{sortField.Trim()} {(orderByAsc ? "asc" : "desc")}");

            // Paging follows the same rules as the agent grid, including 1000 rows for a negative
            // length.
            if (length != 0)
            {
                query = query.Skip(skip).Take(length > 0 ? length : 1000);
            }
            else if (skip != 0)
            {
                query = query.Skip(skip);
            }

            // Apply search filter
            if (!string.IsNullOrWhiteSpace(search))
            {
                // The search covers thirty text columns of the view plus the IP address slots. The
                // first three slots are each searched only for one Size value (1, 2 and 0), while
                // the fourth and sixth are searched whenever they are present.
                query = query.Where(
                    x => x.LocationID.Contains(search) ||
                         x.LocationName.Contains(search) ||
                         x.LocationExternalCode.Contains(search) ||
                         x.LocationReference.Contains(search) ||
                         x.LocationTypeName.Contains(search) ||
                         x.UnitExternalCode.Contains(search) ||
                         x.UnitName.Contains(search) ||
                         x.UnitReference.Contains(search) ||
                         x.UnitID.Contains(search) ||
                         x.OS.Contains(search) ||
                         x.AgentID.Contains(search) ||
                         x.AgentName.Contains(search) ||
                         x.AgentExternalCode.Contains(search) ||
                         x.AgentDeviceTypeName.Contains(search) ||
                         x.OperatingSystemFullName.Contains(search) ||
                         x.OperatingSystemMajorVersion.Contains(search) ||
                         x.OperatingSystemName.Contains(search) ||
                         x.OperatingSystemVersion.Contains(search) ||
                         x.ProcessorName.Contains(search) ||
                         x.ProcessorManufacturer.Contains(search) ||
                         x.ProcessorSerialNumber.Contains(search) ||
                         x.MotherboardModel.Contains(search) ||
                         x.MotherboardManufacturer.Contains(search) ||
                         x.MotherboardSerialNumber.Contains(search) ||
                         x.SerialNumber.Contains(search) ||
                         x.SpecificSerialNumber.Contains(search) ||
                         x.IdentificationNumber.Contains(search) ||
                         x.DriveLetter.Contains(search) ||
                         x.OperatingID.Contains(search) ||
                         x.UnidadeLocalID.Contains(search) ||
                         (x.IPAddresses != null && x.IPAddresses.Size == 1 && x.IPAddresses.IPAddress1 != null && x.IPAddresses.IPAddress1!.Contains(search)) ||
                         (x.IPAddresses != null && x.IPAddresses.Size == 2 && x.IPAddresses.IPAddress2 != null && x.IPAddresses.IPAddress2!.Contains(search)) ||
                         (x.IPAddresses != null && x.IPAddresses.Size == 0 && x.IPAddresses.IPAddress3 != null && x.IPAddresses.IPAddress3!.Contains(search)) ||
                         (x.IPAddresses != null && x.IPAddresses.IPAddress4 != null && x.IPAddresses.IPAddress4!.Contains(search)) ||
                         (x.IPAddresses != null && x.IPAddresses.IPAddress6 != null && x.IPAddresses.IPAddress6!.Contains(search))
                    );
            }

            if (!string.IsNullOrWhiteSpace(columnSearch))
            {
                // The column search covers the same thirty text columns but none of the IP address
                // slots.
                query = query.Where(
                    x => x.LocationID.Contains(columnSearch) ||
                         x.LocationName.Contains(columnSearch) ||
                         x.LocationExternalCode.Contains(columnSearch) ||
                         x.LocationReference.Contains(columnSearch) ||
                         x.LocationTypeName.Contains(columnSearch) ||
                         x.UnitExternalCode.Contains(columnSearch) ||
                         x.UnitName.Contains(columnSearch) ||
                         x.UnitReference.Contains(columnSearch) ||
                         x.UnitID.Contains(columnSearch) ||
                         x.OS.Contains(columnSearch) ||
                         x.AgentID.Contains(columnSearch) ||
                         x.AgentName.Contains(columnSearch) ||
                         x.AgentExternalCode.Contains(columnSearch) ||
                         x.AgentDeviceTypeName.Contains(columnSearch) ||
                         x.OperatingSystemFullName.Contains(columnSearch) ||
                         x.OperatingSystemMajorVersion.Contains(columnSearch) ||
                         x.OperatingSystemName.Contains(columnSearch) ||
                         x.OperatingSystemVersion.Contains(columnSearch) ||
                         x.ProcessorName.Contains(columnSearch) ||
                         x.ProcessorManufacturer.Contains(columnSearch) ||
                         x.ProcessorSerialNumber.Contains(columnSearch) ||
                         x.MotherboardModel.Contains(columnSearch) ||
                         x.MotherboardManufacturer.Contains(columnSearch) ||
                         x.MotherboardSerialNumber.Contains(columnSearch) ||
                         x.SerialNumber.Contains(columnSearch) ||
                         x.SpecificSerialNumber.Contains(columnSearch) ||
                         x.IdentificationNumber.Contains(columnSearch) ||
                         x.DriveLetter.Contains(columnSearch) ||
                         x.OperatingID.Contains(columnSearch) ||
                         x.UnidadeLocalID.Contains(columnSearch));
            }

            if (columnFilters != null)
            {
                // filter hack for the grid
                var exceptions = new string[] { "Size", "TeamViewerCode", "RemoveDate", "Removed" };
                // The same keep rule applies here as in the agent grid.
                var supportedGrid = new string[] { "grid-agents" };

                // Here the branches test "Unit" and "WorkstationArchetypeType" without a trailing
                // dot. A dotless field such as "UnitName" therefore passes the keep rule and is
                // rewritten with a "Unit." prefix.
                foreach (var addition in columnFilters.Where(au => supportedGrid.Contains(au.name) && (exceptions.Any(y => au.field.Contains(y)) || !au.field.Contains('.'))).Select(fs =>
                {
                    if (fs.field.StartsWith("Unit.Location"))
                    {
                        return $"Unit.Location.{columnFilters.FilterString(fs, $"(?i)\"Unit.Location.{fs.field.SplitToLower(".").Last()}\":")}";
                    }

                    // Any field that starts with "Unit" and is not under Unit.Location lands here.
                    if (fs.field.StartsWith("Unit"))
                    {
                        return $"Unit.{columnFilters.FilterString(fs, $"(?i)\"Unit.{fs.field.SplitToLower(".").Last()}\":")}";
                    }

                    if (fs.field.StartsWith("WorkstationArchetypeType"))
                    {
                        return $"WorkstationArchetype.WorkstationArchetypeType.{columnFilters.FilterString(fs, $"(?i)\"WorkstationArchetypeType.{fs.field.SplitToLower(".").Last()}\":")}";
                    }

                    if (fs.field.ToLowerInvariant() == "alias")
                    {
                        var value = columnFilters.FilterString(fs);
                        // As in the agent grid, only a predicate that begins with "(this.AElias"
                        // is rewritten to AgentName.
                        return value.StartsWith("(this.AElias") ? value.Replace("(this.AElias", "(this.AgentName") : value;
                    }

                    return columnFilters.FilterString(fs);
                }))
                {
                    // Each predicate is added with its own Where, so the filters combine with AND.
                    query = query.Where(addition);
                }
            }

            var result = await query.ToListAsync(cancellationToken);

            // The rows are VWAgentInfo entities, untracked and unmapped.
            return result;
        }

        /// <summary>
        /// Finds the first view row where the given id matches any of the agent, storage, mobile
        /// device, IP address, motherboard, microprocessor or storage physical device id columns.
        /// An id from any of these entities therefore reaches its view row. If several rows match,
        /// no order decides which one comes back.
        /// </summary>
        public async Task<VWAgentInfo?> GetVWAgentInfoByIdForGridTableAsync(Guid id, CancellationToken cancellationToken = default)
        {
            var result = await _context.VWAgentInfo.AsNoTracking()
                .Where(x =>
                    // Desktop e mini pcs
                    (x.AgentID == id) ||
                    // Portatil
                    x.AgentStorageID == id ||
                    // Mobile Device
                    x.MDMobileDeviceId == id ||
                    // SystemUnit
                    x.IPAddressesId == id ||         // em caso de SystemUnit
                    x.MotherboardId == id ||         // em caso de SystemUnit
                    x.MicroprocessorId == id ||      // em caso de SystemUnit
                    //StoragePhysicalDevice
                    x.StoragePhysicalDeviceId == id)
                .FirstOrDefaultAsync(cancellationToken);

            // The method never returns null: with no match it returns an empty VWAgentInfo.
            return result ?? new VWAgentInfo();
        }

        /// <summary>
        /// Works like the agent grid but only returns active agents whose ids are in agentIds.
        /// agentIds is dereferenced with the null-forgiving operator, so the method expects a list.
        /// </summary>
        public async Task<IEnumerable<AgentGridInlineDto>?> GetAssignedLocationAgentsForGridTableAsync(
            List<Guid>? agentIds = null, string? columnSearch = null, string? search = null, int skip = 0, int length = 0, IEnumerable<GridFilterRule>? columnFilters = null, string? orderBy = null, bool orderByAsc = true, CancellationToken cancellationToken = default)
        {
            // BEST PRACTICE FOR READ-ONLY GRIDS: Disable tracking and split the query
            IQueryable<AgentEF> query = _context.Agent.AsNoTracking().AsSplitQuery()
                .Include(x => x.WorkstationArchetype)
                .ThenInclude(x => x.OperatingSystem)
                .Include(x => x.Unit.Location)
                .Include(x => x.WorkstationArchetype).ThenInclude(x => x.WorkstationArchetypeType)
                .Include(x => x.EndOfSupportOperatingSystemVersion).ThenInclude(x => x.LifecycleVersion).ThenInclude(x => x.LifecycleProduct)
                .Include(x => x.MainMemory)
                .Include(x => x.MfpDevice)
                .Include(x => x.Printer)
                .Include(x => x.AgentDevice)
                .Include(x => x.StoragePhysicalDevice)
                .Include(x => x.Motherboard)
                .Include(x => x.GraphicsAdapter)
                .Include(x => x.Microprocessor)
                .Include(x => x.AgentDeviceType)
                .Where(x => x.IsActive == true && agentIds!.Contains(x.Id));

            // --- DYNAMIC SORTING ---
            if (string.IsNullOrWhiteSpace(orderBy))
            {
                // The default order matches the agent grid: ModifyDate ascending, then AgentName
                // descending.
                query = query.OrderBy(x => x.ModifyDate).ThenByDescending(x => x.AgentName);
            }
            else
            {
                // The same property path check as the agent grid guards a caller-supplied sort
                // field.
                if (!IsPropertyPath(typeof(AgentEF), orderBy))
                {
                    throw new ArgumentException($"Unknown sort field '{orderBy}'.", nameof(orderBy));
                }

                query = query.OrderBy($"{orderBy.Trim()} {(orderByAsc ? "asc" : "desc")}");
            }

            if (length != 0)
            {
                // A negative length takes 1000 rows, as in the other grid methods.
                query = query.Skip(skip).Take(length > 0 ? length : 1000);
            }
            else if (skip != 0)
            {
                query = query.Skip(skip);
            }

            // --- FILTERING ---
            if (!string.IsNullOrEmpty(columnSearch))
            {
                // Here null and empty strings are skipped with IsNullOrEmpty, so a search made
                // only of spaces is still applied as a term. The columns are not coalesced, and a
                // null column simply fails to match in SQL.
                query = query.Where(
                    x => x.AgentName.Contains(columnSearch) ||
                         x.SerialNumber.Contains(columnSearch) ||
                         x.ExternalCode.Contains(columnSearch) ||
                         x.Unit.ExternalCode.Contains(columnSearch) ||
                         x.Unit.Name.Contains(columnSearch) ||
                         x.Unit.Location.ExternalCode.Contains(columnSearch) ||
                         x.Unit.Location.Name.Contains(columnSearch) ||
                         x.OS.Contains(columnSearch));
            }

            if (!string.IsNullOrEmpty(search))
            {
                // The free-text search uses the same six columns as the agent grid.
                query = query.Where(x => x.SerialNumber.Contains(search) ||
                                         x.ExternalCode.Contains(search) ||
                                         x.AgentName.Contains(search) ||
                                         x.Unit.Name.Contains(search) ||
                                         x.OS.Contains(search) ||
                                         x.OSArchitecture.Contains(search));
            }

            if (columnFilters != null)
            {
                var exceptions = new[] { "Size", "TeamViewerCode", "RemoveDate", "Removed" };
                var supportedGrid = new[] { "grid-agents" };

                // Filters are kept by the same grid name and field rule as in the other grid
                // methods.
                foreach (var addition in columnFilters.Where(au => supportedGrid.Contains(au.name) &&
                                                                   (exceptions.Any(y => au.field.Contains(y)) || !au.field.Contains('.')))
                .Select(fs =>
                {
                    // This else-if chain behaves like the view method: "Unit" and
                    // "WorkstationArchetypeType" are tested without a trailing dot.
                    if (fs.field.StartsWith("Unit.Location"))
                    {
                        return $"Unit.Location.{columnFilters.FilterString(fs, $"(?i)\"Unit.Location.{fs.field.SplitToLower(".").Last()}\":")}";
                    }
                    else if (fs.field.StartsWith("Unit"))
                    {
                        return $"Unit.{columnFilters.FilterString(fs, $"(?i)\"Unit.{fs.field.SplitToLower(".").Last()}\":")}";
                    }
                    else if (fs.field.StartsWith("WorkstationArchetypeType"))
                    {
                        return $"WorkstationArchetype.WorkstationArchetypeType.{columnFilters.FilterString(fs, $"(?i)\"WorkstationArchetypeType.{fs.field.SplitToLower(".").Last()}\":")}";
                    }
                    else
                    {
                        if (fs.field.ToLowerInvariant() == "alias")
                        {
                            var val = columnFilters.FilterString(fs);
                            // An alias predicate that starts with "(this.AElias" is rewritten to
                            // AgentName here as well.
                            return val.StartsWith("(this.AElias") ? val.Replace("(this.AElias", "(this.AgentName") : val;
                        }

                        return columnFilters.FilterString(fs);
                    }
                }))
                {
                    // Each filter adds another AND condition.
                    query = query.Where(addition);
                }
            }

            // EXECUTE QUERY WITHOUT OBJECT TRACKING
            var result = await query.ToListAsync(cancellationToken);

            // The loaded entities are mapped to grid DTOs.
            return _mapper.Map<IEnumerable<AgentGridInlineDto>>(result);
        }

        /// <summary>
        /// Counts active agents, optionally narrowed by filter, with one COUNT query. Field is set
        /// to nameof(Agent), which is the type name "Agent".
        /// </summary>
        public async Task<AggregateResult?> GetAgentsCountAsync(string? name = null, Expression<Func<AgentEF, bool>>? filter = null, CancellationToken cancellationToken = default)
        {
            var query = _dbSet.Where(x => x.IsActive == true);

            if (filter != null)
            {
                query = query.Where(filter);
            }

            return new AggregateResult
            {
                Count = await query.CountAsync(cancellationToken),
                Field = nameof(Agent)
            };
        }

        /// <summary>
        /// Runs synchronously and returns null when no filter is given. Otherwise it counts the
        /// groups formed by the filter's own value among the rows that satisfy the filter. Every
        /// kept row has the key true, so the count is 1 when any row matches and 0 when none does.
        /// </summary>
        public AggregateResult? GetAgentsGroupCount(string? name = null, Expression<Func<AgentEF, bool>>? filter = null)
        {
            if (filter == null)
            {
                return null;
            }

            var query = _dbSet.GroupBy(filter);

            if (filter != null)
            {
                // The rows are filtered first and then grouped by the same predicate.
                query = _dbSet.Where(filter).GroupBy(filter);
            }

            // Count() runs the query on the calling thread.
            return new AggregateResult { Count = query.Count() };
        }

        /// <summary>
        /// Returns true when any agent, active or not, has exactly this serial number.
        /// </summary>
        public async Task<bool> ValidateSerialNumberAsync(string serialNumber, CancellationToken cancellationToken = default)
            => await _dbSet.AnyAsync(a => a.SerialNumber == serialNumber, cancellationToken);

        /// <summary>
        /// Checks that a dotted path names a chain of public instance properties starting at type,
        /// matching each segment without regard to case. Every caller-supplied sort string is
        /// checked here before it goes to dynamic LINQ.
        /// </summary>
        private static bool IsPropertyPath(Type type, string path)
        {
            // The path is trimmed and split on dots. An empty or whitespace path gives one empty
            // segment, which matches no property, so the result is false. Spaces inside the path
            // are kept, so "Unit. Name" fails.
            foreach (var segment in path.Trim().Split('.'))
            {
                // "agentname" finds AgentName. If two properties differ only by case, the first
                // one reflection returns is used.
                var property = type
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => string.Equals(p.Name, segment, StringComparison.OrdinalIgnoreCase));

                if (property == null)
                {
                    return false;
                }

                // The walk continues from the property's declared type. For a collection property,
                // the next segment is looked up on the collection type itself, not on its element
                // type.
                type = property.PropertyType;
            }

            // Reached only when every segment resolved to a property.
            return true;
        }


    }
}
