/*
 * Builds a new rule condition that compares an asset date/time attribute with a specified value,
 * then passes it to the shared create handler along with its parent link. The attribute id and
 * field name go into the left operand as JSON. The specified value goes into the right operand,
 * wrapped in its own JSON object.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public class CreateAssetDateTimeAttributesRuleConditionCommandHandler : CreateConditionCommandHandler<CreateAssetDateTimeAttributesRuleConditionCommand>
{
	public CreateAssetDateTimeAttributesRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	public override async Task<ICommandResult> Handle(CreateAssetDateTimeAttributesRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// Both operands are JSON strings, so the reader must deserialize them into the matching
		// Params types, DateTimeAttributes Left and Right.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			LeftOperandValue = JsonConvert.SerializeObject(new DateTimeAttributesLeftArgumentConditionParams
			{
				LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
				LeftSubstractionFieldName = request.LeftSubstractionFieldName
			}),
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new DateTimeAttributesRightArgumentConditionParams
			{
				SpecifiedValue = request.SpecifiedValue
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetDateTimeAttributes
		};


		// Forwards the parent id, which may be null, and the branch flag unchanged to the base
		// create logic.
		return await Handle(
			condition,
			request.ParentConditionId,
			request.ParentConditionResult,
			cancellationToken);
	}
}
