/*
 * Registers the AutoMapper type maps between the EF persistence models (the classes ending in EF)
 * and the domain entities for issues, comments, SLAs, rules, knowledge base posts and their lookup
 * tables. MapHDObjects is private to the partial AutoMapProfile, so these maps exist only once
 * other code of that class calls it while the profile is being configured. Many pairs get both
 * directions from one convention-based declaration through ReverseMap; where loading and saving
 * need different rules, each direction is declared on its own. Several domain-to-EF maps ignore
 * navigation properties and copy only the matching key Id, so a saved entity carries keys rather
 * than copies of related objects.
 */
using Pelbefen.DataAccess.Entities.Models.Tags;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.AccessLevels;
using System.Security.Principal;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;


namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Must run during profile configuration, before the mapper configuration is built; maps
        /// added later are not seen by a mapper already created from it.
        /// </summary>
        private void MapHDObjects()
        {
            // Loading direction for issues. History takes its items from IssueHistory, since the
            // names differ and convention would not pair them; the item type conversion relies on
            // the IssueHistory map declared further down.
            CreateMap<IssueEF, Domain.Entities.HelpDdesk.Issue>()
                .ForMember(x => x.History, y =>
                {
                    y.MapFrom(x => x.IssueHistory);
                })
                .ForPath(x => x.Reporter.Id, y =>
                {
                    // Each ForPath copies one nested member, creating the destination Reporter
                    // object if it is still null when the path is written.
                    y.MapFrom(x => x.Reporter.Id);
                })
                .ForPath(x => x.Reporter.FirstName, y =>
                {
                    y.MapFrom(x => x.Reporter.FirstName);
                })
                .ForPath(x => x.Reporter.LastName, y =>
                {
                    y.MapFrom(x => x.Reporter.LastName);
                })
                .ForPath(x => x.Reporter.UserLogins, y =>
                {
                    y.MapFrom(x => x.Reporter.UserLogins);
                })
                .ForPath(x => x.Reporter.Absent, y =>
                {
                    y.MapFrom(x => x.Reporter.Absent);
                })

                .ForPath(x => x.Author.Id, y =>
                {
                    y.MapFrom(x => x.Author.Id);
                })
                .ForPath(x => x.Author.FirstName, y =>
                {
                    y.MapFrom(x => x.Author.FirstName);
                })
                .ForPath(x => x.Author.LastName, y =>
                {
                    y.MapFrom(x => x.Author.LastName);
                })
                .ForPath(x => x.Reporter, y =>
                {
                    // Ignoring the whole Reporter member keeps AutoMapper from mapping the source
                    // reporter as a complete object. Only the five path maps above fill it, so Id,
                    // FirstName, LastName, UserLogins and Absent are set and every other Reporter
                    // member stays at its default. Example: a source reporter with Id 7 and
                    // FirstName "Ann" gives a Reporter with Id 7 and FirstName "Ann", and nothing
                    // else copied.
                    y.Ignore();
                })
                .ForPath(x => x.Author, y =>
                {
                    // Same treatment as Reporter, but only Id, FirstName and LastName have path
                    // maps here, so Author.UserLogins and Author.Absent are never copied.
                    y.Ignore();
                })
                .ForMember(x => x.Tags, y =>
                {
                    // When the source Tags is null, the member is skipped rather than mapped, so
                    // the destination keeps whatever Tags value it already had instead of being
                    // overwritten.
                    y.Condition(x => x.Tags != null);
                })


                .AfterMap((from, to) =>
                {
                    // Runs after every member and path map, so any entries placed in Changes while
                    // the issue was being filled are dropped and the returned Issue starts with an
                    // empty Changes collection.
                    to.Changes.Clear();
                });


            // Saving direction for issues. For each lookup the navigation object is ignored and
            // only its key is copied. Example: an Issue with IssueTypeId 3 gives an IssueEF with
            // IssueTypeId 3, while its IssueType member is left untouched, so no lookup row is
            // copied into the entity graph.
            CreateMap<Domain.Entities.HelpDdesk.Issue, IssueEF>()

                .ForPath(x => x.IssueType, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueTypeId, y =>
                {
                    y.MapFrom(x => x.IssueTypeId);
                })
                .ForPath(x => x.IssueCategory, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueCategoryId, y =>
                {
                    y.MapFrom(x => x.IssueCategoryId);
                })
                .ForPath(x => x.IssueStatus, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueStatusId, y =>
                {
                    y.MapFrom(x => x.IssueStatusId);
                })
                .ForPath(x => x.JiraIssueStatus, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.JiraIssueStatusId, y =>
                {
                    y.MapFrom(x => x.JiraIssueStatusId);
                })
                .ForPath(x => x.JiraIssuePriority, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.JiraIssuePriorityId, y =>
                {
                    y.MapFrom(x => x.JiraIssuePriorityId);
                })
                .ForPath(x => x.IssueImpact, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueImpactId, y =>
                {
                    y.MapFrom(x => x.IssueImpactId);
                })
                .ForPath(x => x.IssuePriority, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssuePriorityId, y =>
                {
                    y.MapFrom(x => x.IssuePriorityId);
                })
                .ForPath(x => x.IssueUrgency, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueUrgencyId, y =>
                {
                    y.MapFrom(x => x.IssueUrgencyId);
                })
                .ForPath(x => x.Reporter, y =>
                {
                    // No key is mapped explicitly for the members ignored from here down. Any
                    // matching key members on IssueEF are filled only by AutoMapper's name
                    // matching, and only where Issue has a member of the same name.
                    y.Ignore();
                })
                .ForPath(x => x.ServiceRecipient, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.MailBoxConfiguration, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.Author, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.Tags, y =>
                {
                    // Tags are copied when loading but never written by this map, so changing
                    // Issue.Tags has no effect on the IssueEF produced here.
                    y.Ignore();
                })
                .ForPath(x => x.IssueSLA, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.IssueRelationIssue, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.IssueRelationParentIssue, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Workflow, y =>
                {
                    // Workflow, stage and form objects are not carried onto the EF issue; only
                    // same-named scalar members, if any, reach it through convention.
                    y.Ignore();
                })
                .ForMember(x => x.WorkflowStage, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.WorkflowForm, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.IssueComment, y =>
                {
                    // Comments are not mapped onto the issue entity, so saving an Issue through
                    // this map never adds, changes or removes IssueCommentEF rows through
                    // IssueComment.
                    y.Ignore();
                })
                .ForMember(x => x.LastCommentUserIdentity, y =>
                {
                    y.Ignore();
                })
                ;

            // Issue types map both ways by member names alone, with no ignores, so navigation
            // members with matching names are mapped too.
            CreateMap<IssueTypeEF, Domain.Entities.HelpDdesk.IssueType>().ReverseMap();


            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueTypeStatusEF, Domain.Entities.HelpDesk.IssueTypeStatus>().ReverseMap();

            // Loading direction only; the saving direction below is declared separately so that it
            // alone can drop the navigation members.
            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueCategoryEF, Domain.Entities.HelpDdesk.IssueCategory>();
            // Only scalar and same-named key members reach IssueCategoryEF. The icon resource, the
            // parent link, the child list, the issues, the relations and the issue type are all
            // left untouched on the entity.
            CreateMap<Pelbefen.Domain.Entities.HelpDdesk.IssueCategory, Pelbefen.DataAccess.Entities.Models.IssueCategoryEF>()
                .ForMember(x => x.IconFileResource, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Parent, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.InverseParent, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Issue, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Relations, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueType, y =>
                {
                    y.Ignore();
                })
                ;


            // This mixes the HelpDdesk and HelpDesk namespaces; both hold domain types and must be
            // used exactly as declared.
            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueCategoryRelationEF, Domain.Entities.HelpDesk.IssueCategoryRelationDO>()
                .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueStatusEF, Pelbefen.Domain.Entities.HelpDdesk.IssueStatus>().ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.JiraIssueStatusEF, Domain.Entities.HelpDesk.JiraIssueStatus>();
            // The JiraProject navigation is ignored on save, so a status entity is written without
            // its project object.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.JiraIssueStatus, Pelbefen.DataAccess.Entities.Models.JiraIssueStatusEF>()
                .ForMember(x => x.JiraProject, y =>
                {
                    y.Ignore();
                })
                ;


            CreateMap<Pelbefen.DataAccess.Entities.Models.IssuePriorityEF, Domain.Entities.HelpDesk.IssuePriority>().ReverseMap();
            CreateMap<Pelbefen.DataAccess.Entities.Models.JiraIssuePriorityEF, Domain.Entities.HelpDesk.JiraIssuePriority>().ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssuePriorityMatrixEF, Domain.Entities.HelpDesk.IssuePriorityMatrix>().ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueImpactEF, Pelbefen.Domain.Entities.HelpDdesk.IssueImpact>().ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueUrgencyEF, Pelbefen.Domain.Entities.HelpDdesk.IssueUrgency>().ReverseMap();


            // The comment's author object is not mapped onto the entity; the loading direction
            // below has no ignore and copies it when the domain type has a matching member.
            CreateMap<Pelbefen.Domain.Entities.HelpDdesk.IssueComment, IssueCommentEF>()
                .ForMember(x => x.UserIdentity, y =>
                {
                    y.Ignore();
                })
                ;

            CreateMap<IssueCommentEF, Pelbefen.Domain.Entities.HelpDdesk.IssueComment>();

            CreateMap<Pelbefen.Domain.Entities.HelpDdesk.IssueCommentMention, IssueCommentMentionEF>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueCommentType, Pelbefen.DataAccess.Entities.Models.IssueCommentTypeEF>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplate, Pelbefen.DataAccess.Entities.Models.IssueCommentTemplateEF>()
                .ReverseMap();

            // A solution is saved without its KnowledgeBasePost object, while loading, declared
            // next, copies the post by convention.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueSolution, Pelbefen.DataAccess.Entities.Models.IssueSolutionEF>()
                .ForMember(x => x.KnowledgeBasePost, y =>
                {
                    y.Ignore();
                })
                ;

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueSolutionEF, Pelbefen.Domain.Entities.HelpDesk.IssueSolution>();

            CreateMap<Pelbefen.Domain.Entities.HelpDdesk.IssueCommentAttachment, Pelbefen.DataAccess.Entities.Models.IssueCommentAttachmentEF>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDdesk.CommunicationChannel, Pelbefen.DataAccess.Entities.Models.CommunicationChannelEF>()
                .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueCommentTemplateConditionEF, Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition>()
               .ReverseMap();

            // Saving a relation ignores every navigation target and the attribute values, so the
            // EF relation carries only its scalar and key members. Attribute values have their own
            // map to AttributeValueEF<IssueRelationEF> further down.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueRelation, Pelbefen.DataAccess.Entities.Models.IssueRelationEF>()
                .ForMember(x => x.Asset, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.ConfigurationItem, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Contact, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.CostCenter, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Document, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Issue, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Organization, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.ParentIssue, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Person, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.IssueRelationContext, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.FileAttachment, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Task, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.Product, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.UserGroup, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.AttributeValues, y =>
                {
                    y.Ignore();
                })
                ;

            // PreserveReferences makes AutoMapper remember each source object already mapped
            // during one call and reuse the same result. A relation graph that leads back to an
            // object already visited therefore gets a shared instance instead of infinite
            // recursion. Product is not loaded onto the domain relation.
            CreateMap<IssueRelationEF, Domain.Entities.HelpDesk.IssueRelation>()
                .ForMember(x => x.Product, y =>
                {
                    y.Ignore();
                })
                .PreserveReferences();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueRelationContext, Pelbefen.DataAccess.Entities.Models.IssueRelationContextEF>()
               .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueSLAEF, Domain.Entities.HelpDesk.IssueSLA>();
            // Only SLADefinitionId is carried to the EF SLA; the definition object and the SLA
            // history list are ignored, so saving an SLA never writes history rows through this
            // map.
            CreateMap<Domain.Entities.HelpDesk.IssueSLA, Pelbefen.DataAccess.Entities.Models.IssueSLAEF>()
                .ForPath(x => x.SLADefinition, y =>
                {
                    y.Ignore();
                })
                .ForPath(x => x.IssueSLAHistory, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.SLADefinitionId, y =>
                {
                    y.MapFrom(x => x.SLADefinitionId);
                })
                ;

            // History rows map both ways by convention; this is the only place IssueSLAHistory
            // gets converted.
            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueSLAHistoryEF, Domain.Entities.HelpDesk.IssueSLAHistory>()
                .ReverseMap();


            CreateMap<Pelbefen.Domain.Entities.HelpDesk.RuleDefinition, Pelbefen.DataAccess.Entities.Models.RuleDefinitionEF>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.RuleActionType, Pelbefen.DataAccess.Entities.Models.RuleActionTypeEF>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.RuleActionDefinition, Pelbefen.DataAccess.Entities.Models.RuleActionDefinitionEF>()
                .ReverseMap();

            // The Event navigation is dropped on save and EventId is copied, so the relation
            // points at an existing event only by key.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.RuleEventRelation, RuleEventRelationEF>()
                .ForPath(x => x.Event, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.EventId, y =>
                {
                    y.MapFrom(x => x.EventId);
                })
                ;
            CreateMap<RuleEventRelationEF, Domain.Entities.HelpDesk.RuleEventRelation>();

            CreateMap<Domain.Entities.HelpDesk.RuleActionRelation, Pelbefen.DataAccess.Entities.Models.RuleActionRelationEF>()
                .ReverseMap();

            CreateMap<Domain.Entities.HelpDesk.RuleConditionDefinition, Pelbefen.DataAccess.Entities.Models.RuleConditionDefinitionEF>()
                .ReverseMap();

            CreateMap<Domain.Entities.HelpDesk.RuleConditionActionRelation, Pelbefen.DataAccess.Entities.Models.RuleConditionActionRelationEF>()
                .ReverseMap();

            CreateMap<ScheduledRuleQueueEF, Domain.Entities.HelpDesk.ScheduledRuleQueue>();
            // A queued item is saved with its rule key but without the Rule object; loading,
            // declared just above, keeps whatever convention maps.
            CreateMap<Domain.Entities.HelpDesk.ScheduledRuleQueue, ScheduledRuleQueueEF>()
                .ForPath(x => x.Rule, y =>
                {
                    y.Ignore();
                })
                ;

            CreateMap<Pelbefen.DataAccess.Entities.Models.RuleActionQueueEF, Pelbefen.Domain.Entities.HelpDesk.RuleActionQueue>()
                .ReverseMap()
                ;

            CreateMap<Pelbefen.Domain.Entities.AccessLevels.UserConditionalGroup, Pelbefen.DataAccess.Entities.Models.UserConditionalGroupEF>()
                .ReverseMap();

            // This map is declared again here with DralaDex ignored; the ReverseMap above
            // also creates this direction. Which configuration AutoMapper keeps when a pair is
            // declared twice decides whether DralaDex is written on save.
            CreateMap<Domain.Entities.HelpDesk.IssuePriorityMatrix, IssuePriorityMatrixEF>()
                .ForPath(x => x.DralaDex, y =>
                {
                    y.Ignore();
                })
                ;

            CreateMap<Pelbefen.DataAccess.Entities.Models.SLAConditionEF, Pelbefen.Domain.Entities.HelpDesk.SLACondition>()
                .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.SLADefinitionEF, Pelbefen.Domain.Entities.HelpDesk.SLADefinition>()
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBase, Pelbefen.DataAccess.Entities.Models.KnowledgeBaseEF>()
                .ReverseMap();

            // InverseParent on the entity is filled from the domain Children list. ReverseMap also
            // inverts this simple member MapFrom, so loading fills Children from InverseParent.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBaseCategory, Pelbefen.DataAccess.Entities.Models.KnowledgeBaseCategoryEF>()
                .ForMember(x => x.InverseParent, y =>
                {
                    y.MapFrom(x => x.Children);
                })
                .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostEF>()
                .ReverseMap()
                ;

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostRelation, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostRelationEF>()
               .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostUserConditionalGroup, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostUserConditionalGroupEF>()
               .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.Tags.KnowledgeBasePostTag, KnowledgeBasePostTagEF>()
               .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostRatingEF, Domain.Entities.HelpDesk.KnowledgeBasePostRating>();

            // Ratings are saved without the rating user and the rated post objects; loading,
            // declared just above, copies them by convention.
            CreateMap<Domain.Entities.HelpDesk.KnowledgeBasePostRating, KnowledgeBasePostRatingEF>()
                .ForMember(x => x.UserIdentity, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.KnowledgeBasePost, y =>
                {
                    y.Ignore();
                })
                ;

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostRelationContext, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostRelationContextEF>()
               .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostStatus, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostStatusEF>()
              .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostMarking, Pelbefen.DataAccess.Entities.Models.KnowledgeBasePostMarkingEF>()
            .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.Tags.IssueTag, Pelbefen.DataAccess.Entities.Models.Tags.IssueTagEF>()
               .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.AccessLevels.UserConcreteGroup, Pelbefen.DataAccess.Entities.Models.UserConcreteGroupEF>()
              .ReverseMap();
            // The generic attribute value entity names its definition Definition, while the domain
            // type says Attribute. These two MapFrom lines pair the differing names in the loading
            // direction.
            CreateMap<Pelbefen.DataAccess.Entities.Models.AttributeValueEF<IssueEF>, Pelbefen.Domain.Entities.HelpDesk.IssueAttributeValue>()
                .ForMember(x => x.Attribute, y =>
                {
                    y.MapFrom(x => x.Definition);
                })
                .ForMember(x => x.AttributeId, y =>
                {
                    y.MapFrom(x => x.DefinitionId);
                });
            // ParentId is taken from the nested Parent.Id. AutoMapper evaluates MapFrom member
            // chains with null checks, so a value whose Parent is null gets the default ParentId
            // instead of throwing. Parent itself is ignored, so the issue object is not attached
            // to the value entity.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueAttributeValue, Pelbefen.DataAccess.Entities.Models.AttributeValueEF<IssueEF>>()
                .ForMember(x => x.Parent, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.ParentId, y =>
                {
                    y.MapFrom(x => x.Parent.Id);
                })
                .ForMember(x => x.Definition, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.DefinitionId, y =>
                {
                    y.MapFrom(x => x.AttributeId);
                });

            // Same name pairing as for issue attribute values, applied to values whose parent is
            // an issue relation.
            CreateMap<Pelbefen.DataAccess.Entities.Models.AttributeValueEF<IssueRelationEF>, Domain.Entities.HelpDesk.IssueRelationAttributeValue>()
                .ForMember(x => x.Attribute, y =>
                {
                    y.MapFrom(x => x.Definition);
                })
                .ForMember(x => x.AttributeId, y =>
                {
                    y.MapFrom(x => x.DefinitionId);
                });
            // Unlike the issue variant, ParentId comes from the domain ParentId member, so the
            // domain relation value must have that key set before saving. The Parent and
            // Definition objects are not attached.
            CreateMap<Domain.Entities.HelpDesk.IssueRelationAttributeValue, Pelbefen.DataAccess.Entities.Models.AttributeValueEF<Pelbefen.DataAccess.Entities.Models.IssueRelationEF>>()
                .ForMember(x => x.Parent, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.ParentId, y =>
                {
                    y.MapFrom(x => x.ParentId);
                })
                .ForMember(x => x.Definition, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.DefinitionId, y =>
                {
                    y.MapFrom(x => x.AttributeId);
                });

            // Used by the History mapping on issues, so its item conversion follows these
            // convention rules in both directions.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssueHistory, Pelbefen.DataAccess.Entities.Models.IssueHistoryEF>()
              .ReverseMap();

            CreateMap<Pelbefen.Domain.Entities.HelpDesk.IssuePreview, Pelbefen.DataAccess.Entities.Models.IssuePreviewEF>()
                .ReverseMap();

            CreateMap<Pelbefen.DataAccess.Entities.Models.IssueTemplateEF, Pelbefen.Domain.Entities.HelpDesk.IssueTemplate>()
                .ReverseMap();
            // Loading direction only; saving is declared next so that it alone can drop the tree
            // links.
            CreateMap<Pelbefen.DataAccess.Entities.Models.ServiceCategoryEF, Domain.Entities.HelpDdesk.ServiceCategory>();
            // Parent and InverseParent are ignored, so saving a service category writes neither
            // its parent object nor its child list. Only scalar and same-named key members reach
            // the entity.
            CreateMap<Domain.Entities.HelpDdesk.ServiceCategory, Pelbefen.DataAccess.Entities.Models.ServiceCategoryEF>()
                .ForMember(x => x.Parent, y =>
                {
                    y.Ignore();
                })
                .ForMember(x => x.InverseParent, y =>
                {
                    y.Ignore();
                })
                ;
        }
    }
}
