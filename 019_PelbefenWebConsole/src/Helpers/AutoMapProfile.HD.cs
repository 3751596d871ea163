/*
 * Registers the help-desk part of an AutoMapper profile in two directions. DTO types are mapped to
 * console view models for display, and view models are mapped to create and update command
 * objects. Most pairs rely on AutoMapper's convention of copying members whose names match.
 * ForMember entries handle members that are renamed, flattened from a related object, defaulted
 * when that object is null, or converted between text and a typed value. ReverseMap adds the
 * inverse map where a view model must also go back into its DTO. Every registration sits in
 * MapHDObjects, which ends by calling MapKnowledgeBaseObjects so those maps are registered in the
 * same pass.
 */
using AutoMapper;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentType;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.HelpDesk.IssueFormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueImpact;
using Pelbefen.Web.Console.Models.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriorityMatrix;
using Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext;
using Pelbefen.Web.Console.Models.HelpDesk.IssueSLA;
using Pelbefen.Web.Console.Models.HelpDesk.IssueSLAHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate;
using Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;
using Pelbefen.Web.Console.Models.HelpDesk.JiraIssuePriority;
using Pelbefen.Web.Console.Models.HelpDesk.JiraProject;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.SLACondition;
using Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.HelpDesk.CommunicationChannel;
using Pelbefen.Web.Console.Models.HelpDesk.Announcement;
using Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory;
using Pelbefen.Web.Console.Models.UserManagement.UserCondition;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.UserManagement;


using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.HelpDesk.IssueSLA;
using Pelbefen.Web.DTO.HelpDesk.IssueSLAHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.DTO.HelpDesk.JiraProject;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions;

using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using CMDB = Pelbefen.Web.Console.Models.CMDB;
using Core = Pelbefen.Web.Console.Models.Core;
using IssueCommentTemplate_Commands = Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using IssueCommentType_Commands = Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using IssueCategory_Commands = Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using IssueType_Commands = Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using IssueStatus_Commands = Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;
using IssuePriority_Commands = Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;
using IssuePriorityMatrix_Commands = Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;
using IssueImpact_Commands = Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using IssueUrgency_Commands = Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using CommunicationChannel_Commands = Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using WorkLogType_Commands = Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using IssueRelationContext_Commands = Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;
using RuleDefinition_Commands = Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using RuleActionDefinition_Commands = Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using RuleConditionDefinition_Commands = Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using CMDB_RuleConditions = Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using SLADefinition_Commands = Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;
using IssueFormDefinition_Commands = Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;
using IssueCommentTemplateCondition_Commands = Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using IssueWorkLog_Commands = Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Announcement_Commands = Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;
using FormAttributeCondition_Commands = Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using IssueTemplate_Commands = Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;
using Person_Commands = Pelbefen.Web.DTO.Core.Person.Commands;
using ServiceCategory_Commands = Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// AutoMapper Profile HelpDesk
/// </summary>
public partial class AutoMapProfile : Profile
{

    /// <summary>
    /// Map Help Desk Objects
    /// </summary>
    private void MapHDObjects()
    {
        // Flattens an issue and its related objects into display fields. Each name reads from a
        // navigation object and becomes an empty string when that object is null, instead of
        // failing on the dereference; a present object with a null name still passes null through.
        // Group names prefer DisplayName and fall back to Name only when DisplayName is null. For
        // example, an AssigneeGroup with DisplayName null and Name "Support" gives "Support", one
        // with DisplayName "" keeps "", and no AssigneeGroup gives "". CategoryId needs its own
        // entry because it comes from IssueCategoryId, a differently named member.
        CreateMap<IssueDto, IssueVM>()
            .ForMember(x => x.CategoryId, y => y.MapFrom(x => x.IssueCategoryId))
            .ForMember(x => x.CategoryName, y => y.MapFrom(x => x.IssueCategory != null ? x.IssueCategory.NameTranslated : ""))
            .ForMember(x => x.CategoryFullPathName, y => y.MapFrom(x => x.IssueCategory != null ? x.IssueCategory.FullPathNameTranslated : ""))
            .ForMember(x => x.IssueImpactId, y => y.MapFrom(x => x.IssueImpactId))
            .ForMember(x => x.ImpactName, y => y.MapFrom(x => x.IssueImpact != null ? x.IssueImpact.NameTranslated : ""))
            .ForMember(x => x.IssueUrgencyId, y => y.MapFrom(x => x.IssueUrgencyId))
            .ForMember(x => x.UrgencyName, y => y.MapFrom(x => x.IssueUrgency != null ? x.IssueUrgency.NameTranslated : ""))
            .ForMember(x => x.IssueStatusId, y => y.MapFrom(x => x.IssueStatusId))
            .ForMember(x => x.StatusName, y => y.MapFrom(x => x.IssueStatus != null ? x.IssueStatus.NameTranslated : ""))
            .ForMember(x => x.IssuePriorityId, y => y.MapFrom(x => x.IssuePriorityId))
            .ForMember(x => x.PriorityName, y => y.MapFrom(x => x.IssuePriority != null ? x.IssuePriority.NameTranslated : ""))
            .ForMember(x => x.ReporterName, y => y.MapFrom(x => x.Reporter != null ? x.Reporter.FullName : ""))
            .ForMember(x => x.AuthorName, y => y.MapFrom(x => x.Author != null ? x.Author.FullName : ""))
            .ForMember(x => x.AssigneeGroupName, y => y.MapFrom(x => x.AssigneeGroup != null ? (x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name) : ""))
            .ForMember(x => x.ObserverGroupName, y => y.MapFrom(x => x.ObserverGroup != null ? (x.ObserverGroup.DisplayName ?? x.ObserverGroup.Name) : ""))
            .ForMember(x => x.ReporterUserGroupName, y => y.MapFrom(x => x.ReporterUserGroup != null ? (x.ReporterUserGroup.DisplayName ?? x.ReporterUserGroup.Name) : ""))
            .ForMember(x => x.CommunicationChannelId, y => y.MapFrom(x => x.CommunicationChannelId))
            .ForMember(x => x.CommunicationChannelName, y => y.MapFrom(x => x.CommunicationChannel != null ? x.CommunicationChannel.NameTranslated : ""))
            ;

        // No overrides here, so only same-named members are copied; a view-model member with no
        // matching DTO member keeps its default value.
        CreateMap<IssueCommentTemplateDto, IssueCommentTemplateVM>();

        // A single view model feeds both the create and the update command by name matching. A
        // member added to the view model reaches a command only if that command declares a member
        // of the same name.
        CreateMap<IssueCommentTemplateVM, IssueCommentTemplate_Commands.CreateIssueCommentTemplateCommand>();
        CreateMap<IssueCommentTemplateVM, IssueCommentTemplate_Commands.UpdateIssueCommentTemplateCommand>();
        // Template conditions are only read into view models here; their create and update
        // commands are filled from BaseConditionParamsVM further down, not from this view model.
        CreateMap<IssueCommentTemplateConditionDto, IssueCommentTemplateConditionVM>();

        // ReverseMap also registers IssueCommentVM to IssueCommentDto, so a comment can be mapped
        // back into its DTO shape under the same name-matching rules.
        CreateMap<IssueCommentDto, IssueCommentVM>().ReverseMap();

        //Issue Comment Type
        CreateMap<IssueCommentTypeDto, IssueCommentTypeVM>().ReverseMap();
        // Besides the two-way DTO map above, the comment-type view model is mapped into separate
        // create and update commands, both by name matching only.
        CreateMap<IssueCommentTypeVM, IssueCommentType_Commands.CreateIssueCommentTypeCommand>();
        CreateMap<IssueCommentTypeVM, IssueCommentType_Commands.UpdateIssueCommentTypeCommand>();

        //Issue Comment Attachment
        CreateMap<IssueCommentAttachmentDto, IssueCommentAttachmentVM>().ReverseMap();

        //Issue SLA
        CreateMap<IssueSLADto, IssueSLAVM>();
        // SLA state and its history are mapped for display only; this method registers no command
        // maps for them.
        CreateMap<IssueSLAHistoryDto, IssueSLAHistoryVM>();

        //Issue Category Mapping
        CreateMap<IssueCategoryDto, IssueCategoryVM>()
            .ForMember(x => x.IconId, y => y.MapFrom(x => x.IconFileResourceId))
            .ForMember(x => x.SystemCategoryCode, y => y.MapFrom(x => x.SystemCategoryCode.HasValue ? x.SystemCategoryCode.ToString() : null))
            ;

        // The view model holds the icon as IconId and the system category code as text, while the
        // commands use IconFileResourceId and the result of ToGuidOrNull. The read map above turns
        // a present code into its ToString text and an absent one into null; this map hands that
        // text to ToGuidOrNull before it reaches the command. The two conversions work as a pair,
        // so a change to the text produced on the read side changes what ToGuidOrNull receives
        // here.
        CreateMap<IssueCategoryVM, IssueCategory_Commands.CreateIssueCategoryCommand>()
            .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId))
            .ForMember(x => x.SystemCategoryCode, y => y.MapFrom(x => x.SystemCategoryCode.ToGuidOrNull()))
            ;
        // Same two overrides as the create map. If one is dropped from either map, name matching
        // takes over and fills IconFileResourceId or SystemCategoryCode only if the view model has
        // a member of that exact name.
        CreateMap<IssueCategoryVM, IssueCategory_Commands.UpdateIssueCategoryCommand>()
            .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId))
            .ForMember(x => x.SystemCategoryCode, y => y.MapFrom(x => x.SystemCategoryCode.ToGuidOrNull()))
            ;

        // Issue Type
        CreateMap<IssueTypeDto, IssueTypeVM>();
        // Issue types go into both commands purely by matching member names.
        CreateMap<IssueTypeVM, IssueType_Commands.CreateIssueTypeCommand>();
        CreateMap<IssueTypeVM, IssueType_Commands.UpdateIssueTypeCommand>();

        //Issue Status Mapping+
        CreateMap<IssueStatusDto, IssueStatusVM>();
        // List DTOs map to separate list view models, so a change to the single-item status map
        // does not carry over to list results.
        CreateMap<IssueStatusListDto, IssueStatusListVM>();
        CreateMap<IssueStatusVM, IssueStatus_Commands.CreateIssueStatusCommand>();
        CreateMap<IssueStatusVM, IssueStatus_Commands.UpdateIssueStatusCommand>();

        // Jira statuses, priorities and projects are mapped only from list DTOs to list view
        // models; nothing here maps them back or into commands.
        CreateMap<JiraIssueStatusListDto, JiraIssueStatusListVM>();
        CreateMap<JiraIssuePriorityListDto, JiraIssuePriorityListVM>();
        CreateMap<JiraProjectListDto, JiraProjectListVM>();

        //Issue Priority Mapping+
        CreateMap<IssuePriorityDto, IssuePriorityVM>();
        // Priorities follow the full pattern: item DTO and list DTO to their view models, then the
        // item view model into both create and update commands.
        CreateMap<IssuePriorityListDto, IssuePriorityListVM>();
        CreateMap<IssuePriorityVM, IssuePriority_Commands.CreateIssuePriorityCommand>();
        CreateMap<IssuePriorityVM, IssuePriority_Commands.UpdateIssuePriorityCommand>();

        //Issue Priority Matrix Mapping+
        CreateMap<IssuePriorityMatrixDto, IssuePriorityMatrixVM>();
        // The priority matrix view model maps only into a create command; no update-command map
        // for it is registered in this method.
        CreateMap<IssuePriorityMatrixVM, IssuePriorityMatrix_Commands.CreateIssuePriorityMatrixCommand>();

        //Issue Impact Mapping+
        CreateMap<IssueImpactDto, IssueImpactVM>();
        // Impact and urgency below repeat the priority pattern of item, list, create and update
        // maps.
        CreateMap<IssueImpactListDto, IssueImpactListVM>();
        CreateMap<IssueImpactVM, IssueImpact_Commands.CreateIssueImpactCommand>();
        CreateMap<IssueImpactVM, IssueImpact_Commands.UpdateIssueImpactCommand>();

        //Issue Urgency Mapping+
        CreateMap<IssueUrgencyDto, IssueUrgencyVM>();
        CreateMap<IssueUrgencyListDto, IssueUrgencyListVM>();
        CreateMap<IssueUrgencyVM, IssueUrgency_Commands.CreateIssueUrgencyCommand>();
        CreateMap<IssueUrgencyVM, IssueUrgency_Commands.UpdateIssueUrgencyCommand>();

        //Communication Channel Mapping+
        CreateMap<CommunicationChannelDto, CommunicationChannelVM>();
        // Channels map their view model into create and update commands, with the list map
        // registered after them; registration order within the profile does not change how a pair
        // resolves.
        CreateMap<CommunicationChannelVM, CommunicationChannel_Commands.CreateCommunicationChannelCommand>();
        CreateMap<CommunicationChannelVM, CommunicationChannel_Commands.UpdateCommunicationChannelCommand>();
        CreateMap<CommunicationChannelListDto, CommunicationChannelListVM>();

        //Work Log Types Mapping+
        CreateMap<WorkLogTypeDto, IssueWorkLogTypeVM>();
        // The DTO and commands are named WorkLogType while the view model is IssueWorkLogTypeVM;
        // only the type names differ, and members still pair by name.
        CreateMap<IssueWorkLogTypeVM, WorkLogType_Commands.CreateWorkLogTypeCommand>();
        CreateMap<IssueWorkLogTypeVM, WorkLogType_Commands.UpdateWorkLogTypeCommand>();

        //Issue Relations Context Mapping+
        CreateMap<IssueRelationContextDto, IssueRelationContextVM>();
        // Relation contexts use the plain item pattern: DTO to view model, then view model to
        // create and update commands.
        CreateMap<IssueRelationContextVM, IssueRelationContext_Commands.CreateIssueRelationContextCommand>();
        CreateMap<IssueRelationContextVM, IssueRelationContext_Commands.UpdateIssueRelationContextCommand>();

        //Rule DefinitionMapping
        CreateMap<RuleDefinitionDto, RuleDefinitionVM>();
        // Rule definitions map the definition alone; their actions and conditions go through the
        // separate parameter view-model maps registered below.
        CreateMap<RuleDefinitionVM, RuleDefinition_Commands.CreateRuleDefinitionCommand>();
        CreateMap<RuleDefinitionVM, RuleDefinition_Commands.UpdateRuleDefinitionCommand>();

        //Conditional User Groups
        CreateMap<UserConditionalGroupDto, UserConditionalGroupVM>();
        // These commands are referenced without an alias through the UserConditionalGroup.Commands
        // using directive. The data-access groups and levels below are mapped for display only,
        // with no command maps.
        CreateMap<UserConditionalGroupVM, CreateUserConditionalGroupCommand>();
        CreateMap<UserConditionalGroupVM, UpdateUserConditionalGroupCommand>();

        //Conditional Data Access Groups
        CreateMap<UserConditionalDataAccessGroupDto, UserConditionalDataAccessGroupVM>();

        //Conditional Data Access Level
        CreateMap<UserConditionalDataAccessLevelDto, UserConditionalDataAccessLevelVM>();


        //Rule Action Definition Mapping
        CreateMap<RuleActionDefinitionDto, RuleActionDefinitionVM>().ReverseMap();
        //Rule Action Details Mapping
        CreateMap<RuleActionDefinitionGridInlineDto, RuleActionDefinitionInlineVM>().ReverseMap();
        //Rule Action Type Mapping
        CreateMap<RuleActionTypeDto, RuleActionTypeVM>().ConstructUsing(x => new RuleActionTypeVM(x)).ForMember(x => x.Id, o => o.Ignore()).ReverseMap().ForMember(x => x.Id, o => o.Ignore());

        // Rule Definition Action Mapping - CREATE
        CreateMap<Core.RuleActionDefinition.ActionParams.BaseRuleActionParamsVM, RuleActionDefinition_Commands.CreateRuleActionDefinitionCommand>();
        // The rule-action create and update commands are both filled from the shared base params
        // view model by name matching, so one source type serves both operations.
        CreateMap<Core.RuleActionDefinition.ActionParams.BaseRuleActionParamsVM, RuleActionDefinition_Commands.UpdateRuleActionDefinitionCommand>();  

        // RuleCondition Definition Condition DateDifference Mapping - CREATE
        CreateMap<IssueDateDifferenceParamsVM, RuleConditionDefinition_Commands.CreateIssueDateDifferenceRuleConditionCommand>();
        // Issue asset-type and asset conditions each map to their own create command; these params
        // types are also reused by the update block and, for assets, by the form-attribute block.
        CreateMap<IssueAssetTypeConditionParamsVM, RuleConditionDefinition_Commands.CreateIssueAssetTypeRuleConditionCommand>();
        CreateMap<IssueAssetConditionParamsVM, RuleConditionDefinition_Commands.CreateIssueAssetRuleConditionCommand>();

        // Date-difference conditions for assets and documents come from the CMDB and Core model
        // namespaces, yet their create commands sit with the help-desk rule-condition commands.
        CreateMap<CMDB.AssetCondition.AssetDateDifferenceParamsVM, RuleConditionDefinition_Commands.CreateAssetDateDifferenceRuleConditionCommand>();
        CreateMap<Core.DocumentCondition.DocumentDateDifferenceParamsVM, RuleConditionDefinition_Commands.CreateDocumentDateDifferenceRuleConditionCommand>();
        // Vendor, model and name conditions are three different source types that all map into one
        // text-field create command. Whichever of them supplies the values, any command member it
        // has no same-named member for stays at its default.
        CreateMap<CMDB.AssetCondition.AssetManagmentVendorConditionParamsVM, RuleConditionDefinition_Commands.CreateAssetManagmentTextFieldConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetManagmentModelConditionParamsVM, RuleConditionDefinition_Commands.CreateAssetManagmentTextFieldConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetManagmentNameConditionParamsVM, RuleConditionDefinition_Commands.CreateAssetManagmentTextFieldConditionCommand>();
        // Asset state and bit-attribute conditions each get a dedicated create command.
        CreateMap<CMDB.AssetCondition.AssetStateConditionParamsVM, RuleConditionDefinition_Commands.CreateAssetStateRuleConditionCommand>();
        CreateMap<CMDB.RuleConditions.AssetBitAttributeConditionParamsVM, RuleConditionDefinition_Commands.CreateAssetBitAttributeRuleConditionCommand>();

        // The two configuration-item date-difference conditions map into commands under the
        // CMDB_RuleConditions alias, not the help-desk rule-condition namespace used around them;
        // the update block keeps the same split.
        CreateMap<CMDB.RuleConditions.CIRelationDateDifferenceParamsVM, CMDB_RuleConditions.CreateCIRelationDateDifferenceRuleConditionCommand>();
        CreateMap<CMDB.RuleConditions.CIDateDifferenceParamsVM, CMDB_RuleConditions.CreateCIDateDifferenceRuleConditionCommand>();

        // Date-time attribute conditions on assets and date-difference conditions on
        // knowledge-base posts complete the fourteen create maps of this block.
        CreateMap<CMDB.AssetCondition.AssetDateTimeAttributesParamsVM, RuleConditionDefinition_Commands.CreateAssetDateTimeAttributesRuleConditionCommand>();
        CreateMap<KnowledgeBasePostDateDifferenceConditionParamsVM, RuleConditionDefinition_Commands.CreateKnowledgeBasePostDateDifferenceRuleConditionCommand>();

        // RuleCondition Definition Condition DateDifference Mapping - UPDATE
        CreateMap<IssueDateDifferenceParamsVM, RuleConditionDefinition_Commands.UpdateIssueDateDifferenceConditionCommand>();
        // The update maps mirror the create block one for one: each of the fourteen params types
        // above is paired with its update command, including the three text-field sources sharing
        // a single update command.
        CreateMap<IssueAssetTypeConditionParamsVM, RuleConditionDefinition_Commands.UpdateIssueAssetTypeConditionCommand>();
        CreateMap<IssueAssetConditionParamsVM, RuleConditionDefinition_Commands.UpdateIssueAssetConditionCommand>();

        CreateMap<CMDB.AssetCondition.AssetDateDifferenceParamsVM, RuleConditionDefinition_Commands.UpdateAssetDateDifferenceConditionCommand>();
        CreateMap<Core.DocumentCondition.DocumentDateDifferenceParamsVM, RuleConditionDefinition_Commands.UpdateDocumentDateDifferenceConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetManagmentVendorConditionParamsVM, RuleConditionDefinition_Commands.UpdateAssetManagmentTextFieldConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetManagmentModelConditionParamsVM, RuleConditionDefinition_Commands.UpdateAssetManagmentTextFieldConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetManagmentNameConditionParamsVM, RuleConditionDefinition_Commands.UpdateAssetManagmentTextFieldConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetStateConditionParamsVM, RuleConditionDefinition_Commands.UpdateAssetStateRuleConditionCommand>();
        CreateMap<CMDB.RuleConditions.AssetBitAttributeConditionParamsVM, RuleConditionDefinition_Commands.UpdateAssetBitAttributeRuleConditionCommand>();
        // As on the create side, the configuration-item conditions use the CMDB_RuleConditions
        // commands.
        CreateMap<CMDB.RuleConditions.CIRelationDateDifferenceParamsVM, CMDB_RuleConditions.UpdateCIRelationDateDifferenceRuleConditionCommand>();
        CreateMap<CMDB.RuleConditions.CIDateDifferenceParamsVM, CMDB_RuleConditions.UpdateCIDateDifferenceRuleConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetDateTimeAttributesParamsVM, RuleConditionDefinition_Commands.UpdateAssetDateTimeAttributesConditionCommand>();
        CreateMap<KnowledgeBasePostDateDifferenceConditionParamsVM, RuleConditionDefinition_Commands.UpdateKnowledgeBasePostDateDifferenceConditionCommand>();

        // One RuleConditionDefinitionDto can be mapped into any of these issue condition view
        // models. The caller chooses the destination type, and each view model takes the DTO
        // members whose names it shares.
        CreateMap<RuleConditionDefinitionDto, IssueCategoryConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueStatusConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueImpactConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssuePriorityConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueUrgencyConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueSubjectConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueDescriptionConditionParamsVM>();
        CreateMap<RuleConditionDefinitionDto, IssueTypeConditionParamsVM>();

        // SLADefinition Mapping
        CreateMap<SLADefinitionDto, SLADefinitionVM>();
        // SLA definitions use the item pattern of DTO to view model and view model to create and
        // update commands.
        CreateMap<SLADefinitionVM, SLADefinition_Commands.CreateSLADefinitionCommand>();
        CreateMap<SLADefinitionVM, SLADefinition_Commands.UpdateSLADefinitionCommand>();

        //SLA Condition Mapping
        CreateMap<SLAConditionDto, SLAConditionVM>();

        // SLA conditions reuse category, status, priority and type condition view models that rule
        // conditions also fill above, plus a service-company one used only here, so renaming a
        // member on a shared view model affects both sources.
        CreateMap<SLAConditionDto, IssueCategoryConditionParamsVM>();
        CreateMap<SLAConditionDto, IssueStatusConditionParamsVM>();
        CreateMap<SLAConditionDto, IssuePriorityConditionParamsVM>();
        CreateMap<SLAConditionDto, IssueServiceCompanyConditionParamsVM>();
        CreateMap<SLAConditionDto, IssueTypeConditionParamsVM>();

        //Issue Form Mapping
        CreateMap<IssueFormDefinitionVM, IssueFormDefinition_Commands.CreateIssueFormDefinitionCommand>();
        // Form definitions map both ways between view model and DTO; only the create command is
        // mapped from the view model in this method.
        CreateMap<IssueFormDefinitionVM, IssueFormDefinitionDto>().ReverseMap();

        //Comment Templates condition mapping
        CreateMap<BaseConditionParamsVM, IssueCommentTemplateCondition_Commands.CreateIssueCategoryCommentTemplateConditionCommand>()
            .ForMember(x => x.IssueCommentTemplateId, y => y.MapFrom(x => x.FormAttributeId))
            ;
        // For both comment-template condition commands, IssueCommentTemplateId is read from the
        // base params FormAttributeId, because the names differ and convention would not pair
        // them. The create and update overrides must stay identical.
        CreateMap<BaseConditionParamsVM, IssueCommentTemplateCondition_Commands.UpdateIssueCategoryCommentTemplateConditionCommand>()
            .ForMember(x => x.IssueCommentTemplateId, y => y.MapFrom(x => x.FormAttributeId))
            ;

        // Issue Work Log
        CreateMap<IssueWorkLogDto, IssueWorkLogVM>().ReverseMap();
        // Work logs map two ways with their DTO and also into create and update commands from the
        // same view model.
        CreateMap<IssueWorkLogVM, IssueWorkLog_Commands.CreateIssueWorkLogCommand>();
        CreateMap<IssueWorkLogVM, IssueWorkLog_Commands.UpdateIssueWorkLogCommand>();

        // Announcement mapping
        CreateMap<AnnouncementDto, AnnouncementVM>();
        // Announcements map for display and into create and update commands by name matching.
        CreateMap<AnnouncementVM, Announcement_Commands.CreateAnnouncementCommand>();
        CreateMap<AnnouncementVM, Announcement_Commands.UpdateAnnouncementCommand>();

        // Form Attribute Condition mapping - CREATE
        CreateMap<IssueCategoryConditionParamsVM, FormAttributeCondition_Commands.CreateIssueCategoryFormAttributeConditionCommand>();
        // Form-attribute condition create maps, one command per condition params type, drawing
        // sources from the Core, Core.OrganizationType and help-desk model namespaces.
        CreateMap<Core.FormAttributeCondition.Conditions.UserHasRoleConditionParamsVM, FormAttributeCondition_Commands.CreateUserHasRoleFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.UserFromConditionalGroupConditionParamsVM, FormAttributeCondition_Commands.CreateUserFromConditionalGroupFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM, FormAttributeCondition_Commands.CreateBooleanFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM, FormAttributeCondition_Commands.CreateDictionaryFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.DocumentTypeConditionParamsVM, FormAttributeCondition_Commands.CreateDocumentTypeFormAttributeConditionCommand>();
        CreateMap<Core.OrganizationType.OrganizationTypeConditionParamsVM, FormAttributeCondition_Commands.CreateOrganizationTypeFormAttributeConditionCommand>();
        // Issue status, asset, reporter organization and configuration-item conditions each get
        // their own create command.
        CreateMap<IssueStatusConditionParamsVM, FormAttributeCondition_Commands.CreateIssueStatusFormAttributeConditionCommand>();
        CreateMap<IssueAssetConditionParamsVM, FormAttributeCondition_Commands.CreateIssueAssetFormAttributeConditionCommand>();
        CreateMap<IssueReporterOrganizationConditionParamsVM, FormAttributeCondition_Commands.CreateIssueReporterOrganizationFormAttributeConditionCommand>();
        CreateMap<IssueConfigurationItemConditionParamsVM, FormAttributeCondition_Commands.CreateIssueConfigurationItemFormAttributeConditionCommand>();

        // General configuration DTOs for the user interface and issues map to settings view
        // models; they sit between the condition maps only by position, which has no effect on
        // registration.
        CreateMap<UserInterfaceGeneralConfigurationDto, UserInterfaceGeneralConfigurationVM>();
        CreateMap<IssueGeneralConfigurationDto, IssueGeneralConfigurationVM>();

        // The remaining create maps for priority, impact, channel, work-log type and asset state
        // conditions.
        CreateMap<IssuePriorityConditionParamsVM, FormAttributeCondition_Commands.CreateIssuePriorityFormAttributeConditionCommand>();
        CreateMap<IssueImpactConditionParamsVM, FormAttributeCondition_Commands.CreateIssueImpactFormAttributeConditionCommand>();
        CreateMap<CommunicationChannelConditionParamsVM, FormAttributeCondition_Commands.CreateIssueCommunicationChannelFormAttributeConditionCommand>();
        CreateMap<IssueWorkLogTypeConditionParamsVM, FormAttributeCondition_Commands.CreateIssueWorkLogTypeConditionCommand>();
        // AssetStateConditionParamsVM is also mapped into rule-condition commands above;
        // AutoMapper keys each map by its source and destination pair, so these registrations do
        // not clash.
        CreateMap<CMDB.AssetCondition.AssetStateConditionParamsVM, FormAttributeCondition_Commands.CreateAssetStateFormAttributeConditionCommand>();

        // Form Attribute Condition mapping - UPDATE
        CreateMap<IssueCategoryConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueCategoryFormAttributeConditionCommand>();
        // The update block covers the same sixteen params types as the create block, in a
        // different order; AutoMapper rejects a pair configured twice, so check both blocks before
        // adding one.
        CreateMap<Core.FormAttributeCondition.Conditions.DocumentTypeConditionParamsVM, FormAttributeCondition_Commands.UpdateDocumentTypeFormAttributeConditionCommand>();
        CreateMap<Core.OrganizationType.OrganizationTypeConditionParamsVM, FormAttributeCondition_Commands.UpdateOrganizationTypeFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.UserHasRoleConditionParamsVM, FormAttributeCondition_Commands.UpdateUserHasRoleFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.UserFromConditionalGroupConditionParamsVM, FormAttributeCondition_Commands.UpdateUserFromConditionalGroupFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM, FormAttributeCondition_Commands.UpdateBooleanFormAttributeConditionCommand>();
        CreateMap<Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM, FormAttributeCondition_Commands.UpdateDictionaryFormAttributeConditionCommand>();
        CreateMap<IssueStatusConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueStatusFormAttributeConditionCommand>();
        CreateMap<IssueAssetConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueAssetFormAttributeConditionCommand>();
        CreateMap<IssueConfigurationItemConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueConfigurationItemFormAttributeConditionCommand>();
        CreateMap<IssueReporterOrganizationConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueReporterOrganizationFormAttributeConditionCommand>();
        CreateMap<IssuePriorityConditionParamsVM, FormAttributeCondition_Commands.UpdateIssuePriorityFormAttributeConditionCommand>();
        CreateMap<IssueImpactConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueImpactFormAttributeConditionCommand>();
        CreateMap<CommunicationChannelConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueCommunicationChannelFormAttributeConditionCommand>();
        CreateMap<IssueWorkLogTypeConditionParamsVM, FormAttributeCondition_Commands.UpdateIssueWorkLogTypeConditionCommand>();
        CreateMap<CMDB.AssetCondition.AssetStateConditionParamsVM, FormAttributeCondition_Commands.UpdateAssetStateFormAttributeConditionCommand>();

        //Issue Template Mapping
        CreateMap<IssueTemplateDto, IssueTemplateVM>();
        // Issue templates map for display and into create and update commands.
        CreateMap<IssueTemplateVM, IssueTemplate_Commands.CreateIssueTemplateCommand>();
        CreateMap<IssueTemplateVM, IssueTemplate_Commands.UpdateIssueTemplateCommand>();

        // Person Condition mapping - CREATE
        CreateMap<PersonHasAnyOpenedIssueConditionParamsVM, Person_Commands.CreatePersonHasAnyOpenedIssueConditionCommand>();
        // Person conditions on opened issues and assigned assets get create maps here and matching
        // update maps below.
        CreateMap<PersonHasAnyAssignAssetConditionParamsVM, Person_Commands.CreatePersonHasAnyAssignAssetConditionCommand>();

        // Person Condition mapping - UPDATE
        CreateMap<PersonHasAnyOpenedIssueConditionParamsVM, Person_Commands.UpdatePersonHasAnyOpenedIssueConditionCommand>();
        CreateMap<PersonHasAnyAssignAssetConditionParamsVM, Person_Commands.UpdatePersonHasAnyAssignAssetConditionCommand>();

        // CI condition Conditions
        CreateMap<IssueCITypeConditionParamsVM, CreateIssueCITypeRuleConditionCommand>();
        // The CI-type condition commands are referenced without an alias and resolve through the
        // plain using directives at the top.
        CreateMap<IssueCITypeConditionParamsVM, UpdateIssueCITypeConditionCommand>();

        //Service Category Mapping+
        CreateMap<ServiceCategoryDto, ServiceCategoryVM>()
            .ForMember(x => x.IconId, y => y.MapFrom(x => x.IconFileResourceId));
        // Service categories rename IconFileResourceId to IconId on the way in and back on the way
        // out, like issue categories, but with no code conversion.
        CreateMap<ServiceCategoryVM, ServiceCategory_Commands.CreateServiceCategoryCommand>()
            .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId));
        CreateMap<ServiceCategoryVM, ServiceCategory_Commands.UpdateServiceCategoryCommand>()
            .ForMember(x => x.IconFileResourceId, y => y.MapFrom(x => x.IconId));

        // The knowledge-base maps are registered from inside this method, so they exist only when
        // MapHDObjects has run.
        this.MapKnowledgeBaseObjects();
    }
}
