/*
 * Creates a rule condition on an issue's HTTP request history status code. The command's two
 * values and second operator are packed into IssueHttpRequestHistoryStatusCodeConditionParams,
 * while the top-level Operator stays on the entity itself. The inherited overload then handles the
 * assembled entity.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

/// <summary>
/// Stores the condition as the workflow's handler does: a fixed left operand and the status code
/// range as JSON in the right operand.
/// </summary>
public class CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand>(context, mapper)
{
	/// <summary>
	/// Overrides the typed Handle and only assembles the entity. Parent linking is left to the
	/// shared overload.
	/// </summary>
	public override async Task<ICommandResult> Handle(CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// Of the three fields, only FirstValue, SecondOperator and SecondValue go into the JSON.
		// The command's Operator is stored in the entity's own Operator column.
		var ruleCondition = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			Operator = request.Operator,
			LeftOperandValue = "IssueHttpRequestHistoryStatusCode",
			RightOperandValue = JsonConvert.SerializeObject(new IssueHttpRequestHistoryStatusCodeConditionParams
			{
				FirstValue = request.FirstValue,
				SecondOperator = request.SecondOperator,
				SecondValue = request.SecondValue
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHttpRequestHistoryStatusCode,
		};
		// The parent condition ID and result are passed beside the entity, not set on it.
		return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
	}
}
