/*
 * Removes a workflow node together with its edges and the stage action, stage and form it points
 * at, and falls back to a soft delete when the hard delete is rejected. The node is loaded with
 * both connection lists, and queued condition checks are detached from it. The edges and the node
 * are then removed and committed, and each linked record is removed afterwards in its own commit.
 */
#nullable enable

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;

using Domain.Entities.HelpDesk.Workflows;
using AutoMapper;
using DataAccess.Core.Context;
using DataAccess.Core.Repositories.Common;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class RemoveWorkflowNodeCommandHandler : DeleteCommandHandler<DeleteWorkflowNodeCommand, WorkflowNode>
{
    private readonly ICallingUserService callingUserService;

    public RemoveWorkflowNodeCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }

    protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
        return this._context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteWorkflowNodeCommand request, CancellationToken cancellationToken)
    {
        var dataQuery = new DataQuery()
            .AddWith(nameof(WorkflowNode.ChildConnections))
            .AddWith(nameof(WorkflowNode.ParentConnections));
        var dataAccessResult = await this.GetCRUDDAORepository().GetAsync(request.Id, dataQuery);

        WorkflowNode dao = dataAccessResult.Data.FirstOrDefault();
        // A missing node is treated as already deleted and reported as success with the requested
        // id.
        if (dao == null)
            return (ICommandResult)new CommandResult(request.Id);

        try
        {
            // Queued condition checks are kept but lose their link to the node, so they no longer
            // reference the row being deleted.
            var conditionCheckQueues = await this._context.WorkflowConditionCheckQueueRepository.GetAllForWorkflowNode(dao.Id);
            foreach (var conditionCheckQueue in conditionCheckQueues)
            {
                conditionCheckQueue.WorkflowNodeId = null;
                await this._context.WorkflowConditionCheckQueueRepository.EditAsync(conditionCheckQueue);
            }

            // Edges in both directions are removed before the node itself; the lists are filled
            // only because the query above asked for ChildConnections and ParentConnections.
            foreach (WorkflowNodeConnection childConnection in dao.ChildConnections)
            {
                await this._context.WorkflowNodeConnectionRepository.RemoveAsync(childConnection.Id);
            }

            foreach (WorkflowNodeConnection parentConnection in dao.ParentConnections)
            {
                await this._context.WorkflowNodeConnectionRepository.RemoveAsync(parentConnection.Id);
            }

            await this.GetCRUDDAORepository().RemoveAsync(dao.Id);
            await this._context.CommitAsync();
        }
        catch (DbUpdateException ex)
        {
            // If the database rejects the delete, the node is kept and marked as deleted by the
            // calling user.
            dao.SoftDelete(this.callingUserService.UserId);
            await this.GetCRUDDAORepository().EditAsync(dao);
            await this._context.CommitAsync();
        }

        try
        {
            // Each linked record gets its own try and commit, so a failure on one does not stop
            // the others; a DbUpdateException is ignored and the handler still returns success.
            if (dao.StageActionId != null)
                await this._context.WorkflowStageActionRepository.RemoveAsync(dao.StageActionId.Value);
            await this._context.CommitAsync();
        }
        catch (DbUpdateException _)
        {
        }

        try
        {
            if (dao.StageId != null)
                await this._context.WorkflowStageRepository.RemoveAsync(dao.StageId.Value);
            await this._context.CommitAsync();
        }
        catch (DbUpdateException _)
        {
        }

        try
        {
            if (dao.FormId != null)
                await this._context.WorkflowFormRepository.RemoveAsync(dao.FormId.Value);
            await this._context.CommitAsync();
        }
        catch (DbUpdateException _)
        {
        }

        return (ICommandResult)new CommandResult(dao.Id);
    }
}
