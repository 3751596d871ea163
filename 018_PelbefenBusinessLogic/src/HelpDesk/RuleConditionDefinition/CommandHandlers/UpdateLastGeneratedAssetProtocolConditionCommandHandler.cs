/*
 * Builds a rule condition entity from an update request and passes it to the shared update
 * handler. Each protocol-type string in the request is parsed into the ProtocolType enum. The
 * parsed list and the two transfer-protocol flags are then stored together in the right operand as
 * JSON.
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

public class UpdateLastGeneratedAssetProtocolConditionCommandHandler : UpdateConditionCommandHandler<UpdateLastGeneratedAssetProtocolConditionCommand>
{
	public UpdateLastGeneratedAssetProtocolConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}
	public override Task<ICommandResult> Handle(
		UpdateLastGeneratedAssetProtocolConditionCommand request,
		CancellationToken cancellationToken)
	{
		// Left operand, rule id and condition type are not set and stay at their default values.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Id = request.Id,
			Name = request.Name,
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new LastGeneratedAssetProtocolConditionParams
			{
				SelectedProtocolTypes = request.ProtocolTypes
					.Select(x =>
					{
						// The return value of TryParse is ignored. When parsing fails, `parsed`
						// holds the enum's zero value, and that value is still added to the list.
						// No entry is ever dropped, so the list always has as many items as the
						// request.
						Enum.TryParse(x, out Pelbefen.Shared.AssetManagement.ProtocolType parsed);
						return parsed;
					})
					.ToList(),
				IsTransferProtocolRelatedToOldUsedBy = request.IsTransferProtocolRelatedToOldUsedBy,
				IsTransferProtocolRelatedToUsedBy = request.IsTransferProtocolRelatedToUsedBy
			})
		};

		// The base task is returned directly instead of being awaited, so any exception from it
		// reaches the caller when the caller awaits.
		return Handle(condition, cancellationToken);
	}

}
