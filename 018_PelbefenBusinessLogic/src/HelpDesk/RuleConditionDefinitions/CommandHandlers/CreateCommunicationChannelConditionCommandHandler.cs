/*
 * Builds a new communication-channel rule condition and passes it to the shared create handler.
 * The left operand is the fixed property path "IssueCommunicationChannel.Id". The chosen channel
 * ids are serialized as JSON into the right operand. The rule id and the condition type enum
 * value, cast to int, are set on the entity.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public class CreateCommunicationChannelConditionCommandHandler : CreateConditionCommandHandler<CreateCommunicationChannelRuleConditionCommand>
{
	public CreateCommunicationChannelConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}	

	public override async Task<ICommandResult> Handle(CreateCommunicationChannelRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// As in the asset-type handler, the left operand is a literal path and only the right
		// operand is JSON.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			LeftOperandValue = "IssueCommunicationChannel.Id",
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams
			{
				CommunicationChannelIds = request.CommunicationChannelIds
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCommunicationChannel
		};

		// Parent id and parent result are passed through unchanged, and the base class attaches
		// the new condition under that parent's branch.
		return await Handle(
			condition,
			request.ParentConditionId,
			request.ParentConditionResult,
			cancellationToken);
	}
}
