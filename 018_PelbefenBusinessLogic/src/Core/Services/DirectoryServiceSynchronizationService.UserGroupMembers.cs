/*
 * Synchronizes directory-service user groups and configuration items into the local data and CMDB
 * model, using the shared context repositories, the loaded configuration, the current
 * domainController and userService. Semicolon-separated name masks with '%' wildcards classify
 * groups as Role or GroupListModel and strip the matched prefix or suffix from group names.
 * UpdateUserGroupMembers brings a local group's domain members in line with the resolved directory
 * members. UpdateUserGroupCIRelations and UpdateConfigurationItemsSyncRelations work out the
 * desired member or managed-by relations for each matched configuration item. UpdateCIRelations
 * then adds the missing relations and disables the stale ones. The MapPersonAttributes and
 * MapContactAttributes methods copy standard and custom directory fields onto a person or contact.
 */
using Pelbefen.BusinessLogic.Settings.Services;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.Core;
    using Pelbefen.Domain.Entities.UserGroups;
    using Pelbefen.Domain.Entities.Users;
    public partial class DirectoryServiceSynchronizationService
    {
        /// <summary>
        /// Strips the matched literal text of the first matching mask entry from the group name.
        /// For example, mask "APP_%;%_ADM" with "App_Sales": "APP_%" matches case-insensitively and
        /// "App_" is removed, giving "Sales". If no entry matches, the name is returned unchanged.
        /// </summary>
        private string GetUserGroupNameWithouthPrefixSuffix(string mask, string groupName)
        {
            // Entries are tried in order and the first match returns, so entry order decides which
            // text is stripped when several entries match.
            foreach (string maskValue in mask.Split(";", StringSplitOptions.RemoveEmptyEntries))
            {
                if (IsGroupNameMatchingMask(maskValue, groupName))
                {
                    // Every '%' is removed, not just the leading and trailing ones, so an inner
                    // '%' becomes part of neither the match nor the removal.
                    string suffixPrefix = maskValue.Replace("%", "");
                    if (maskValue.StartsWith('%') &&
                        maskValue.EndsWith('%'))
                    {
                        return RemoveFirstOccurrence(groupName, suffixPrefix);
                    }
                    else if (maskValue.StartsWith('%'))
                    {
                        // A leading '%' means a suffix, so the last occurrence is removed.
                        // "Adm_Sales_Adm" with "%_ADM" gives "Adm_Sales", which keeps the earlier
                        // "Adm_" in place.
                        return RemoveLastOccurrence(groupName, suffixPrefix);
                    }
                    else if (maskValue.EndsWith('%'))
                    {
                        return RemoveFirstOccurrence(groupName, suffixPrefix);
                    }
                    else
                    {
                        // A mask with no '%' still matches by containment in
                        // IsGroupNameMatchingMask, but no text is stripped here.
                        return groupName;
                    }
                }
            }

            return groupName;
        }

        /// <summary>
        /// Finds the match on upper-cased copies, so the search ignores case, then removes
        /// substring.Length characters from the original input. This keeps the casing of the
        /// remaining text. If there is no match, the input comes back as is.
        /// </summary>
        private string RemoveLastOccurrence(string input, string substring)
        {
            int lastIndex = input.ToUpper().LastIndexOf(substring.ToUpper());
            if (lastIndex == -1)
            {
                return input;
            }
            return input.Remove(lastIndex, substring.Length);
        }

        /// <summary>
        /// Works like RemoveLastOccurrence but uses the first match. "Sales_Adm_Adm" with "_ADM"
        /// gives "Sales_Adm".
        /// </summary>
        private string RemoveFirstOccurrence(string input, string substring)
        {
            int firstIndex = input.ToUpper().IndexOf(substring.ToUpper());
            if (firstIndex == -1)
            {
                return input;
            }
            return input.Remove(firstIndex, substring.Length);
        }

        /// <summary>
        /// Compares a single mask entry, not a ';' list, against the name without regard to case.
        /// An empty name or mask never matches.
        /// </summary>
        private bool IsGroupNameMatchingMask(string mask, string userGroupName)
        {
            if (string.IsNullOrEmpty(userGroupName) || string.IsNullOrEmpty(mask))
            {
                return false;
            }

            userGroupName = userGroupName.ToUpper();
            mask = mask.ToUpper();

            if (mask.StartsWith('%') &&
                mask.EndsWith('%'))
            {
                return userGroupName.Contains(mask.Replace("%", ""));
            }
            else if (mask.StartsWith('%'))
            {
                return userGroupName.EndsWith(mask.Replace("%", ""));
            }
            else if (mask.EndsWith('%'))
            {
                return userGroupName.StartsWith(mask.Replace("%", ""));
            }
            else
            {
                // Without '%', the entry behaves the same as "%X%": it matches anywhere in the
                // name.
                return userGroupName.Contains(mask);
            }
        }

        /// <summary>
        /// Returns Role if any ';'-separated entry matches the name under the same rules as
        /// IsGroupNameMatchingMask, otherwise GroupListModel. For example, "HR-Admins" with mask
        /// "TEAM_%;%ADMINS": "TEAM_" fails, then "%ADMINS" matches the end, so the result is Role.
        /// An empty name or mask yields GroupListModel.
        /// </summary>
        private UserGroupType GetUserGroupTypeByMask(string userGroupName, string mask)
        {
            if (string.IsNullOrEmpty(userGroupName) || string.IsNullOrEmpty(mask))
            {
                return UserGroupType.GroupListModel;
            }

            UserGroupType type = UserGroupType.GroupListModel;
            userGroupName = userGroupName.ToUpper();

            foreach (string maskValue in mask.ToUpper().Split(";", StringSplitOptions.RemoveEmptyEntries))
            {
                if (maskValue.StartsWith('%') &&
                maskValue.EndsWith('%'))
                {
                    type = userGroupName.Contains(maskValue.Replace("%", ""))
                        ? UserGroupType.Role
                        : UserGroupType.GroupListModel;
                }
                else if (maskValue.StartsWith('%'))
                {
                    type = userGroupName.EndsWith(maskValue.Replace("%", ""))
                        ? UserGroupType.Role
                        : UserGroupType.GroupListModel;
                }
                else if (maskValue.EndsWith('%'))
                {
                    type = userGroupName.StartsWith(maskValue.Replace("%", ""))
                        ? UserGroupType.Role
                        : UserGroupType.GroupListModel;
                }
                else
                {
                    type = userGroupName.Contains(maskValue)
                        ? UserGroupType.Role
                        : UserGroupType.GroupListModel;
                }

                // Stopping at the first Role is needed because each later entry overwrites type,
                // and a non-matching later entry would turn it back into GroupListModel.
                if (type == UserGroupType.Role)
                    break;
            }

            return type;
        }

        /// <summary>
        /// Manager resolution stops at the first field that is set. A direct manager person comes
        /// first, then all person members of the managing group, then the organizational
        /// structure's manager or its managing group's members. If nothing is set, or the structure
        /// is not found, the list is empty.
        /// </summary>
        private async Task<List<Guid>> GetManagedByPersonIds(UserGroup group)
        {
            List<Guid> result = new List<Guid>();

            if (group.ManagedByPersonId != null)
            {
                result.Add(group.ManagedByPersonId.Value);
            }
            else if (group.ManagedByUserGroupId != null)
            {
                result.AddRange(await context
                    .UserGroupRepository
                    .GetUserGroupMemberPersonIds(group.ManagedByUserGroupId.Value));
            }
            else if (group.OrganizationalStructureId != null)
            {
                // FirstOrDefault may return null here, in which case no manager is added.
                var organizationalStructure = (await context.OrganizationalStructuresRepository
                    .GetAsync((Guid)group.OrganizationalStructureId)).Data.FirstOrDefault();
                if (organizationalStructure?.ManagedById != null)
                {
                    result.Add(organizationalStructure.ManagedById.Value);
                }
                else if (organizationalStructure?.ManagedByUserGroupId != null)
                {
                    result.AddRange(await context
                        .UserGroupRepository
                        .GetUserGroupMemberPersonIds(organizationalStructure.ManagedByUserGroupId.Value));
                }
            }

            return result;
        }
        /// <summary>
        /// Same priority rules as the UserGroup overload, applied to a configuration item's own
        /// managed-by fields and organizational structure.
        /// </summary>
        private async Task<List<Guid>> GetManagedByPersonIds(Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem configurationItem)
        {
            List<Guid> result = new List<Guid>();

            if (configurationItem.ManagedByPersonId != null)
            {
                result.Add(configurationItem.ManagedByPersonId.Value);
            }
            else if (configurationItem.ManagedByUserGroupId != null)
            {
                result.AddRange(await context
                    .UserGroupRepository
                    .GetUserGroupMemberPersonIds(configurationItem.ManagedByUserGroupId.Value));
            }
            else if (configurationItem.OrganizationalStructureId != null)
            {
                var organizationalStructure = (await context.OrganizationalStructuresRepository
                    .GetAsync((Guid)configurationItem.OrganizationalStructureId)).Data.FirstOrDefault();
                if (organizationalStructure?.ManagedById != null)
                {
                    result.Add(organizationalStructure.ManagedById.Value);
                }
                else if (organizationalStructure?.ManagedByUserGroupId != null)
                {
                    result.AddRange(await context
                        .UserGroupRepository
                        .GetUserGroupMemberPersonIds(organizationalStructure.ManagedByUserGroupId.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// Only builds the person configuration item with the person-type id held in personCITypeId
        /// and the directory DN and object id. Saving it is left to the caller.
        /// </summary>
        private ConfigurationItem GetNewPersonConfigurationItem(IDomainUser user, Person person)
        {
            return new ConfigurationItem()
            {
                PersonId = person.Id,
                CITypeId = personCITypeId,
                Name = person.FullName,
                DirectoryServiceDn = user.DistinguishedName,
                DomainControllerId = configuration!.DomainControllerId,
                DirectoryServiceObjectId = user.Id.ToString(),
                Disabled = person.Disabled
            };
        }

        /// <summary>
        /// Builds a group configuration item. The display value falls back to the group name when
        /// DisplayName is null or empty. The configuration must have
        /// UserGroupConfigurationItemTypeId set, because reading .Value on an empty Guid? throws
        /// InvalidOperationException.
        /// </summary>
        private ConfigurationItem GetNewUserGroupConfigurationItem(IDomainUserGroup ldapGroup, UserGroup group)
        {
            return new ConfigurationItem()
            {
                UserGroupId = group.Id,
                CITypeId = configuration!.AdvancedOptions!.UserGroupConfigurationItemTypeId!.Value,
                Name = group.Name,
                DisplayValue = !string.IsNullOrEmpty(group.DisplayName)
                ? group.DisplayName
                : group.Name,
                Description = group.Description,
                OrganizationalStructureId = group.OrganizationalStructureId,
                DirectoryServiceDn = ldapGroup.DistinguishedName,
                DomainControllerId = configuration!.DomainControllerId,
                DirectoryServiceObjectId = ldapGroup.Id.ToString()
            };
        }

        /// <summary>
        /// Keeps, in their input order, only the groups with at least one member path that resolves
        /// to a known person or user group on the current domain controller. Groups with null or
        /// empty Members are dropped.
        /// </summary>
        private async Task<List<IDomainUserGroup>> GetUserGroupsWithMembers(List<IDomainUserGroup> userGroups)
        {
            List<IDomainUserGroup> result = new List<IDomainUserGroup>();

            foreach (IDomainUserGroup group in userGroups)
            {
                if (group.Members != null &&
                    group.Members.Count() > 0)
                {
                    foreach (string member in group.Members.ToList())
                    {
                        Guid? personId = null;
                        Guid? userGroupId = null;
                        personId = await context.PersonDAORepository.GetPersonIdByDomain(domainController!.Id, domainController.DomainControllerAddress, member);
                        // The group lookup runs only when the path did not resolve to a person,
                        // which saves a repository call per person member.
                        if (personId == null)
                        {
                            userGroupId = await context.UserGroupRepository.GetUserGroupIdByDomain(domainController.Id, domainController!.DomainControllerAddress, member);
                        }

                        if (personId != null ||
                            userGroupId != null)
                        {
                            result.Add(group);
                            // One resolved member is enough, so the loop stops and each group is
                            // added at most once.
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves every directory member path to person ids, expanding members that are groups
        /// into their person ids. It then adds missing local memberships and removes the local
        /// domain memberships that no longer appear. The resolved list is returned.
        /// </summary>
        private async Task<List<Guid>> UpdateUserGroupMembers(UserGroup g, IDomainUserGroup domainGroup)
        {
            // The detailed debug logging is only written for the group whose name equals
            // _GROUP_NAME. Removals are logged for every group.
            if (g.Name == _GROUP_NAME)
            {
                LogDebug("Group " + _GROUP_NAME + " members update started.");
            }

            List<Guid> domainGroupMembers = new List<Guid>();
            // handle domain members
            if (domainGroup.Members != null)
            {
                if (g.Name == _GROUP_NAME)
                {
                    LogDebug($"domainGroup.Members {domainGroup.Members.Count()}.");
                }

                foreach (string memberDomainPath in domainGroup.Members.ToList())
                {
                    if (g.Name == _GROUP_NAME)
                    {
                        LogDebug($"Member {memberDomainPath}.");
                    }
                    Guid? personId = null;
                    Guid? userGroupId = null;
                    personId = await context.PersonDAORepository.GetPersonIdByDomain(domainController!.Id, domainController.DomainControllerAddress, memberDomainPath);
                    // Both lookups always run here, unlike GetUserGroupsWithMembers, so one path
                    // that resolves as both a person and a group adds both results.
                    userGroupId = await context.UserGroupRepository.GetUserGroupIdByDomain(domainController.Id, domainController!.DomainControllerAddress, memberDomainPath);

                    if (personId != null)
                    {
                        domainGroupMembers.Add(personId.Value);
                    }
                    if (userGroupId != null)
                    {
                        // A nested group adds its member person ids for this domain controller.
                        List<Guid> personIds = await context.UserGroupRepository.GetUserGroupMemberPersonIds(userGroupId.Value, domainController.Id);
                        domainGroupMembers.AddRange(personIds);
                    }
                }
            }

            if (g.Name == _GROUP_NAME)
            {
                LogDebug($"Domain group {_GROUP_NAME} {domainGroupMembers.Count}.");
            }
            // handle pelbefen members
            List<UserGroupMember> userGroupMembers = (await context.UserGroupMemberRepository.GetDomainMemberList(g.Id, domainController!.Id)).Data;

            // Distinct stops one person who arrives through several paths from being inserted
            // twice. For example, direct A plus a nested group of {B, A} adds A only once.
            foreach (Guid personId in domainGroupMembers.Distinct())
            {
                // ExistsMember also skips persons who are already members of the group but are
                // missing from the domain member list, so no duplicate membership row is created.
                if (!userGroupMembers.Any(x => x.PersonId == personId) &&
                    !context.UserGroupMemberRepository.ExistsMember(g.Id, personId))
                {
                    await context.UserGroupMemberRepository.AddAsync(new UserGroupMember() { Id = Guid.NewGuid(), UserGroupId = g.Id, PersonId = personId });
                }
            }

            if (g.Name == _GROUP_NAME)
            {
                LogDebug($"User group {_GROUP_NAME} {userGroupMembers.Count}.");
            }

            // Only rows returned by GetDomainMemberList for this domain controller are candidates
            // for removal. When the directory group has null Members, domainGroupMembers is empty
            // and every such row is removed.
            foreach (UserGroupMember person in userGroupMembers)
            {
                if (!domainGroupMembers.Any(x => x == person.PersonId))
                {
                    await context.UserGroupMemberRepository.RemoveAsync(person.Id);
                    LogDebug($"Remove {person.PersonId} from {person.UserGroupId}.");
                }
            }

            // The returned list is not de-duplicated, so the same person id can appear more than
            // once.
            return domainGroupMembers;
        }

        /// <summary>
        /// For each directory group whose local group and group configuration item both exist, this
        /// refreshes the member relations and the managed-by relations, each depending on its own
        /// configuration switch. Groups without a local match or without a configuration item are
        /// skipped.
        /// </summary>
        private async Task UpdateUserGroupCIRelations(List<IDomainUserGroup> userGroups)
        {
            bool creationUserGroupMemberCIRelations = configuration!.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations;
            bool creationUserGroupManagedByCIRelations = configuration!.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations;

            foreach (IDomainUserGroup ldapGroup in userGroups)
            {
                // A directory group with a null Id is looked up by an empty string instead.
                var userGroupResult = await context.UserGroupRepository.GetByDomainObjectId(ldapGroup.Id ?? "");
                UserGroup group = userGroupResult.Data.FirstOrDefault();
                if (group != null)
                {
                    Guid? userGroupCI_Id = await context.ConfigurationItemRepository
                        .GetConfigurationItemIdByUserGroupId(group.Id);
                    if (userGroupCI_Id != null)
                    {
                        if (creationUserGroupMemberCIRelations)
                        {
                            await UpdateUserGroupMemberCIRelations(group, userGroupCI_Id.Value);
                        }

                        if (creationUserGroupManagedByCIRelations)
                        {
                            List<Guid> managedByPersonIds = await GetManagedByPersonIds(group);
                            // When managed-by creation is switched on,
                            // UserGroupManagedByConfigurationItemRelationTypeId must be set, or
                            // the .Value below throws.
                            Guid? managedByRelationTypeId = configuration!.AdvancedOptions!
                                .UserGroupManagedByConfigurationItemRelationTypeId;

                            await UpdateConfigurationItemManagedByCIRelations(
                                userGroupCI_Id.Value,
                                managedByPersonIds,
                                managedByRelationTypeId!.Value
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each member person that has a configuration item becomes a parent of the group
        /// configuration item. Members without one are left out, so any existing relation to such a
        /// member is disabled by UpdateCIRelations.
        /// </summary>
        private async Task UpdateUserGroupMemberCIRelations(UserGroup userGroup, Guid userGroupCI_Id)
        {
            List<CIRelation> domainGroupRelations = new List<CIRelation>();

            List<Guid> members = await context.UserGroupRepository.GetUserGroupMemberPersonIds(userGroup.Id);
            foreach (Guid personId in members)
            {
                Guid? configurationItemId = await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId(personId);
                if (configurationItemId != null)
                {
                    domainGroupRelations.Add(new CIRelation()
                    {
                        ParentCIId = configurationItemId.Value,
                        ChildCIId = userGroupCI_Id,
                    });
                }
            }
            Guid? relationTypeId = configuration!.AdvancedOptions!
                .UserGroupMemberConfigurationItemRelationTypeId;

            await UpdateCIRelations(domainGroupRelations, relationTypeId!.Value, userGroupCI_Id);
        }

        /// <summary>
        /// Each manager with a configuration item becomes a parent of the given configuration item,
        /// and the relations of the given type are then reconciled. An empty manager list disables
        /// every existing relation of that type for this child.
        /// </summary>
        private async Task UpdateConfigurationItemManagedByCIRelations(Guid configurationItemId, List<Guid> managedByPersonIds, Guid relationTypeId)
        {
            List<CIRelation> domainGroupRelations = new List<CIRelation>();

            foreach (Guid managerId in managedByPersonIds)
            {
                Guid? managerCIId = await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId(managerId);
                if (managerCIId != null)
                {
                    domainGroupRelations.Add(new CIRelation()
                    {
                        ParentCIId = managerCIId.Value,
                        ChildCIId = configurationItemId,
                    });
                }
            }

            await UpdateCIRelations(domainGroupRelations, relationTypeId, configurationItemId);
        }

        /// <summary>
        /// Only managed-by relations are refreshed here. Items with no local match by object id are
        /// skipped. CIManagedByConfigurationItemRelationTypeId must be set once any item matches.
        /// </summary>
        private async Task UpdateConfigurationItemsSyncRelations(List<IDomainConfigurationItem> configurationItems)
        {
            foreach (IDomainConfigurationItem ciItem in configurationItems)
            {
                // The object id is upper-cased before the lookup, and a null Id becomes an empty
                // string.
                var ciResult = await context.ConfigurationItemRepository.GetByDomainObjectIdAsync((ciItem.Id ?? "").ToUpper());
                ConfigurationItem configurationItem = ciResult.Data.FirstOrDefault();
                if (configurationItem != null)
                {
                    List<Guid> managedByPersonIds = await GetManagedByPersonIds(configurationItem);
                    Guid relationTypeId = configuration!.AdvancedOptions!
                        .CIManagedByConfigurationItemRelationTypeId!.Value;

                    await UpdateConfigurationItemManagedByCIRelations(
                        configurationItem.Id,
                        managedByPersonIds,
                        relationTypeId);
                }
            }
        }

        /// <summary>
        /// Reconciles the existing relations of one type for one child against the desired set,
        /// compared by parent and child pair. For example, desired {P1, P2} against existing {P2,
        /// P3} adds P1, disables P3 and leaves P2 untouched.
        /// </summary>
        private async Task UpdateCIRelations(List<CIRelation> domainRelations, Guid relationTypeId, Guid childId)
        {
            List<CIRelation> ciGroupRelations = await context.CIRelationRepository.GetAllForChildConfigurationItems(childId, relationTypeId);

            // Create missing new relations
            foreach (CIRelation r in domainRelations)
            {
                if (!ciGroupRelations.Any(x => x.ParentCIId == r.ParentCIId &&
                                                x.ChildCIId == r.ChildCIId))
                {
                    // New relations get their id and relation type only here, so the CIRelation
                    // objects built by callers can leave both unset.
                    r.Id = Guid.NewGuid();
                    r.RelationTypeId = relationTypeId;
                    await context.CIRelationRepository.AddAsync(r);
                }
            }

            // Delete old unused relations
            foreach (CIRelation r in ciGroupRelations)
            {
                if (!domainRelations.Any(x => x.ParentCIId == r.ParentCIId &&
                                                x.ChildCIId == r.ChildCIId))
                {
                    // Stale relations are passed to DisableAsyncWithoutCommit rather than removed
                    // outright, together with the user and identity ids from userService.
                    await context.CIRelationRepository.DisableAsyncWithoutCommit(r.Id, userService.UserId, userService.IdentityId);
                }
            }
        }

        /// <summary>
        /// Copies only the mappings whose DomainField is listed in PERSON_STANDARD_FIELD_MAPPINGS
        /// onto the person. Custom attributes are then mapped from the full mapping list.
        /// </summary>
        private void MapPersonAttributes(IDomainUser user, Person person, List<DirectoryServiceFieldMapping> mappings, List<AttributeDefinition> customAttributes)
        {
            // Filtering works on a copy, so the caller's mappings list stays complete for the
            // custom attribute step below.
            List<DirectoryServiceFieldMapping> standardFieldMappings = new List<DirectoryServiceFieldMapping>(mappings);
            standardFieldMappings.RemoveAll(x => !PERSON_STANDARD_FIELD_MAPPINGS.ToList().Contains(x.DomainField));

            AdFieldMappingService adFieldMappingService = new AdFieldMappingService(standardFieldMappings);
            adFieldMappingService.MapFromDirectoryServiceObjectToObject(user, person);

            // With no custom attribute definitions, only the standard fields are mapped.
            if (customAttributes == null ||
                customAttributes.Count == 0)
            {
                return;
            }

            MapPersonCustomAttributes(user, person, mappings, customAttributes);
        }

        /// <summary>
        /// Follows the same steps as MapPersonAttributes, but the standard fields are filtered by
        /// CONTACT_STANDARD_FIELD_MAPPINGS and applied to a contact. Here customAttributes is
        /// declared nullable.
        /// </summary>
        private void MapContactAttributes(IDomainUser user, Contact contact, List<DirectoryServiceFieldMapping> mappings, List<AttributeDefinition>? customAttributes)
        {
            List<DirectoryServiceFieldMapping> standardFieldMappings = new List<DirectoryServiceFieldMapping>(mappings);
            standardFieldMappings.RemoveAll(x => !CONTACT_STANDARD_FIELD_MAPPINGS.ToList().Contains(x.DomainField));

            AdFieldMappingService adFieldMappingService = new AdFieldMappingService(standardFieldMappings);
            adFieldMappingService.MapFromDirectoryServiceObjectToObject(user, contact);

            if (customAttributes == null ||
                customAttributes.Count == 0)
            {
                return;
            }

            MapContactCustomAttributes(user, contact, mappings, customAttributes);
        }
    }
}
