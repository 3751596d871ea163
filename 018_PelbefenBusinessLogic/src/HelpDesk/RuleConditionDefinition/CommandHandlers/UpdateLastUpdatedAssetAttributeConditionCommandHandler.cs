/*
 * Builds a rule condition entity from an update request and passes it to the shared update
 * handler. The selected attribute ids are stored in the right operand as a JSON object. The
 * request's id, name and operator are copied across unchanged.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateLastUpdatedAssetAttributeConditionCommandHandler : UpdateConditionCommandHandler<UpdateLastUpdatedAssetAttributeConditionCommand>
{
	public UpdateLastUpdatedAssetAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}
	public override Task<ICommandResult> Handle(
		UpdateLastUpdatedAssetAttributeConditionCommand request,
		CancellationToken cancellationToken)
	{
		// `SelectedAttributeIds.ToList()` enumerates the request's ids into a list, and a null
		// collection makes it throw ArgumentNullException. Left operand, rule id and condition
		// type stay at their default values.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Id = request.Id,
			Name = request.Name,
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new LastUpdatedAssetAttributeConditionParams
			{
				SelectedAttributeIds = request.SelectedAttributeIds.ToList()
			})
		};

		// The base task is returned without being awaited, so any fault appears when the caller
		// awaits it.
		return Handle(condition, cancellationToken);
	}

}
