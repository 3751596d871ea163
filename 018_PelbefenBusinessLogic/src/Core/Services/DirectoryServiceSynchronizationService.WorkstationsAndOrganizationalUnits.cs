/*
 * Reads workstations and configuration items from the directory, and stores workstations and
 * organizational units as database records while counting additions and updates in
 * synchronizationResult. It also links each synchronized user's person record and person
 * parameters to the structure of the user's parent container, and queues add-or-update actions for
 * the CMDB module. All methods share the partial class's context, configuration, domainController,
 * organizationId and synchronizationResult. The unit steps depend on each other in order: the
 * hierarchy step reads structures the save step stored, and the full-path step walks the ParentId
 * links the hierarchy step sets.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Settings.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using static Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.Organizations;
    public partial class DirectoryServiceSynchronizationService
    {
        /// <summary>
        /// Runs one directory query per filter string on a single directory context and
        /// concatenates the results, so an object matched by two filters appears twice and an empty
        /// filter list gives an empty list.
        /// </summary>
        private List<IDomainWorkstation> GetWorkstations(List<string> filters, bool includeChildren)
        {
            var osList = new List<IDomainWorkstation>();
            using (var adContext = CreateADContext(this.domainController))
            {
                foreach (var filter in filters)
                {
                    // When includeChildren is true the search takes in the whole subtree under the
                    // filter; otherwise it skips the subtree.
                    osList.AddRange(adContext.GetNodeWorkstations
                    (
                        filter, configuration.ObjectFilters.FilterComputers,
                        includeChildren ? Discovery.DeepSearch : Discovery.IgnoreSubtree
                    ));
                }
                // One identifying property object is built from the computer identification
                // settings, and every returned workstation gets that same instance.
                var identifyingProperty = new DirectoryServiceIdentifyingProperty
                {
                    Name = configuration.ObjectsIdentification.IdentificationComputers.Name,
                    DataType = configuration.ObjectsIdentification.IdentificationComputers.DataType
                };
                osList.ForEach(x => x.IdentifyingProperty = identifyingProperty);
            }
            return osList;
        }

        /// <summary>
        /// Works like GetWorkstations but applies the configuration-item object filter. It still
        /// takes the identifying property from the computer identification settings.
        /// </summary>
        private List<IDomainConfigurationItem> GetConfigurationItems(List<string> filters, bool includeChildren)
        {
            var osList = new List<IDomainConfigurationItem>();
            using (var adContext = CreateADContext(this.domainController))
            {
                foreach (var filter in filters)
                {
                    osList.AddRange(adContext.GetNodeConfigurationItems
                    (
                        filter, configuration.ObjectFilters.FilterConfigurationItems,
                        includeChildren ? Discovery.DeepSearch : Discovery.IgnoreSubtree
                    ));
                }
                var identifyingProperty = new DirectoryServiceIdentifyingProperty
                {
                    Name = configuration.ObjectsIdentification.IdentificationComputers.Name,
                    DataType = configuration.ObjectsIdentification.IdentificationComputers.DataType
                };
                osList.ForEach(x => x.IdentifyingProperty = identifyingProperty);
            }
            return osList;
        }

        /// <summary>
        /// Users without a stored person record are skipped. For each matched person, the entry in
        /// persons whose PelbefenId equals the person's id gets its OUId updated. The same list is
        /// changed in place and returned.
        /// </summary>
        private async Task<List<ResourceAddOrUpdateParams>> UpdateUsersOrganization(List<IDomainUser> users, List<ResourceAddOrUpdateParams> persons)
        {
            var mappings = configuration.GetFieldMappings(ORGANIZATION_PERSON_OBJECT_NAME);
            foreach (var user in users)
            {
                var personResult = await context.PersonDAORepository.GetByDomainObjectIdAsync(user.Id.ToString());
                var person = personResult.Data.FirstOrDefault();
                // The user's Ancestor is the distinguished name of the container that holds the
                // user, and the structure id is resolved from it within organizationId.
                var organizationalStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdByDomain(user.Ancestor, organizationId);

                if (person != null)
                {
                    Guid? _organizationalStructureId = organizationalStructureId;
                    // An empty Guid means no structure was found, so it is turned into null.
                    if (_organizationalStructureId == Guid.Empty)
                        _organizationalStructureId = null;

                    // A null Guid? formats as an empty string, so a user with no matching
                    // structure gets OUId "". If no entry in persons matches, nothing is assigned.
                    persons.Where(x => x.PelbefenId == (person.Id.ToString() ?? ""))?.FirstOrDefault()?.OUId = _organizationalStructureId.ToString() ?? "";
                    await UpdatePersonOrganization(person, user, user.Ancestor, mappings);
                }
                
            }
            return persons;
        }

        /// <summary>
        /// Any exception is logged and an empty list is returned, so the caller has nothing to send
        /// on. Records already added or edited before the failure, and the counters already
        /// incremented, stay as they are.
        /// </summary>
        private async Task<List<DomainPCAddOrUpdateParams>> TrySaveWorkstationsToDatabase(List<IDomainWorkstation> workstations)
        {
            try
            {
                return await SaveWorkstationsToDatabase(workstations);
            }
            catch (Exception exception)
            {
                logger.LogError(exception.ToString());
            }
            return new List<DomainPCAddOrUpdateParams>();
        }

        /// <summary>
        /// Creates or updates one database workstation per directory workstation, matched by
        /// directory object id. Returns the parameters built from each saved record in input order.
        /// </summary>
        private async Task<List<DomainPCAddOrUpdateParams>> SaveWorkstationsToDatabase(List<IDomainWorkstation> workstations)
        {
            var result = new List<DomainPCAddOrUpdateParams>();
            var mappings = configuration.GetFieldMappings(WORKSTATION_OBJECT_NAME);
            // The flag is read before the organizational-structure mapping is removed from the
            // list. The generic mapper then never sees that field, and it is resolved below from
            // the parent distinguished name instead.
            var existOrganizationalStructureMapping = mappings.Any(x => x.DomainField == WORKSTATION_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME);
            // OrganizationalStructure  mapping is a special case
            mappings.RemoveAll(x => x.DomainField == WORKSTATION_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME);
            foreach (var w in workstations)
            {
                var workstation =
                    (await context.DirectoryServiceWorkstation.GetByDomain(w.Id.ToString())).Data?.FirstOrDefault();
                var workstationExists = workstation != null;
                if (!workstationExists)
                {
                    // Only new records get a creation date; existing ones keep theirs.
                    workstation = new DirectoryServiceWorkstation();
                    workstation.CreatedDate = DateTime.UtcNow;
                }

                workstation.DirectoryServiceObjectId = w.Id.ToString();
                workstation.DirectoryServiceDn = w.DistinguishedName;
                workstation.DomainControllerId = domainController.Id;
                workstation.DirectoryServiceSynchronizationConfigurationId = configuration.Id;

                new AdFieldMappingService(mappings).MapFromDirectoryServiceObjectToObject(w, workstation);
                if (existOrganizationalStructureMapping)
                {
                    // The structure is resolved from the workstation's parent container, so it
                    // only points to a unit whose structure is already stored for this
                    // organization.
                    workstation.OrganizationalStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdByDomain(w.Ancestor, organizationId);
                }
                // Runs after the generic mapping, so its ManagedById result takes precedence over
                // anything the mapper set.
                await UpdateWorkstationManagedBy(workstation, w, mappings);

                // workstationExists was taken before any field was set, so the counters reflect
                // the lookup and not the changes made above.
                if (!workstationExists)
                {
                    synchronizationResult.WorkstationChanges.Added++;
                    await context.DirectoryServiceWorkstation.AddAsync(workstation);
                }
                else
                {
                    synchronizationResult.WorkstationChanges.Updated++;
                    await context.DirectoryServiceWorkstation.EditAsync(workstation);
                }
                result.Add(GetWorkstationToAddOrUpdate(workstation));
            }

            return result;
        }
        private async Task UpdateDomainPCsInITM(List<DomainPCAddOrUpdateParams> domainPCs)
        {
            //because of current queue process (which takes 1000 items only)
            var pageNumbers = (int)Math.Ceiling((double)domainPCs.Count / 1000);
            // Example: 2500 PCs give Math.Ceiling(2.5) = 3 pages of 1000, 1000 and 500. An empty
            // list queues nothing.
            for (int i = 0; i < pageNumbers; i++)
            {
                await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateDomainPC, MHModule.CMDB, domainPCs
                .Skip(i * 1000).Take(1000).ToList());
            }
        }
        /// <summary>
        /// Pages user groups into queue actions of at most 1000 items, the same way
        /// UpdateDomainPCsInITM does.
        /// </summary>
        private async Task UpdateUserGroupsInITM(List<UserGroupAddOrUpdateParams> userGroups)
        {
            //because of current queue process (which takes 1000 items only)
            var pageNumbers = (int)Math.Ceiling((double)userGroups.Count / 1000);
            for (int i = 0; i < pageNumbers; i++)
            {
                await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateUserGroup, MHModule.CMDB, userGroups
                .Skip(i * 1000).Take(1000).ToList());
            }
        }
        /// <summary>
        /// Leaves ManagedById untouched when no managed-by mapping is configured. Otherwise it
        /// reads the mapped directory attribute as a distinguished name and resolves it to a person
        /// on this domain controller.
        /// </summary>
        public async Task UpdateWorkstationManagedBy(DirectoryServiceWorkstation workstation, IDomainWorkstation w, List<DirectoryServiceFieldMapping> mappings)
        {
            var managedByMapping =
                mappings.Where(x => x.DomainField == WORKSTATION_MANAGED_BY_PROPERTY_NAME).FirstOrDefault();
            if (managedByMapping != null)
            {
                var distinguishedName = w.Property<String>(managedByMapping.DirectoryServiceField);
                if (!string.IsNullOrEmpty(distinguishedName))
                {
                    workstation.ManagedById =
                        await context.PersonDAORepository.GetPersonIdByDomain(domainController.Id, domainController.DomainControllerAddress, distinguishedName);
                }
                else
                {
                    // An empty or missing attribute clears any manager set in an earlier sync.
                    workstation.ManagedById = null;
                }
            }
        }
        /// <summary>
        /// Upserts one structure per organizational unit, matched by directory object id, and
        /// stamps it with the current organization and domain controller. Parent links are not set
        /// here; UpdateOrganizationalUnitsHierarchy sets them later from the stored records.
        /// </summary>
        private async Task SaveOrganizationalStructuresToDatabase(List<IDomainOrganizationalUnit> organizationalUnits)
        {
            var ouMappings = configuration.GetFieldMappings(ORGANIZATIONAL_UNIT_OBJECT_NAME);
            foreach (var ou in organizationalUnits)
            {
                var structureResult = await context.OrganizationalStructuresRepository.GetByDomainObjectIdAsync(ou.Id.ToString());
                var structure = structureResult.Data.FirstOrDefault();
                // Captured before the null check replaces the structure, so it still tells new
                // records from existing ones when choosing add or edit.
                var structureExists = structure != null;
                if (structure == null)
                {
                    structure = new OrganizationalStructure();
                }

                structure.OrganizationId = organization.Id;
                structure.DomainControllerId = domainController.Id;
                structure.DirectoryServiceDn = ou.DistinguishedName;
                structure.DirectoryServiceObjectId = ou.Id.ToString();

                new AdFieldMappingService(ouMappings).MapFromDirectoryServiceObjectToObject(ou, structure);

                if (!structureExists)
                {
                    await context.OrganizationalStructuresRepository.AddAsync(structure);
                    synchronizationResult.OUChanges.Added++;
                }
                else
                {
                    await context.OrganizationalStructuresRepository.EditAsync(structure);
                    synchronizationResult.OUChanges.Updated++;
                }
            }
        }

        /// <summary>
        /// Only stored structures whose object id appears in this sync are re-parented; the others
        /// keep their ParentId.
        /// </summary>
        private async Task UpdateOrganizationalUnitsHierarchy(List<IDomainOrganizationalUnit> ous)
        {
            var savedStructures = (await context.OrganizationalStructuresRepository.GetAllForOrganizationAsync(organizationId, new DataQuery())).Data;
            foreach (var structure in savedStructures)
            {
                var syncedStructure = ous.FirstOrDefault(ou => ou.Id.ToString() == structure.DirectoryServiceObjectId);
                if (syncedStructure != null)
                {
                    // The parent is the synced unit whose distinguished name equals this unit's
                    // Ancestor. Example: "OU=East,OU=Sales,DC=x" has Ancestor "OU=Sales,DC=x", so
                    // its parent is the Sales unit.
                    var parentStructure = ous.FirstOrDefault(ou => ou.DistinguishedName == syncedStructure.Ancestor);
                    if (parentStructure == null)
                    {
                        // A unit whose container was not synchronized, such as a top-level unit
                        // under the domain root, becomes a root structure.
                        structure.ParentId = null;
                    }
                    else
                    {
                        // Stays null if the parent unit was synchronized but has no stored
                        // structure.
                        structure.ParentId = savedStructures.FirstOrDefault(s => s.DirectoryServiceObjectId == parentStructure.Id.ToString())?.Id;
                    }
                    await context.OrganizationalStructuresRepository.EditAsync(structure);
                }
            }
        }

        /// <summary>
        /// Walks the structure tree level by level from the roots, so every parent's path is
        /// refreshed before its children's. Returns the updated records from the untracked copy
        /// loaded at the start.
        /// </summary>
        private async Task<List<OrganizationalStructure?>> UpdateOrganizationalUnitsFullPath()
        {
            var result = new List<OrganizationalStructure>();
            var structures = (await context.OrganizationalStructuresRepository.GetAllForOrganizationAsNoTrackingAsync(organizationId)).Data;
            // Roots are the structures without a ParentId.
            var _parentIds = structures.Where(x => !x.ParentId.HasValue).Select(x => x.Id).ToList();
            while (_parentIds.Count > 0)
            {
                foreach (var id in _parentIds)
                {
                    // The repository recomputes and stores the path; Item2 of its result is the
                    // new full path, which is copied onto the local copy.
                    var pathResult = await context.OrganizationalStructuresRepository.UpdateFullPathName(id);
                    var item = structures.FirstOrDefault(x => x.Id == id);
                    // Ids not present in the initial load are still updated in the repository but
                    // are left out of the result.
                    if (item != null)
                    {
                        item.FullPathName = pathResult.Item2;
                        result.Add(item);
                    }
                }
                // The next level is the children of the current level, and the loop ends when a
                // level has none. This requires the ParentId links to contain no cycle.
                _parentIds = await context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(_parentIds);
            }
            return result;
        }

        /// <summary>
        /// Builds one queue action per structure and sends them all in a single call, without the
        /// 1000-item paging used for PCs and user groups. An empty list queues nothing.
        /// </summary>
        private async Task UpdateOrganizationalUnitInITM(List<OrganizationalStructure?> structures)
        {
            var actionParams = new List<UnitAddOrUpdateActionParams>();
            // When more than one organization has the own-organization type code, every path is
            // prefixed with a common root. Example: two such organizations and FullPathName
            // "Sales" give "ITM Root \ Sales". The ?? "" fallback applies only to the unprefixed
            // branch.
            var ourOrganizationIds = await context.OrganizationsRepository.GetOrganizationIdsBySystemTypeCode(OrganizationTypeCode.OurOrganization);
            structures.ForEach(x => actionParams.Add(new UnitAddOrUpdateActionParams
            {
                Type = 1,
                FullPath = ourOrganizationIds.Count > 1 ? $"ITM Root \\ {x.FullPathName}" : x.FullPathName ?? "",
                LdapPath = x.DirectoryServiceDn,
                GUID = x.DirectoryServiceObjectId,
                DomainControllerName = domainController.Name,
                DomainControllerAddress = domainController.DomainControllerAddress,
                PelbefenId = x.Id.ToString() ?? "",
            }));
            if (structures.Count > 0)
                await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateOu, MHModule.CMDB, actionParams);
        }
    }
}
