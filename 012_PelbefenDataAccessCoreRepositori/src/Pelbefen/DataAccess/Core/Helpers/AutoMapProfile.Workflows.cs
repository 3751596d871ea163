/*
 * Registers AutoMapper maps between the database-side workflow and issue classes and their domain
 * counterparts. Four pairs use ReverseMap, so both directions match members by name. The other
 * pairs are declared one direction at a time: EF to domain copies by name, while domain to EF
 * ignores related-object members such as Stage, Workflow, Issue or connections. PreserveReferences
 * on most maps tracks objects already mapped in one call, so an object reached twice maps to one
 * destination instance and cycles do not recurse endlessly.
 */
namespace Pelbefen.DataAccess.Core.Helpers
{
    using AutoMapper;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.DataAccess.Entities.Models.Translations;
    using Pelbefen.DataAccess.Entities.Models.Workflow;
    using Pelbefen.Domain.Entities.HelpDesk.Workflows;
    using Pelbefen.Utilities.Extensions;
    using Pelbefen.Domain.Entities.HelpDesk;

    public partial class AutoMapProfile : Profile
    {
        #region Helper Methods
        /// <summary>
        /// Each CreateMap call adds one direction, or both with ReverseMap, to this profile's
        /// configuration.
        /// </summary>
        private void MapWorkflowObjects()
        {
            // Unlike the node maps, nothing is ignored here, so every member with a matching name
            // is copied in both directions.
            CreateMap<WorkflowStageEF, Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowStage>().ReverseMap();
            CreateMap<WorkflowStageActionEF, Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowStageAction>().ReverseMap();
            CreateMap<WorkflowNodeEF, WorkflowNode>()
                .PreserveReferences();
            // When mapping onto an existing entity, ignored members keep their current values, or
            // defaults on a new one, so saving a node from the domain model does not overwrite its
            // stage, form, workflow or connection references.
            CreateMap<WorkflowNode, WorkflowNodeEF>()
                .PreserveReferences()
                .ForMember(x => x.Name, y => y.Ignore())
                .ForMember(x => x.Description, y => y.Ignore())
                .ForMember(x => x.Stage, y => y.Ignore())
                .ForMember(x => x.StageAction, y => y.Ignore())
                .ForMember(x => x.Approval, y => y.Ignore())
                .ForMember(x => x.Condition, y => y.Ignore())
                .ForMember(x => x.RuleAction, y => y.Ignore())
                .ForMember(x => x.Form, y => y.Ignore())
                .ForMember(x => x.Workflow, y => y.Ignore())
                .ForMember(x => x.ChildConnections, y => y.Ignore())
                .ForMember(x => x.ParentConnections, y => y.Ignore())
                ;

            CreateMap<WorkflowNodeConnectionEF, WorkflowNodeConnection>().PreserveReferences();
            // Ignoring ChildNode and ParentNode means a connection mapped to EF carries no node
            // objects; any link to its nodes must come from members that still map by name.
            CreateMap<WorkflowNodeConnection, WorkflowNodeConnectionEF>().PreserveReferences()
                .ForMember(x => x.ChildNode, y => y.Ignore())
                .ForMember(x => x.ParentNode, y => y.Ignore());


            CreateMap<WorkflowHistoryEF, Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowHistory>().PreserveReferences();
            // Going back to EF, seven members are ignored, including both Node and PreviousNode,
            // so storing history does not carry these related objects along.
            CreateMap<Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowHistory, WorkflowHistoryEF>().PreserveReferences()
                .ForMember(x => x.Stage, y => y.Ignore())
                .ForMember(x => x.StageAction, y => y.Ignore())
                .ForMember(x => x.Node, y => y.Ignore())
                .ForMember(x => x.PreviousNode, y => y.Ignore())
                .ForMember(x => x.ApprovedOrRejectedBy, y => y.Ignore())
                .ForMember(x => x.Workflow, y => y.Ignore())
                .ForMember(x => x.Issue, y => y.Ignore());

            // Unlike the node and condition maps, no PreserveReferences here.
            CreateMap<WorkflowEF, Domain.Entities.HelpDesk.Workflows.Workflow>();
            // The domain workflow's WorkflowConditions and WorkflowNodes collections are not
            // copied into WorkflowEF; their element types have separate maps.
            CreateMap<Domain.Entities.HelpDesk.Workflows.Workflow, WorkflowEF>()
                .ForMember(x => x.WorkflowConditions, y => y.Ignore())
                .ForMember(x => x.WorkflowNodes, y => y.Ignore())
                ;

            CreateMap<WorkflowConditionEF, WorkflowCondition>().PreserveReferences();
            CreateMap<WorkflowCondition, WorkflowConditionEF>().PreserveReferences()
                .ForMember(x => x.LeftOperandAttribute, y => y.Ignore())
                .ForMember(x => x.Workflow, y => y.Ignore())
                ;

            // Queue entries map both ways with reference tracking and no ignored members.
            CreateMap<WorkflowConditionCheckQueueEF, WorkflowConditionCheckQueue>().PreserveReferences().ReverseMap();

            // Approval definitions map both ways by name, without PreserveReferences.
            CreateMap<WorkflowApprovalEF, WorkflowApproval>().ReverseMap();
            CreateMap<WorkflowFormEF, WorkflowForm>().PreserveReferences();
            // FormDefinition is left untouched when a domain form is mapped to EF.
            CreateMap<WorkflowForm, WorkflowFormEF>()
                .PreserveReferences()
                .ForMember(x => x.FormDefinition, y => y.Ignore())
                ;
            #region WorkflowApproval

            CreateMap<IssueApprovalEF, IssueApproval>().PreserveReferences();
            // MaxDepth(1) stops nested IssueApproval objects from being mapped past the first
            // level, and eight members, including SecurityToken and both forms, are ignored, so
            // only the remaining members reach the EF entity.
            CreateMap<IssueApproval, IssueApprovalEF>().PreserveReferences()
                .MaxDepth(1)
                .ForMember(x => x.ApprovalBy, y => y.Ignore())
                .ForMember(x => x.WorkflowApproval, y => y.Ignore())
                .ForMember(x => x.WorkflowStage, y => y.Ignore())
                .ForMember(x => x.Issue, y => y.Ignore())
                .ForMember(x => x.IssueApprovalRelation, y => y.Ignore())
                .ForMember(x => x.SecurityToken, y => y.Ignore())
                .ForMember(x => x.AcceptanceForm, y => y.Ignore())
                .ForMember(x => x.RejectionForm, y => y.Ignore());

            CreateMap<IssueApprovalRelationEF, IssueApprovalRelation>();
            // Both ends of the relation, IssueApproval and IssueRelation, are skipped going to EF.
            CreateMap<IssueApprovalRelation, IssueApprovalRelationEF>()
                .ForMember(x => x.IssueApproval, y => y.Ignore())
                .ForMember(x => x.IssueRelation, y => y.Ignore())
                ;
            CreateMap<IssueWorkflowFormEF, IssueWorkflowForm>().PreserveReferences();
            // Uses the same depth limit as the approval map and ignores ToBeFillBy, Issue,
            // WorkflowForm and WorkflowStage.
            CreateMap<IssueWorkflowForm, IssueWorkflowFormEF>().PreserveReferences()
                .MaxDepth(1)
                .ForMember(x => x.ToBeFillBy, y => y.Ignore())
                .ForMember(x => x.Issue, y => y.Ignore())
                .ForMember(x => x.WorkflowForm, y => y.Ignore())
                .ForMember(x => x.WorkflowStage, y => y.Ignore())
                ;
            #endregion WorkflowApproval

            #region IssueWorkflowStageEF
            CreateMap<IssueWorkflowStageActionEF, IssueWorkflowStageAction>().PreserveReferences();
            // Follows the form map's pattern but without MaxDepth; ToBeProcessBy, Issue,
            // WorkflowStageAction and WorkflowStage are skipped.
            CreateMap<IssueWorkflowStageAction, IssueWorkflowStageActionEF>().PreserveReferences()
            .ForMember(x => x.ToBeProcessBy, y => y.Ignore())
            .ForMember(x => x.Issue, y => y.Ignore())
            .ForMember(x => x.WorkflowStageAction, y => y.Ignore())
            .ForMember(x => x.WorkflowStage, y => y.Ignore())
            ;
            #endregion IssueWorkflowStageEF
        }
        #endregion Helper Methods
    }
}
