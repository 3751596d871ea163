/*
 * Updates a conditional user group and brings its condition definitions in line with the
 * serialized list in the command. Handle answers Forbidden for a group whose SystemTypeCode is
 * set, lets the base UpdateCommandHandler update the group, then loads the group's existing
 * conditions and adds, edits or removes definitions to match the request. A single CommitAsync at
 * the end saves those condition changes. List entries that parse as a Guid keep the existing
 * condition with that id, and other entries are parsed by
 * UserConditionDefinitionService.CreateFromString.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.CommandHandlers
{
    using Pelbefen.Domain.Entities.AccessLevels;
	/// <summary>
	/// Handler for processing UpdateUserConditionalGroupCommand commands and update an existing UserConditionalGroup.
	/// </summary>
	public class UpdateUserConditionalGroupCommandHandler : UpdateCommandHandler<UpdateUserConditionalGroupCommand, Domain.Entities.AccessLevels.UserConditionalGroup>
	{
		/// <summary>
		/// Initializes a new instance of the UpdateUserConditionalGroupCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public UpdateUserConditionalGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for updating UserConditionalGroups.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalGroups.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalGroups from the context
			return _context.UserConditionalGroupRepository;
		}

		public override async Task<ICommandResult> Handle(UpdateUserConditionalGroupCommand request, CancellationToken cancellationToken)
		{
			// Only a group with a null SystemTypeCode may be changed; the check runs before
			// anything is written.
			if ((await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault().SystemTypeCode != null)
			{
				return new CommandResult(ResultStatus.Forbidden);
			}

			List<string> conditions = request.ConditionDefinitionSerializedList;

			ICommandResult result = await base.Handle(request, cancellationToken);

			var oldConditions = (await _context.UserConditionDefinitionRepository.GetAllAssociatedWithGroup(request.Id, new DataQuery())).Data;

			if (conditions != null && conditions.Any())
			{
				List<Guid> noChanged = new List<Guid>();
				List<UserConditionDefinition> changedOrAdded = new List<UserConditionDefinition>();
				UserConditionDefinitionService conditionService = new UserConditionDefinitionService();
				foreach (string condition in conditions)
				{
					// An entry that parses as a Guid keeps the condition with that id unchanged,
					// and any other entry is treated as a serialized condition.
					if (Guid.TryParse(condition, out Guid id))
					{
						noChanged.Add(id);
					}
					else
					{
						changedOrAdded.Add(conditionService.CreateFromString(condition, request.Id));
					}
				}
				// Parsed conditions are split by whether their Id matches an existing one. For
				// example, with existing {A, B, C} and the list ["A", serialized with Id B,
				// serialized with new Id N], N is added, B is edited, A is kept and C is removed.
				var toAdd = changedOrAdded.Where(x => !oldConditions.Any(c => c.Id == x.Id)).ToList();
				var toEdit = changedOrAdded.Where(x => oldConditions.Any(c => c.Id == x.Id)).ToList();
				var toRemove = oldConditions.Where(x => !noChanged.Any(c => c == x.Id) && !changedOrAdded.Any(c => c.Id == x.Id)).Select(x => x.Id).ToList();

				foreach (var condition in toAdd)
				{
					condition.DralaDexId = _context.DralaDexId;
					await _context.UserConditionDefinitionRepository.AddAsync(condition);
				}
				foreach (var condition in toEdit)
				{
					condition.DralaDexId = _context.DralaDexId;
					await _context.UserConditionDefinitionRepository.EditAsync(condition);
				}
				foreach (var conditionId in toRemove)
				{
					await _context.UserConditionDefinitionRepository.RemoveAsync(conditionId);
				}
			}
			else
			{
				// A null or empty list removes every existing condition of the group.
				foreach (var condition in oldConditions)
				{
					await _context.UserConditionDefinitionRepository.RemoveAsync(condition.Id);
				}
			}

			// Saves the adds, edits and removes above together.
			await _context.CommitAsync();
			return result;
		}
	}
}
