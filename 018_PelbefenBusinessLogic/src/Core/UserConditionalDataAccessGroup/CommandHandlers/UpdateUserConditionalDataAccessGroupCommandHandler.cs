using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessGroup.CommandHandlers;
using Pelbefen.Domain.Entities.AccessLevels;

/// <summary>
/// represents the handler for the <see cref="UpdateUserConditionalDataAccessGroupCommand" />
/// </summary>
public class UpdateUserConditionalDataAccessGroupCommandHandler : UpdateCommandHandler<UpdateUserConditionalDataAccessGroupCommand, UserConditionalDataAccessGroup>
{
	/// <summary>
	///         Initializes a new instance of the <see cref="UpdateUserConditionalDataAccessGroupCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public UpdateUserConditionalDataAccessGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<UserConditionalDataAccessGroup> GetCRUDDAORepository()
	{
		return _context.UserConditionalDataAccessGroupRepository;
	}

	/// <summary>
	/// Performs the change
	/// </summary>
	/// <param name="request">Request data</param>
	/// <param name="cancellationToken">Token for handling the cancellation</param>
	/// <returns>Command result</returns>
	public override async Task<ICommandResult> Handle(UpdateUserConditionalDataAccessGroupCommand request, CancellationToken cancellationToken)
	{
		// check if group is system - disable modification

		if ((await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault()!.SystemTypeCode != null) return new CommandResult(ResultStatus.Forbidden);

		// The system-type check above reads the group and returns Forbidden before any change is
		// mapped or saved. A group whose SystemTypeCode is set is never updated through this
		// handler.
		var result = await base.Handle(request, cancellationToken);
		if (result.CommandStatus == ResultStatus.OK)
		{
			// As with delete, queues are refreshed only on success, for agents and non-agents who
			// logged in during the last seven days. A failed update leaves the queues untouched.
			await IssueAccessQueueHelper.AddAllAgentsAndNonAgentsLoggedInSinceToQueues(_context, DateTime.Now.AddDays(-7));
		}
		return result;
	}
}
