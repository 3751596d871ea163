/*
 * Builds a new date-difference rule condition for documents and passes it, with its parent link,
 * to the shared create handler. The operands have the same structure as in the asset
 * date-difference handler: the left operand is JSON naming two attributes plus a DateTimeNow flag
 * for each side, and the right operand is JSON with a threshold and time unit. Only ConditionType
 * is different, so both kinds are stored in the same format.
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

public class CreateDocumentDateDifferenceRuleConditionCommandHandler : CreateConditionCommandHandler<CreateDocumentDateDifferenceRuleConditionCommand>
{
	public CreateDocumentDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	public override async Task<ICommandResult> Handle(CreateDocumentDateDifferenceRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// Reuses the DateDifference Params types from the asset handler. ConditionType alone tells
		// a stored document condition apart from an asset one.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams
			{
				LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
				LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
				RightSubstractionAttributeId = request.RightSubstractionAttributeId,
				RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
			}),
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams
			{
				ThresholdValue = request.ThresholdValue,
				TimeUnit = request.TimeUnit,
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentDateDifference
		};


		// Forwards the parent id, which may be null, and the branch flag to the base handler,
		// which adds the condition and links it.
		return await Handle(
			condition,
			request.ParentConditionId,
			request.ParentConditionResult,
			cancellationToken);
	}
}
