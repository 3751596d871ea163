/*
 * Creates an approval step in a workflow graph from a CreateWorkflowNodeApprovalCommand. Handle
 * first runs the translation helper on the request. It then packs the request's approver and
 * outcome settings into a WorkflowApprovalParameters object, serializes that to JSON inside a new
 * WorkflowApproval, and builds a WorkflowNode that points at both that approval and the target
 * workflow. Both entities are staged on the shared DAOContext. When a parent node is given, a
 * connection from it is created through WorkflowNodeConnectionService, and the context is
 * committed only after that step succeeds; the new node's id is returned.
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
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
	/// <summary>
	/// The base CreateCommandHandler receives the context and mapper; this subclass overrides
	/// Handle without calling the base version and only supplies the node repository to the base.
	/// </summary>
	public class CreateWorkflowNodeApprovalCommandHandler : CreateCommandHandler<CreateWorkflowNodeApprovalCommand, WorkflowNode>
	{
		/// <summary>
		/// Injected through the constructor and used only to pass into the translation helper at
		/// the start of Handle.
		/// </summary>
		private readonly TranslationService translationService;
		public CreateWorkflowNodeApprovalCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
		{
			this.translationService = translationService;
		}

		/// <summary>
		/// Tells the base handler which repository holds WorkflowNode rows; Handle below does not
		/// call it and reaches the repositories through _context directly.
		/// </summary>
		protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
		{
			return _context.WorkflowNodeRepository;
		}

		/// <summary>
		/// Returns either the failed connection result unchanged or a CommandResult carrying the
		/// new node's Guid; request.PersonParameters must be non-null, since its members are read
		/// without a check.
		/// </summary>
		public override async Task<ICommandResult> Handle(CreateWorkflowNodeApprovalCommand request, CancellationToken cancellationToken)
		{
			// Awaited before any request field is copied, so any values the helper writes to the
			// request are in place when NameId and DescriptionId are read below.
			await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);

			// Mixes two sources: the approver selectors come from request.PersonParameters, while
			// the CI flags, the acceptance and rejection form ids and the rule action id lists
			// come from the request itself. The whole object is stored as one JSON string, and any
			// WorkflowApprovalParameters property not set here is serialized with its default
			// value.
			WorkflowApprovalParameters workflowApprovalParameters = new()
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
				IssueReporterUserGroupManager = request.PersonParameters.IssueReporterUserGroupManager,
				IssueReporterManager = request.PersonParameters.IssueReporterManager,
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
				AddApprovalsByConfigurationItems = request.AddApprovalsByConfigurationItems,
				GroupApprovalOrRejectionForAllCIs = request.GroupApprovalOrRejectionForAllCIs,
				RequireOnlyOneApprovalOrRejection = request.RequireOnlyOneApprovalOrRejection,
				RequireOnlyOnePersonApprovalOrRejectionInWorkflow = request.RequireOnlyOnePersonApprovalOrRejectionInWorkflow,
				SkipPreviouslyRejectedCIs = request.SkipPreviouslyRejectedCIs,
				AcceptanceFormId = request.AcceptanceFormId,
				RejectionFormId = request.RejectionFormId,
				AcceptanceRuleActionIds = request.AcceptanceRuleActionIds,
				RejectionRuleActionIds = request.RejectionRuleActionIds,
				KnowledgeBasePostRelatedPersonContexts = request.PersonParameters.KnowledgeBasePostRelatedPersonContexts,
				MembersOfGroupsRelatedToIssueReporterOrganizationalStructure = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure,
				MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask
			};
			// Generating the Guid in code lets the node below set ApprovalId before either entity
			// is saved.
			WorkflowApproval approval = new()
			{
				Id = Guid.NewGuid(),
				Parameters = JsonConvert.SerializeObject(workflowApprovalParameters)
			};

			// Name and description values are read after the translation helper has run; X and Y
			// are copied as given.
			WorkflowNode workflowNode = new WorkflowNode()
			{
				Id = Guid.NewGuid(),
				NameId = request.NameId,
				NameOld = request.NameOld,
				DescriptionId = request.DescriptionId,
				DescriptionOld = request.DescriptionOld,
				ApprovalId = approval.Id,
				WorkflowId = request.WorkflowId,
				X = request.X,
				Y = request.Y
			};

			// The node and its approval are added through separate repositories on the same
			// context; CommitAsync at the end is the handler's only commit call.
			await _context.WorkflowNodeRepository.AddAsync(workflowNode);
			await _context.WorkflowApprovalRepository.AddAsync(approval);

			// With no ParentNodeId the node is created without an incoming connection; otherwise a
			// connection from the parent to the new node is built, passing RunOnTrue and
			// RunOnFalse through unchanged.
			if (request.ParentNodeId.HasValue)
			{
				CreateWorkflowConnectionCommand parentConnectionCommand = new CreateWorkflowConnectionCommand
				{
					FromId = request.ParentNodeId.Value,
					ToId = workflowNode.Id,
					RunOnTrue = request.RunOnTrue,
					RunOnFalse = request.RunOnFalse
				};
				// A new WorkflowNodeConnectionService is created for each call and given the same
				// _context that holds the staged node and approval.
				CommandResult createdParentConnectionResult = await new WorkflowNodeConnectionService().CreateConnection(_context, parentConnectionCommand);
				// Any status other than OK returns that result as is and skips CommitAsync, so
				// this handler does not commit the node or approval in that case.
				if (createdParentConnectionResult.CommandStatus != Pelbefen.Utilities.ResultStatus.OK)
				{
					return createdParentConnectionResult;
				}
			}

			// Reached only when there is no parent or the connection succeeded.
			await _context.CommitAsync();

			return new CommandResult(workflowNode.Id);
		}
	}
}
