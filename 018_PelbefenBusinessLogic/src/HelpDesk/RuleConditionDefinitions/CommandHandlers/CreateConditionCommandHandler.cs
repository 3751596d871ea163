/*
 * Provides the shared create path for every typed rule-condition create handler. A subclass builds
 * a RuleConditionDefinition entity and calls the Handle overload here. That overload hands the
 * entity, the optional parent id and the parent result to HelpdeskRuleService.AddNewCondition,
 * then wraps the entity's id in a CommandResult. The repository override points the generic CRUD
 * base at the rule condition repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public abstract class CreateConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand, Domain.Entities.HelpDesk.RuleConditionDefinition>
	where TCommand : CreateConditionCommand
{
	public CreateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Tells the generic CreateCommandHandler base which repository to use for this entity type.
	/// </summary>
	protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleConditionDefinition> GetCRUDDAORepository()
	{
		return _context.RuleConditionDefinitionRepository;
	}

	/// <summary>
	/// Subclasses call this from their own Handle override after building the entity. The entity
	/// must already carry its RuleId and ConditionType.
	/// </summary>
	public async Task<ICommandResult> Handle(Domain.Entities.HelpDesk.RuleConditionDefinition condition, Guid? parentConditionId, bool parentConditionResult, CancellationToken cancellationToken)
	{
		// A new service instance is made on every call and shares this handler's DAOContext.
		var helpdeskRuleService = new HelpdeskRuleService(this._context);

		await helpdeskRuleService.AddNewCondition(
			condition,
			parentConditionId,
			parentConditionResult
		);

		// Id is read only after AddNewCondition completes, so the result holds whatever id the
		// entity has at that point.
		return new CommandResult(condition.Id);
	}

}
