/*
 * Builds a new rule condition on an issue's last comment and passes it to the shared create
 * handler. The left operand is the field name from the request. The right operand is JSON holding
 * the searched phrase and the ValuesSeparatedSemicolons value.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public class CreateCreateIssueLastCommentRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueLastCommentRuleConditionCommand>
{
	public CreateCreateIssueLastCommentRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	public override async Task<ICommandResult> Handle(CreateIssueLastCommentRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// LeftOperandValue is the request's FieldName taken as it is. It is neither a fixed path
		// nor JSON, so it depends entirely on what the caller sends.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			LeftOperandValue = request.FieldName,
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams
			{
				SearchedPhrase = request.SearchedPhrase,
				ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastComment
		};


		// The parent id may be null. Parent id and branch flag are forwarded to the base create
		// logic.
		return await Handle(
			condition,
			request.ParentConditionId,
			request.ParentConditionResult,
			cancellationToken);
	}
}
