/*
 * Creates a workflow node tied to an existing condition, given by the request's ConditionId,
 * without creating any other entity. Handle runs the translation helper on the request and stages
 * the node on the shared DAOContext. It then optionally links the node from a parent through
 * WorkflowNodeConnectionService, commits only if that link succeeds, and returns the node's new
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
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
	public class CreateWorkflowNodeConditionCommandHandler : CreateCommandHandler<CreateWorkflowNodeConditionCommand, WorkflowNode>
	{
		private readonly TranslationService translationService;
		public CreateWorkflowNodeConditionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
		{
			this.translationService = translationService;
		}

		/// <summary>
		/// Supplies the node repository to the base handler; Handle does not call it and uses
		/// _context directly.
		/// </summary>
		protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
		{
			return _context.WorkflowNodeRepository;
		}

		public override async Task<ICommandResult> Handle(CreateWorkflowNodeConditionCommand request, CancellationToken cancellationToken)
		{
			await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);

			// ConditionId is copied without a lookup, so this handler does not check the id
			// against stored conditions.
			WorkflowNode workflowNode = new WorkflowNode()
			{
				Id = Guid.NewGuid(),
				NameId = request.NameId,
				NameOld = request.NameOld,
				DescriptionId = request.DescriptionId,
				DescriptionOld = request.DescriptionOld,
				ConditionId = request.ConditionId,
				WorkflowId = request.WorkflowId,
				X = request.X,
				Y = request.Y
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
				// A failed connection result is returned as is and CommitAsync is skipped, so the
				// node is not committed by this handler.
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
