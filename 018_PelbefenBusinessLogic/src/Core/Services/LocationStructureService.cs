/*
 * Manages location nodes that form a tree under an organization, each storing a FullPathName built
 * from its ancestors. Adding and editing a node follow the same steps: map the attribute values,
 * reject a name already used under the same parent, compute the path from the parent's path or the
 * organization name, then commit. A rules event fires only when the commit reports changed rows,
 * and the rules receive a stub entity holding just the Id. Editing also rejects cycles and then
 * refreshes the paths of descendants level by level. Removal walks descendants breadth-first and
 * removes each one separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.LocationStructure.Commands;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.Organizations;

public class LocationStructureService
{
    private readonly DAOContext context;
    private readonly IServiceProvider serviceProvider;
    private readonly ICallingUserService callingUserService;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;

    public LocationStructureService(DAOContext context,
        ICallingUserService callingUserService, IServiceProvider serviceProvider)
    {
        this.context = context;
        this.serviceProvider = serviceProvider;
        this.callingUserService = callingUserService;

        // Resolved from the provider rather than injected; it supplies the conflict messages,
        // whose '{0}' placeholder is filled by string replacement.
        sharedLocalizer =
            serviceProvider.GetService<IStringLocalizer<SharedResource>>(); // Shared translations
    }

    public async Task<Guid> AddNewLocation(CreateLocationStructureCommand request)
    {
        var newLocation = new LocationStructure()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ParentId = request.ParentId,
            OrganizationId = request.OrganizationId,
        };

        // Must run before the existence check and path generation, since both read
        // newLocation.Name after mapping.
        await MapAttributes(newLocation, request.AttributeValues);

        if (await context.LocationStructureRepository.ExistsAny(newLocation.Name, request.ParentId, request.OrganizationId))
        {
            throw new HttpConflictException(
                sharedLocalizer["Location unit named '{0}' already exists in this path!"].Value.Replace(
                    "{0}",
                    newLocation.Name)
            );
        }
        
        // Computed before the insert from the parent's stored path, so it is correct only if the
        // parent's FullPathName is current.
        newLocation.FullPathName = await GenerateFullPathName(context, newLocation);
        
        await context.LocationStructureRepository.AddAsync(newLocation);

        var changes = await context.CommitAsync();
        if (changes != 0)
        {
            var rulesInvoker = new RulesInvoker(
                EventType.AddedNewLocationStructure,
                new LocationStructure() { Id = newLocation.Id },
                context,
                serviceProvider);
            await rulesInvoker.Invoke();
        }
        
        return newLocation.Id;
    }

    public async Task<DataAccessResult<LocationStructure>> EditLocation(UpdateLocationStructureCommand request)
    {
        // AttributeValues is loaded with the location so MapAttributes can update values that
        // already exist.
        var query = new DataQuery().AddWith("AttributeValues");
        var result = await context.LocationStructureRepository.GetAsync(request.Id, query);
        var location = result.Data.FirstOrDefault();
        location.ParentId = request.ParentId;

        await MapAttributes(location, request.AttributeValues);

        var existingIds = await context.LocationStructureRepository.GetAllLocationIds(location.Name, request.ParentId);
        // The edited location's own id is ignored, so keeping its current name under the same
        // parent is not a conflict.
        if (existingIds.Any(x => x != request.Id))
        {
            throw new HttpConflictException(
                sharedLocalizer["Location unit named '{0}' already exists in this path!"].Value.Replace(
                    "{0}",
                    location.Name)
            );
        }

        // Blocks a location from being its own parent and, by walking up from the new parent,
        // from being placed under one of its descendants.
        if (location.Id == request.ParentId)
        {
            throw new HttpConflictException(
                sharedLocalizer["Parent location is invalid!"].Value
            );
        }

        // Walks upward from the new parent until a root is reached. Example: B sits under A, and A
        // is moved under B; ancestorId starts at B, then becomes A, which equals location.Id, so
        // the move is refused.
        var ancestorId = request.ParentId;
        while (ancestorId != null)
        {
            if (ancestorId == location.Id)
            {
                throw new HttpConflictException(
                    sharedLocalizer["Parent location is invalid!"].Value
                );
            }

            ancestorId = await context.LocationStructureRepository.GetLocationStructureParentId(ancestorId.Value);
        }

        location.FullPathName = await GenerateFullPathName(context, location);
        await context.LocationStructureRepository.EditAsync(location);

        var changes = await context.CommitAsync();
        if (changes != 0)
        {
            var rulesInvoker = new RulesInvoker(
                EventType.UpdatedLocationStructure,
                new LocationStructure() { Id = location.Id },
                context,
                serviceProvider);

            await rulesInvoker.Invoke();
        }

        // Starting at the new parent re-updates every child of that parent, including this
        // location and its siblings, and then each level below. A location moved to the root
        // starts from its own children instead.
        await UpdateFullPathNameHierarchically(request.ParentId ?? request.Id);
        
        return new DataAccessResult<LocationStructure>(location);
    }

    public async Task<Guid> RemoveLocationsHierarchically(Guid locationId)
    {
        await RemoveLocation(locationId);

        var parentIds = new List<Guid> { locationId };
        while (parentIds.Count > 0)
        {
            // Processes one tree level per pass, and that level's child ids become the next
            // parents. Example: removing R with child C and grandchild G removes C on the first
            // pass and G on the second; the third pass finds no children and ends.
            var childIds = await context.LocationStructureRepository.GetAllLocationIdsByParentIds(parentIds);
            foreach (var childId in childIds)
            {
                await RemoveLocation(childId);
            }
            parentIds = childIds;
        }
        return locationId;
    }
    
    private async Task RemoveLocation(Guid id)
    {
        // Needs a calling identity, because IdentityId is dereferenced with .Value. The rules
        // event fires only for rows the repository reports as changed.
        var changes = await context.LocationStructureRepository.RemoveLocation(id, callingUserService.IdentityId.Value);
        if (changes != 0)
        {
            var rulesInvoker = new RulesInvoker(
                EventType.RemovedLocationStructure,
                new LocationStructure() { Id = id },
                context,
                serviceProvider);
            await rulesInvoker.Invoke();
        }
    }

    /// <summary>
    /// Prefixes the name with the parent's full path, or with the organization name when there is
    /// no parent. Example: parent path "Org \ HQ" and name "Floor 1" give "Org \ HQ \ Floor 1"; an
    /// empty or null prefix returns just the name.
    /// </summary>
    private async Task<string> GenerateFullPathName(DAOContext context, LocationStructure location)
    {
        string organizationName = await context.OrganizationsRepository.GetOrganizationName(location.OrganizationId);
        if (location.ParentId.HasValue)
        {
            organizationName = await context.LocationStructureRepository.GetFullPathName(location.ParentId.Value);
        }

        if (!string.IsNullOrEmpty(organizationName))
        {
            return organizationName + " \\ " + location.Name;
        }

        return location.Name;
    }

    /// <summary>
    /// Each pass lets the repository recompute the path for one level, so parents are updated
    /// before their children read their paths.
    /// </summary>
    private async Task UpdateFullPathNameHierarchically(Guid parentId)
    {
        var parentIds = new List<Guid> { parentId };
        while (parentIds.Count > 0)
        {
            var childIds = await context.LocationStructureRepository.GetAllLocationIdsByParentIds(parentIds);
            foreach (var childId in childIds)
            {
                await context.LocationStructureRepository.UpdateFullPathName(childId);
            }
            parentIds = childIds;
        }
    }
    
    private async Task MapAttributes(LocationStructure locationStructure, System.Collections.Generic.List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues)
    {
        // Ids are matched among all definitions (the location's are seeded under two modules);
        // ids not found are silently skipped.
        var atts = (await context.AttributeDefinitionDAORepository.GetAllAsync(new DataQuery())).Data; // Retrieve all existing attribute definitions
        foreach (var attributeValue in attributeValues) // Iterate through attribute values and assign them to the location
        {
            var attribute = atts.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault(); // Fetch corresponding attribute definition
            if (attribute != null)
            {
                locationStructure.UpdateAttributeValue(attribute, attributeValue); // Update or add the attribute value on the location
            }

        }
    }
}
