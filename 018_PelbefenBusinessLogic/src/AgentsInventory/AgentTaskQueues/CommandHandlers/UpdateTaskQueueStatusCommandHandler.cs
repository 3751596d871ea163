/*
 * Sets the status of one agent task queue entry. Handle reads the entry by request.Id through the
 * queue repository with a default DataQuery. It changes only Status on the first match, marks that
 * entry edited and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskQueues.CommandHandlers
{
	public class UpdateTaskQueueStatusCommandHandler : UpdateCommandHandler<UpdateTaskQueueStatusCommand, AgentTaskQueue>
	{
		public UpdateTaskQueueStatusCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override ICRUDDAORepository<AgentTaskQueue> GetCRUDDAORepository()
		{
			return _context.AgentTaskQueueRepository;
		}

		public override async Task<ICommandResult> Handle(UpdateTaskQueueStatusCommand request, CancellationToken cancellationToken)
		{
			var query = new Utilities.DataQueries.DataQuery();
			var dao = await GetCRUDDAORepository().GetAsync(request.Id, query);

			// When nothing matches, the empty lookup result is returned without a commit. Both
			// outcomes wrap the same lookup result, so callers can tell a miss from an update only
			// by whether Data is empty.
			if (dao.Data.Count == 0)
			{
				return new CommandResult(dao);
			}

			dao.Data[0].Status = request.Status;

			await GetCRUDDAORepository().EditAsync(dao.Data[0]);
			await _context.CommitAsync();

			return new CommandResult(dao);
		}
	}
}
