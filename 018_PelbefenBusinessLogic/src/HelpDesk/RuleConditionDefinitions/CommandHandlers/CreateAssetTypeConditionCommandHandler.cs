/*
 * Builds a new asset-type rule condition and passes it to the shared create handler. The left
 * operand is the fixed property path "AssetType.Id". The chosen asset type ids are stored in the
 * right operand as JSON.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

public class CreateAssetTypeConditionCommandHandler : CreateConditionCommandHandler<CreateAssetTypeRuleConditionCommand>
{
	public CreateAssetTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	public override async Task<ICommandResult> Handle(CreateAssetTypeRuleConditionCommand request, CancellationToken cancellationToken)
	{
		// Unlike the date handlers, the left operand here is a plain string literal, not JSON.
		// Code that reads it must treat it as a property path.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Name = request.Name,
			LeftOperandValue = "AssetType.Id",
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams
			{
				AssetTypeIds = request.AssetTypeIds
			}),
			RuleId = request.RuleId,
			ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetType
		};


		// Forwards the parent id, which may be null, and the true/false branch flag to the base
		// handler, which creates the condition and links it.
		return await Handle(
			condition,
			request.ParentConditionId,
			request.ParentConditionResult,
			cancellationToken);
	}
}
