/*
 * Read-only EF Core queries over the shared `_context` answer questions about one person or about
 * all persons. They cover organization links, emails, managers, cost centers, related
 * configuration items, role-based head counts, custom attribute values and domain controller
 * details. Each method composes LINQ that is translated to SQL and awaited, and none of them
 * changes the context. The configuration-item lookup chains queries: it tries parent-side
 * relations, falls back to child-side relations only when those find nothing, then resolves each
 * item to a person and drops duplicates. The counting methods share one base filter that excludes
 * disabled persons and persons carrying a `SystemCode`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using PersonDTO = Pelbefen.Domain.Entities.Users.Person;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class PersonDAORepository : CRUDDAORepository<PersonDTO, PersonEF>
{
    /// <summary>
    /// With no ordering, the row picked is whichever the database returns first. The result is null
    /// both when the person has no link and when that row's structure column is null.
    /// </summary>
    public async Task<Guid?> GetFirstOrganizationalStructureId(Guid personId)
    {
        return await _context.OrganizationPerson
            .Where(x => x.PersonId == personId)
            .Select(x => x.OrganizationalStructureId)
            .FirstOrDefaultAsync();
    }
    
    public async Task<List<Guid>> GetAllOrganizationalStructureIds(Guid personId)
    {
        // The `HasValue` filter runs before the projection, so `!.Value` never reads a null. A
        // person without links gets an empty list.
        return await _context.OrganizationPerson
            .Where(x => x.PersonId == personId && x.OrganizationalStructureId.HasValue)
            .Select(x => x.OrganizationalStructureId!.Value)
            .ToListAsync();
    }
    
    public async Task<Guid?> GetFirstLocationStructureId(Guid personId)
    {
        return await _context.OrganizationPerson
            .Where(x => x.PersonId == personId)
            .Select(x => x.LocationStructureId)
            .FirstOrDefaultAsync();
    }
    
    /// <summary>
    /// Returns null when the person has no organization link or when the first row has no cost
    /// center.
    /// </summary>
    public async Task<string?> GetFirstPersonCostCenter(Guid personId)
    {
        return await _context.OrganizationPerson
            .Where(x => x.PersonId == personId)
            .Select(x => x.CostCenter)
            .FirstOrDefaultAsync();
    }
    
    public async Task<List<string>> GetAllPersonEmails(Guid personId)
    {
        // Returns one address per contact relation, so repeated contacts produce repeated
        // addresses.
        return await _context.ContactRelation
            .Where(x => x.PersonId == personId)
            .Select(x => x.Contact.EmailAddress)
            .ToListAsync();
    }

    public async Task<List<Guid>> GetPersonManagerIds(Guid id, Guid? organizationId)
    {
        var query = _context.OrganizationPerson.Where(x => x.PersonId == id);

        // Rows without a manager are removed here, which lets the final projection use `.Value`
        // safely.
        query = query.Where(x => x.ManagerId.HasValue);
        
        // When `organizationId` is null, managers from every organization the person belongs to
        // are returned.
        if (organizationId.HasValue)
        {
            query = query.Where(x => x.OrganizationId == organizationId.Value);
        }
        
        return await query.Select(x => x.ManagerId!.Value).ToListAsync();
    }

    public async Task<List<string>> GetAllPersonOrganizations(Guid id)
    {
        // The `OrganizationId` filter limits the result to links that point at an organization
        // before reading its name.
        return await _context.OrganizationPerson
            .Where(x => x.PersonId == id && x.OrganizationId.HasValue)
            .Select(x => x.Organization.Name)
            .ToListAsync();
    }

    public async Task<List<string>> GetPersonCostCenters(Guid id, Guid? organizationId)
    {
        var query = _context.OrganizationPerson.Where(x => x.PersonId == id);

        // Null and empty cost centers are both excluded, but duplicates across links are kept.
        query = query.Where(x => !string.IsNullOrEmpty(x.CostCenter));
        
        if (organizationId.HasValue)
        {
            query = query.Where(x => x.OrganizationId == organizationId.Value);
        }
        
        return await query.Select(x => x.CostCenter).ToListAsync();
    }

    public async Task<List<Guid>> GetActivePersonIdsRelatedToConfigurationItem(Guid configurationItemId, Guid relationTypeId)
    {
        List<Guid> result = new();
        
        // Looks first for relations where the given item is the child and a person item is the
        // parent.
        List<Guid> parentPersonIds = await GetActiveParentPersonIdsRelatedToConfigurationItem(configurationItemId, relationTypeId);

        // The child-side query runs only when the parent side finds nothing, so results from the
        // two directions are never combined.
        if (parentPersonIds == null || parentPersonIds.Count == 0)
        {
            parentPersonIds = await GetActiveChildPersonIdsRelatedToConfigurationItem(configurationItemId, relationTypeId);
        }
        
        foreach (var parentPersonId in parentPersonIds)
        {
            // Each id is a configuration item id from either side, and it is resolved to its
            // person with one query per id.
            var personId = await GetPersonIdByConfigurationItemId(parentPersonId);
            
            // Keeps first-seen order and drops repeats and items without a person. For example,
            // items A and B both linked to person P yield [P].
            if (personId.HasValue && !result.Exists(x => x == personId.Value))
                result.Add(personId.Value);
        }

        return result;
    }

    /// <summary>
    /// Matches only enabled relations of the given type whose parent item is a person-type item
    /// linked to an enabled person.
    /// </summary>
    private async Task<List<Guid>> GetActiveParentPersonIdsRelatedToConfigurationItem(
        Guid configurationItemId, 
        Guid relationTypeId)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => !x.Disabled)
            .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
            .Where(x => x.ChildConfigurationItemId == configurationItemId &&
                        x.ParentConfigurationItem.PersonId.HasValue && !x.ParentConfigurationItem.Person.Disabled &&
                        x.ParentConfigurationItem.CIType.SystemTypeCode == SystemAssetCITypeCode.Person)
            .Select(x => x.ParentConfigurationItemId)
            .ToListAsync();
    }

    /// <summary>
    /// Mirror of the parent-side query, with the given item as the parent and the person item as
    /// the child.
    /// </summary>
    private async Task<List<Guid>> GetActiveChildPersonIdsRelatedToConfigurationItem(
        Guid configurationItemId, 
        Guid relationTypeId)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => !x.Disabled)
            .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
            .Where(x => x.ParentConfigurationItemId == configurationItemId &&
                        x.ChildConfigurationItem.PersonId.HasValue && !x.ChildConfigurationItem.Person.Disabled &&
                        x.ChildConfigurationItem.CIType.SystemTypeCode == SystemAssetCITypeCode.Person)
            .Select(x => x.ChildConfigurationItemId)
            .ToListAsync();
    }

    public async Task<Guid?> GetPersonIdByConfigurationItemId(Guid id)
    {
        // Returns null when the item does not exist or is not linked to a person.
        return await _context.ConfigurationItem
            .Where(x => x.Id == id )
            .Select(x => x.PersonId)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Reads the agent flag stored on `Person` itself, unlike the role-based counts below, which
    /// derive it from roles.
    /// </summary>
    public async Task<int> GetTotalAgentServiceDeskPersonsWithoutSystemPersons()
    {
        return await _context.Person
            .Where(x => !x.Disabled && !x.SystemCode.HasValue && x.IsAgentServiceDesk)
            .CountAsync();
    }

    public async Task<int> GetTotalAgentManagementPersonsWithoutSystemPersons()
    {
        return await _context.Person
            .Where(x => !x.Disabled && !x.SystemCode.HasValue && x.IsAgentManagement)
            .CountAsync();
    }

    public async Task<int> GetTotalBusinessApproverPersonsWithoutSystemPersons()
    {
        return await _context.Person
            .Where(x => !x.Disabled && !x.SystemCode.HasValue && x.BusinessApprover)
            .CountAsync();
    }

    public async Task<int> GetTotalPersonsWithAgentServiceDeskRoleWithoutSystemPersons()
    {
        return await GetTotalPersonsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentServiceDesk);
    }

    public async Task<int> GetTotalPersonsWithAgentManagementRoleWithoutSystemPersons()
    {
        return await GetTotalPersonsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentManagement);
    }

    /// <summary>
    /// A person is counted once if either a user identity role or a group's default role carries
    /// the flag. `AgentServiceDesk` selects the service-desk flag, and any other kind selects the
    /// management flag.
    /// </summary>
    private async Task<int> GetTotalPersonsWithAgentRoleWithoutSystemPersons(UserRoleKind roleKind)
    {
        return await _context.Person
            .Where(person => 
                !person.Disabled && !person.SystemCode.HasValue &&
                (person.UserIdentity.Any(userIdentity =>
                     userIdentity.UserIdentityRole.Any(userIdentityRole =>
                        roleKind == UserRoleKind.AgentServiceDesk
                             ? userIdentityRole.Role.IsAgentServiceDesk
                             : userIdentityRole.Role.IsAgentManagement)) ||
                person.UserGroupMember
                    .Any(groupMember =>
                        groupMember.UserGroup.DefaultRoleId != null &&
                            (roleKind == UserRoleKind.AgentServiceDesk
                                 ? groupMember.UserGroup.DefaultRole.IsAgentServiceDesk
                                 : groupMember.UserGroup.DefaultRole.IsAgentManagement))))
            .CountAsync();
    }

    public async Task<string> GetPersonAttributeValue(Guid attributeId, Guid personId)
    {
        // `Include` loads `Definition`, which every branch below reads to choose the formatting.
        var attributeValue = await _context.PersonAttributeValue
            .Include(x => x.Definition)
            .Where(x => x.ParentId == personId && x.DefinitionId == attributeId)
            .FirstOrDefaultAsync();

        if (attributeValue != null)
        {
            // Control type is tested before data type, so date and time controls never reach the
            // dictionary branch. A missing `DateTimeValue` gives an empty string.
            if (attributeValue.Definition.ControlType == AttributeControlType.DateTime)
            {
                // Formats as year-month-day with a 24-hour hour and minute.
                return attributeValue.DateTimeValue?.ToString("yyyy-MM-dd HH:mm") ?? "";
            }
            else if (attributeValue.Definition.ControlType == AttributeControlType.Date)
            {
                return attributeValue.DateTimeValue?.ToString("yyyy-MM-dd") ?? "";
            }
            else if (attributeValue.Definition.ControlType == AttributeControlType.Time)
            {
                return attributeValue.DateTimeValue?.ToString("HH:mm") ?? "";
            }
            else if (attributeValue.Definition.DataType == AttributeDataType.DictionaryValue)
            {
                // Returns the text of the matching dictionary entry, or null when no entry with
                // that id exists in the definition's dictionary.
                return await _context.DictionaryValue
                    .Where(x => x.DictionaryDefinitionId == attributeValue.Definition.DictionaryDefinitionId &&
                                x.Id == attributeValue.DictionaryValueId)
                    .Select(x => x.Value)
                    .FirstOrDefaultAsync();
            }
            else
            {
                // Returns the first non-null of bit, numeric and string values, with a bit printed
                // as True or False. The result is null when all three are null.
                return attributeValue.BitValue?.ToString() ?? 
                       attributeValue.NumericValue?.ToString() ??
                       attributeValue.StringValue?.ToString();
            }
        }

        // This is reached only when the person has no stored value. The system VIP attribute is
        // then answered from `Person.IsVIP` instead.
        if (await _context.AttributeDefinition
                .Where(x => x.Id == attributeId && x.SystemAttributeCode == SystemAttributeCode.PersonIsVIP)
                .AnyAsync())
        {
            return (await _context.Person
                .Where(x=>x.Id == personId)
                .Select(x=>x.IsVIP)
                .FirstOrDefaultAsync()).ToString();
        }

        // Any other attribute with no stored value yields an empty string, not null.
        return string.Empty;
    }
    
    public async Task<string?> GetPersonDomainControllerName(Guid personId)
    {
        // Returns null when the person does not exist or has no domain controller.
        return await _context.Person
            .Where(x => x.Id == personId)
            .Select(x => x.DomainController.Name)
            .FirstOrDefaultAsync();
    }
    
    public async Task<string?> GetPersonDomainControllerAddress(Guid personId)
    {
        return await _context.Person
            .Where(x => x.Id == personId)
            .Select(x => x.DomainController.DomainControllerAddress)
            .FirstOrDefaultAsync();
    }
}
