/*
 * Registers AutoMapper type maps that turn web commands and DTOs into domain entities, and
 * entities into DTOs or business objects, inside one Profile that is split across partial class
 * files. MapCoreObjects registers a few maps itself and then calls a fixed list of section
 * methods, so one call to it fills the profile with the core maps. Every section method shown here
 * only calls CreateMap, so all their maps collect in this profile's configuration. Command maps
 * mostly copy members that match by name. ForPath builds stub related objects from foreign-key
 * ids, and Ignore keeps chosen members untouched.
 */
using System.Linq;
using AutoMapper;
using Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.PersonDuties;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using CMDBPerson = Pelbefen.Web.DTO.CMDB.Person;
using CreatePersonCommand = Pelbefen.Web.DTO.CMDB.Person.Commands.CreatePersonCommand;
using UpdatePersonCommand = Pelbefen.Web.DTO.CMDB.Person.Commands.UpdatePersonCommand;
using MappedPersonCommand = Pelbefen.Web.DTO.CMDB.Person.Commands.CreatePersonCommand;
using MappedPersonUpdateCommand = Pelbefen.Web.DTO.CMDB.Person.Commands.UpdatePersonCommand;
using PersonDto = Pelbefen.Web.DTO.Core.Person.PersonDto;
using PersonListDto = Pelbefen.Web.DTO.Core.Person.PersonListDto;

namespace Pelbefen.BusinessLogic.Helpers
{
    using Pelbefen.Domain.Entities;
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Registers the CIRelationTypeAttribute maps. Only the create-command map needs explicit
        /// paths, because its related objects arrive as bare ids.
        /// </summary>
        private void MapCMDBCIRelationTypeAttribute()
        {
            // Both directions: the relation type's attribute list answers with the DTO, whose
            // CIRelationTypeId is flattened from CIRelationType.Id.
            CreateMap<Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.CIRelationTypeAttributeDto, Pelbefen.Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>();
            CreateMap<Pelbefen.Domain.Entities.CMDB.Relations.CIRelationTypeAttribute, Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.CIRelationTypeAttributeDto>();
            // ForPath creates the nested CIRelationType and Attribute objects on the new entity
            // and sets only their Id. For example, CIRelationTypeId 5 and AttributeId 9 give
            // CIRelationType.Id = 5 and Attribute.Id = 9, and the other members of those objects
            // stay as a new instance has them.
            CreateMap<Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands.CreateCIRelationTypeAttributeCommand, Pelbefen.Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>()
                .ForPath(x => x.CIRelationType.Id, y => y.MapFrom(x => x.CIRelationTypeId))
                .ForPath(x => x.Attribute.Id, y => y.MapFrom(x => x.AttributeId));
        }

        /// <summary>
        /// Registers two permit maps: outward to its DTO, and inward from the create command only.
        /// There is no update-command or DTO-to-entity map for permits here.
        /// </summary>
        private void MapCMDBCIRelationPermit()
        {
            CreateMap<Pelbefen.Domain.Entities.CMDB.Relations.CIRelationPermit, Pelbefen.Web.DTO.CMDB.CIRelationPermit.CIRelationPermitDto>();
            // The three ids become stubs for the parent CI type, child CI type and relation type,
            // each holding only its Id. The mapper itself loads none of those objects.
            CreateMap<Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands.CreateCIRelationPermitCommand, Pelbefen.Domain.Entities.CMDB.Relations.CIRelationPermit>()
                .ForPath(x => x.ParentCIType.Id, y => y.MapFrom(x => x.ParentCITypeId))
                .ForPath(x => x.ChildCIType.Id, y => y.MapFrom(x => x.ChildCITypeId))
                .ForPath(x => x.RelationType.Id, y => y.MapFrom(x => x.RelationTypeId));
        }

        /// <summary>
        /// Entry point for the core maps. It registers a few maps directly and then calls the
        /// section methods in a fixed order, and each call adds its maps to this same profile.
        /// </summary>
        private void MapCoreObjects()
        {
            // ReverseMap also lets DralaDexDto map back onto DralaDex, so members that
            // match by name on the DTO are copied onto the entity.
            CreateMap<DralaDex, Pelbefen.Web.DTO.Common.DralaDexDto>().ReverseMap();
            // Runtime audit data maps both ways between the entity and its business object.
            CreateMap<Pelbefen.Domain.Entities.Audits.AuditWebhostRuntime, Pelbefen.BusinessLogic.Core.Models.AuditWebhostRuntimeBO>().ReverseMap();

            // Audits
            CreateMap<Pelbefen.Domain.Entities.Audits.AuditTransaction, Pelbefen.BusinessLogic.Core.Models.AuditTransactionBO>();
            // The audit transaction and detail maps are one-way, entity to business object. No map
            // from these BOs back to the entities is registered here.
            CreateMap<Pelbefen.Domain.Entities.Audits.AuditDetailDO, Pelbefen.BusinessLogic.Core.Models.AuditDetailBO>();

            // Translations
            CreateMap<Pelbefen.Domain.Entities.Translations.Translation, Pelbefen.Web.DTO.Settings.Translation.TranslationDto>()
                .ReverseMap();
            // Translation entries, like translations, map both ways.
            CreateMap<Pelbefen.Domain.Entities.Translations.TranslationEntryDO, Pelbefen.Web.DTO.Settings.Translation.TranslationEntryDto>()
                .ReverseMap();
            // The create and update tag commands both map onto Tag by matching member names. Tags
            // and issue tags map outward only.
            CreateMap<Pelbefen.Web.DTO.Core.Tags.Commands.CreateTagCommand, Pelbefen.Domain.Entities.Tags.Tag>();
            CreateMap<Pelbefen.Web.DTO.Core.Tags.Commands.UpdateTagCommand, Pelbefen.Domain.Entities.Tags.Tag>();
            CreateMap<Pelbefen.Domain.Entities.Tags.IssueTag, Pelbefen.Web.DTO.HelpDesk.IssueTag.IssueTagDto>();
            CreateMap<Pelbefen.Domain.Entities.Tags.Tag, Pelbefen.Web.DTO.Core.Tags.TagDto>();

            // File resources map both ways between entity and DTO.
            CreateMap<Pelbefen.Domain.Entities.FileResource, Pelbefen.Web.DTO.Core.FileResource.FileResourceDto>()
                .ReverseMap();
            MapProjectObjects();
            MapCorePerson();
            MapCoreUser();
            MapCoreOrganization();
            MapCoreOrganizationType();
            MapCoreOrganizationalStructure();
            MapCoreLocationStructure();
            MapCoreOrganizationalPerson();
            MapCoreOrganizationalContractBillingRate();
            MapDataSources();
            MapDataFileImport();
            MapCredentialsDefinitions();
            MapCoreContactObjects();
            MapCoreRoles();
            MapCoreNotifications();
            MapCoreScheduler();
            MapCoreFormObjects();
            MapCoreDashboardObjects();
            MapConditionalGroupObjects();
            MapPersonAbsences();
            MapPersonDuty();
            MapAgentConditionalGroup();
            MapAgentActionDefinition();
        }

        /// <summary>
        /// Absence and absence-type commands map onto their entities by member names. Each entity
        /// maps outward to its DTO, and no DTO maps back.
        /// </summary>
        private void MapPersonAbsences()
        {
            CreateMap<PersonAbsence, Pelbefen.Web.DTO.Core.PersonAbsence.PersonAbsenceDto>();
            CreateMap<CreatePersonAbsenceTypeCommand, PersonAbsenceType>();
            CreateMap<UpdatePersonAbsenceTypeCommand, PersonAbsenceType>();
            CreateMap<CreatePersonAbsenceCommand, PersonAbsence>();
            CreateMap<UpdatePersonAbsenceCommand, PersonAbsence>();
            CreateMap<PersonAbsenceType, Pelbefen.Web.DTO.Core.PersonAbsenceType.PersonAbsenceTypeDto>();
        }

        /// <summary>
        /// Follows the absence pattern: create and update commands map inward, and the entity maps
        /// outward to its DTO.
        /// </summary>
        private void MapPersonDuty()
        {
            CreateMap<PersonDuty, Pelbefen.Web.DTO.Core.PersonDuty.PersonDutyDto>();
            CreateMap<CreatePersonDutyCommand, PersonDuty>();
            CreateMap<UpdatePersonDutyCommand, PersonDuty>();
        }

        /// <summary>
        /// Only command-to-entity maps are registered for access levels and groups. Nothing here
        /// maps these entities back out to DTOs.
        /// </summary>
        private void MapConditionalGroupObjects()
        {
            CreateMap<CreateUserConditionalDataAccessLevelCommand, Pelbefen.Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>();
            CreateMap<UpdateUserConditionalDataAccessLevelCommand, Pelbefen.Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>();
            CreateMap<CreateUserConditionalDataAccessGroupCommand, Pelbefen.Domain.Entities.AccessLevels.UserConditionalDataAccessGroup>();
            CreateMap<UpdateUserConditionalDataAccessGroupCommand, Pelbefen.Domain.Entities.AccessLevels.UserConditionalDataAccessGroup>();
        }

        private void MapCoreDashboardObjects()
        {
            // Title is ignored on both widget command maps. A new WidgetDefinition keeps the Title
            // it is constructed with, and mapping an update command onto a loaded definition
            // leaves its Title unchanged.
            CreateMap<CreateWidgetDefinitionCommand, Pelbefen.Domain.Entities.Dashboards.WidgetDefinition>().ForMember(x => x.Title, y =>
            {
                y.Ignore();
            });
            CreateMap<UpdateWidgetDefinitionCommand, Pelbefen.Domain.Entities.Dashboards.WidgetDefinition>().ForMember(x => x.Title, y =>
          {
              y.Ignore();
          });
            CreateMap<Pelbefen.Domain.Entities.Dashboards.WidgetDefinition, Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto>();

            CreateMap<CreateDashboardCommand, Dashboard>();
            CreateMap<UpdateDashboardCommand, Dashboard>();

            // Dashboard widgets map both ways, unlike the dashboard itself, which maps only
            // outward to DashboardDto.
            CreateMap<Pelbefen.Web.DTO.Core.Dashboards.DashboardWidgetDto, Pelbefen.Domain.Entities.Dashboards.DashboardWidget>().ReverseMap();
            CreateMap<Pelbefen.Domain.Entities.Dashboards.Dashboard, Pelbefen.Web.DTO.Core.Dashboards.DashboardDto>();
            CreateMap<Pelbefen.Domain.Entities.Dashboards.DashboardUserConditionalGroup, Pelbefen.Web.DTO.Core.Dashboards.DashboardUserConditionalGroupDto>();
            CreateMap<Pelbefen.Domain.Entities.Dashboards.DashboardIssueCategory, Pelbefen.Web.DTO.Core.Dashboards.DashboardIssueCategoryDto>();
        }

        private void MapCoreScheduler()
        {
            CreateMap<CreateTaskSchedulerDefinitionCommand, Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>();
            CreateMap<UpdateTaskSchedulerDefinitionCommand, Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>();

            CreateMap<Pelbefen.Web.DTO.Core.ScheduleDefinition.ScheduleDayTimeRangeDto, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDayTimeRange>().ReverseMap();
            // Each value in the command's ExcludedDates is wrapped in a new ScheduleExcludedDay
            // with only Date set. For example, a command with two dates yields two
            // ScheduleExcludedDay objects, one per date.
            CreateMap<CreateScheduleDefinitionCommand, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDefinition>()
                .ForPath(x => x.ExcludedDates, x => x.MapFrom(x => x.ExcludedDates.Select(y => new Domain.Entities.Core.Schedule.ScheduleExcludedDay() { Date = y })));
            // The update map builds ExcludedDates the same way, so the excluded days come from
            // freshly created objects rather than the entity's existing ones.
            CreateMap<UpdateScheduleDefinitionCommand, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDefinition>()
                .ForPath(x => x.ExcludedDates, x => x.MapFrom(x => x.ExcludedDates.Select(y => new Domain.Entities.Core.Schedule.ScheduleExcludedDay() { Date = y })));
            // Schedule days map only from DTO to entity, while day time ranges map both ways.
            CreateMap<Pelbefen.Web.DTO.Core.ScheduleDefinition.ScheduleDayDto, Pelbefen.Domain.Entities.Core.Schedule.ScheduleDay>();

            // Recurrence options map both ways between DTO and entity.
            CreateMap<Pelbefen.Web.DTO.Core.TaskSchedulerDefinition.RecurenceOptionsDto, Pelbefen.Domain.Entities.Core.TaskScheduler.RecurenceOptions>().ReverseMap();
        }

        /// <summary>
        /// Role commands map inward, while Role and Permission map outward only. Of these, only
        /// RolePermission also maps back from its DTO.
        /// </summary>
        private void MapCoreRoles()
        {
            CreateMap<CreateRoleCommand, Role>();
            CreateMap<UpdateRoleCommand, Role>();
            CreateMap<Domain.Entities.Roles.Role, Web.DTO.Core.Role.RoleDto>();
            CreateMap<RolePermission, Web.DTO.Core.Role.RolePermissionDto>().ReverseMap();
            CreateMap<Permission, Web.DTO.Core.Permission.PermissionDto>();
        }

        private void MapCorePerson()
        {
            // Person maps outward to both a full DTO and a list DTO. The MappedPersonCommand and
            // MappedPersonUpdateCommand aliases name the same types as CreatePersonCommand and
            // UpdatePersonCommand.
            CreateMap<Domain.Entities.Users.Person, PersonDto>();
            CreateMap<Domain.Entities.Users.Person, PersonListDto>();
            // OrganizationPerson, UserIdentity and DralaDexId are skipped, so a create
            // command cannot set them; they stay at their defaults until set separately.
            CreateMap<MappedPersonCommand, Domain.Entities.Users.Person>()
                .ForMember(x => x.OrganizationPerson, y => y.Ignore())
                .ForMember(x => x.UserIdentity, y => y.Ignore())
                .ForMember(x => x.DralaDexId, y => y.Ignore())
                ;
            // The same three members are ignored on update, so mapping a command onto a loaded
            // Person keeps its current OrganizationPerson, UserIdentity and DralaDexId.
            CreateMap<MappedPersonUpdateCommand, Domain.Entities.Users.Person>()
                .ForMember(x => x.OrganizationPerson, y => y.Ignore())
                .ForMember(x => x.UserIdentity, y => y.Ignore())
                .ForMember(x => x.DralaDexId, y => y.Ignore())
                ;
            // Deputy managers map outward to their DTO only.
            CreateMap<Domain.Entities.Users.DeputyManager, Web.DTO.Core.DeputyManager.DeputyManagerDto>();

        }
    }
}
