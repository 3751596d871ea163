/*
 * Returns a list of rule condition definitions chosen by one of three filters: a rule id, a module
 * (with an optional business object), or no filter. The query is passed through in each case,
 * presumably for paging or sorting, which happens in the repository. Before returning, each result
 * clears both navigation properties on every definition, so related conditions are never sent back
 * inside the list.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.QueryHandlers;

public class GetRuleConditionDefinitionListQueryHandler : GetListQueryHandler<GetRuleConditionDefinitionListQuery, Domain.Entities.HelpDesk.RuleConditionDefinition>, IRequestHandler<GetRuleConditionDefinitionListQuery, ICommandResult>
{
	public GetRuleConditionDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.HelpDesk.RuleConditionDefinition> GetReadDAORepository()
	{
		return _context.RuleConditionDefinitionRepository;
	}

	/// <summary>
	/// The branches are checked in order, so a request with both AssignedToRuleId and Module uses
	/// only the rule filter.
	/// </summary>
	public override async Task<ICommandResult> Handle(GetRuleConditionDefinitionListQuery request, CancellationToken cancellationToken)
	{
		if (request.AssignedToRuleId.HasValue)
		{
			// The request is passed as the last argument so the repository can also use its other
			// settings.
			var assignedResult = await _context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(request.AssignedToRuleId.Value, request);
			RemoveNavigationResult(assignedResult);

			return new CommandResult(assignedResult);
		}

		if (request.Module.HasValue)
		{
			// BusinessObject is passed unchecked, so it may be null even when Module has a value.
			var result = await _context.RuleConditionDefinitionRepository.GetAll(request.Module.Value, request.BusinessObject, request);
			RemoveNavigationResult(result);

			return new CommandResult(result);
		}
		// Reached only when neither filter is set, and it uses the same repository through
		// GetReadDAORepository.
		DataAccessResult<Domain.Entities.HelpDesk.RuleConditionDefinition> data = await GetReadDAORepository().GetAllAsync(request);
		RemoveNavigationResult(data);
		CommandResult commandResult = new CommandResult(data);
		return commandResult;
	}
	/// <summary>
	/// Each entity in Data is changed in place by setting both navigation properties to null. This
	/// is called on every branch before the result is wrapped.
	/// </summary>
	public void RemoveNavigationResult(DataAccessResult<Domain.Entities.HelpDesk.RuleConditionDefinition> result)
	{
		// If the repository returned no Data collection, there is nothing to clear.
		if (result.Data == null) return;
		foreach (var seed in result.Data)
		{
			seed.ContinueWithCheckIfFalseNavigation = null;
			seed.ContinueWithCheckIfTrueNavigation = null;
		}

	}
}
