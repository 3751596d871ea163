/*
 * Registers the AutoMapper maps for the help-desk area on this profile. Most maps go one way:
 * create, update and other command objects become domain entities, and entities become DTOs. A few
 * maps add ReverseMap so that a DTO can also be mapped back onto its entity. Members are matched
 * by name unless a map changes that with Ignore, MapFrom or ForPath. Ignored members are skipped
 * by the mapper, so any value they need has to be set outside these maps.
 */
using AutoMapper;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationAttributeValue;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueSLA;
using Pelbefen.Web.DTO.HelpDesk.IssueSLAHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using HelpDeskIssue = Pelbefen.Domain.Entities.HelpDdesk.Issue;

namespace Pelbefen.BusinessLogic.Helpers;

public partial class AutoMapProfile : Profile
{
    /// <summary>
    /// Declares every help-desk map in one method, grouped into regions by feature. Each CreateMap
    /// call adds a separate map, so settings on one map, such as an Ignore, do not carry over to
    /// another map for the same types.
    /// </summary>
    private void MapHDObjects()
    {
        // Both the HelpDdesk and HelpDesk namespaces are imported, so the HelpDeskIssue alias pins
        // this map to the Issue type in HelpDdesk.
        CreateMap<HelpDeskIssue, IssueDto>();
        CreateMap<IssueAttributeValue, AttributeValueDto>();

        #region IssueTypeObjects

        CreateMap<CreateIssueTypeCommand, IssueType>();
        CreateMap<UpdateIssueTypeCommand, IssueType>();
        CreateMap<IssueType, IssueTypeDto>();
        CreateMap<IssueTypeStatus, IssueTypeStatusDto>();


        #endregion

        #region IssueCategoryObjects

        // Name and Description are skipped in both category command maps. Mapping onto an existing
        // category keeps its current values, and a new category keeps the values its own
        // construction gives them, so these two fields must be written by code outside the mapper.
        CreateMap<CreateIssueCategoryCommand, IssueCategory>()
            .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.Description, y => y.Ignore());

        CreateMap<UpdateIssueCategoryCommand, IssueCategory>()
            .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.Description, y => y.Ignore());

        // ReverseMap adds a map from IssueCategoryDto back to IssueCategory that has none of the
        // command maps' Ignore settings. A DTO mapped back therefore overwrites Name and
        // Description, unlike the create and update commands.
        CreateMap<IssueCategory, IssueCategoryDto>()
            .ReverseMap();

        CreateMap<IssueCategoryRelationDO, IssueCategoryRelationDto>();

        #endregion

        #region IssueStatusObjects

        // The status, priority, impact, urgency, channel and work-log-type command maps below all
        // skip only Name. Every other member whose name matches is copied from the command.
        CreateMap<CreateIssueStatusCommand, IssueStatus>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateIssueStatusCommand, IssueStatus>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<IssueStatus, IssueStatusDto>();
        
        // Two separate maps from JiraIssueStatus, one for the list DTO and one for the detail DTO,
        // so the caller chooses the output shape by the destination type it asks for.
        CreateMap<JiraIssueStatus, JiraIssueStatusListDto>();
        CreateMap<JiraIssueStatus, JiraIssueStatusDto>();


        #endregion

        #region IssuePriorityObjects

        CreateMap<CreateIssuePriorityCommand, IssuePriority>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateIssuePriorityCommand, IssuePriority>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<IssuePriority, IssuePriorityDto>();

        
        
        // Follows the same list and detail split as the Jira status maps above.
        CreateMap<JiraIssuePriority, JiraIssuePriorityListDto>();
        CreateMap<JiraIssuePriority, JiraIssuePriorityDto>();

        #endregion

        #region IssueImpactObjects

        CreateMap<CreateIssueImpactCommand, IssueImpact>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateIssueImpactCommand, IssueImpact>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<IssueImpact, IssueImpactDto>();

        #endregion

        #region IssueUrgencyObjects

        CreateMap<CreateIssueUrgencyCommand, IssueUrgency>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateIssueUrgencyCommand, IssueUrgency>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<IssueUrgency, IssueUrgencyDto>();

        #endregion

        #region CommunicationChannelObjects

        CreateMap<CreateCommunicationChannelCommand, CommunicationChannel>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateCommunicationChannelCommand, CommunicationChannel>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<CommunicationChannel, CommunicationChannelDto>();

        #endregion

        #region WorklogTypeObjects

        CreateMap<CreateWorkLogTypeCommand, WorkLogType>()
            .ForMember(x => x.Name, y => y.Ignore());

        CreateMap<UpdateWorkLogTypeCommand, WorkLogType>()
            .ForMember(x => x.Name, y => y.Ignore());

        // The entity-to-DTO map for work logs sits here, but the maps from work-log commands are
        // in the IssueWorkLogObjects region below.
        CreateMap<IssueWorkLog, IssueWorkLogDto>();

        CreateMap<WorkLogType, WorkLogTypeDto>();

        #endregion

        #region RelationObjects

        CreateMap<IssueRelation, IssueRelationDto>();

        // Contexts created through the command are the user's; system contexts come from
        // IssueRelationContext.CreateSystem.
        CreateMap<CreateIssueRelationContextCommand, IssueRelationContext>().ForMember(d => d.UserDefined, o => o.MapFrom(_ => true));

        // The update map has no UserDefined rule, so a command member with that name would be
        // copied, and with no such member the existing flag is left as it is.
        CreateMap<UpdateIssueRelationContextCommand, IssueRelationContext>();

        CreateMap<IssueRelationAttributeValue, IssueRelationAttributeValueDto>();
             

        #endregion

        #region RuleDefinitionObjects

        CreateMap<CreateRuleDefinitionCommand, RuleDefinition>();

        CreateMap<UpdateRuleDefinitionCommand, RuleDefinition>();

        // Maps both ways, so a RuleActionDefinitionDto can be mapped back onto a
        // RuleActionDefinition by name as well.
        CreateMap<RuleActionDefinition, RuleActionDefinitionDto>()
                        .ReverseMap();

        CreateMap<CreateRuleActionDefinitionCommand, RuleActionDefinition>();

        CreateMap<UpdateRuleActionDefinitionCommand, RuleActionDefinition>();

        #endregion
         

        #region SLADefinitionsObjects

        // Like the category commands, SLA definition commands leave Name and Description untouched
        // on the entity, and the SLADefinitionDto map further down has its own, separate Ignore
        // settings.
        CreateMap<CreateSLADefinitionCommand, SLADefinition>()
            .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.Description, y => y.Ignore())
            ;

        CreateMap<UpdateSLADefinitionCommand, SLADefinition>()
           .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.Description, y => y.Ignore())
               ;
         
        #endregion


        

        #region ITKnowledgeBase

        CreateMap<KnowledgeBasePostTag, KnowledgeBasePostTagDto>();
         
        // KnowledgeBase and KnowledgeBaseCategory both map in both directions, while posts only
        // map from the entity to the DTO.
        CreateMap<KnowledgeBase, KnowledgeBaseDto>()
            .ReverseMap();

        CreateMap<KnowledgeBaseCategory, KnowledgeBaseCategoryDto>()
            .ReverseMap();

        CreateMap<CreateKnowledgeBaseCommand, KnowledgeBase>();

        CreateMap<UpdateKnowledgeBaseCommand, KnowledgeBase>();

        CreateMap<KnowledgeBasePost, KnowledgeBasePostDto>();

        CreateMap<KnowledgeBasePostStatus, KnowledgeBasePostStatusDto>();

        CreateMap<KnowledgeBasePostUserConditionalGroup, KnowledgeBasePostUserConditionalGroupDto>();

        CreateMap<CreateKnowledgeBaseCategoryCommand, KnowledgeBaseCategory>();

        CreateMap<UpdateKnowledgeBaseCategoryCommand, KnowledgeBaseCategory>();

        CreateMap<CreateKnowledgeBasePostCommand, KnowledgeBasePost>();

        CreateMap<UpdateKnowledgeBasePostCommand, KnowledgeBasePost>();

        // The archive, remove, schedule and publish commands each have their own map onto
        // KnowledgeBasePost. Each one copies only the members whose names match the post, so a
        // command that holds just an identifier writes only that identifier.
        CreateMap<ArchiveKnowledgeBasePostCommand, KnowledgeBasePost>();

        CreateMap<RemoveKnowledgeBasePostCommand, KnowledgeBasePost>();

        CreateMap<ScheduleKnowledgeBasePostCommand, KnowledgeBasePost>();

        CreateMap<PublishKnowledgeBasePostCommand, KnowledgeBasePost>();

        CreateMap<CreateKnowledgeBasePostRelationCommand, KnowledgeBasePostRelation>();

        CreateMap<UpdateKnowledgeBasePostRelationCommand, KnowledgeBasePostRelation>();

        CreateMap<CreateKnowledgeBasePostStatusCommand, KnowledgeBasePostStatus>();

        CreateMap<UpdateKnowledgeBasePostStatusCommand, KnowledgeBasePostStatus>();

        // User conditional group commands are registered in this knowledge-base region, so a
        // change to these two maps reaches every other caller that maps these commands as well.
        CreateMap<CreateUserConditionalGroupCommand, UserConditionalGroup>();

        CreateMap<UpdateUserConditionalGroupCommand, UserConditionalGroup>();

        #endregion


        #region IssueCommentTypeObjects

        CreateMap<IssueCommentType, IssueCommentTypeDto>();
        CreateMap<CreateIssueCommentTypeCommand, IssueCommentType>();
        CreateMap<UpdateIssueCommentTypeCommand, IssueCommentType>();
        // The delete command also maps onto IssueCommentType, copying only the members whose names
        // match, as the create and update commands do.
        CreateMap<DeleteIssueCommentTypeCommand, IssueCommentType>();

        #endregion


        #region IssueCommentTemplateObjects
            
        CreateMap<CreateIssueCommentTemplateCommand, IssueCommentTemplate>();
        CreateMap<UpdateIssueCommentTemplateCommand, IssueCommentTemplate>();

        #endregion

        #region IssueCommentObjects
        CreateMap<IssueComment, IssueCommentDto>();

        #endregion

        #region IssueWorkLogObjects
        CreateMap<CreateIssueWorkLogCommand, IssueWorkLog>();
        CreateMap<UpdateIssueWorkLogCommand, IssueWorkLog>();

        #endregion


        #region AnnouncementObjects

        // Announcement commands skip Title and Content, so mapping one onto an existing
        // AnnouncementDO keeps its current title and text.
        CreateMap<CreateAnnouncementCommand, AnnouncementDO>()
            .ForMember(x => x.Title, y => y.Ignore())
            .ForMember(x => x.Content, y => y.Ignore());

        CreateMap<UpdateAnnouncementCommand, AnnouncementDO>()
            .ForMember(x => x.Title, y => y.Ignore())
            .ForMember(x => x.Content, y => y.Ignore());

        CreateMap<AnnouncementDO, AnnouncementDto>();

        CreateMap<AnnouncementUserConditionalGroupDO, AnnouncementUserConditionalGroupDto>();

        CreateMap<AnnouncementUserGroupDO, AnnouncementUserGroupDto>();

        CreateMap<AnnouncementOrganizationalStructureDO, AnnouncementOrganizationalStructureDto>();

        CreateMap<AnnouncementUserConfirmationDO, AnnouncementUserConfirmationDto>();

        #endregion

        #region IssueTemplateObjects
          
        // Copies IssueId from the command by name, which is what convention would do anyway. The
        // update map has no such rule and also relies on name matching.
        CreateMap<CreateIssueTemplateCommand, IssueTemplate>()
            .ForMember(x => x.IssueId, y => y.MapFrom(x => x.IssueId));
        CreateMap<UpdateIssueTemplateCommand, IssueTemplate>();

        #endregion


        #region SLA

        // Maps IssueSLA in both directions with no member rules, so every member whose name
        // matches flows each way.
        CreateMap<IssueSLA, IssueSLADto>()
                    .ReverseMap();

        #endregion

        #region Workflow

        CreateMap<Workflow, WorkflowDto>();
        // NameTranslated and DescriptionTranslated are left at their defaults by the mapper, so a
        // WorkflowNodeDto has them only if the caller fills them after mapping.
        CreateMap<WorkflowNode, WorkflowNodeDto>()
        .ForMember(x => x.NameTranslated, y => y.Ignore())
                .ForMember(x => x.DescriptionTranslated, y => y.Ignore());
        CreateMap<WorkflowNodeConnection, WorkflowNodeConnectionDto>();

        #endregion

        #region SLADefinitions

        // Skips the same two translated members as the workflow node map, so a caller that shows
        // SLA definitions fills them after mapping.
        CreateMap<SLADefinition, SLADefinitionDto>()
            .ForMember(x => x.NameTranslated, y => y.Ignore())
            .ForMember(x => x.DescriptionTranslated, y => y.Ignore());
        #endregion

        #region SLAHistory
        
                    // A two-way map with no member rules, so an IssueSLAHistoryDto mapped back
                    // writes every member whose name matches.
                    CreateMap<IssueSLAHistory, IssueSLAHistoryDto>().ReverseMap();
        

        #endregion


        #region IssueHistory

        // ForPath ignores only the UserIdentity leaf under CreatedBy, ModifiedBy and RemovedBy.
        // The rest of each nested Person is still mapped, and UserIdentity on the DTO stays at its
        // default.
        CreateMap<IssueHistory, IssueHistoryDto>()
            .ForPath(x => x.CreatedBy.Person.UserIdentity, x => x.Ignore())
            .ForPath(x => x.ModifiedBy.Person.UserIdentity, x => x.Ignore())
            .ForPath(x => x.RemovedBy.Person.UserIdentity, x => x.Ignore());

        #endregion

        #region IssueCommentAttachment
        // The map is declared from the DTO to the entity, and ReverseMap adds the entity-to-DTO
        // direction, so both directions come from this one call.
        CreateMap<IssueCommentAttachmentDto, IssueCommentAttachment>()
            .ReverseMap();
        
        #endregion
        
        #region ServiceCategory

        // Maps ServiceCategory in both directions by name only, with no members ignored either
        // way.
        CreateMap<ServiceCategory, ServiceCategoryDto>()
            .ReverseMap();
        
        #endregion
    }

     
}
