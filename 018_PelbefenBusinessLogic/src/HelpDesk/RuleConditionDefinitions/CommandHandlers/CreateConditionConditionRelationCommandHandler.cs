/*
 * Handles the command that links one rule condition to another by passing the rule id, both
 * condition ids and the RunOnTrue flag to HelpdeskRuleService.AddConditionConditionRelation. It
 * uses only the injected DAOContext, with no mapper or generic base class.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public class CreateConditionConditionRelationCommandHandler : IRequestHandler<CreateConditionConditionRelationCommand, ICommandResult>
{
	/// <summary>
	/// Passed to a new HelpdeskRuleService on every request.
	/// </summary>
	private readonly DAOContext context;

	public CreateConditionConditionRelationCommandHandler(DAOContext context)
	{
		this.context = context;
	}

	public async Task<ICommandResult> Handle(CreateConditionConditionRelationCommand command, CancellationToken cancellationToken)
	{
		var helpdeskRuleService = new HelpdeskRuleService(this.context);

		await helpdeskRuleService.AddConditionConditionRelation(
			command.RuleId,
			command.ConditionFromId,
			command.ConditionToId,
			command.RunOnTrue);

		// The result carries the source condition's id, not an id for the relation that was
		// created.
		return new CommandResult(command.ConditionFromId);
	}
}
