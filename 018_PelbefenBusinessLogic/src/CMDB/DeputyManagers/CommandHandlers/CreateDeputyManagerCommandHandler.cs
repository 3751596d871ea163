/*
 * Creates a deputy-manager link and then grants the deputy access to issue queues. A request whose
 * deputy and manager are the same person is rejected first. Otherwise the shared create logic
 * stores the entity through the repository that GetCRUDDAORepository returns. Only when that step
 * reports OK is the deputy added to the queues, so a failed insert leaves queue membership
 * unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.DeputyManagers.CommandHandlers {
	/// <summary>
	/// CommandHandler for <see cref="CreateDeputyManagerCommand"/>.
	/// Add new deputy manager to database.
	/// </summary>
	public class CreateDeputyManagerCommandHandler
		: CreateCommandHandler<CreateDeputyManagerCommand, DeputyManager> {
		private readonly ICallingUserService callingUserService;

		public CreateDeputyManagerCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService)
			: base(context, mapper) {
			this.callingUserService = callingUserService;
		}

		/// <summary>
		/// Method for getting CRUD repository to work with in current Handler.
		/// </summary>
		/// <returns>CRUD repository to work with in current handler.</returns>
		protected override ICRUDDAORepository<DeputyManager> GetCRUDDAORepository() { return _context.DeputyManagerRepository; }

		public override async Task<ICommandResult> Handle(CreateDeputyManagerCommand request, CancellationToken cancellationToken) {
			// This check runs before any database work. If both ids hold the same Guid, the method
			// returns UnprocessableEntity and never calls the base handler.
			if (request.DeputyId == request.ManagerId) {
				return new CommandResult(ResultStatus.UnprocessableEntity, "Manager and deputy must be diffrent person.");
			}

			ICommandResult result = await base.Handle(request, cancellationToken);

			if (result.CommandStatus == ResultStatus.OK) {
				// This runs after the insert, so the queue helper sees the stored link. The deputy
				// id comes from the request, not from the result.
				await IssueAccessQueueHelper.AddUserToQueues(_context, request.DeputyId);
			}

			return result;
		}
	}
}
