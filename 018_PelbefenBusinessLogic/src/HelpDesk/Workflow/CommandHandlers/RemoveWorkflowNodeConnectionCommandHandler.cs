/*
 * Deletes every stored connection between one pair of workflow nodes, looked up by the request's
 * FromId and ToId, then commits. If the lookup yields null or no rows, it answers NotFound;
 * otherwise it returns the id of the first connection found.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using AutoMapper;
using MediatR;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
  public class RemoveWorkflowNodeConnectionCommandHandler : IRequestHandler<DeleteWorkflowNodeConnectionCommand, ICommandResult>
  {
    private readonly DAOContext context;
    private readonly IMapper mapper;

    public RemoveWorkflowNodeConnectionCommandHandler(DAOContext context, IMapper mapper)
    {
      this.context = context;
      this.mapper = mapper;
    }

    public async Task<ICommandResult> Handle(DeleteWorkflowNodeConnectionCommand request, CancellationToken cancellationToken)
    {
      // Both endpoints filter the lookup, and the DataQuery is empty. More than one row can come
      // back, and the loop below removes each of them.
      var exisitingConnections = await context.WorkflowNodeConnectionRepository.GetAllAsync(request.FromId, request.ToId, new DataQuery());

      if (exisitingConnections.Data == null || !exisitingConnections.Data.Any())
      {
        return new CommandResult(ResultStatus.NotFound, "Connection not found");
      }

      foreach (var exisitingConnection in exisitingConnections.Data)
      {
        await this.context.WorkflowNodeConnectionRepository.RemoveAsync(exisitingConnection.Id);
      }

      // One commit, made only after the loop has passed every row to RemoveAsync.
      await this.context.CommitAsync();

      // Reads the already-fetched list again, so the returned id belongs to a row that has just
      // been removed.
      return new CommandResult(exisitingConnections.Data.First().Id);
    }
  }
}
