using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.CommandHandlers
{
	/// <summary>
	/// Handler for processing DeleteUserConditionalGroupCommand commands and delete UserConditionalGroup.
	/// </summary>
	public class DeleteUserConditionalGroupCommandHandler : DeleteCommandHandler<DeleteUserConditionalGroupCommand, Domain.Entities.AccessLevels.UserConditionalGroup>
	{
		/// <summary>
		/// Initializes a new instance of the DeleteUserConditionalGroupCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public DeleteUserConditionalGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for deleting UserConditionalGroups.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalGroups.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalGroups from the context
			return _context.UserConditionalGroupRepository;
		}

		/// <summary>
		/// System groups, those with a SystemTypeCode, cannot be deleted. For other groups the
		/// dependent conditions, concrete groups and concrete access levels are removed before the
		/// base delete removes the group itself.
		/// </summary>
		public override async Task<ICommandResult> Handle(DeleteUserConditionalGroupCommand request, CancellationToken cancellationToken)
		{
			// The conditions are loaded with the group so they can be removed here. Data[0]
			// assumes the id exists, so a missing group fails before any removal.
			Domain.Entities.AccessLevels.UserConditionalGroup el = (await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("ConditionDefinitions"))).Data[0];
			if (el.SystemTypeCode != null)
			{
				return new CommandResult(ResultStatus.Forbidden);
			}

			// Both dependent sets are read before anything is removed, so the removals below work
			// from a snapshot taken at the start.
			List<Domain.Entities.AccessLevels.UserConcreteDataAccessLevel> concDataAccessLevelsCache = (await _context.UserConcreteDataAccessLevelRepository.GetAllByUserConditionalGroupAsync(request.Id)).Data;
			List<UserConcreteGroup> userConcreteGroupsCache = (await _context.UserConcreteGroupRepository.GetAllByUserConditionalGroupsAsync(new List<Guid>() { request.Id }, null)).Data;
			foreach (var condition in el.ConditionDefinitions)
			{
				await _context.UserConditionDefinitionRepository.RemoveAsync(condition.Id);
			}
			foreach (var items in userConcreteGroupsCache)
			{
				await _context.UserConcreteGroupRepository.RemoveAsync(items.Id);
			}
			foreach (var items in concDataAccessLevelsCache)
			{
				await _context.UserConcreteDataAccessLevelRepository.RemoveAsync(items.Id);
			}

			// The base delete is expected to persist the removals queued above together with the
			// group; no commit happens here.
			return await base.Handle(request, cancellationToken);
		}
	}
}
