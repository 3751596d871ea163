using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.DeputyManagers.CommandHandlers {
	/// <summary>
	/// CommandHandler for <see cref="DeleteDeputyManagerCommand"/>.
	/// Delete specified deputy manager.
	/// </summary>
	internal class DeleteDeputyManagerCommandHandler
		: DeleteCommandHandler<DeleteDeputyManagerCommand, DeputyManager> {
		public DeleteDeputyManagerCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		/// <summary>
		/// Method for getting CRUD repository to work with in current Handler.
		/// </summary>
		/// <returns>CRUD repository to work with in current handler.</returns>
		protected override ICRUDDAORepository<DeputyManager> GetCRUDDAORepository() { return _context.DeputyManagerRepository; }

		public override async Task<ICommandResult> Handle(DeleteDeputyManagerCommand request, CancellationToken cancellationToken) {
			// The deputy id has to be read before the delete, because once the row is gone it can
			// no longer be looked up.
			var previousDeputyId = await _context.DeputyManagerRepository.GetDeputyId(request.Id);

			var result = await base.Handle(request, cancellationToken);

			// After a successful delete the former deputy's queue access is recalculated. Without
			// this the deputy would keep the manager's queues.
			if (result.CommandStatus == ResultStatus.OK) {
				await IssueAccessQueueHelper.AddUserToQueues(_context, previousDeputyId);
			}

			return result;
		}
	}
}
