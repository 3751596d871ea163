/*
 * Creates a workflow node that carries a stage action, optionally links it under a parent node,
 * and saves everything in one commit. Handle first lets the translation helper work on the
 * request. It then packs the form, issue action and person-selection settings into a parameters
 * object serialized to JSON, builds the stage action and the node that points at it, and stages
 * both in the shared context. When a parent is given, the connection service adds an edge on the
 * same context before the commit, and the result carries the new node's id.
 */
#nullable enable

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;

using Common.Commands;
using Common.Handlers;
using Domain.Entities.HelpDesk.Workflows;
using Newtonsoft.Json;
using AutoMapper;
using DataAccess.Core.Context;
using DataAccess.Core.Repositories.Common;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Shared.Workflow;

public class CreateWorkflowNodeStageActionCommandHandler : CreateCommandHandler<CreateWorkflowNodeStageActionCommand, WorkflowNode>
{
    private readonly TranslationService translationService;

    public CreateWorkflowNodeStageActionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <summary>
    /// Gives the base create handler the node repository; Handle below adds to the context's
    /// repositories directly instead of going through the base.
    /// </summary>
    protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
        return this._context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(CreateWorkflowNodeStageActionCommand request, CancellationToken cancellationToken)
    {
        // Runs before any request field is read, so anything it sets on the request is what the
        // node and stage action below receive.
        await WorkflowNodeTranslationHelper.AssignTranslationIds(this.translationService, request);
        // Every person-selection setting is copied one by one from request.PersonParameters, so a
        // field added there must also be added here or it is left out of the stored JSON.
        WorkflowStageActionParameters workflowStageActionParameters = new WorkflowStageActionParameters()
        {
            FormId = request.FormId,
            IssueAction = request.IssueAction,
            AvailableForClosedTicket = request.AvailableForClosedTicket,
            AllServiceDeskAgents = request.PersonParameters.AllServiceDeskAgents,
            IssueAssigneePersons = request.PersonParameters.IssueAssigneePersons,
            IssueLastAssignedPerson = request.PersonParameters.IssueLastAssignedPerson,
            IssueAssigneeGroup = request.PersonParameters.IssueAssigneeGroup,
            IssueObservers = request.PersonParameters.IssueObservers,
            IssueLastAssignedObserver = request.PersonParameters.IssueLastAssignedObserver,
            IssueObserverGroup = request.PersonParameters.IssueObserverGroup,
            IssueAuthor = request.PersonParameters.IssueAuthor,
            IssueReporter = request.PersonParameters.IssueReporter,
            IssueAuthorManager = request.PersonParameters.IssueAuthorManager,
            IssueReporterManager = request.PersonParameters.IssueReporterManager,
            IssueReporterUserGroupManager = request.PersonParameters.IssueReporterUserGroupManager,
            IssueReporterOrganizationalStructureManager = request.PersonParameters.IssueReporterOrganizationalStructureManager,
            IssueReporterOrganizationalStructureManagementUserGroup = request.PersonParameters.IssueReporterOrganizationalStructureManagementUserGroup,
            IssueReporterLocationStructureManager = request.PersonParameters.IssueReporterLocationStructureManager,
            IssueReporterLocationStructureManagementUserGroup = request.PersonParameters.IssueReporterLocationStructureManagementUserGroup,
            ManagerRoleIds = request.PersonParameters.ManagerRoleIds,
            ManagerJobTitles = request.PersonParameters.ManagerJobTitles,
            ManagerHierarchyLevel = request.PersonParameters.ManagerHierarchyLevel,
            PersonIds = request.PersonParameters.PersonIds,
            UserGroupIds = request.PersonParameters.UserGroupIds,
            UserGroupMask = request.PersonParameters.UserGroupMask,
            PersonsRelatedToCIRelationTypeIds = request.PersonParameters.PersonsRelatedToCIRelationTypeIds,
            PersonsWithJobTitlesFromReporterDepartment = request.PersonParameters.PersonsWithJobTitlesFromReporterDepartment,
            PersonsWithJobTitlesFromReporterOrganizationalStructure = request.PersonParameters.PersonsWithJobTitlesFromReporterOrganizationalStructure,
            KnowledgeBasePostRelatedPersonContexts = request.PersonParameters.KnowledgeBasePostRelatedPersonContexts,
            MembersOfGroupsRelatedToIssueReporterOrganizationalStructure = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure,
            MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask
        };
        // Ids are generated here rather than by the database so the node can reference the stage
        // action before either is saved. Parameters holds JSON text, so readers must deserialize
        // it back into WorkflowStageActionParameters.
        WorkflowStageAction stageAction = new WorkflowStageAction
        {
            Id = Guid.NewGuid(),
            IsAutomatic = request.IsAutomatic,
            OnlyForAgent = request.OnlyForAgent,
            Parameters = JsonConvert.SerializeObject(workflowStageActionParameters),
            OrderIndex = request.OrderIndex
        };
        WorkflowNode workflowNode = new WorkflowNode
        {
            Id = Guid.NewGuid(),
            NameId = request.NameId,
            NameOld = request.NameOld,
            DescriptionId = request.DescriptionId,
            DescriptionOld = request.DescriptionOld,
            StageActionId = stageAction.Id,
            WorkflowId = request.WorkflowId,
            X = request.X,
            Y = request.Y
        };
        // Both adds only stage changes in the context; nothing is written until CommitAsync.
        await this._context.WorkflowNodeRepository.AddAsync(workflowNode);
        await this._context.WorkflowStageActionRepository.AddAsync(stageAction);
        if (request.ParentNodeId.HasValue)
        {
            // The new node becomes the target of an edge from the parent node, and RunOnTrue and
            // RunOnFalse are passed through unchanged.
            CreateWorkflowConnectionCommand request1 = new CreateWorkflowConnectionCommand()
            {
                FromId = new Guid?(request.ParentNodeId.Value),
                ToId = new Guid?(workflowNode.Id),
                RunOnTrue = request.RunOnTrue,
                RunOnFalse = request.RunOnFalse
            };
            CommandResult commandResult = await new WorkflowNodeConnectionService().CreateConnection(this._context, request1);
            // On a non-OK result the handler returns before CommitAsync, so the node and stage
            // action staged above are not committed here, and the caller gets the connection's
            // status.
            if (commandResult.CommandStatus != ResultStatus.OK)
                return (ICommandResult) commandResult;
        }
        await this._context.CommitAsync();
        // Success returns the node id, not the stage action id.
        return (ICommandResult) new CommandResult(workflowNode.Id);
    }
}
