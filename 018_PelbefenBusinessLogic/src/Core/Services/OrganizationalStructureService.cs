/*
 * Creates, edits and removes organizational units arranged as a tree under an organization,
 * keeping each unit's stored full path name, disabled flag and user-group relations consistent.
 * Adding and editing check for a name clash on the same path, save through CommitAsync, and only
 * then invoke the rules for the matching event. After an edit, descendants are revisited so their
 * full path names and disabled flags follow the changed unit. Removal and these updates walk the
 * tree breadth first with GetAllStructureIdsByParentIds: the walk starts from one id and replaces
 * the list with the next level until it comes back empty.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.Organizations;
    public class OrganizationalStructureService
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Resolved from the service provider in the constructor and used for every conflict
        /// message.
        /// </summary>
        private readonly IStringLocalizer<Common.SharedResource> sharedLocalizer;

        public OrganizationalStructureService(
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.callingUserService = callingUserService;
            this.sharedLocalizer = serviceProvider.GetService<IStringLocalizer<Common.SharedResource>>();
        }

        /// <summary>
        /// The new unit takes its parent's disabled flag, so a unit created under a disabled parent
        /// starts disabled. Relations to user groups are added before the single commit, and the
        /// rules run only when that commit reports changes.
        /// </summary>
        public async Task<Guid> AddNewStructure(CreateOrganizationalStructureCommand request)
        {
            if (await this.context.OrganizationalStructuresRepository.ExistsAny(request.Name, request.ParentId, request.OrganizationId))
                throw new HttpConflictException(this.sharedLocalizer["Organizational unit named '{0}' already exists in this path!"].Value.Replace("{0}", request.Name));

            var newStructure = OrganizationalStructure.FromDto(request);
            newStructure.FullPathName = await GenerateFullPathName(context, newStructure);

            if (request.ParentId != null)
                newStructure.Disabled = await this.context.OrganizationalStructuresRepository.GetDisabled(request.ParentId.Value);

            await context.OrganizationalStructuresRepository.AddAsync(newStructure);

            if (request.UserGroups?.Any() == true)
            {
                foreach (var userGroupId in request.UserGroups)
                {
                    await context.OrganizationalStructureRelationsRepository.AddAsync(OrganizationalStructureRelation.Create(newStructure.Id, userGroupId));
                }
            }

            if (await context.CommitAsync() != 0)
                await new RulesInvoker(EventType.AddedNewOrganizationalStructure, new OrganizationalStructure { Id = newStructure.Id }, context, serviceProvider).Invoke();

            return newStructure.Id;
        }

        public async Task<DataAccessResult<OrganizationalStructure>> EditStructure(UpdateOrganizationalStructureCommand request)
        {

            var structure = (await this.context.OrganizationalStructuresRepository.GetAsync(request.Id)).Data.FirstOrDefault();

            // Guards the direct self-parent case and, by walking up from the new parent, the case
            // of choosing a descendant as parent.
            if (structure.Id == request.ParentId)
                throw new HttpConflictException(this.sharedLocalizer["Parent organizational unit is invalid!"].Value);

            // Example: for units where Z is under Y and Y is under X, moving X under Z walks Z, Y,
            // X. Reaching X's own Id rejects the move, which would otherwise form a loop. The walk
            // ends at a root, whose parent id is null.
            var ancestorId = request.ParentId;
            while (ancestorId != null)
            {
                if (ancestorId == structure.Id)
                    throw new HttpConflictException(this.sharedLocalizer["Parent organizational unit is invalid!"].Value);

                ancestorId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(ancestorId.Value);
            }

            structure.AssignFromDto(request);
            // The path is recomputed from the new name and parent before the clash check. The
            // check rejects the edit when any other unit already has that exact path.
            structure.FullPathName = await GenerateFullPathName(context, structure);

            var allStructureIds = await context.OrganizationalStructuresRepository.GetAllStructureIds(structure.FullPathName);
            if (allStructureIds.Any(x => x != request.Id))
                throw new HttpConflictException(this.sharedLocalizer["Organizational unit named '{0}' already exists in this path!"].Value.Replace("{0}", structure.Name));

            await context.OrganizationalStructuresRepository.EditAsync(structure);

            // Diffs the unit's user-group relations against request.UserGroups, and writes them in
            // the same commit as the unit.
            await UpdateOrganizationalStructureUserGroups(context, structure.Id, request.UserGroups);

            if (await context.CommitAsync() != 0)
                await new RulesInvoker(EventType.UpdatedOrganizationalStructure, new OrganizationalStructure { Id = structure.Id }, context, serviceProvider).Invoke();

            // Runs after the commit. Starting from the parent refreshes the edited unit, its
            // siblings and all their descendants. With no parent it starts from the unit itself
            // and refreshes only its descendants.
            await UpdateFullPathNameHierarchically(request.ParentId ?? request.Id);
            // Starts at the edited unit, so the flag spreads to its descendants; re-enabling also
            // enables every ancestor.
            await UpdateDisabledHerarchucally(request.Id, request.Disabled);

            return new DataAccessResult<OrganizationalStructure>(structure);
        }

        /// <summary>
        /// The root is removed first, then each level of children found under the previous level.
        /// The given id is returned unchanged.
        /// </summary>
        public async Task<Guid> RemoveStructuresHierarchically(Guid structureId)
        {
            await RemoveStructure(structureId);

            var childIds = new List<Guid> { structureId };

            while (childIds.Count > 0)
            {
                childIds = await this.context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(childIds);

                foreach (var childId in childIds)
                    await RemoveStructure(childId);
            }

            return structureId;
        }

        private async Task RemoveStructure(Guid id)
        {
            // IdentityId.Value throws InvalidOperationException when the calling user has no
            // identity. Rules for the removal run only when the repository reports a nonzero
            // result for this id.
            if (await this.context.OrganizationalStructuresRepository.RemoveStructure(id, this.callingUserService.IdentityId.Value) != 0)
                await new RulesInvoker(EventType.RemovedOrganizationalStructure, new OrganizationalStructure { Id = id }, this.context, serviceProvider).Invoke();
        }

        /// <summary>
        /// Example: a unit named North whose parent path is 'Org \ Sales' gets 'Org \ Sales \
        /// North'. A top-level unit uses the organization name as its prefix, giving 'Org \ North'.
        /// When the prefix is null or empty, the bare Name is returned.
        /// </summary>
        private async Task<string> GenerateFullPathName(DAOContext context, OrganizationalStructure structure)
        {
            var fullPathName = await context.OrganizationsRepository.GetOrganizationName(structure.OrganizationId);

            if (structure.ParentId.HasValue)
                fullPathName = await context.OrganizationalStructuresRepository.GetFullPathName(structure.ParentId.Value);

            if (!string.IsNullOrEmpty(fullPathName))
                return fullPathName + " \\ " + structure.Name;
            else
                return structure.Name;
        }

        private async Task UpdateFullPathNameHierarchically(Guid parentId)
        {
            var childIds = new List<Guid> { parentId };

            while (childIds.Count > 0)
            {
                childIds = await this.context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(childIds);

                foreach (var childId in childIds)
                    await context.OrganizationalStructuresRepository.UpdateFullPathName(childId);
            }
        }

        /// <summary>
        /// Sets the flag on descendants only; the unit at parentId itself is not touched here. When
        /// enabling, the final loop walks up from parentId and enables each ancestor too.
        /// </summary>
        private async Task UpdateDisabledHerarchucally(Guid parentId, bool diasbled)
        {
            var childIds = new List<Guid> { parentId };

            while (childIds.Count > 0)
            {
                childIds = await this.context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(childIds);

                foreach (var childId in childIds)
                    await this.context.OrganizationalStructuresRepository.SetDisabled(childId, diasbled);
            }

            if (!diasbled)
            {
                var _parentId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(parentId);

                while (_parentId != null)
                {
                    await context.OrganizationalStructuresRepository.SetDisabled(_parentId.Value, diasbled);

                    _parentId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(_parentId.Value);
                }
            }
        }

        /// <summary>
        /// A null list is treated as empty, so every existing user-group relation of the unit is
        /// removed. Example: existing groups {G1, G2} and requested {G2, G3} add G3 and remove the
        /// relation for G1.
        /// </summary>
        private async Task UpdateOrganizationalStructureUserGroups (DAOContext context, Guid organizationalStructureId, List<Guid> userGroupIds)
        {
            if (userGroupIds == null)
            {
                userGroupIds = new List<Guid>();
            }

            var relations = (await context.OrganizationalStructureRelationsRepository.GetAllUserGroupsForOSAsync(organizationalStructureId)).Data;
            var slaContractsToAdd = userGroupIds.Where(x => !relations.Any(r => r.UserGroupId == x)).ToList();
            var toRemove = relations.Where(r => !userGroupIds.Contains(r.UserGroupId.Value)).ToList();

            foreach (var slaContract in slaContractsToAdd)
            {
                await context.OrganizationalStructureRelationsRepository.AddAsync(OrganizationalStructureRelation.Create(organizationalStructureId, slaContract));
            }

            foreach (var relation in toRemove)
            {
                await context.OrganizationalStructureRelationsRepository.RemoveAsync(relation.Id);
            }
        }
    }
}
