/*
 * Groups the optional behaviours of a synchronization configuration as flat settable properties
 * with no logic. These are name masks for assignee and manager groups, per-OU role lists,
 * configuration item and relation type ids, and many switches for creating, updating, disabling or
 * hiding synchronized objects. The Guid ids are nullable and may be left unset. Each bool defaults
 * to false, so any switch a client omits is off.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using System;
    using System.Collections.Generic;

    public class DirectoryServiceAdvancedOptionsDto
    {
        public string AssigneeGroupsNameMask { get; set; }
        public string ManagerGroupsNameMask { get; set; }
        /// <summary>
        /// Each entry pairs one role id with its own list of OU strings.
        /// </summary>
        public List<DirectoryServiceOUListUserRoleDto> OUListUserRoles { get; set; }

        public Guid? ConfigurationItemTypeId { get; set; }
        public Guid? UserGroupConfigurationItemTypeId { get; set; }

        /// <summary>
        /// These five relation type ids are independent nullable values, and nothing here ties them
        /// to the matching AutomaticCreation switches below.
        /// </summary>
        public Guid? UserGroupMemberConfigurationItemRelationTypeId { get; set; }
        public Guid? UserGroupManagedByConfigurationItemRelationTypeId { get; set; }
        public Guid? CIManagedByConfigurationItemRelationTypeId { get; set; }
        public Guid? PersonManagerConfigurationItemRelationTypeId { get; set; }
        public Guid? WorkstationManagedByConfigurationItemRelationTypeId { get; set; }

        public bool SynchronizeUserTechnicalAccounts { get; set; }
        public bool NotSynchronizeDisabledActiveDirectoryUserAccounts { get; set; }
        public bool AutomaticCreationPersonTypeConfigurationItems { get; set; }


        public bool AutomaticCreationUserGroupTypeConfigurationItems { get; set; }
        public bool AutomaticCreationUserGroupMemberConfigurationItemRelations { get; set; }
        public bool AutomaticCreationUserGroupManagedByConfigurationItemRelations { get; set; }
        public bool AutomaticCreationCIManagedByConfigurationItemRelations { get; set; }

        public bool AutomaticCreationPersonManagerConfigurationItemRelations { get; set; }
        public bool AutomaticCreationWorkstationManagedByConfigurationItemRelations { get; set; }

        public bool AutomaticCreationOfDynamicUserGroups { get; set; }
        public bool SynchronizeUserGroupsWithoutMembers { get; set; }

        public bool ITMAutomaticCreationOrUpdatingOUs { get; set; }
        public bool ITMAutomaticCreationOrUpdatingPersons { get; set; }
        public bool ITMAutomaticCreationOrUpdatingDomainPCs { get; set; }
        public bool ITMAutomaticCreationOrUpdatingUserGroups { get; set; }

        public bool UpdatePersonOrganization { get; set; }
        public bool AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber { get; set; }

        /// <summary>
        /// This is only a flag, and this class does not alter AssigneeGroupsNameMask itself.
        /// </summary>
        public bool RemovePrefixSuffixFromAssigneeGroupsNameMask { get; set; }
        public bool MarkNotSynchronizedOUsAsDisabled { get; set; }
        public bool MarkNotSynchronizedPersonsAndUserLoginsAsDisabled { get; set; }
        public bool MarkNotSynchronizedDomainPCsAsDisabled { get; set; }
        public bool MarkSynchronizedUserGroupsAsHidden { get; set; }
        public bool MarkNotSynchronizedUserGroupsAsDisabled { get; set; }

        /// <summary>
        /// DefaultLanguage is a nullable int and stays null unless a client sends a value.
        /// </summary>
        public int? DefaultLanguage { get; set; }

        /// <summary>
        /// Each mapping pairs a UserGroupMask with an optional DefaultRoleId.
        /// </summary>
        public List<UserGroupDefaultRoleMappingDto> UserGroupDefaultRoleMappings { get; set; }
        /// <summary>
        /// IncludedOUsAutoCheckChildren also exists on
        /// DirectoryServiceSynchronizationConfigurationDto, so the two copies can differ unless
        /// whoever maps them keeps them in step.
        /// </summary>
        public bool IncludedOUsAutoCheckChildren { get; set; }
    }
}
