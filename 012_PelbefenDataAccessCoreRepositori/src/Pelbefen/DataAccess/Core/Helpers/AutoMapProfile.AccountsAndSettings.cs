/*
 * Registers AutoMapper maps between domain entities and their EF models for dashboards, user
 * accounts and logins, and settings such as translations, configurations, directory-service
 * synchronization, mailboxes and GSM modems. Most pairs are mapped both ways with ReverseMap.
 * Where the two directions differ, each direction is declared on its own: navigation properties
 * are ignored so only keys are written, link records are built, or JSON text columns are converted
 * to typed objects. MapSettingsObjects groups the settings maps and calls the smaller map methods
 * that follow it.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.GSMModems;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Domain.Entities.Synchronization;
using System.Collections.Generic;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Dashboards;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Defines a set of AutoMapper profiles that map between Domain entities and EF models.
/// </summary>
public partial class AutoMapProfile : Profile
{
    /// <summary>
    /// Configures mappings for core dashboard objects.
    /// </summary>
    /// <remarks>Call this method to set up bidirectional mappings between the domain model and data access
    /// entity types for dashboard widgets, user groups, and issue categories. This is typically invoked during
    /// application initialization to ensure all core dashboard mappings are available before performing object
    /// transformations.</remarks>
    private void MapCoreDashboardObjects()
    {
        // Domain -> EF
        this.CreateMap<WidgetDefinition, WidgetDefinitionEF>().ReverseMap();

        // UserConditionalGroups goes through AddCollectionMap with the domain and EF element
        // types; the element map for that pair is registered further down in this method.
        this.CreateMap<Domain.Entities.Dashboards.Dashboard, DashboardEF>()
            .AddCollectionMap<Domain.Entities.Dashboards.Dashboard, DashboardEF, Domain.Entities.Dashboards.DashboardUserConditionalGroup, DashboardUserConditionalGroupEF>(
                x => x.UserConditionalGroups,
                y => y.UserConditionalGroups);
        // This direction is declared separately rather than with ReverseMap, so the collection
        // handling applies only when writing to EF; reading uses default member matching.
        this.CreateMap<DashboardEF, Domain.Entities.Dashboards.Dashboard>();


        // DashboardUserConditionalGroup <-> DashboardUserConditionalGroupEF
        this.CreateMap<Domain.Entities.Dashboards.DashboardUserConditionalGroup, DashboardUserConditionalGroupEF>().ReverseMap();

        // DashboardIssueCategory <-> DashboardIssueCategoryEF
        this.CreateMap<Domain.Entities.Dashboards.DashboardIssueCategory, DashboardIssueCategoryEF>().ReverseMap();

        // DashboardWidget <-> DashboardWidgetEF
        this.CreateMap<Domain.Entities.Dashboards.DashboardWidget, DashboardWidgetEF>().ReverseMap();
    }

    /// <summary>
    /// Sets up user identity, role and login maps; the EF-bound directions leave navigations unset
    /// and write keys or link rows instead.
    /// </summary>
    private void MapAccountObjects()
    {
        // PreserveReferences makes a graph that points back to an already mapped identity reuse
        // that instance instead of mapping it again.
        this.CreateMap<UserIdentityEF, UserIdentity>().PreserveReferences();
        // The Person navigation is ignored and only the PersonId key is copied, so mapping never
        // attaches a Person object to the EF entity. UserLogin is skipped entirely, and roles go
        // through AddCollectionMap.
        this.CreateMap<UserIdentity, UserIdentityEF>()
            .ForMember(x => x.Person, y => y.Ignore())
            .ForMember(x => x.PersonId, y => y.MapFrom(x => x.Person.Id))
            .ForPath(x => x.UserLogin, x => x.Ignore())
            .AddCollectionMap<Domain.Entities.Users.UserIdentity, UserIdentityEF, Domain.Entities.Users.UserIdentityRole, UserIdentityRoleEF>(
                e => e.UserIdentityRole,
                y => y.UserIdentityRole
            );
        // Role elements need this map in both directions, including the identity's role collection
        // above.
        this.CreateMap<UserIdentityRole, UserIdentityRoleEF>().ReverseMap();
        // Reading a login uses plain member matching; only the write direction needs the custom
        // link handling below.
        this.CreateMap<UserLoginEF, UserLogin>();
        // The default identity is set by key; each linked identity becomes a link record that
        // carries both ids and the login's DralaDexId.
        this.CreateMap<UserLogin, UserLoginEF>()
            .ForMember(x => x.DefaultUserIdentity, y => y.Ignore())
            .ForMember(x => x.UserIdentityLogin, y => y.MapFrom(x => x.UserIdentity.Select(i => new UserIdentityLoginEF
            {
                UserIdentityId = i.Id,
                UserLoginId = x.Id,
                DralaDexId = x.DralaDexId,
            })))
            ;
    }

    /// <summary>
    /// Calls the settings sub-mappers first and then registers translation, database connection,
    /// processing record and configuration group maps.
    /// </summary>
    private void MapSettingsObjects()
    {
        MapSettingsNetworkDefinition();
        MapNetworking();
        MapSettingsDictionaries();
        MapSettingsCredential();
        MapUserUIConfiguration();
        MapMailboxConfiguration();
        MapGSMModemConfiguration();
        MapDirectoryService();
        MapConfigurations();


        // Translation
        this.CreateMap<Domain.Entities.Translations.Translation, TranslationEF>().ReverseMap();
        // AddTransform is chained after ReverseMap, so it applies only to string members in the
        // TranslationEntryEF to TranslationEntryDO direction. For example, "  Save " becomes
        // "Save", and null or "   " becomes "".
        this.CreateMap<Domain.Entities.Translations.TranslationEntryDO, TranslationEntryEF>().ReverseMap()
            .AddTransform<string>(s => string.IsNullOrWhiteSpace(s) ? "" : s.Trim());

        //Database Connection Mapping
        this.CreateMap<DatabaseConnection, DatabaseConnectionEF>().ReverseMap();



        // ProcessingActivitiesRecord
        this.CreateMap<ProcessingActivitiesRecord, ProcessingActivitiesRecordEF>().ReverseMap();

        // ConfigurationGroup
        this.CreateMap<ConfigurationGroup, ConfigurationGroupEF>().ReverseMap();

    }

    /// <summary>
    /// Configuration and override pairs map member to member in both directions.
    /// </summary>
    private void MapConfigurations()
    {
        this.CreateMap<Configuration, ConfigurationEF>().ReverseMap();
        this.CreateMap<Domain.Entities.Configurations.ConfigurationOverride, ConfigurationOverrideEF>().ReverseMap();
    }

    private void MapDirectoryService()
    {
        // The EF entity stores these members as JSON text, which is deserialized into typed
        // objects here; a column holding ["OU=A","OU=B"] becomes a two-item list.
        this.CreateMap<DirectoryServiceSynchronizationConfigurationEF, DirectoryServiceSynchronizationConfiguration>()
            .ForPath(x => x.ExcludedOUs, x => x.MapFrom(y => JsonConvert.DeserializeObject<List<string>>(y.ExcludedOUs)))
            .ForPath(x => x.IncludedOUs, x => x.MapFrom(y => JsonConvert.DeserializeObject<List<string>>(y.IncludedOUs)))
            .ForPath(x => x.ObjectFilters, x => x.MapFrom(y => JsonConvert.DeserializeObject<DirectoryServiceObjectFilters>(y.ObjectFilters)))
            .ForPath(x => x.ObjectsSynchronize, x => x.MapFrom(y => JsonConvert.DeserializeObject<DirectoryServiceObjectsSynchronize>(y.ObjectsSynchronize)))
            .ForPath(x => x.ObjectsIdentification, x => x.MapFrom(y => JsonConvert.DeserializeObject<DirectoryServiceObjectsIdentification>(y.ObjectsIdentification)))
            .ForPath(x => x.FieldMapping, x => x.MapFrom(y => JsonConvert.DeserializeObject<List<DirectoryServiceFieldMapping>>(y.FieldMapping)))
            .ForPath(x => x.AdvancedOptions, x => x.MapFrom(y => JsonConvert.DeserializeObject<DirectoryServiceAdvancedOptions>(y.AdvancedOptions)));

        // This reverses the JSON conversion above. JsonConvert writes a null member as the text
        // "null", which the read direction turns back into null.
        this.CreateMap<DirectoryServiceSynchronizationConfiguration, DirectoryServiceSynchronizationConfigurationEF>()
 .ForPath(x => x.ExcludedOUs, x => x.MapFrom(y => JsonConvert.SerializeObject(y.ExcludedOUs)))
            .ForPath(x => x.IncludedOUs, x => x.MapFrom(y => JsonConvert.SerializeObject(y.IncludedOUs)))
            .ForPath(x => x.ObjectFilters, x => x.MapFrom(y => JsonConvert.SerializeObject(y.ObjectFilters)))
            .ForPath(x => x.ObjectsSynchronize, x => x.MapFrom(y => JsonConvert.SerializeObject(y.ObjectsSynchronize)))
            .ForPath(x => x.ObjectsIdentification, x => x.MapFrom(y => JsonConvert.SerializeObject(y.ObjectsIdentification)))
            .ForPath(x => x.FieldMapping, x => x.MapFrom(y => JsonConvert.SerializeObject(y.FieldMapping)))
            .ForPath(x => x.AdvancedOptions, x => x.MapFrom(y => JsonConvert.SerializeObject(y.AdvancedOptions)));


        // MaxDepth(1) keeps AutoMapper from mapping this type again below the first level, which
        // together with PreserveReferences limits the size of the mapped graph.
        this.CreateMap<DirectoryServiceWorkstationEF, DirectoryServiceWorkstation>()
            .PreserveReferences()
            .MaxDepth(1);

        // Related objects are ignored so that writing a workstation only sets its own columns and
        // keys, not the domain controller, structure or manager entities.
        this.CreateMap<DirectoryServiceWorkstation, DirectoryServiceWorkstationEF>()
            .ForMember(x => x.DomainController, y => y.Ignore())
            .ForMember(x => x.OrganizationalStructure, y => y.Ignore())
            .ForMember(x => x.ManagedBy, y => y.Ignore());

        this.CreateMap<DirectoryServiceSynchronizationEF, DirectoryServiceSynchronization>();
        // DomainController is left unset for the same reason, so the synchronization record keeps
        // only its own values.
        this.CreateMap<DirectoryServiceSynchronization, DirectoryServiceSynchronizationEF>()
            .ForMember(x => x.DomainController, y => y.Ignore());
    }

    private void MapMailboxConfiguration()
    {
        // Mailbox settings and their filters map member to member in both directions.
        this.CreateMap<MailboxConfiguration, MailBoxConfigurationEF>().ReverseMap();
        this.CreateMap<MailFilter, MailFilterEF>().ReverseMap();
    }

    private void MapGSMModemConfiguration()
    {
        // Both directions use default member matching.
        this.CreateMap<Domain.Entities.GSMModems.GSMModemConfigurationDO, GSMModemConfigurationEF>().ReverseMap();
    }
}
