using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessGroup.CommandHandlers;
using Pelbefen.Domain.Entities.AccessLevels;

/// <summary>
/// represents the handler for the <see cref="CreateUserConditionalDataAccessGroupCommand" />
/// </summary>
public class CreateUserConditionalDataAccessGroupCommandHandler : CreateCommandHandler<CreateUserConditionalDataAccessGroupCommand, UserConditionalDataAccessGroup>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CreateUserConditionalDataAccessGroupCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public CreateUserConditionalDataAccessGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<UserConditionalDataAccessGroup> GetCRUDDAORepository()
	{
		// Creation goes entirely through the base CreateCommandHandler. Unlike update and delete,
		// no system-type check and no queue refresh are done here, so a new group changes access
		// queues only after a later update or delete.
		return _context.UserConditionalDataAccessGroupRepository;
	}
}
