/*
 * Edits a deputy-manager link and keeps issue queue access in step with who the deputy is before
 * and after the change. A deputy equal to the manager is rejected. The stored deputy id is read
 * before the base update overwrites it, and then the shared update runs. On OK, queues are
 * refreshed for the new deputy and, when the deputy changed, for the old one too.
 */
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
	/// CommandHandler for <see cref="UpdateDeputyManagerCommand"/>.
	/// Edit selected deputy manager.
	/// </summary>
	internal class UpdateDeputyManagerCommandHandler
		: UpdateCommandHandler<UpdateDeputyManagerCommand, DeputyManager> {
		public UpdateDeputyManagerCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		/// <summary>
		/// Method for getting CRUD repository to work with in current Handler.
		/// </summary>
		/// <returns>CRUD repository to work with in current handler.</returns>
		protected override ICRUDDAORepository<DeputyManager> GetCRUDDAORepository() { return _context.DeputyManagerRepository; }

		public override async Task<ICommandResult> Handle(UpdateDeputyManagerCommand request, CancellationToken cancellationToken) {
			if (request.DeputyId == request.ManagerId) {
				return new CommandResult(ResultStatus.UnprocessableEntity, "Manager and deputy must be diffrent person.");
			}

			// This read must happen before base.Handle, because afterwards the repository would
			// return the new deputy instead of the previous one.
			var oldDeputyId = await _context.DeputyManagerRepository.GetDeputyId(request.Id);

			var result = await base.Handle(request, cancellationToken);

			if (result.CommandStatus == ResultStatus.OK) {
				await IssueAccessQueueHelper.AddUserToQueues(_context, request.DeputyId);
				// Replacing deputy A with B refreshes B and then A. Keeping A as deputy refreshes
				// A only once.
				if (oldDeputyId != request.DeputyId) {
					await IssueAccessQueueHelper.AddUserToQueues(_context, oldDeputyId);
				}
			}

			return result;
		}
	}
}
