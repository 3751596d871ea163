using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.CommandHandlers;

/// <summary>
/// Handler for the <see cref="DeleteTaskSchedulerDefinitionCommand"/>, which deletes a TaskSchedulerDefinition from the database.
/// </summary>
internal class DeleteTaskSchedulerDefinitionCommandHandler : DeleteCommandHandler<DeleteTaskSchedulerDefinitionCommand, Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> {
	/// <summary>
	/// Context and mapper go straight to the base handler, which owns the delete flow and its
	/// result status.
	/// </summary>
	public DeleteTaskSchedulerDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

	/// <summary>
	/// Gets the CRUD DAO repository for the TaskSchedulerDefinition entity.
	/// </summary>
	/// <returns>The CRUD DAO repository for the entity.</returns>
	protected override ICRUDDAORepository<Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> GetCRUDDAORepository() {
		// Delete runs against the TaskSchedulerDefinition set of the shared context; the base
		// delete handler uses this repository to find and remove the row by the command's Id.
		return _context.TaskSchedulerDefinition;
	}
}
