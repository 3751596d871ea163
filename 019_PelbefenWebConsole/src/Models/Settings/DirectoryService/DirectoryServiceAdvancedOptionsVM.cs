/*
 * Holds the advanced directory-service options: name masks, per-OU user roles, default roles per
 * user-group mask, and the configuration item types and relation types to use. It also carries a
 * long set of switches for what to create, update, hide or mark disabled. The constructor prepares
 * the two lists and turns on the switches that start enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Shared.DirectoryService;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryService
{

    public class DirectoryServiceAdvancedOptionsVM
    {
        [Display(Name = "Assignee groups name mask")]
        public string AssigneeGroupsNameMask { get; set; }

        /// <summary>
        /// Starts as an empty list from the constructor, so callers can add entries without a null
        /// check.
        /// </summary>
        [Display(Name = "User role for OUs")]
        public List<DirectoryServiceOUUserRoleVM> OUsUserRole { get; set; }

        [Display(Name = "Automatic selection of child organizational units")]
        public bool IncludedOUsAutoCheckChildren { get; set; } = true;

        /// <summary>
        /// Every type and relation-type id here is a nullable Guid that is null by default.
        /// </summary>
        [Display(Name = "Configuration item type")]
        public Guid? ConfigurationItemTypeId { get; set; }

        [Display(Name = "Configuration item type")]
        public Guid? UserGroupConfigurationItemTypeId { get; set; }

        [Display(Name = "Configuration item relation type")]
        public Guid? UserGroupMemberConfigurationItemRelationTypeId { get; set; }
        public Guid? UserGroupManagedByConfigurationItemRelationTypeId { get; set; }
        public Guid? CIManagedByConfigurationItemRelationTypeId { get; set; }
        public Guid? PersonManagerConfigurationItemRelationTypeId { get; set; }
        public Guid? WorkstationManagedByConfigurationItemRelationTypeId { get; set; }

        /// <summary>
        /// These switches start false, except AutomaticCreationPersonTypeConfigurationItems and
        /// NotSynchronizeDisabledActiveDirectoryUserAccounts, which the constructor sets to true.
        /// </summary>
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

        [Display(Name = "Manager groups name mask")]
        public string ManagerGroupsNameMask { get; set; }
        /// <summary>
        /// This switch and the marking switches below declare no Display attribute, so no label
        /// name is given for them.
        /// </summary>
        public bool RemovePrefixSuffixFromAssigneeGroupsNameMask { get; set; }
        public bool MarkNotSynchronizedOUsAsDisabled { get; set; }
        public bool MarkNotSynchronizedPersonsAndUserLoginsAsDisabled { get; set; }
        public bool MarkNotSynchronizedDomainPCsAsDisabled { get; set; }
        public bool MarkSynchronizedUserGroupsAsHidden { get; set; }
        public bool MarkNotSynchronizedUserGroupsAsDisabled { get; set; }

        /// <summary>
        /// A nullable int that stays null when no default language is set.
        /// </summary>
        [Display(Name = "Default language")]
        public int? DefaultLanguage { get; set; }

        /// <summary>
        /// Each entry pairs a user group mask with an optional role id; the constructor supplies an
        /// empty list.
        /// </summary>
        [Display(Name = "Default role for user group mask")]
        public List<UserGroupDefaultRoleMappingVM> UserGroupDefaultRoleMappings { get; set; }

        /// <summary>
        /// Runs before model binding fills the properties, so these defaults remain only for fields
        /// the bound data does not set.
        /// </summary>
        public DirectoryServiceAdvancedOptionsVM()
        {
            OUsUserRole = new List<DirectoryServiceOUUserRoleVM>();
            AutomaticCreationPersonTypeConfigurationItems = true;
            NotSynchronizeDisabledActiveDirectoryUserAccounts = true;
            UserGroupDefaultRoleMappings = new List<UserGroupDefaultRoleMappingVM>();
        }
    }
}
