/*
 * Registers the AutoMapper type maps that convert settings data between the console's view models,
 * DTOs, command objects and one license domain entity. MapSettingsObjects declares the maps in one
 * pass. Most pairs rely on AutoMapper matching properties by name, and a few add member rules for
 * renamed, converted, computed or nested values. Three private helpers supply member rules for
 * dictionary value group links and for a JSON synchronization result; they are passed as method
 * groups, so AutoMapper invokes them while the maps are being configured. The method ends by
 * calling MapSettingsCredential and adding one more two-way map.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Models.CMDB.DataSource.Network;
using Pelbefen.Web.Console.Models.Core.FileRepository;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using Pelbefen.Web.Console.Models.Settings.Mailboxes;
using Pelbefen.Web.Console.Models.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue;
using Pelbefen.Web.DTO.Licenses;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;
using Pelbefen.Web.DTO.Settings.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials.Windows;
using Pelbefen.Web.DTO.Settings.DatabaseConnection;
using Pelbefen.Web.DTO.Settings.Diagnostics;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.HostedServices;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.MailFilter;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;
using Pelbefen.Web.DTO.Settings.Synchronization;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Helpers;

public partial class AutoMapProfile
{
    /// <summary>
    /// Runs while the profile is built. Each CreateMap call only records a configuration; the
    /// conversions run later, when a mapper is asked to turn a registered source type into a
    /// registered destination type. A pair without ReverseMap works in one direction only, so
    /// converting back needs its own CreateMap or a ReverseMap call.
    /// </summary>
    public void MapSettingsObjects()
    {
        // One DomainControllerVM feeds the create, test and update commands. With no member rules,
        // each command takes the VM properties whose names match its own, and a command member
        // with no matching VM property is left at its default.
        CreateMap<DomainControllerVM, CreateDomainControllerCommand>();
        CreateMap<DomainControllerVM, TestDomainControllerCommand>();
        // Network definitions get create and update command maps from one VM. They are interleaved
        // with the domain controller maps, but registration order does not change how any pair
        // maps.
        CreateMap<NetworkDefinitionVM, CreateNetworkDefinitionCommand>();
        CreateMap<DomainControllerVM, UpdateDomainControllerCommand>();
        CreateMap<NetworkDefinitionVM, UpdateNetworkDefinitionCommand>();
        // Read direction: DTOs for domain controllers, network definitions and database
        // connections, including their list variants, become view models. None of these pairs is
        // mapped back.
        CreateMap<DomainControllerDto, DomainControllerVM>();
        CreateMap<DomainControllerListDto, DomainControllerListVM>();
        CreateMap<NetworkDefinitionDto, NetworkDefinitionVM>();
        CreateMap<NetworkDefinitionListDto, NetworkDefinitionListVM>();
        CreateMap<DatabaseConnectionListDto, DatabaseConnectionListVM>();
        // The type names differ here, so only properties that share a name between NetworkHostDto
        // and DeviceVM are filled.
        CreateMap<NetworkHostDto, DeviceVM>();

        //Map LDAP Credential
        CreateMap<CredentialDto, CredentialVM>();
        // One CredentialWindowsDto can be shaped into three view models. The destination type the
        // caller asks for decides which of these maps runs.
        CreateMap<CredentialWindowsDto, CredentialsWindowsVM>();
        CreateMap<CredentialWindowsDto, CredentialsWindowsGridInlineVM>();
        CreateMap<CredentialWindowsDto, CredentialsWindowsListInlineVM>();

        // Two one-way maps between the same pair give both directions, as ReverseMap would, but
        // each direction can carry its own member rules.
        CreateMap<DictionaryDefinitionDto, DictionaryDefinitionVM>();
        CreateMap<DictionaryDefinitionVM, DictionaryDefinitionDto>();

        // Further more a DictionaryDefinitionVM to Create command and
        // update Command is also mapped to command objects; the only mapping side is only in that direction

        CreateMap<DictionaryDefinitionVM, CreateDictionaryDefinitionCommand>();
        // The update command is built by name from the same definition VM as the create command
        // above. No map leads from either command back to the VM.
        CreateMap<DictionaryDefinitionVM, UpdateDictionaryDefinitionCommand>();

        // ValueOriginal receives the DTO's Value, alongside whatever else matches by name.
        // UserConditionalGroupIds is filled by DictionaryValueMapped, which reduces the DTO's
        // group links to a list of plain ids.
        CreateMap<DictionaryValueDto, DictionaryValueVM>()
                .ForMember(x => x.ValueOriginal, y => y.MapFrom(y => y.Value))
                .ForMember(x => x.UserConditionalGroupIds, DictionaryValueMapped);

        // This reverses the map above without ReverseMap, so it has its own rules. The id list is
        // rebuilt into link DTOs by DictionaryValueUserConditionalGroupMapped, and no rule sends
        // ValueOriginal back to Value.
        CreateMap<DictionaryValueVM, DictionaryValueDto>()
               .ForMember(x => x.EligibleUserConditionalGroups, DictionaryValueUserConditionalGroupMapped)
                ;

        // Two-way map for a single link item. It is used when such items are mapped on their own
        // or as elements of a mapped collection.
        CreateMap<DictionaryValueUserConditionalGroupVM, DictionaryValueUserConditionalGroupDto>().ReverseMap();

        //Mapping Mailbox configuration
        CreateMap<MailboxConfigurationDto, MicrosoftOAuthClassicMailboxConfigurationVM>()
            .ForPath(
                x => x.OAuthConfiguration,
                y => y.MapFrom(x => MailboxOAuthConfigurationVM.Deserialize(x.OAuthConfiguration)));
        // Like the OAuth classic map above it, the Graph view model gets OAuthConfiguration by
        // passing the DTO's OAuthConfiguration through MailboxOAuthConfigurationVM.Deserialize.
        // The destination therefore holds what that method returns, not the stored value itself.
        CreateMap<MailboxConfigurationDto, MicrosoftGraphMailboxConfigurationVM>()
            .ForPath(
                x => x.OAuthConfiguration,
                y => y.MapFrom(x => MailboxOAuthConfigurationVM.Deserialize(x.OAuthConfiguration)));
        // The username-and-password variant has no OAuth rule. Its members, including any
        // OAuthConfiguration present on both sides, are matched only by name.
        CreateMap<MailboxConfigurationDto, UsernamePasswordClassicMailboxConfigurationVM>();
        // A create command built directly from a stored DTO applies the same Deserialize
        // conversion as the OAuth view models.
        CreateMap<MailboxConfigurationDto, CreateMailboxConfigurationCommand>()
            .ForPath(
                x => x.OAuthConfiguration,
                y => y.MapFrom(x => MailboxOAuthConfigurationVM.Deserialize(x.OAuthConfiguration)));
        // The update command uses the same rule. All four DTO maps with this rule go through
        // Deserialize, so a change to how OAuthConfiguration is stored is handled in that one
        // method.
        CreateMap<MailboxConfigurationDto, UpdateMailboxConfigurationCommand>()
           .ForPath(
                x => x.OAuthConfiguration,
                y => y.MapFrom(x => MailboxOAuthConfigurationVM.Deserialize(x.OAuthConfiguration)));

        // Mapping Command

        CreateMap<UsernamePasswordClassicMailboxConfigurationVM, CreateMailboxConfigurationCommand>();
        // The three mailbox view models map to the create command with no member rules. Every
        // command member is matched by name, and no Deserialize step runs in this direction.
        CreateMap<MicrosoftOAuthClassicMailboxConfigurationVM, CreateMailboxConfigurationCommand>();
        CreateMap<MicrosoftGraphMailboxConfigurationVM, CreateMailboxConfigurationCommand>();

        // Mapping Update Command
        CreateMap<UsernamePasswordClassicMailboxConfigurationVM, UpdateMailboxConfigurationCommand>();
        // The update command receives the same name-only mapping from each of the three mailbox
        // view models.
        CreateMap<MicrosoftOAuthClassicMailboxConfigurationVM, UpdateMailboxConfigurationCommand>();
        CreateMap<MicrosoftGraphMailboxConfigurationVM, UpdateMailboxConfigurationCommand>();

        // Mail filters map from DTO to VM, and from VM to the create and update commands, with all
        // members matched by name.
        CreateMap<MailFilterDto, MailFilterVM>();
        CreateMap<MailFilterVM, CreateMailFilterCommand>();
        CreateMap<MailFilterVM, UpdateMailFilterCommand>();

        // GSM Modem
        CreateMap<GSMModemConfigurationDto, GSMModemConfigurationVM>();
        // The controllers clear the default flag of the stored configurations by updating their DTOs.
        CreateMap<GSMModemConfigurationDto, UpdateGSMModemConfigurationCommand>();
        // The VM's parity mode is cast to int for the command's COMPortParityMode; an enum member
        // whose underlying value is 2 reaches the command as 2. All other members are matched by
        // name.
        CreateMap<GSMModemConfigurationVM, CreateGSMModemConfigurationCommand>()
            .ForMember(
                x => x.COMPortParityMode,
                y => y.MapFrom(x => (int)x.COMPortParityMode));
        // The update command from the VM gets the same cast. The DTO-to-update-command map above
        // has no such rule, so that path copies the parity value by name.
        CreateMap<GSMModemConfigurationVM, UpdateGSMModemConfigurationCommand>()
             .ForMember(
                x => x.COMPortParityMode,
                y => y.MapFrom(x => (int)x.COMPortParityMode));

        // Two-way map between the import command and its multi-definition form view model.
        CreateMap<ImportUIViewDefinitionCommand, ImportMultipleUIViewDefinitioneFormVM>().ReverseMap();
        // View definitions and item templates each map in one direction only, from VM to create or
        // update command.
        CreateMap<UIViewDefinitionVM, CreateUIViewDefinitionCommand>();
        CreateMap<UIViewDefinitionVM, UpdateUIViewDefinitionCommand>();
        CreateMap<UIItemTemplateVM, CreateUIItemTemplateCommand>();
        CreateMap<UIItemTemplateVM, UpdateUIItemTemplateCommand>();
        // UI configuration maps both ways, so the same pair serves both reading and writing.
        CreateMap<UIConfigurationVM, UIConfigurationDto>().ReverseMap();

        // LocalizationConfigurationDto and LocalizationConfigurationVM map in both directions with
        // no member rules.
        CreateMap<LocalizationConfigurationDto, LocalizationConfigurationVM>().ReverseMap();

        // DTO to VM for directory synchronization settings. Each nested AdvancedOptions member is
        // written by ForPath from the same-named source member, and OUsUserRole is ignored, so
        // this map writes nothing to it. ForPath creates the destination's AdvancedOptions object
        // when it is null before setting members on it.
        CreateMap<DirectoryServiceSynchronizationConfigurationDto, DirectoryServiceSynchronizationConfigurationVM>()
                .ForPath(x => x.AdvancedOptions.OUsUserRole, y => y.Ignore())
                .ForPath(x => x.AdvancedOptions.AssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.AssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ManagerGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.ManagerGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.ConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts))
                .ForPath(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts, y => y.MapFrom(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups))
                .ForPath(x => x.AdvancedOptions.UpdatePersonOrganization, y => y.MapFrom(x => x.AdvancedOptions.UpdatePersonOrganization))
                .ForPath(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber, y => y.MapFrom(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber))
                .ForPath(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden, y => y.MapFrom(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled))
                .ForPath(x => x.AdvancedOptions.DefaultLanguage, y => y.MapFrom(x => x.AdvancedOptions.DefaultLanguage))
                .ForPath(x => x.AdvancedOptions.UserGroupDefaultRoleMappings, y => y.MapFrom(x => x.AdvancedOptions.UserGroupDefaultRoleMappings))
                .ForPath(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren, y => y.MapFrom(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren));

        // The same member list, from VM to create command. Here the ignored member is
        // OUListUserRoles rather than OUsUserRole. When you add an advanced option, keep the three
        // lists in this method in step, because each map carries its own copy.
        CreateMap<DirectoryServiceSynchronizationConfigurationVM, CreateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(x => x.AdvancedOptions.OUListUserRoles, y => y.Ignore())
                .ForPath(x => x.AdvancedOptions.AssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.AssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ManagerGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.ManagerGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.ConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts))
                .ForPath(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts, y => y.MapFrom(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups))
                .ForPath(x => x.AdvancedOptions.UpdatePersonOrganization, y => y.MapFrom(x => x.AdvancedOptions.UpdatePersonOrganization))
                .ForPath(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber, y => y.MapFrom(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber))
                .ForPath(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden, y => y.MapFrom(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled))
                .ForPath(x => x.AdvancedOptions.DefaultLanguage, y => y.MapFrom(x => x.AdvancedOptions.DefaultLanguage))
                .ForPath(x => x.AdvancedOptions.UserGroupDefaultRoleMappings, y => y.MapFrom(x => x.AdvancedOptions.UserGroupDefaultRoleMappings))
                .ForPath(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren, y => y.MapFrom(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren));
        // The update command has rules identical to the create command above, including the
        // ignored OUListUserRoles, so both save paths carry the same advanced options.
        CreateMap<DirectoryServiceSynchronizationConfigurationVM, UpdateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(x => x.AdvancedOptions.OUListUserRoles, y => y.Ignore())
                .ForPath(x => x.AdvancedOptions.AssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.AssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ManagerGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.ManagerGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.ConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.ConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupConfigurationItemTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupMemberConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.UserGroupManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.CIManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.PersonManagerConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId, y => y.MapFrom(x => x.AdvancedOptions.WorkstationManagedByConfigurationItemRelationTypeId))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserTechnicalAccounts))
                .ForPath(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts, y => y.MapFrom(x => x.AdvancedOptions.NotSynchronizeDisabledActiveDirectoryUserAccounts))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupTypeConfigurationItems))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupMemberConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationUserGroupManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationPersonManagerConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationWorkstationManagedByConfigurationItemRelations))
                .ForPath(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups, y => y.MapFrom(x => x.AdvancedOptions.AutomaticCreationOfDynamicUserGroups))
                .ForPath(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers, y => y.MapFrom(x => x.AdvancedOptions.SynchronizeUserGroupsWithoutMembers))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs))
                .ForPath(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups, y => y.MapFrom(x => x.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups))
                .ForPath(x => x.AdvancedOptions.UpdatePersonOrganization, y => y.MapFrom(x => x.AdvancedOptions.UpdatePersonOrganization))
                .ForPath(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber, y => y.MapFrom(x => x.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber))
                .ForPath(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask, y => y.MapFrom(x => x.AdvancedOptions.RemovePrefixSuffixFromAssigneeGroupsNameMask))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedOUsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled))
                .ForPath(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden, y => y.MapFrom(x => x.AdvancedOptions.MarkSynchronizedUserGroupsAsHidden))
                .ForPath(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled, y => y.MapFrom(x => x.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled))
                .ForPath(x => x.AdvancedOptions.DefaultLanguage, y => y.MapFrom(x => x.AdvancedOptions.DefaultLanguage))
                .ForPath(x => x.AdvancedOptions.UserGroupDefaultRoleMappings, y => y.MapFrom(x => x.AdvancedOptions.UserGroupDefaultRoleMappings))
                .ForPath(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren, y => y.MapFrom(x => x.AdvancedOptions.IncludedOUsAutoCheckChildren));


        // Two-way map for default role mapping items. AutoMapper can use it when
        // UserGroupDefaultRoleMappings collections are converted element by element between these
        // two types.
        CreateMap<UserGroupDefaultRoleMappingDto, UserGroupDefaultRoleMappingVM>()
                .ReverseMap();

        // Two-way maps for the directory service sub-objects: object filters, objects to
        // synchronize, identification, field mapping, advanced options and identifying properties.
        // All of them match members by name.
        CreateMap<DirectoryServiceObjectFiltersVM, DirectoryServiceObjectFiltersDto>()
                .ReverseMap();
        CreateMap<DirectoryServiceObjectsSynchronizeVM, DirectoryServiceObjectsSynchronizeDto>()
                .ReverseMap();

        CreateMap<DirectoryServiceObjectsIdentificationVM, DirectoryServiceObjectsIdentificationDto>()
                .ReverseMap();

        CreateMap<DirectoryServiceFieldMappingVM, DirectoryServiceFieldMappingDto>()
                .ReverseMap();
        // This advanced options pair maps both ways on its own. The ForPath rules above apply only
        // inside the three synchronization configuration maps, not here.
        CreateMap<DirectoryServiceAdvancedOptionsVM, DirectoryServiceAdvancedOptionsDto>()
                .ReverseMap();
        CreateMap<DirectoryServiceIdentifyingPropertyVM, DirectoryServiceIdentifyingPropertyDto>().ReverseMap();

        // The license type form maps in one direction only, to the create and update commands.
        CreateMap<LicenseTypeFormVM, CreateLicenseTypeCommand>();
        CreateMap<LicenseTypeFormVM, UpdateLicenseTypeCommand>();
        // The DTO type is written with its namespace path from DTO, and the compiler resolves that
        // path against the enclosing Pelbefen.Web namespace.
        CreateMap<DTO.CMDB.Licenses.LicenseType.LicenseTypeDto, ProductTypeVM>().ReverseMap();

        //Map the licence details
        CreateMap<PelbefenLicenseVM, PelbefenLicense>().ReverseMap();
        // License details map both ways with the domain entity and with the DTO, so one view model
        // can be filled from either source and written back to either.
        CreateMap<PelbefenLicenseVM, PelbefenLicenseDto>().ReverseMap();

        //Translation
        CreateMap<TranslationVM, CreateTranslationCommand>().ReverseMap();
        // Translations map both ways with the create and update commands and with TranslationDto,
        // so a command can also be turned back into a view model.
        CreateMap<TranslationVM, UpdateTranslationCommand>().ReverseMap();
        // Full translation entries map both ways by name, with no substitution for a missing text.
        CreateMap<TranslationEntryVM, TranslationEntryDto>().ReverseMap();
        // From the inline entry VM to TranslationEntryDto, a null Text becomes an empty string, so
        // an entry with Text = null arrives with "". ReverseMap does not invert a computed
        // expression like this one, so the DTO-to-VM direction copies Text by name and keeps a
        // null as null.
        CreateMap<TranslationInlineEntryVM, TranslationEntryDto>().ForMember(x => x.Text, y => y.MapFrom(x => x.Text ?? "")).ReverseMap();
        CreateMap<TranslationVM, TranslationDto>().ReverseMap();
        // The list DTO maps to the list VM in one direction only.
        CreateMap<TranslationListDto, TranslationListVM>();
        // The inline translation VM shares TranslationDto with TranslationVM; the destination type
        // the caller requests picks which map runs.
        CreateMap<TranslationInlineVM, TranslationDto>().ReverseMap();

        // SynchronizationResult arrives as JSON text and is turned into an object by
        // AutoMapSynchronizationResultProperty. The other members match by name.
        CreateMap<DirectoryServiceSynchronizationDto, DirectoryServiceSynchronizationVM>().ForMember(x => x.SynchronizationResult, AutoMapSynchronizationResultProperty);

        //Map Services
        CreateMap<HostedServiceDto, HostedServiceVM>();

        //Map Settings
        CreateMap<GeneralConfigurationVM, GeneralConfigurationDto>().ReverseMap();

        // Each general settings section maps both ways between its VM and its DTO, with all
        // members matched by name and no custom rules.
        CreateMap<RedmineConfigurationVM, RedmineConfigurationDto>().ReverseMap();
        CreateMap<AgentDesktopGeneralConfigurationVM, AgentDesktopGeneralConfigurationDto>().ReverseMap();
        CreateMap<JiraConfigurationVM, JiraConfigurationDto>().ReverseMap();
        CreateMap<MeshCommanderConfigurationVM, MeshCommanderConfigurationDto>().ReverseMap();
        CreateMap<StylesConfigurationVM, StylesConfigurationDto>().ReverseMap();
        CreateMap<ItemStyleVM, ItemStyleDto>().ReverseMap();
        CreateMap<ChatGPTConfigurationVM, ChatGPTConfigurationDto>().ReverseMap();
        CreateMap<OrganizationConfigurationVM, OrganizationConfigurationDto>().ReverseMap();
        CreateMap<LicenseConfigurationVM, LicenseConfigurationDto>().ReverseMap();
        CreateMap<AttachmentConfigurationVM, AttachmentConfigurationDto>().ReverseMap();
        CreateMap<RemoteConnectionConfigurationVM, RemoteConnectionConfigurationDto>().ReverseMap();
        // The type names differ here, but matching works on property names only, so the physical
        // path VM and the file repository DTO exchange just their same-named properties, in both
        // directions.
        CreateMap<PhysicalPathConfigurationVM, FileRepositoryConfigurationDto>().ReverseMap();
        CreateMap<LocalizationConfigurationVM, LocalizationConfigurationDto>().ReverseMap();
        CreateMap<WarehouseDocumentConfigurationVM, WarehouseDocumentConfigurationDto>().ReverseMap();
        CreateMap<AnonymousPortalConfigurationVM, AnonymousPortalConfigurationDto>().ReverseMap();
        CreateMap<AuthenticationConfigurationVM, AuthenticationConfigurationDto>().ReverseMap();

        // Processing activity records map in one direction to their create and update commands,
        // and in both directions with their DTO.
        CreateMap<ProcessingActivitiesRecordVM, CreateProcessingActivitiesRecordCommand>();
        CreateMap<ProcessingActivitiesRecordVM, UpdateProcessingActivitiesRecordCommand>();
        CreateMap<ProcessingActivitiesRecordVM, ProcessingActivitiesRecordDto>().ReverseMap();

        // Configuration groups map from VM to the create and update commands, and from DTO to VM.
        // No map leads from the VM back to the DTO.
        CreateMap<ConfigurationGroupVM, CreateConfigurationGroupCommand>();
        CreateMap<ConfigurationGroupVM, UpdateConfigurationGroupCommand>();
        CreateMap<ConfigurationGroupDto, ConfigurationGroupVM>();

        // Rule action queue items, the general kind and the HTTP request kind, map from DTO to VM
        // only.
        CreateMap<RuleActionQueueDto, RuleActionQueueVM>();
        CreateMap<HttpRequestActionQueueDto, HttpRequestActionQueueVM>();

        // Calls MapSettingsCredential as part of the same configuration pass on this profile.
        MapSettingsCredential();

        // Password policy settings map both ways. This pair is registered after the call above,
        // but registration order does not affect the result.
        CreateMap<UserLoginPasswordPolicyConfigurationVM, UserLoginPasswordPolicyConfigurationDto>().ReverseMap();
    }

    /// <summary>
    /// Member rule for DictionaryValueVM.UserConditionalGroupIds. The method group is passed to
    /// ForMember, which calls it once with the member's configuration while the map is set up.
    /// </summary>
    private void DictionaryValueMapped(IMemberConfigurationExpression<DictionaryValueDto, DictionaryValueVM, List<Guid>> memberConfig)
    {
        // Projects each link to its UserConditionalGroupId, in source order: links for groups A
        // and B give the list [A, B]. The null-forgiving operator only silences the compiler and
        // adds no null check.
        memberConfig.MapFrom(obj => obj.EligibleUserConditionalGroups!.Select(x => x.UserConditionalGroupId).ToList());
    }

    /// <summary>
    /// Member rule for DictionaryValueDto.EligibleUserConditionalGroups; it is the inverse of
    /// DictionaryValueMapped.
    /// </summary>
    private void DictionaryValueUserConditionalGroupMapped(IMemberConfigurationExpression<DictionaryValueVM, DictionaryValueDto, List<DictionaryValueUserConditionalGroupDto>?> memberConfig)
    {
        // Builds one new link DTO per id and stamps each link with the dictionary value's own Id.
        // For example, ids [A, B] on a value with Id V give two links, (A, V) and (B, V). A
        // duplicated id yields a duplicated link, because nothing removes repeats.
        memberConfig.MapFrom(obj => obj.UserConditionalGroupIds!.Select(x => new DictionaryValueUserConditionalGroupDto() { UserConditionalGroupId = x, DictionaryValueId = obj.Id }).ToList());
    }

    /// <summary>
    /// Reads the stored JSON synchronization result into its object; an empty text gives null.
    /// </summary>
    private void AutoMapSynchronizationResultProperty(IMemberConfigurationExpression<DirectoryServiceSynchronizationDto, DirectoryServiceSynchronizationVM, Pelbefen.Shared.DirectoryService.DirectoryServiceSynchronizationResult?> memberConfig)
    {
        // Null and "" both give null without calling the deserializer. Any other text goes to
        // Json.NET, which throws on malformed JSON, so a bad stored value makes the whole mapping
        // call fail rather than leaving just this member empty.
        memberConfig.MapFrom(obj => string.IsNullOrEmpty(obj.SynchronizationResult) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<Pelbefen.Shared.DirectoryService.DirectoryServiceSynchronizationResult>(obj.SynchronizationResult));
    }
}
