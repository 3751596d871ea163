/*
 * Copies directory-service objects into the database: configuration items, a person's photo,
 * organization record, manager and manager group, login list, and user groups with their members,
 * configuration items and dynamic groups. Most methods follow one path: read configured field
 * mappings, find the stored entity by directory object id or person id, create it when none
 * matches, fill it through AdFieldMappingService plus lookups, then add or edit it and bump the
 * matching Added or Updated counter in synchronizationResult. They share the partial class's
 * context, configuration, domainController, organizationId and synchronizationResult. Only
 * SaveConfigurationItemsToDatabse calls CommitAsync here.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Settings.Services;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Shared.Domain.Discovery;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Core.Services;

public partial class DirectoryServiceSynchronizationService
{
    private async Task SaveConfigurationItemsToDatabse(List<IDomainConfigurationItem> configurationItems)
    {
        // The managed-by mapping is pulled out and removed before the generic mapping runs, so
        // AdFieldMappingService never writes the raw directory value; it is resolved to person and
        // group ids further down instead.
        var ciMappings = configuration.GetFieldMappings(CONFIGURATION_ITEM_OBJECT_NAME);
        var managedByMapping = ciMappings.Where(x => x.DomainField == CONFIGURATION_ITEM_MANAGED_BY_PROPERTY_NAME).FirstOrDefault();
        var managedByMappingExists = managedByMapping != null;
        // RemoveAll works on the list returned by GetFieldMappings, and that same trimmed list is
        // reused for every item in the loop.
        ciMappings.RemoveAll(x => x.DomainField == CONFIGURATION_ITEM_MANAGED_BY_PROPERTY_NAME);
        foreach (var ci in configurationItems)
        {
            // Items are matched by the directory object id as a string; only the first match is
            // updated.
            var c = await context.ConfigurationItemRepository.GetByDomainObjectIdAsync(ci.Id.ToString());
            var configurationItem = c.Data.FirstOrDefault();
            var configurationItemExists = configurationItem != null;
            if (!configurationItemExists)
            {
                configurationItem = new Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem();
            }
            // The cast requires ConfigurationItemTypeId to be set; a null value throws
            // InvalidOperationException before anything is saved.
            configurationItem.CITypeId = (Guid)configuration.AdvancedOptions.ConfigurationItemTypeId;
            configurationItem.DirectoryServiceDn = ci.DistinguishedName;
            configurationItem.DomainControllerId = configuration.DomainControllerId;
            configurationItem.DirectoryServiceObjectId = ci.Id.ToString();
            // The organizational structure is resolved from the item's Ancestor within the current
            // organizationId.
            configurationItem.OrganizationalStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdByDomain(ci.Ancestor, organizationId);
            new AdFieldMappingService(ciMappings).MapFromDirectoryServiceObjectToObject(ci, configurationItem);

            if (managedByMappingExists)
            {
                // The same directory value is resolved once as a person and once as a user group,
                // each against this domain controller's id and address.
                var managedBy = ci.Property<string>(managedByMapping.DirectoryServiceField);

                if (!string.IsNullOrEmpty(managedBy))
                {
                    configurationItem.ManagedByPersonId = await context.PersonDAORepository.GetPersonIdByDomain(domainController.Id, domainController.DomainControllerAddress, managedBy);
                    configurationItem.ManagedByUserGroupId = await context.UserGroupRepository.GetUserGroupIdByDomain(domainController.Id, domainController.DomainControllerAddress, managedBy);
                }
                else
                {
                    // An empty managed-by value clears both links; when no managed-by mapping is
                    // configured at all, existing links are left untouched.
                    configurationItem.ManagedByPersonId = null;
                    configurationItem.ManagedByUserGroupId = null;
                }
            }

            if (!configurationItemExists)
            {
                // The counter is incremented before the add call, so it also counts an item whose
                // save then throws.
                synchronizationResult.ConfigurationItemChanges.Added++;
                await new Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRepositoryService(context, configurationItem).AddAsync();
            }
            else
            {
                synchronizationResult.ConfigurationItemChanges.Updated++;
                await new Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRepositoryService(context, configurationItem).EditAsync();
            }
        }
        // One commit covers the whole batch; it still runs when the list is empty.
        await context.CommitAsync();
    }

    /// <summary>
    /// Adds a person-to-contact relation only when the pair is not already linked, so repeated
    /// synchronizations do not create duplicates. CreatedDate uses local time, and nothing is
    /// committed here.
    /// </summary>
    private async Task AddContactPersonRelationIfNotExists(Guid personId, Guid contactId)
    {
        var contactRelationExists = await context.ContactRelationRepository.ExistsPersonContact(personId, contactId);
        if (!contactRelationExists)
        {
            var relation = new ContactRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                PersonId = personId,
                ContactId = contactId,
                CreatedDate = DateTime.Now
            };
            await context.ContactRelationRepository.AddAsync(relation);
        }
    }

    /// <summary>
    /// Keeps a person's photo in step with the directory thumbnail: links a new file resource,
    /// replaces the stored one when its content differs, or clears the link when the directory has
    /// no photo.
    /// </summary>
    private async Task UpdatePersonPhoto(Domain.Entities.Users.Person p, IDomainUser u, List<DirectoryServiceFieldMapping> mappings)
    {
        byte[] bytes = null;
        // Without a name mapping the resource is named just "_thumbnailPhoto"; with name "X" it
        // becomes "X_thumbnailPhoto".
        var personName = string.Empty;

        var thumbnailPhotoMapping = mappings.Where(x => x.DomainField == PERSON_THUMBNAIL_PHOTO_PROPERTY_NAME).FirstOrDefault();
        if (thumbnailPhotoMapping != null)
            bytes = u.Property<byte[]>(thumbnailPhotoMapping.DirectoryServiceField);

        var personNameMapping = mappings.Where(x => x.DomainField == PERSON_NAME_PROPERTY_NAME).FirstOrDefault();
        if (personNameMapping != null)
            personName = u.Property<string>(personNameMapping.DirectoryServiceField);

        if (bytes != null)
        {
            var fileResourceService = new Pelbefen.BusinessLogic.Services.Core.FileResourceService(context, logger);
            var photo = new Domain.Entities.FileResource()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = personName + "_thumbnailPhoto",
                Content = bytes,
                ContentLength = bytes.Length,
                ContentType = "image/jpeg"
            };
            // With no photo linked yet, the new resource is saved and linked, and the early return
            // skips the comparison below.
            if (!p.PhotoFileResourceId.HasValue)
            {
                await fileResourceService.SaveFileResource(photo);
                p.PhotoFileResourceId = photo.Id;
                return;
            }
            var personPhoto = await fileResourceService.GetFileResource((Guid)p.PhotoFileResourceId);

            // SHA-256 hashes of the stored and new contents decide whether anything changed; null
            // content is hashed as an empty array.
            var personPhotoHash = Pelbefen.Utilities.Cryptography.ComputeSha256(personPhoto.Content ?? []);
            var photoHash = Pelbefen.Utilities.Cryptography.ComputeSha256(photo.Content ?? []);
            if (!personPhotoHash.AsSpan().SequenceEqual(photoHash))
            {
                // The new photo is saved and relinked only if removing the old one succeeds;
                // otherwise the person keeps the old resource id.
                if (await fileResourceService.RemoveFileResource(personPhoto))
                {
                    await fileResourceService.SaveFileResource(photo);
                    p.PhotoFileResourceId = photo.Id;
                }
            }
        }
        else
        {
            // A missing thumbnail mapping or null bytes only unlinks the photo.
            p.PhotoFileResourceId = null;
        }
    }
    private async Task UpdatePersonOrganization(Domain.Entities.Users.Person p, IDomainUser u, string dn, List<DirectoryServiceFieldMapping> mappings)
    {
        // The structure mapping is taken out of a copy made by ToList, so the caller's list is
        // unchanged, but its presence still switches on structure assignment below.
        var existOrganizationalStructureMapping = mappings.Any(x => x.DomainField == ORGANIZATION_PERSON_STRUCTURE_PROPERTY_NAME);
        var _mappings = mappings.ToList();
        _mappings.RemoveAll(x => x.DomainField == ORGANIZATION_PERSON_STRUCTURE_PROPERTY_NAME);
        var managerGroupMask = configuration.AdvancedOptions.ManagerGroupsNameMask;
        Domain.Entities.Organizations.OrganizationPerson org;
        // With UpdatePersonOrganization on, the person's first organization record of any
        // organization is reused and moved to organizationId; otherwise only a record already in
        // this organization is reused, else a new one is created.
        if (configuration.AdvancedOptions.UpdatePersonOrganization)
        {
            var r1 = await context.OrganizationPersonRepository.GetAllForPersonAsync(p.Id, new Utilities.DataQueries.DataQuery());
            org = r1.Data.FirstOrDefault();
        }
        else
        {
            var r2 = await context.OrganizationPersonRepository.GetAllForPersonAsync(p.Id, new Utilities.DataQueries.DataQuery());
            org = r2.Data.FirstOrDefault(d => d.OrganizationId == organizationId);
        }
        var organizationPersonExists = org != null;
        if (!organizationPersonExists)
        {
            org = new Domain.Entities.Organizations.OrganizationPerson();
            org.PersonId = p.Id;
        }

        org.OrganizationId = organizationId;
        // Both operands are plain bools, so the non-short-circuit | gives the same result as ||.
        if (configuration.ObjectsSynchronize.SynchronizeOUs | existOrganizationalStructureMapping)
        {
            org.OrganizationalStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdByDomain(dn, organizationId);

            if (configuration.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber)
            {
                // The location unit is set only when the distinguished name yields a non-empty
                // identification number; otherwise the previous LocationStructureId stays.
                var identificationNumber = GetIdentificationNumberByDistinguishedName(dn);
                if (!string.IsNullOrEmpty(identificationNumber))
                {
                    org.LocationStructureId = GetLocationUnitIdByIdentificationNumber(identificationNumber);
                }
            }
        }
        // Generic mapping runs first so the manager and manager group steps can overwrite it; the
        // manager group step needs OrganizationalStructureId set above to fill its name mask.
        new AdFieldMappingService(_mappings).MapFromDirectoryServiceObjectToObject(u, org);
        await UpdatePersonOrganizationManager(org, u, _mappings);
        await UpdatePersonOrganizationManagerGroup(org, managerGroupMask);

        if (!organizationPersonExists)
        {
            // Values longer than 250 characters are logged before the save, in both branches.
            LogInPropertiesWithLengthGreaterThan(org, 250);
            synchronizationResult.OrganizationPersonChanges.Added++;
            await context.OrganizationPersonRepository.AddAsync(org);
            // After the record is added or edited, the person's organizational structures are
            // refreshed through PersonRepositoryService.
            await new Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService(context, p).EditPersonOrganizationalStructures();
        }
        else
        {
            LogInPropertiesWithLengthGreaterThan(org, 250);
            synchronizationResult.OrganizationPersonChanges.Updated++;
            await context.OrganizationPersonRepository.EditAsync(org);
            await new Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService(context, p).EditPersonOrganizationalStructures();
        }
    }

    /// <summary>
    /// Without a manager mapping ManagerId is left as is; an empty directory value clears it;
    /// otherwise the value is resolved to a person id on this domain controller.
    /// </summary>
    private async Task UpdatePersonOrganizationManager(Domain.Entities.Organizations.OrganizationPerson org, IDomainUser u, List<DirectoryServiceFieldMapping> mappings)
    {
        const string propertyName = ORGANIZATION_PERSON_MANAGER_PROPERTY_NAME;
        var mapping = mappings.Where(x => x.DomainField == propertyName).FirstOrDefault();
        if (mapping != null)
        {
            var managedBy = u.Property<string>(mapping.DirectoryServiceField);
            if (!string.IsNullOrEmpty(managedBy))
            {
                org.ManagerId = await context.PersonDAORepository.GetPersonIdByDomain(domainController.Id, domainController.DomainControllerAddress, managedBy);
            }
            else
            {
                org.ManagerId = null;
            }
        }
    }

    /// <summary>
    /// An empty mask leaves ManagerGroupId unchanged; otherwise the id returned by the group-name
    /// lookup is assigned as it is.
    /// </summary>
    private async Task UpdatePersonOrganizationManagerGroup(Domain.Entities.Organizations.OrganizationPerson org, string manageGroupNameMask)
    {
        if (string.IsNullOrEmpty(manageGroupNameMask))
            return;
        var managerGroupName = await BuidlMangerGroupName(org, manageGroupNameMask);
        var groupId = await context.UserGroupRepository.GetUserGroupIdByName(managerGroupName);
        org.ManagerGroupId = groupId;
    }

    /// <summary>
    /// Each placeholder found in the original mask is replaced at every occurrence. Example: mask
    /// "{Person.OrganizationalStructure.Name} Managers" with structure "Sales" gives "Sales
    /// Managers"; with no structure it gives " Managers". The shorter IdentificationNumber
    /// placeholder ends in "}", so it never matches inside the hierarchical one.
    /// </summary>
    private async Task<string> BuidlMangerGroupName(Domain.Entities.Organizations.OrganizationPerson org, string manageGroupNameMask)
    {
        var name = manageGroupNameMask;
        if (manageGroupNameMask.Contains("{Person.OrganizationalStructure.Name}"))
        {
            // Each placeholder fetches the structure separately; a missing structure or null value
            // becomes an empty string.
            var organizationalStructureName = org.OrganizationalStructureId.HasValue ? (await context.OrganizationalStructuresRepository.GetAsync((Guid)org.OrganizationalStructureId)).Data.FirstOrDefault()?.Name ?? "" : "";
            name = name.Replace("{Person.OrganizationalStructure.Name}", organizationalStructureName);
        }
        if (manageGroupNameMask.Contains("{Person.OrganizationalStructure.IdentificationNumber}"))
        {
            var organizationalStructureIdentificationNumber = org.OrganizationalStructureId.HasValue ? (await context.OrganizationalStructuresRepository.GetAsync((Guid)org.OrganizationalStructureId)).Data.FirstOrDefault()?.IdentificationNumber ?? "" : "";
            name = name.Replace("{Person.OrganizationalStructure.IdentificationNumber}", organizationalStructureIdentificationNumber);
        }
        if (manageGroupNameMask.Contains("{Person.OrganizationalStructure.IdentificationNumber.LookingUpHierachically}"))
        {
            var organizationalStructureIdentificationNumber = org.OrganizationalStructureId.HasValue ? await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdentificationNumber_LookingUpHierarchically((Guid)org.OrganizationalStructureId) ?? "" : "";
            name = name.Replace("{Person.OrganizationalStructure.IdentificationNumber.LookingUpHierachically}", organizationalStructureIdentificationNumber);
        }
        return name;
    }

    private async Task UpdatePersonUserLogins(Domain.Entities.Users.Person p)
    {
        var logins = await context.UserLoginRepository.GetAllPersonLoginsWithDomain(p.Id);
        // Logins are joined with commas; no logins gives an empty string, which is then saved with
        // the person.
        p.UserLogins = string.Join(",", logins.Select(x => x));
        await new Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService(context, p).EditAsync();
    }

    private async Task<ITMBaseAction.UserGroupAddOrUpdateParams> UpdateUserGroup(IDomainUserGroup g, List<DirectoryServiceFieldMapping> mappings, bool isOrganizationalStructureUpdate)
    {
        // The debug log fires only for the one group whose name equals _GROUP_NAME.
        if (g.Name == _GROUP_NAME)
        {
            LogDebug($"Group {_GROUP_NAME} update started.");
        }
        var masks = configuration.AdvancedOptions.AssigneeGroupsNameMask;
        var removePrefixSuffixFromAssigneeGroupsNameMask = configuration.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask;
        var userGroupDefaultRoleMappings = configuration.AdvancedOptions.UserGroupDefaultRoleMappings ?? [];
        // Groups are matched by directory object id; a null id is searched as an empty string.
        var r = await context.UserGroupRepository.GetByDomainObjectId(g.Id ?? "");
        var group = (r.Data.FirstOrDefault());
        var userGroupExists = group != null;
        if (!userGroupExists)
        {
            group = new Domain.Entities.UserGroups.UserGroup { Id = Guid.NewGuid() };
            group.GroupType = string.IsNullOrEmpty(masks) ? Shared.UserGroupType.Normal : GetUserGroupTypeByMask(group.Name, masks);
        }
        // Mapped attributes, including the name, are filled in before structure, type, role and
        // naming rules are applied.
        await MapUserGroupAttributes(g, group, mappings);
        if (isOrganizationalStructureUpdate)
            group.OrganizationalStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdByDomain(g.Ancestor, organizationId);
        group.DomainGroupType = Tools.DirectoryServiceHelper.IsSecurityGroup(g) ? Pelbefen.Shared.DomainGroupType.SecurityGroup : Pelbefen.Shared.DomainGroupType.DistributionGroup;
        // Hidden is overwritten from configuration on every run.
        group.Hidden = configuration.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden;
        if (userGroupDefaultRoleMappings.Any())
        {
            // When mappings exist, a group matching none of them gets a null DefaultRoleId; with
            // no mappings the role is left as it was.
            group.DefaultRoleId = GetUserGroupDefaultRoleIdByNameMask(group.Name, userGroupDefaultRoleMappings);
        }
        if (userGroupExists)
        {
            // Existing groups have their type recomputed from the mapped name when masks are set;
            // with no masks their type is kept.
            if (!string.IsNullOrEmpty(masks))
            {
                group.GroupType = GetUserGroupTypeByMask(group.Name, masks);
                if (removePrefixSuffixFromAssigneeGroupsNameMask && group.GroupType == Shared.UserGroupType.Assigned)
                {
                    // The mask prefix or suffix is stripped only from Assigned groups and only
                    // when the option is on.
                    group.Name = GetUserGroupNameWithouthPrefixSuffix(masks, group.Name);
                }
            }
            group.DisplayName ??= group.Name;
            // DisplayName falls back to Name when null, and DisplayValue falls back to Name when
            // DisplayName is empty.
            group.DisplayValue = string.IsNullOrEmpty(group.DisplayName) ? group.Name : group.DisplayName;
            synchronizationResult.UserGroupChanges.Updated++;
            await context.UserGroupRepository.EditAsync(group);
        }
        else
        {
            if (removePrefixSuffixFromAssigneeGroupsNameMask && group.GroupType == Shared.UserGroupType.Assigned)
            {
                group.Name = GetUserGroupNameWithouthPrefixSuffix(masks, group.Name);
            }
            group.DisplayName ??= group.Name;
            group.DisplayValue = string.IsNullOrEmpty(group.DisplayName) ? group.Name : group.DisplayName;
            synchronizationResult.UserGroupChanges.Added++;
            await context.UserGroupRepository.AddAsync(group);
        }
        if (configuration.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems)
        {
            // With automatic creation on, a group without a configuration item gets a new one;
            // otherwise the existing one is edited, which requires
            // UserGroupConfigurationItemTypeId to be set.
            var existsUserGroupCi = await context.ConfigurationItemRepository.ExistsByUserGroupId(group.Id);
            if (!existsUserGroupCi)
            {
                synchronizationResult.ConfigurationItemChanges.Added++;
                await new Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRepositoryService(context, GetNewUserGroupConfigurationItem(g, group)).AddAsync();
            }
            else
            {
                synchronizationResult.ConfigurationItemChanges.Updated++;
                await context.ConfigurationItemRepository.EditConfigurationItemwithoutCommit(group, (Guid)configuration.AdvancedOptions.UserGroupConfigurationItemTypeId);
            }
        }
        // A dynamic group and its condition definition are created only for newly added groups;
        // the definition is added second because it refers to dynamicGroup.Id.
        if (!userGroupExists && configuration.AdvancedOptions.AutomaticCreationOfDynamicUserGroups)
        {
            var dynamicGroup = GetNewUserConditionalGroup(group);
            await context.UserConditionalGroupRepository.AddAsync(dynamicGroup);
            var conditionalDefinition = GetNewUserGroupConditionDefinition(group, dynamicGroup.Id);
            await context.UserConditionDefinitionRepository.AddAsync(conditionalDefinition);
        }
        // Members are updated after the group itself is saved, and their result is combined with
        // the group into the returned parameters.
        var o = await UpdateUserGroupMembers(group, g);
        return GetUserGroupToAddOrUpdate(group, o);
    }

    /// <summary>
    /// Mappings are tried in list order and the first mask that matches the group name wins; null
    /// when none match.
    /// </summary>
    private Guid? GetUserGroupDefaultRoleIdByNameMask(string groupName, List<UserGroupDefaultRoleMapping> mappings)
    {
        foreach (var mapping in mappings)
        {
            if (IsGroupNameMatchingMask(mapping.UserGroupMask, groupName))
            {
                return mapping.DefaultRoleId;
            }
        }
        return null;
    }
}
