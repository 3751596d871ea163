/*
 * Registers AutoMapper maps between domain entities and their EF persistence models. The areas
 * covered include schedules, organizations, locations, audits, persons, roles, queues, access
 * levels, tags, vulnerabilities and contracts. Most maps toward EF ignore navigation properties
 * and copy the matching foreign-key ids, so a mapped entity carries its links by id and carries no
 * related EF objects. Maps toward the domain use PreserveReferences, MaxDepth and ignored paths to
 * stop cyclic graphs from expanding without end. Partway through, MapCoreObjects hands control to
 * four other methods of the same partial profile, then registers the contract and project maps.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Specifications.ConfigurationItemRelations;
using Pelbefen.DataAccess.Entities.Models;
using System.Diagnostics.CodeAnalysis;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.DataAccess.Entities.Models.Audit;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Entities.Models.Tags;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        private void MapCoreObjects()
        {
            // The EF TimeRanges member takes the domain object's serialized form rather than its
            // collection, so the stored value is whatever TimeRangesSerialized produces.
            CreateMap<Pelbefen.Domain.Entities.Core.Schedule.ScheduleDay, Entities.Models.Scheduler.ScheduleDayEF>()
                .ForMember(x => x.TimeRanges, opt => opt.MapFrom(src => src.TimeRangesSerialized));

            // Loading reads TimeRangesDeserialized from the EF row, so the domain day gets the
            // parsed ranges and not the raw stored value.
            CreateMap<Entities.Models.Scheduler.ScheduleDayEF, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDay>()
                .ForMember(x => x.TimeRanges, opt => opt.MapFrom(src => src.TimeRangesDeserialized));
            // Only the EF-to-domain direction is registered for time ranges, so no map here turns
            // a domain time range into the EF type.
            CreateMap<Entities.Models.Scheduler.ScheduleDayTimeRangeEF, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDayTimeRange>();

            CreateMap<Pelbefen.Domain.Entities.DataSeeding, DataSeedingEF>().ReverseMap();

            CreateMap<OrganizationEF, Organization>();
            // Saving an Organization sets OrganizationTypeId from the type object's Id instead of
            // attaching the type itself, and trims the name, so " Sales " is stored as "Sales".
            CreateMap<Organization, OrganizationEF>().ForMember(x => x.OrganizationType, y => y.Ignore()).ForMember(x => x.OrganizationTypeId, y => y.MapFrom(x => x.OrganizationType.Id)).ForMember(x => x.Name, y => y.MapFrom(x => x.Name.Trim()));

            // The EF attribute value names its definition Definition/DefinitionId, while the
            // domain type uses Attribute/AttributeId, so both pairs are renamed explicitly.
            CreateMap<AttributeValueEF<OrganizationEF>, OrganizationAttributeValue>().ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition)).ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            // This is the reverse of the map above: the Parent and Definition navigations are
            // ignored, ParentId comes from Parent.Id and DefinitionId from AttributeId, so only
            // ids are written.
            CreateMap<OrganizationAttributeValue, AttributeValueEF<OrganizationEF>>().ForMember(x => x.Parent, y => y.Ignore()).ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id)).ForMember(x => x.Definition, y => y.Ignore()).ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId)); ;

            CreateMap<OrganizationTypeEF, Pelbefen.Domain.Entities.Organizations.OrganizationType>().ReverseMap();

            // PreserveReferences makes a given EF instance map to the same domain instance, which
            // lets cycles through ManagedBy terminate. ManagedBy.OrganizationPerson and UserGroups
            // are left unpopulated on load.
            CreateMap<OrganizationalStructureEF, OrganizationalStructure>().PreserveReferences()
                .ForPath(x => x.ManagedBy.OrganizationPerson, y => y.Ignore())
                .ForMember(x => x.ManagedBy, y => y.MapFrom(x => x.ManagedBy))
                .ForPath(x => x.UserGroups, y => y.Ignore()); ;
            // The ReverseMap gives this relation identical convention-based maps in both
            // directions, with no members ignored.
            CreateMap<OrganizationalStructureRelationEF, Pelbefen.Domain.Entities.Organizations.OrganizationalStructureRelation>().ReverseMap();
            // Saving a structure ignores its Organization, ManagedBy and ManagedByUserGroup
            // navigations and trims its name. As a result, the mapped EF structure gets no related
            // organization, person or group objects from the domain side.
            CreateMap<OrganizationalStructure, OrganizationalStructureEF>().ForMember(x => x.Organization, y => y.Ignore()).ForMember(x => x.ManagedBy, y => y.Ignore()).ForMember(x => x.ManagedByUserGroup, y => y.Ignore()).ForMember(x => x.Name, y => y.MapFrom(x => x.Name.Trim()));

            // This follows the same ManagedBy handling as organizational structures. It also
            // flattens the type's name into LocationStructureTypeName, so the domain object shows
            // the type name without holding the type entity.
            CreateMap<LocationStructureEF, LocationStructure>().PreserveReferences().ForMember(x => x.ManagedBy, y => y.MapFrom(x => x.ManagedBy)).ForMember(x => x.LocationStructureTypeName, y => y.MapFrom(x => x.LocationStructureType.Name)).ForPath(x => x.ManagedBy.OrganizationPerson, y => y.Ignore());
            // Six navigations are ignored on save, including Parent and InverseParent. The tree
            // links are therefore not built from the domain side, and only the scalar members and
            // the trimmed name are mapped.
            CreateMap<LocationStructure, LocationStructureEF>().ForMember(x => x.Organization, y => y.Ignore()).ForMember(x => x.LocationStructureType, y => y.Ignore()).ForMember(x => x.ManagedBy, y => y.Ignore()).ForMember(x => x.ManagedByUserGroup, y => y.Ignore()).ForMember(x => x.Parent, y => y.Ignore()).ForMember(x => x.InverseParent, y => y.Ignore()).ForMember(x => x.Name, y => y.MapFrom(x => x.Name.Trim()));

            // This follows the same id-only pattern as organization attribute values: Parent and
            // Definition are ignored, and ParentId and DefinitionId are copied from Parent.Id and
            // AttributeId.
            CreateMap<LocationStructureAttributeValue, AttributeValueEF<LocationStructureEF>>().ForMember(x => x.Parent, y => y.Ignore()).ForMember(x => x.ParentId, y => y.MapFrom(x => x.Parent.Id)).ForMember(x => x.Definition, y => y.Ignore()).ForMember(x => x.DefinitionId, y => y.MapFrom(x => x.AttributeId));
            // The EF names Definition/DefinitionId are renamed to Attribute/AttributeId for the
            // domain location attribute value.
            CreateMap<AttributeValueEF<LocationStructureEF>, LocationStructureAttributeValue>().ForMember(x => x.Attribute, y => y.MapFrom(x => x.Definition)).ForMember(x => x.AttributeId, y => y.MapFrom(x => x.DefinitionId));

            CreateMap<AuditWebhostRuntimeEF, AuditWebhostRuntime>().ReverseMap();

            // The EF collection AuditDetail feeds the domain AuditDetails. Only the load direction
            // is registered for transactions and details.
            CreateMap<AuditTransactionEF, AuditTransaction>()
                .ForMember(dest => dest.AuditDetails, opt => opt.MapFrom(src => src.AuditDetail));
            // This is the element map used when AuditDetail items are copied into AuditDetails.
            CreateMap<AuditDetailEF, AuditDetailDO>();

            CreateMap<AuditLogonEF, AuditLogon>().ReverseMap();

            CreateMap<PersonEF, Person>();
            // Saving a Person ignores fifteen navigation members, so the mapped EF person gets no
            // documents, issues, identities, absences or other related objects from the domain
            // side. A new navigation added to PersonEF needs the same treatment, or AutoMapper
            // will try to fill it by name.
            CreateMap<Person, PersonEF>().ForMember(x => x.DralaDex, y => y.Ignore()).ForMember(x => x.PhotoFileResource, y => y.Ignore()).ForMember(x => x.ContactRelation, y => y.Ignore()).ForMember(x => x.DocumentSender, y => y.Ignore()).ForMember(x => x.DocumentRecipient, y => y.Ignore()).ForMember(x => x.DocumentRelation, y => y.Ignore()).ForMember(x => x.IssueRelation, y => y.Ignore()).ForMember(x => x.OrganizationPerson, y => y.Ignore()).ForMember(x => x.UserIdentity, y => y.Ignore()).ForMember(x => x.IssueAuthor, y => y.Ignore()).ForMember(x => x.IssueReporter, y => y.Ignore()).ForMember(x => x.DomainController, y=>y.Ignore()).ForMember(x=>x.UserGroupMember,y=>y.Ignore()).ForMember(x => x.PersonAbsences, y => y.Ignore()).ForMember(x => x.PersonSubstitutes, y => y.Ignore());

            // Each of the five navigations is ignored and its id is mapped explicitly: DralaDexId,
            // PersonId, OrganizationId, OrganizationalStructureId and ManagerId. Saving therefore
            // sets the links only through these keys.
            CreateMap<OrganizationPerson, OrganizationPersonEF>().ForMember(x => x.DralaDex, y => y.Ignore()).ForMember(x => x.DralaDexId, y => y.MapFrom(x => x.DralaDexId)).ForMember(x => x.Person, y => y.Ignore()).ForMember(x => x.PersonId, y => y.MapFrom(x => x.PersonId)).ForMember(x => x.Organization, y => y.Ignore()).ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.OrganizationId))
                .ForMember(x => x.OrganizationalStructure, y => y.Ignore()).ForMember(x => x.OrganizationalStructureId, y => y.MapFrom(x => x.OrganizationalStructureId))
                .ForMember(x => x.Manager, y => y.Ignore()).ForMember(x => x.ManagerId, y => y.MapFrom(x => x.ManagerId));

            // MaxDepth(2) limits how deep nested objects of this type are mapped. Ignoring
            // OrganizationalStructure.OrganizationPerson breaks the person-to-structure-to-person
            // cycle while still loading the structure itself.
            CreateMap<OrganizationPersonEF, OrganizationPerson>().MaxDepth(2).ForMember(x => x.OrganizationalStructure, y => y.MapFrom(x => x.OrganizationalStructure)).ForPath(x => x.OrganizationalStructure.OrganizationPerson, y => y.Ignore()); ;
            CreateMap<DeputyManager, DeputyManagerEF>().ReverseMap();

            CreateMap<OrganizationRelation, OrganizationRelationEF>().ReverseMap();
            CreateMap<OrganizationContractBillingRate, OrganizationContractBillingRateEF>().ReverseMap();
            CreateMap<OrganizationContractBillingRateUnitMultiplier, OrganizationContractBillingRateUnitMultiplierEF>().ReverseMap();

            // The file resource is mapped both ways by name, with no members ignored.
            CreateMap<Domain.Entities.FileResource, FileResourceEF>().ReverseMap();

            CreateMap<ConfigurationItemSchedule, ConfigurationItemScheduleEF>().ReverseMap();

            // In the save direction, every DralaDex member, the id included, is copied by name.
            CreateMap<Domain.Entities.DralaDex, DralaDexEF>();
            // DralaDexId is left untouched on load, so it keeps whatever the destination
            // already holds.
            CreateMap<DralaDexEF, Domain.Entities.DralaDex>().ForMember(x=>x.DralaDexId,y=>y.Ignore());

            CreateMap<Permission, PermissionEF>().ReverseMap();

            CreateMap<RoleEF, Pelbefen.Domain.Entities.Roles.Role>();
            // DralaDex is ignored when saving a role. RolePermissions goes through
            // AddCollectionMap instead of AutoMapper's default collection handling.
            CreateMap<Pelbefen.Domain.Entities.Roles.Role, RoleEF>().ForMember(x => x.DralaDex, y => y.Ignore())
                 .AddCollectionMap(
                 src => src.RolePermissions,
                 dest => dest.RolePermissions);
            CreateMap<RolePermission, RolePermissionEF>().ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.NotificationQueue.NotificationQueueEF, Pelbefen.Domain.Entities.NotificationQueues.NotificationQueue>();
            // Only the save direction ignores DralaDex, so loading a queue entry still maps that
            // member by convention.
            CreateMap<Pelbefen.Domain.Entities.NotificationQueues.NotificationQueue, Pelbefen.DataAccess.Entities.Models.NotificationQueue.NotificationQueueEF>().ForMember(x=>x.DralaDex,y=>y.Ignore());

            CreateMap<Pelbefen.DataAccess.Entities.Models.HttpRequestActionQueueEF, Pelbefen.Domain.Entities.HelpDesk.HttpRequestActionQueue>();
            // This uses the same rule as the notification queue: DralaDex is ignored toward EF and
            // mapped by name toward the domain.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.HttpRequestActionQueue, Pelbefen.DataAccess.Entities.Models.HttpRequestActionQueueEF>().ForMember(x => x.DralaDex, y => y.Ignore());
            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueHttpRequestHistoryEF, Pelbefen.Domain.Entities.HelpDesk.IssueHttpRequestHistory>();
            // The request history follows the same one-sided DralaDex rule as the action queue
            // above.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueHttpRequestHistory, Pelbefen.DataAccess.Entities.Models.IssueHttpRequestHistoryEF>().ForMember(x => x.DralaDex, y => y.Ignore());

            CreateMap<Domain.Entities.Core.NotificationTemplate, NotificationTemplateEF>().ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition, Entities.Models.TaskScheduler.TaskSchedulerDefinitionEF>().ReverseMap();
            // The EF column holds DaysOfMonth as uint, so the domain enum is cast through long. An
            // enum whose underlying value is 6 is stored as 6u.
            CreateMap<Pelbefen.Domain.Entities.Core.TaskScheduler.RecurenceOptions, Entities.Models.TaskScheduler.RecurenceOptionsEF>().ForMember(x=>x.DaysOfMonth, y=>y.MapFrom(m=>(uint)(long)m.DaysOfMonth));
            // This casts the stored uint back through long into DaysOfTheMonth, so 6u reads back
            // as the enum value 6. The two maps above must change together.
            CreateMap<Entities.Models.TaskScheduler.RecurenceOptionsEF, Pelbefen.Domain.Entities.Core.TaskScheduler.RecurenceOptions>().ForMember(x => x.DaysOfMonth, y => y.MapFrom(m => (Shared.Scheduler.DaysOfTheMonth)(long)m.DaysOfMonth));

            CreateMap<Pelbefen.Domain.Entities.Core.Schedule.ScheduleDefinition, Entities.Models.Scheduler.ScheduleDefinitionEF>().ReverseMap();
            CreateMap<Pelbefen.Domain.Entities.Core.Schedule.ScheduleExcludedDay, Entities.Models.Scheduler.ScheduleExcludedDayEF>().ReverseMap();
            CreateMap<Pelbefen.Domain.Entities.Core.EventDefinition, EventDefinitionEF>().ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.DataSources.DomainController, Pelbefen.DataAccess.Entities.Models.DomainControllerEF>().ReverseMap();

            CreateMap<Domain.Entities.Resources.FileRepository, FileRepositoryEF>().ReverseMap();

            // PreserveReferences reuses instances already mapped in the same call, and MaxDepth(1)
            // stops UserGroup objects nested inside a group's own graph from being expanded
            // further.
            CreateMap<UserGroupEF, Pelbefen.Domain.Entities.UserGroups.UserGroup>().PreserveReferences().MaxDepth(1);
            // Saving a group ignores its ManagedByPerson, ManagedByUserGroup and
            // OrganizationalStructure navigations.
            CreateMap<Pelbefen.Domain.Entities.UserGroups.UserGroup, UserGroupEF>().ForMember(x => x.ManagedByPerson, y => y.Ignore()).ForMember(x => x.ManagedByUserGroup, y => y.Ignore()).ForMember(x => x.OrganizationalStructure, y => y.Ignore());
            CreateMap<Domain.Entities.UserGroups.UserGroupMember, UserGroupMemberEF>().ReverseMap();

            CreateMap<UserConditionDefinitionEF, Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition>();
            // When a condition definition is saved, its UserConditionalGroup navigation is
            // ignored, so the mapped EF definition gets no group object from the domain side.
            CreateMap<Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition, UserConditionDefinitionEF>().ForMember(x => x.UserConditionalGroup, y => y.Ignore());
            
            CreateMap<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel, UserConditionalDataAccessLevelEF>().ReverseMap();
            CreateMap<Domain.Entities.AccessLevels.UserConcreteDataAccessLevel, UserConcreteDataAccessLevelEF>().ReverseMap();

            CreateMap<Domain.Entities.AccessLevels.UserConditionalDataAccessGroup, UserConditionalDataAccessGroupEF>().ReverseMap();
            CreateMap<Domain.Entities.AccessLevels.UserConcreteDataAccessGroup, UserConcreteDataAccessGroupEF>().ReverseMap();

            CreateMap<Domain.Entities.Core.SecurityToken, SecurityTokenEF>().ReverseMap();
            CreateMap<Domain.Entities.Core.ServiceAccount, ServiceAccountEF>().ReverseMap();

            CreateMap<Domain.Entities.Tags.Tag, TagEF>().ReverseMap();

            CreateMap<Domain.Entities.WorkSchedules.WorkSchedule, WorkScheduleEF>().ReverseMap();

            CreateMap<Domain.Entities.HelpDesk.IssueAssigneePersonAggregateTime, IssueAssigneePersonAggregateTimeEF>().ReverseMap();
            CreateMap<Domain.Entities.HelpDesk.IssueStatusAggregationTime, IssueStatusAggregationTimeEF>().ReverseMap();
            CreateMap<Domain.Entities.HelpDesk.IssueUserAccess, IssueUserAccessEF>().ReverseMap();
            CreateMap<Domain.Entities.HelpDesk.IssueUserAccessQueue, IssueUserAccessQueueEF>().ReverseMap();

            CreateMap<Domain.Entities.AccessLevels.AgentConditionalGroup, AgentConditionalGroupEF>().ReverseMap();

            CreateMap<Domain.Entities.AgentsInventory.AgentActionDefinition, AgentActionDefinitionEF>().ReverseMap();

            // The CPE match and CVE record types are each mapped both ways by name.
            CreateMap<Domain.Entities.AssetManagement.VulnerabilitiesBase.VulnerabilitiesCpeMatch, Entities.Models.Vulnerabilities.VulnerabilitiesCpeMatchEF>().ReverseMap();
            CreateMap<Domain.Entities.AssetManagement.VulnerabilitiesBase.VulnerabilitiesCveRecord, Entities.Models.Vulnerabilities.VulnerabilitiesCveRecordEF>().ReverseMap();

            // Control passes through these four methods of the partial profile before the contract
            // maps below are registered.
            MapCoreContactObjects();
            MapCoreFormObjects();
            MapHDObjects();
            MapCoreDashboardObjects();

            CreateMap<Domain.Entities.Core.CRUContract, CRUContractEF>().ReverseMap();
            CreateMap<Domain.Entities.CRUContractHistory, CRUContractHistoryEF>().ReverseMap();
            // This domain-to-domain map lets a current contract be copied into a history record,
            // or back, without going through EF types.
            CreateMap<Domain.Entities.CRUContractHistory, Domain.Entities.Core.CRUContract>().ReverseMap();
            // This reads an EF contract row directly into a history object. Only this direction is
            // registered.
            CreateMap<CRUContractEF, Domain.Entities.CRUContractHistory>();
            CreateMap<CRUContractPartyEF, Domain.Entities.Core.CRUContractParty>().ReverseMap();
            CreateMap<CRUContractPartyEF, Domain.Entities.Core.CRUContractPartyHistory>().ReverseMap();
            // Party and party history are mapped directly between domain types, as contracts are.
            CreateMap<Domain.Entities.Core.CRUContractParty, Domain.Entities.Core.CRUContractPartyHistory>().ReverseMap();
            CreateMap<CRUContractPartyHistoryEF, Domain.Entities.Core.CRUContractPartyHistory>().ReverseMap();
            CreateMap<CRUContractChangeEF, Pelbefen.Domain.Entities.Core.CRUContractChange>().ReverseMap();
            CreateMap<CRUContractChangeEF, Pelbefen.Domain.Entities.Core.CRUContractChangeHistory>().ReverseMap();
            // Changes follow the same current/history pattern as contracts and parties, with EF,
            // domain and history maps for each.
            CreateMap<Pelbefen.Domain.Entities.Core.CRUContractChange, Pelbefen.Domain.Entities.Core.CRUContractChangeHistory>().ReverseMap();
            CreateMap<CRUContractChangeHistoryEF, Pelbefen.Domain.Entities.Core.CRUContractChangeHistory>().ReverseMap();
            // The project is mapped both ways by name, with no members ignored.
            CreateMap<ProjectEF, Pelbefen.Domain.Entities.Core.Project>().ReverseMap();
        }
    }
}
