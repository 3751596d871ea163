/*
 * Declares the AutoMapper mappings that the web console uses to move core, help-desk, scheduling,
 * access-level and agent records between the service layer and its forms. Most sections follow one
 * path: a service DTO maps to a view model for display, and the edited view model maps to a create
 * or update command for saving. Where the two sides differ in shape, members are renamed,
 * flattened from nested objects, ignored, or converted between time spans and date-times and
 * between lists and flag bitmasks. All maps are added to the same partial Profile, and the method
 * ends by registering the data-import mappings on that profile.
 */
using System;
using AutoMapper;
using DNTCaptcha.Core;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;
using Pelbefen.Shared;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.CRUContract;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.DocumentStatus;
using Pelbefen.Web.Console.Models.Core.DocumentType;
using Pelbefen.Web.Console.Models.Core.FileRepository;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.Core.NotificationQueue;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.Console.Models.Core.OrganizationType;
using Pelbefen.Web.Console.Models.Core.PersonDuties;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Models.Core.Permission;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.PersonAbsences;
using Pelbefen.Web.Console.Models.Core.PersonAbsenceType;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Models.Core.ScheduleDefinition;
using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentStatus;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.NotificationQueue;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationType;
using Pelbefen.Web.DTO.Core.PersonDuty;
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.PersonAbsence;
using Pelbefen.Web.DTO.Core.PersonAbsenceType;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.Core.Tags.Commands;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueTag;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Core.EventDefinition;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;
using Pelbefen.Web.DTO.Settings.Translation;


namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
		/// <summary>
		/// Registers the console's form-model mappings for core records: service DTOs to view
		/// models for display, and view models to create/update commands for saving. Each
		/// source/destination pair may be registered only once in a profile. A pair that is
		/// registered twice makes AutoMapper configuration validation report a duplicate.
		/// </summary>
		private void MapCoreObjects()
        {
            #region Contact
            // The contact form mirrors the DTO by property name in both directions.
            CreateMap<ContactDto, ContactVM>().ReverseMap();
            // Only the form to update-command direction exists for contacts, and it matches by
            // property name. A command property with no matching name on the view model stays at
            // its default.
            CreateMap<ContactVM, Pelbefen.Web.DTO.Core.Contact.Commands.UpdateContactCommand>();
            // Uses the same name matching as the update map, so a property renamed on the view
            // model silently stops reaching both commands.
            CreateMap<ContactVM, Pelbefen.Web.DTO.Core.Contact.Commands.CreateContactCommand>();
            #endregion

            #region Role

            // Roles are mapped one way only. Asking AutoMapper to map a RoleVM back to a RoleDto
            // throws because no such map is registered.
            CreateMap<RoleDto, RoleVM>();


            #endregion

            // The source and destination class names differ, but their members still match by
            // name. ReverseMap registers the VM to DTO direction without needing any renames.
            CreateMap<OrganizationContractBillingRateDto, ContractBillingRateVM>().ReverseMap();

            // Unit multipliers round-trip by name in both directions, the same way as the billing
            // rates above.
            CreateMap<OrganizationContractBillingRateUnitMultiplierDto,
                OrganizationContractBillingRateUnitMultiplierVM>().ReverseMap();

            #region Permission

            // Permissions are only ever displayed. Neither the permission map nor the
            // role-permission map below has a reverse direction.
            CreateMap<PermissionDto, PermissionVM>();
            CreateMap<RolePermissionDto, RolePermissionVM>();

            #endregion

            #region Document
            // Flattens the nested Sender, Recipient, DocumentType and organization objects into
            // flat Id and Name fields. AutoMapper guards member chains in expression MapFrom, so a
            // null Sender gives a default SenderId instead of throwing. CreatedDate is shifted
            // into the server's local time zone. ContractorOrganizations is the only renamed
            // collection, so its element types must be mappable too.
            CreateMap<DocumentDto, DocumentVM>()
                .ForMember(x => x.CreatedDate, y => y.MapFrom(x => x.CreatedDate.ToLocalTime()))
                .ForMember(x => x.SenderId, y => y.MapFrom(x => x.Sender.Id))
                .ForMember(x => x.SenderName, y => y.MapFrom(x => x.Sender.FullName))
                .ForMember(x => x.RecipientId, y => y.MapFrom(x => x.Recipient.Id))
                .ForMember(x => x.RecipientName, y => y.MapFrom(x => x.Recipient.FullName))
                .ForMember(x => x.DocumentTypeName, y => y.MapFrom(x => x.DocumentType.Name))
                .ForMember(x => x.SenderOrganizationId, y => y.MapFrom(x => x.SenderOrganization.Id))
                .ForMember(x => x.SenderOrganizationName, y => y.MapFrom(x => x.SenderOrganization.Name))
                .ForMember(x => x.RecipientOrganizationId, y => y.MapFrom(x => x.RecipientOrganization.Id))
                .ForMember(x => x.ContractorOrganizations, y => y.MapFrom(x => x.ContractorOrganization))
                .ForMember(x => x.RecipientOrganizationName, y => y.MapFrom(x => x.RecipientOrganization.Name));

            // The create and update commands are mapped by matching property names only. The
            // Sender, Recipient and organization IDs must therefore have the same names on the
            // command for them to be carried back.
            CreateMap<Pelbefen.Web.Console.Models.Core.Document.DocumentVM,
                Pelbefen.Web.DTO.Core.Document.Commands.UpdateDocumentCommand>();
            // The create command reads the same flattened IDs as the update command, which is why
            // SenderId and the related fields must keep their names on the view model.
            CreateMap<Pelbefen.Web.Console.Models.Core.Document.DocumentVM,
                Pelbefen.Web.DTO.Core.Document.Commands.CreateDocumentCommand>();
 #endregion

            #region DocumentType

            // The DTO's IconFileResourceId is shown on the form as IconId. The two maps below
            // rename it back, so the icon survives both save paths.
            CreateMap<DocumentTypeDto, DocumentTypeVM>()
                .ForMember(x => x.IconId, y => y.MapFrom(x => x.IconFileResourceId));

            // Without this ForMember, IconId would not match IconFileResourceId by name and the
            // icon would be lost on create.
            CreateMap<Pelbefen.Web.Console.Models.Core.DocumentType.DocumentTypeVM,
                Pelbefen.Web.DTO.Core.DocumentType.DocumentTypeForCreationDto>()

                .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId));
            
            // The update DTO needs the same explicit rename as the creation DTO above.
            CreateMap<Pelbefen.Web.Console.Models.Core.DocumentType.DocumentTypeVM,
                Pelbefen.Web.DTO.Core.DocumentType.DocumentTypeForUpdateDto>()

                .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId));
            #endregion

            #region Document Status
            // Document statuses need no renames, so all three maps rely on matching property
            // names.
            CreateMap<DocumentStatusDto, DocumentStatusVM>();
            // The short Models prefix resolves against the Pelbefen.Web.Console namespace, which
            // picks the console's DocumentStatusVM.
            CreateMap<Models.Core.DocumentStatus.DocumentStatusVM, Pelbefen.Web.DTO.Core.DocumentStatus.CreateDocumentStatusCommand>();
            // Mirrors the create map. Any property added to one command needs a matching name on
            // the view model to be filled.
            CreateMap<Models.Core.DocumentStatus.DocumentStatusVM, Pelbefen.Web.DTO.Core.DocumentStatus.UpdateDocumentStatusCommand>();
            #endregion

            // Cost centers and notification-queue entries are mapped for display only. No command
            // map is registered for either.
            CreateMap<CostCenterDto, CostCenterVM>();

            // Queue entries are copied by name into the view model, with no renames.
            CreateMap<NotificationQueueDto, NotificationQueueVM>();


            #region NotificationTemplate

            // The general template view model takes every matching member. The kind-specific maps
            // below add ignores or renames.
            CreateMap<NotificationTemplateDto, NotificationTemplateVM>();

            // RecipientsList and PlaceHolderFields are skipped, so the caller must fill them after
            // mapping. Ignoring them also keeps configuration validation from reporting them as
            // unmapped.
            CreateMap<NotificationTemplateDto, EmailTemplateParamsVM>()
                .ForMember(x => x.RecipientsList, y => y.Ignore())
                .ForMember(x => x.PlaceHolderFields, y => y.Ignore());

            // SMS templates skip the same two form-only lists as the email map.
            CreateMap<NotificationTemplateDto, SMSTemplateParamsVM>()
                .ForMember(x => x.RecipientsList, y => y.Ignore())
                .ForMember(x => x.PlaceHolderFields, y => y.Ignore());

            // The portal form shows the DTO's Subject as Title. The create and update maps below
            // rename it back.
            CreateMap<NotificationTemplateDto, PortalNotificationTemplateParamsVM>()
                .ForMember(x => x.RecipientsList, y => y.Ignore())
                .ForMember(x => x.PlaceHolderFields, y => y.Ignore())
                .ForMember(x => x.Title, y => y.MapFrom(x => x.Subject));

            // The info-panel template skips the same two lists and needs no renames.
            CreateMap<NotificationTemplateDto, InfoPanelTemplateParamsVM>()
                .ForMember(x => x.RecipientsList, y => y.Ignore())
                .ForMember(x => x.PlaceHolderFields, y => y.Ignore());

            // All four template kinds map into the same create command. Any field a kind does not
            // have is left at its default on the command.
            CreateMap<EmailTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>();

            // SMS fields reach the create command purely by matching names.
            CreateMap<SMSTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>();

            // Renames Title back to Subject. Without it a portal template would be saved with an
            // empty subject.
            CreateMap<PortalNotificationTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>()
                .ForMember(x => x.Subject, y => y.MapFrom(x => x.Title));

            // Info-panel templates save by name, in the same way as email and SMS.
            CreateMap<InfoPanelTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>();

            // The update maps mirror the four create maps one for one, so a change to a kind's
            // create map usually needs the same change here.
            CreateMap<EmailTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>();

            // SMS update is a straight name match, like its create map.
            CreateMap<SMSTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>();

            // Same Title to Subject rename as the portal create map.
            CreateMap<PortalNotificationTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>()
                .ForMember(x => x.Subject, y => y.MapFrom(x => x.Title));

            // Completes the update set. Each template kind now has both a create map and an update
            // map.
            CreateMap<InfoPanelTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>();

            #endregion

            #region TaskSchedulerDefinition

            // Folds the selected lists into the DTO's packed fields. Days of the month are ORed
            // into one DaysOfTheMonth flag, and weekdays into an int bitmask (values 1 and 4 give
            // 5). Null or empty lists give 0 through the Aggregate seed. MonthIndex keeps only the
            // first selected month as an int, and any other months are dropped; null or empty
            // gives 0.
            CreateMap<RecurenceOptionsVM, RecurenceOptionsDto>()
                .ForMember(x => x.DaysOfMonth, y => y.MapFrom(x => x.DaysOfMonth == null ? (DaysOfTheMonth)0 : x.DaysOfMonth.Aggregate((DaysOfTheMonth)0, (a, d) => a | d)))
                .ForMember(x => x.DaysOfWeek, y => y.MapFrom(x => x.DaysOfWeek == null ? 0 : x.DaysOfWeek.Aggregate(0, (a, d) => a | (int)d)))
                .ForMember(x => x.MonthIndex, y => y.MapFrom(x => x.MonthIndexes == null ? 0 : x.MonthIndexes.Select(m => (int)m).FirstOrDefault()));

            // Unpacks the DTO for the form. Every DaysOfTheMonth value that HasFlag finds is
            // listed. Every weekday whose bits overlap the mask is listed, so a mask of 5 returns
            // the days with values 1 and 4. MonthIndex 0 or below gives an empty list, and any
            // positive value gives a one-month list. This reverses the first-month-only rule
            // above.
            CreateMap<RecurenceOptionsDto, RecurenceOptionsVM>()
                .ForMember(x => x.DaysOfMonth, y => y.MapFrom(x => Enum.GetValues<DaysOfTheMonth>().Where(d => x.DaysOfMonth.HasFlag(d)).ToList()))
                .ForMember(x => x.DaysOfWeek, y => y.MapFrom(x => Enum.GetValues<Dates.Recurring.Day>().Where(d => (x.DaysOfWeek & (int)d) != 0).ToList()))
                .ForMember(x => x.MonthIndexes, y => y.MapFrom(x => x.MonthIndex > 0 ? new List<Dates.Recurring.Month> { (Dates.Recurring.Month)x.MonthIndex } : new List<Dates.Recurring.Month>()));

            // The form edits the time-of-day as a DateTime, so the TimeSpan is added to
            // DateTime.MinValue. For example, 14:30 becomes 14:30 on that first day. A span of 24
            // hours or more moves into a later day, and a negative span would fall below MinValue,
            // which makes the addition throw.
            CreateMap<TaskSchedulerDefinitionDto, TaskSchedulerDefinitionVM>()
                .ForMember(x => x.EventTime, y => y.MapFrom(x => DateTime.MinValue + x.EventTime));
             

            // TimeOfDay removes the date part added on load, so 14:30 on any day is saved back as
            // the 14:30 span.
            CreateMap<TaskSchedulerDefinitionVM, UpdateTaskSchedulerDefinitionCommand>()
                .ForMember(x => x.EventTime, y => y.MapFrom(x => x.EventTime.TimeOfDay));

            // Creation uses the same TimeOfDay conversion, so both commands receive only the time
            // of day.
            CreateMap<TaskSchedulerDefinitionVM, CreateTaskSchedulerDefinitionCommand>()
                .ForMember(x => x.EventTime, y => y.MapFrom(x => x.EventTime.TimeOfDay));

            #endregion TaskSchedulerDefinition

            #region ScheduleDefinition

            // ExcludedDates is never copied from the form by this map, on either command or in the
            // DTO to VM map. Any code that needs it must set it separately.
            CreateMap<ScheduleDefinitionVM, UpdateScheduleDefinitionCommand>()
                .ForPath(x => x.ExcludedDates, y => y.Ignore());

            // Time ranges mirror the DTO in both directions with no conversion, so both sides must
            // use the same time type.
            CreateMap<ScheduleDayTimeRangeDto, TimeRangeVM>().ReverseMap();

            // A null Start or End becomes DateTime.MinValue through GetValueOrDefault, whose
            // TimeOfDay is zero, so an empty field is saved as midnight. DayType is mapped
            // explicitly, by its own name.
            CreateMap<ScheduleDayVM, ScheduleDayDto>()
                .ForMember(x => x.Start, y => y.MapFrom(x => x.Start.GetValueOrDefault().TimeOfDay))
                .ForMember(x => x.End, y => y.MapFrom(x => x.End.GetValueOrDefault().TimeOfDay))
                .ForMember(x => x.DayType, y => y.MapFrom(x => x.DayType));

            // The create command leaves ExcludedDates unset, just as the update command does.
            CreateMap<ScheduleDefinitionVM, CreateScheduleDefinitionCommand>()
                .ForPath(x => x.ExcludedDates, y => y.Ignore());

            // Missing times load as DateTime.MinValue, because a null span becomes TimeSpan.Zero
            // first. A null Start therefore comes back as a zero span on the next save, not as
            // null. AvalaibleDataTypes is left for the caller to fill.
            CreateMap<ScheduleDayDto, ScheduleDayVM>()
                .ForMember(x => x.Start, y => y.MapFrom(x =>  DateTime.MinValue + x.Start.GetValueOrDefault()))
                .ForMember(x => x.End, y => y.MapFrom(x =>  DateTime.MinValue + x.End.GetValueOrDefault()))
                .ForMember(x => x.AvalaibleDataTypes, y => y.Ignore());

            // The form's ExcludedDates stays at its default after loading, which matches the two
            // command maps above.
            CreateMap<ScheduleDefinitionDto, ScheduleDefinitionVM>()
                .ForMember(x => x.ExcludedDates, y => y.Ignore());

            #endregion ScheduleDefinition

            #region FormDefinition
            // Form definitions round-trip by name in both directions.
            CreateMap<FormDefinitionDto, FormDefinitionVM>().ReverseMap();
            #endregion

            #region FormAttribute
            // This form to DTO direction has no ForMember, so Required does not match
            // AttributeRequired by name here, unlike the DTO to form map further down.
            CreateMap<FormAttributeVM, FormAttributeDto>();
            // ReverseMap lets tabs load into and save from this view model with the same name
            // matching.
            CreateMap<FormAttributeTabVM, FormAttributeTabDto>().ReverseMap();
            // The fully qualified names separate this FormAttributeTabVM from the one in the CMDB
            // FormAttribute namespace that is mapped on the line above.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.FormAttributeTab.FormAttributeTabVM, Pelbefen.Web.DTO.Core.FormAttribute.Commands.CreateFormAttributeTabCommand>().ReverseMap();
            // The help-desk tab view model also maps from the update command, because ReverseMap
            // registers the command to form direction as well.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.FormAttributeTab.FormAttributeTabVM, Pelbefen.Web.DTO.Core.FormAttribute.Commands.UpdateFormAttributeTabCommand>().ReverseMap();
            #endregion

            #region AttributeDefinition

            // Attribute definitions map from the form to the DTO only.
            CreateMap<AttributeDefinitionVM, AttributeDefinitionDto>();

            // Flattens the selected Attribute into its Id and renames Required to
            // AttributeRequired for the manipulation DTO. A null Attribute gives a default
            // AttributeId instead of throwing.
            CreateMap<FormAttributeVM, FormAttributeForManipulationDto>()
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id))
                .ForMember(x => x.AttributeRequired, y => y.MapFrom(x => x.Required));

            // Loading renames AttributeRequired back to Required. Other members match by name.
            CreateMap<FormAttributeDto, FormAttributeVM>()
                .ForMember(x => x.Required, y => y.MapFrom(x => x.AttributeRequired));

            // The value form also lifts DataType from the nested Attribute, so a DTO without an
            // Attribute gives a default DataType.
            CreateMap<FormAttributeDto, FormAttributeValueVM>()
                .ForMember(x => x.Required, y => y.MapFrom(x => x.AttributeRequired))
                .ForMember(x => x.DataType, y => y.MapFrom(x => x.Attribute.DataType));

            // Asset CI-type attributes fill the same value form, using the same two member rules
            // as plain form attributes.
            CreateMap<AssetCITypeFormAttributeDto, FormAttributeValueVM>()
                .ForMember(x => x.Required, y => y.MapFrom(x => x.AttributeRequired))
                .ForMember(x => x.DataType, y => y.MapFrom(x => x.Attribute.DataType));

            #endregion

            #region FileRepository

            // File repositories save through the update command by name. The DTO map below works
            // in both directions.
            CreateMap<FileRepositoryVM, UpdateFileRepositoryCommand>();
            // With ReverseMap, the same view model serves both loading and posting the DTO.
            CreateMap<FileRepositoryVM, FileRepositoryDto>().ReverseMap();
            // Physical path settings round-trip by name.
            CreateMap<PhysicalPathConfigurationVM, PhysicalPathConfigurationDto>().ReverseMap();

            #endregion FileRepository

            #region Settings

            // Security and issue-confirmation settings are edited directly as their DTOs, with
            // both directions matched by name.
            CreateMap<Models.Settings.SecurityConfigurationVM, SecurityConfigurationDto>().ReverseMap();
            // No renames, so any member added to the settings DTO needs the same name on the view
            // model to be edited.
            CreateMap<Models.Settings.IssueConfirmationConfigurationVM, IssueConfirmationConfigurationDto>().ReverseMap();
			#endregion Settings

            // Parameters is skipped, so it stays empty after mapping unless the caller fills it.
            CreateMap<WidgetDefinitionDto, Models.Core.WidgetDefinition.WidgetDefinitionVM>()
                .ForMember(x => x.Parameters, y => y.Ignore());

            // The list form is read-only and mapped by name.
            CreateMap<WidgetDefinitionListDto, Models.Core.WidgetDefinition.WidgetDefinitionListVM>();

            // Conditions round-trip by name in both directions.
            CreateMap<FormAttributeConditionDto, FormAttributeConditionVM>().ReverseMap();

            // User groups load and save their DTO by name. The two command maps follow.
            CreateMap<UserGroupDto, UserGroupVM>().ReverseMap();

            // The create command is filled by matching names from the group form.
            CreateMap<Models.Core.UserGroup.UserGroupVM, Pelbefen.Web.DTO.Core.UserGroup.Commands.CreateUserGroupCommand>();

            // The update command uses the same name matching as the create command.
            CreateMap<Models.Core.UserGroup.UserGroupVM, Pelbefen.Web.DTO.Core.UserGroup.Commands.UpdateUserGroupCommand>();

            #region Access Level

            // Every access-level rule type shares one DTO. Each ReverseMap lets that rule's
            // parameter form both load from and save to the DTO. The Dto to VM direction maps only
            // the properties that the specific VM declares.
            CreateMap<UserConditionalDataAccessLevelDto, IssueWitchCategoryDataAccessLevelParamsVM>().ReverseMap();
            // Every line in this block follows the pattern described above. Adding a new rule type
            // takes one more such line for its parameter form.
            CreateMap<UserConditionalDataAccessLevelDto, IssueWitchCostCenterDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWitchAssigneeGroupDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWitchOrganizationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithReporterLocationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithReporterDepartmentDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithReporterLocationStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithReporterOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithReporterCompanyDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithSubordinateDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithUserGroupMemberDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueCategoryDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithAssigneeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, KnowledgeBasePostWithStatusDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, KnowledgeBasePostWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, KnowledgeBaseDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ReportsDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DatabaseConnectionDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, NetworkDefinitionDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DomainControllerDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithOrganizationalStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithLocationStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithSubordinateDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemWithOrganizationalStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, UserGroupDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemRelationWithSubordinateDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemRelationWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemRelationWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemRelationWithIssueDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, CIRelationWithCIConnectedToMeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueCommentTemplateDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentWithSubordinateDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentWithDepartmentDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentWithOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, DocumentTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ContactDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, OrganizationTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, OrganizationalStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, LocationStructureDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AssetWithOrganizationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, PrintoutDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, MenuCustomActionDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, PersonWithOrganizationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, PersonWithOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AbsenceTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ConfigurationItemWithOrganizationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, OrganizationWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, WidgetDefinitionDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AbsenceDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AnnouncementDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, AnnouncementWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ReportWithAuthorOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, ReportWithUserDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, UserGroupFromOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            // Saving goes through the shared base form model, so only the properties declared on
            // BaseDataAccessLevelParamsVM reach the command. Fields that exist only on a derived
            // type are not carried unless they are mapped there.
            CreateMap<BaseDataAccessLevelParamsVM, UpdateUserConditionalDataAccessLevelCommand>().ReverseMap();
            // ReverseMap here also registers command to base-form maps, so a command can be loaded
            // back into BaseDataAccessLevelParamsVM.
            CreateMap<BaseDataAccessLevelParamsVM, CreateUserConditionalDataAccessLevelCommand>().ReverseMap();
            // The rule-type maps carry on after the command maps. The order of registration within
            // a profile does not change the result.
            CreateMap<UserConditionalDataAccessLevelDto, ProtocolDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithPriorityDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithStatusDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, IssueWithTypeDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, WorkLogDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, WorkLogWithAuthorInUserGroupDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, WorkLogWithAuthorOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, RuleDefinitionDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, CRUContractWithDepartmentDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, CRUContractWithLocationDataAccessLevelParamsVM>().ReverseMap();
            CreateMap<UserConditionalDataAccessLevelDto, CRUContractWithOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();
            // This is the last rule-type map in the block.
            CreateMap<UserConditionalDataAccessLevelDto, DesktopAgentWithOrganizationalUnitDataAccessLevelParamsVM>().ReverseMap();



            #region Access Group
            // Access groups map both ways between the form and each command, so a command can also
            // be shown back in the form.
            CreateMap<UserConditionalDataAccessGroupVM, CreateUserConditionalDataAccessGroupCommand>().ReverseMap();
            // The update map is a mirror of the create map.
            CreateMap<UserConditionalDataAccessGroupVM, UpdateUserConditionalDataAccessGroupCommand>().ReverseMap();
            #endregion

            #endregion


            #region PersonAbsenceType

            // Absence types round-trip with their DTO. The command maps are registered in a later
            // section of this method.
            CreateMap<PersonAbsenceTypeDto, PersonAbsenceTypeVM>().ReverseMap();

            #endregion PersonAbsenceType

            #region PersonAbsence

            // Absences load and post their DTO by name. The create and update commands below are
            // filled from the same form.
            CreateMap<PersonAbsenceDto, PersonAbsenceVM>().ReverseMap();
            // The create command takes only the form members whose names match.
            CreateMap<PersonAbsenceVM, CreatePersonAbsenceCommand>();
            // Saving an update matches by name, like creation.
            CreateMap<PersonAbsenceVM, UpdatePersonAbsenceCommand>();

            #endregion PersonAbsence

            #region NEW PERSONABSENCETYPE
            // These are the command maps for absence types, registered apart from the absence-type
            // DTO map above.
            CreateMap<PersonAbsenceTypeVM, CreatePersonAbsenceTypeCommand>();
            // Updating an absence type uses the same name matching.
            CreateMap<PersonAbsenceTypeVM, UpdatePersonAbsenceTypeCommand>();
            // The list view for absence types is mapped for display only.
            CreateMap<PersonAbsenceTypeListDto, Models.Core.PersonAbsenceType.PersonAbsenceTypeListVM>();
            #endregion

            #region PersonDuty

            // Duties load and post their DTO by name, and both commands below are filled from the
            // same form.
            CreateMap<PersonDutyDto, PersonDutyVM>().ReverseMap();
            // Creating a duty copies only the members whose names match the command.
            CreateMap<PersonDutyVM, CreatePersonDutyCommand>();
            // Updating a duty uses the same name matching.
            CreateMap<PersonDutyVM, UpdatePersonDutyCommand>();

            #endregion PersonDuty

            #region Tags
            // Tags and issue tags round-trip with their DTOs, and the tag form is also saved
            // through the two tag commands below.
            CreateMap<TagDto, TagVM>().ReverseMap();
            // Issue tags use the same by-name round trip.
            CreateMap<IssueTagDto, IssueTagVM>().ReverseMap();
            // The tag create command is filled from the tag form by name.
            CreateMap<TagVM, CreateTagCommand>();
            // The tag update command is filled by name as well.
            CreateMap<TagVM, UpdateTagCommand>();
            // Inline tags round-trip by name.
            CreateMap<TagInlineDto, TagInlineVM>().ReverseMap();
            #endregion

            #region AgentEventDefinition
            // Event definitions round-trip with their DTO by name.
            CreateMap<EventDefinitionDto, Models.Core.EventDefinitionVM>().ReverseMap();
            #endregion

            #region Agent
            // Conditional groups load and post their DTO by name.
            CreateMap<AgentConditionalGroupDto, AgentConditionalGroupVM>().ReverseMap();
            // The mapping runs from command to form, and ReverseMap supplies the form to command
            // direction the controller uses for saving.
            CreateMap<CreateAgentConditionalGroupCommand, AgentConditionalGroupVM>().ReverseMap();
            // Update follows the same command to form plus ReverseMap pattern as create.
            CreateMap<UpdateAgentConditionalGroupCommand, AgentConditionalGroupVM>().ReverseMap();
            #endregion

            #region Agent Action Definition
            // Inline action definitions round-trip with their DTO by name.
            CreateMap<AgentActionDefinitionDto, AgentActionDefinitionInlineVM>().ReverseMap();
            #endregion

            #region Command
            // Only the members declared on the base parameter model are mapped into the commands.
            // Derived action types rely on these names to match.
            CreateMap<BaseAgentActionDefinitionParamsVM, CreateAgentActionDefinitionCommand>();
            // The update command gets the same base-model-only mapping as the create command.
            CreateMap<BaseAgentActionDefinitionParamsVM, UpdateAgentActionDefinitionCommand>();
            #endregion

            // Contract parties and changes are mapped for display only. No reverse or command map
            // is registered for them here.
            CreateMap<CRUContractPartyDto, CRUContractPartyVM>();
            // Contract changes copy by name into their view model.
            CreateMap<CRUContractChangeDto, CRUContractChangeVM>();
            // Data-import mappings are registered in a separate method on this same partial
            // profile.
            MapDataFileImport();
}
    }
}
