/*
 * Collects the advanced settings of a directory service synchronization: name masks, per-OU role
 * lists, configuration item and relation type Ids, a long set of on/off switches, a default
 * language and group-to-role mappings. The class only stores values; nothing in it reads or checks
 * them. Every switch defaults to false, the Guids and the int to null and each list to null, so a
 * new instance turns all options off.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceAdvancedOptions
    {
        #region MASK

        /// <summary>
        /// Mask strings are stored as given; no pattern syntax is checked here.
        /// </summary>
        public string AssigneeGroupsNameMask { get; set; }

        public string ManagerGroupsNameMask { get; set; }
        public List<DirectoryServiceOUListUserRole> OUListUserRoles { get; set; }

        #endregion
        #region GUID
        /// <summary>
        /// Each Guid here is nullable and unset by default; several share a name stem with an
        /// AutomaticCreation switch below, for example UserGroupMember.
        /// </summary>
        public Guid? ConfigurationItemTypeId { get; set; }

        public Guid? UserGroupConfigurationItemTypeId { get; set; }

        public Guid? UserGroupMemberConfigurationItemRelationTypeId { get; set; }

        public Guid? UserGroupManagedByConfigurationItemRelationTypeId { get; set; }

        public Guid? CIManagedByConfigurationItemRelationTypeId { get; set; }

        public Guid? PersonManagerConfigurationItemRelationTypeId { get; set; }

        public Guid? WorkstationManagedByConfigurationItemRelationTypeId { get; set; }
        #endregion
        #region Checker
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
        /// This switch concerns AssigneeGroupsNameMask above, though it sits with the other
        /// switches.
        /// </summary>
        public bool RemovePrefixSuffixFromAssigneeGroupsNameMask { get; set; }
        public bool MarkNotSynchronizedOUsAsDisabled { get; set; }
        public bool MarkNotSynchronizedPersonsAndUserLoginsAsDisabled { get; set; }
        public bool MarkNotSynchronizedDomainPCsAsDisabled { get; set; }
        public bool MarkSynchronizedUserGroupsAsHidden { get; set; }
        public bool MarkNotSynchronizedUserGroupsAsDisabled { get; set; }


        #endregion

        public int? DefaultLanguage { get; set; }
        /// <summary>
        /// Maps a group mask to an optional default role Id; the list starts null, not empty.
        /// </summary>
        public List<UserGroupDefaultRoleMapping> UserGroupDefaultRoleMappings { get; set; }
        public bool IncludedOUsAutoCheckChildren { get; set; }
    }
}
