using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.CommandHandlers
{
    using Pelbefen.Domain.Entities.AccessLevels;
	/// <summary>
	/// Handler for processing CreateUserConditionalGroupCommand commands and create a new UserConditionalGroup.
	/// </summary>
	public class CreateUserConditionalGroupCommandHandler : CreateCommandHandler<CreateUserConditionalGroupCommand, Domain.Entities.AccessLevels.UserConditionalGroup>
	{
		/// <summary>
		/// Initializes a new instance of the CreateUserConditionalGroupCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public CreateUserConditionalGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for creating new UserConditionalGroups.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalGroups.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalGroups from the context
			return _context.UserConditionalGroupRepository;
		}

		/// <summary>
		/// The group is saved first because each condition needs the new group id; conditions are
		/// then added and committed as a separate step.
		/// </summary>
		public override async Task<ICommandResult> Handle(CreateUserConditionalGroupCommand request, CancellationToken cancellationToken)
		{
			// Each entry is a serialized condition definition turned into an entity by the
			// condition service. A null or empty list creates the group with no conditions and
			// skips the second commit.
			List<string> conditions = request.ConditionDefinitionSerializedList;

			ICommandResult result = await base.Handle(request, cancellationToken);
			// Taken from the base result, so if the base create fails and returns no id,
			// conditions are created with a null group id.
			Guid? userConditionalGroupId = result.Id;
			if (conditions != null && conditions.Any())
			{
				UserConditionDefinitionService conditionService = new UserConditionDefinitionService();
				foreach (var condition in conditions)
				{
					UserConditionDefinition userCondition = conditionService.CreateFromString(condition, userConditionalGroupId);
					// Each condition gets a fresh id and the context's DralaDexId before it
					// is added. Two entries in the list become two separate rows.
					userCondition.Id = Guid.NewGuid();
					userCondition.DralaDexId = _context.DralaDexId;
					await _context.UserConditionDefinitionRepository.AddAsync(userCondition);
				}
				await _context.CommitAsync();
			}
			return result;
		}
	}
}
