using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessGroup.CommandHandlers;
using Pelbefen.Domain.Entities.AccessLevels;

/// <summary>
/// represents the handler for the <see cref="DeleteUserConditionalDataAccessGroupCommand" />
/// </summary>
public class DeleteUserConditionalDataAccessGroupCommandHandler : DeleteCommandHandler<DeleteUserConditionalDataAccessGroupCommand, UserConditionalDataAccessGroup>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DeleteUserConditionalDataAccessGroupCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public DeleteUserConditionalDataAccessGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<UserConditionalDataAccessGroup> GetCRUDDAORepository()
	{
		// Delete reads through this repository both for the system-type check and for the base
		// delete, so both see the same group.
		return _context.UserConditionalDataAccessGroupRepository;
	}

	/// <summary>
	/// Performs the change
	/// </summary>
	/// <param name="request">Request data</param>
	/// <param name="cancellationToken">Token for handling the cancellation</param>
	/// <returns>Command result</returns>
	public override async Task<ICommandResult> Handle(DeleteUserConditionalDataAccessGroupCommand request, CancellationToken cancellationToken)
	{
		// check if group is system - disable deletion

		if ((await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith(nameof(UserConditionalDataAccessGroup.DataAccessLevels)))).Data.FirstOrDefault()!.SystemTypeCode != null) return new CommandResult(ResultStatus.Forbidden);

		// Delete child records

		var concreteAccessLevels = (await _context.UserConcreteDataAccessLevelRepository.GetAllByUserConditionalDataAccessGroupAsync(request.Id)).Data;
		// Concrete access levels tied to the group are removed one at a time before the group
		// itself. Removing the group first could leave these rows pointing at a group that no
		// longer exists.
		foreach (var item in concreteAccessLevels) await _context.UserConcreteDataAccessLevelRepository.RemoveAsync(item.Id);

		var concreteAccessGroups = (await _context.UserConcreteDataAccessGroupRepository.GetAllByUserConditionalDataAccessGroupAsync(request.Id)).Data;
		// Concrete access groups are cleared in the same way. Both loops run before base.Handle,
		// so if the base delete fails, these child rows are already gone.
		foreach (var item in concreteAccessGroups) await _context.UserConcreteDataAccessGroupRepository.RemoveAsync(item.Id);

		var result = await base.Handle(request, cancellationToken);
		if (result.CommandStatus== ResultStatus.OK)
		{
			// Access queues are rebuilt only after a successful delete. Users seen in the last
			// seven days are queued again, so a user who last logged in eight days ago is not
			// refreshed here.
			await IssueAccessQueueHelper.AddAllAgentsAndNonAgentsLoggedInSinceToQueues(_context, DateTime.Now.AddDays(-7));
		}
		return result;
	}
}
