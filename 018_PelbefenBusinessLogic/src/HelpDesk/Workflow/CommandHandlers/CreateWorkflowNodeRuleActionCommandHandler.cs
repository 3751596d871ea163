/*
 * Creates a workflow node that refers to a rule action by the request's RuleActionId and records
 * the request's InvokeMode. Handle runs the translation helper on the request and stages the node
 * on the shared DAOContext. It then links the node from an optional parent through
 * WorkflowNodeConnectionService, commits only when that link succeeds, and returns the node's new
 * Guid.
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
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
	public class CreateWorkflowNodeRuleActionCommandHandler : CreateCommandHandler<CreateWorkflowNodeRuleActionCommand, WorkflowNode>
	{
		private readonly TranslationService translationService;
		public CreateWorkflowNodeRuleActionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
		{
			this.translationService = translationService;
		}

		/// <summary>
		/// Gives the base handler the node repository; Handle reaches repositories through _context
		/// instead.
		/// </summary>
		protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
		{
			return _context.WorkflowNodeRepository;
		}

		public override async Task<ICommandResult> Handle(CreateWorkflowNodeRuleActionCommand request, CancellationToken cancellationToken)
		{
			await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);

			// Unlike the other node kinds, this node also sets InvokeMode, copied unchanged from
			// the request; RuleActionId is not looked up here.
			WorkflowNode workflowNode = new WorkflowNode()
			{
				Id = Guid.NewGuid(),
				NameId = request.NameId,
				NameOld = request.NameOld,
				DescriptionId = request.DescriptionId,
				DescriptionOld = request.DescriptionOld,
				RuleActionId = request.RuleActionId,
				WorkflowId = request.WorkflowId,
				X = request.X,
				Y = request.Y,
				InvokeMode = request.InvokeMode
			};

			await _context.WorkflowNodeRepository.AddAsync(workflowNode);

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
				// Non-OK results from the connection service are returned as is, before
				// CommitAsync, so the node is left uncommitted by this handler.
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
