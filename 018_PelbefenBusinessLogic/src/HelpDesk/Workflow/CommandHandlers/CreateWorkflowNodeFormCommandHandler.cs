/*
 * Creates a form step in a workflow graph. Handle runs the translation helper on the request and
 * copies the person selectors from request.PersonParameters into WorkflowFormParameters. It
 * serializes that object to JSON in a new WorkflowForm that also carries the request's
 * FormDefinitionId, then builds a WorkflowNode pointing at that form. Node and form are staged on
 * the shared DAOContext, and an optional parent connection is made through
 * WorkflowNodeConnectionService. The context is committed only after that succeeds, and the node's
 * Guid is returned.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
	public class CreateWorkflowNodeFormCommandHandler : CreateCommandHandler<CreateWorkflowNodeFormCommand, WorkflowNode>
	{
		/// <summary>
		/// Used only to hand to the translation helper at the start of Handle.
		/// </summary>
		private readonly TranslationService translationService;
		public CreateWorkflowNodeFormCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
		{
			this.translationService = translationService;
		}

		/// <summary>
		/// Names the repository for the base handler; Handle itself does not call this.
		/// </summary>
		protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
		{
			return _context.WorkflowNodeRepository;
		}

		/// <summary>
		/// request.PersonParameters is dereferenced with no null check, so a null value throws
		/// before any entity is added.
		/// </summary>
		public override async Task<ICommandResult> Handle(CreateWorkflowNodeFormCommand request, CancellationToken cancellationToken)
		{
			await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);

			// Only person selectors are copied, with none of the outcome flags or form and rule
			// action ids that the approval handler stores. Any WorkflowFormParameters property not
			// listed here is serialized with its default value.
			WorkflowFormParameters workflowFormParameters = new()
			{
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
				PersonIds = request.PersonParameters.PersonIds,
				UserGroupIds = request.PersonParameters.UserGroupIds,
				PersonsRelatedToCIRelationTypeIds = request.PersonParameters.PersonsRelatedToCIRelationTypeIds,
				PersonsWithJobTitlesFromReporterDepartment = request.PersonParameters.PersonsWithJobTitlesFromReporterDepartment,
				PersonsWithJobTitlesFromReporterOrganizationalStructure = request.PersonParameters.PersonsWithJobTitlesFromReporterOrganizationalStructure,
				KnowledgeBasePostRelatedPersonContexts = request.PersonParameters.KnowledgeBasePostRelatedPersonContexts
			};
			// FormDefinitionId is copied from the request beside the JSON parameters; making the
			// Guid in code lets the node set FormId before either entity is saved.
			WorkflowForm workflowForm = new()
			{
				Id = Guid.NewGuid(),
				FormDefinitionId = request.FormDefinitionId,
				Parameters = JsonConvert.SerializeObject(workflowFormParameters)
			};

			// The node carries FormId rather than an approval or condition id; X and Y are copied
			// as given.
			WorkflowNode workflowNode = new WorkflowNode()
			{
				Id = Guid.NewGuid(),
				NameId = request.NameId,
				NameOld = request.NameOld,
				DescriptionId = request.DescriptionId,
				DescriptionOld = request.DescriptionOld,
				WorkflowId = request.WorkflowId,
				FormId = workflowForm.Id,
				X = request.X,
				Y = request.Y
			};

			// Node and form are staged in the same context; CommitAsync below is this handler's
			// only commit call.
			await _context.WorkflowNodeRepository.AddAsync(workflowNode);
			await _context.WorkflowFormRepository.AddAsync(workflowForm);

			// Skipped when ParentNodeId is null, which leaves the node without an incoming
			// connection; otherwise the parent gets a connection to the new node, with RunOnTrue
			// and RunOnFalse passed through.
			if (request.ParentNodeId.HasValue)
			{
				CreateWorkflowConnectionCommand parentConnectionCommand = new CreateWorkflowConnectionCommand
				{
					FromId = request.ParentNodeId.Value,
					ToId = workflowNode.Id,
					RunOnTrue = request.RunOnTrue,
					RunOnFalse = request.RunOnFalse
				};
				CommandResult createdParentConnectionResult = await new WorkflowNodeConnectionService().CreateConnection(_context, parentConnectionCommand);
				// On any non-OK status the connection result is returned unchanged and CommitAsync
				// never runs.
				if (createdParentConnectionResult.CommandStatus != Pelbefen.Utilities.ResultStatus.OK)
				{
					return createdParentConnectionResult;
				}
			}
			
			await _context.CommitAsync();

			return new CommandResult(workflowNode.Id);
		}
	}
}
