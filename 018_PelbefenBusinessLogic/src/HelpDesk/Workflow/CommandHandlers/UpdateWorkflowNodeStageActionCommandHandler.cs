/*
 * Updates a workflow node that carries a stage action. It refreshes the node's name and
 * description translation ids, rewrites the stage action's flags and order, and replaces its
 * stored parameter JSON. The base update handler supplies the context and mapper, and
 * GetCRUDDAORepository points it at the node repository. Handle first lets
 * WorkflowNodeTranslationHelper write translation ids into the request. It then loads the node
 * with its stage action and translation entries, copies request values onto both entities, and
 * commits them together.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;
public class UpdateWorkflowNodeStageActionCommandHandler : UpdateCommandHandler<UpdateWorkflowNodeStageActionCommand, WorkflowNode>
{
    /// <summary>
    /// Used only to hand to WorkflowNodeTranslationHelper, which stores the name and description
    /// text and gives back their ids.
    /// </summary>
    private readonly TranslationService translationService;


    public UpdateWorkflowNodeStageActionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }
    /// <summary>
    /// The same repository serves both the lookup and the node edit in Handle.
    /// </summary>
    protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
        return _context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWorkflowNodeStageActionCommand request, CancellationToken cancellationToken)
    {
        // Must run before the assignments below, because it fills request.NameId and
        // request.DescriptionId, which they copy onto the node.
        await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);
        // Includes StageAction so it can be changed and saved below, along with the name and
        // description entries.
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("StageAction").AddWith("Name.Entries").AddWith("Description.Entries"));
        // If the id matches no node, the empty result is returned as is, and no node or stage
        // action is edited or committed.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        // Built fresh from the request on every update, so the whole parameter set is replaced:
        // any setting the request leaves out is stored as its default, not kept from the old JSON.
        // Every person-related value is read from request.PersonParameters, so that must not be
        // null or building this object throws a NullReferenceException.
        var param = new WorkflowStageActionParameters()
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
        // Only Data[0] is edited; any further rows returned are ignored.
        dao.Data[0].NameId = request.NameId;
        dao.Data[0].NameOld = request.NameOld;
        // With no description sent, the node keeps the translation it has: the posted id names none stored.
        dao.Data[0].DescriptionId = request.Description is null ? dao.Data[0].DescriptionId : request.DescriptionId;
        dao.Data[0].DescriptionOld = request.DescriptionOld;
        dao.Data[0].StageAction.IsAutomatic = request.IsAutomatic;
        dao.Data[0].StageAction.OnlyForAgent = request.OnlyForAgent;
        // Stored as a JSON string produced by Newtonsoft from the object built above, overwriting
        // the previous string entirely.
        dao.Data[0].StageAction.Parameters = JsonConvert.SerializeObject(param);
        dao.Data[0].StageAction.OrderIndex = request.OrderIndex;
        // The node and its stage action are edited through separate repositories; the single
        // CommitAsync after both saves them together.
        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.WorkflowStageActionRepository.EditAsync(dao.Data[0].StageAction);
        await _context.CommitAsync();
        // Wraps the same loaded data, which now holds the updated values.
        return new CommandResult(dao);
    }
}
