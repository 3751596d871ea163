/*
 * Builds a rule condition entity from an update request and passes it to the shared update
 * handler. The request's id, name and operator are copied across, and the selected status ids are
 * stored in the right operand as a JSON object.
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

public class UpdateKnowledgeBasePostStatusRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateKnowledgeBasePostStatusRuleConditionCommand>
{
	public UpdateKnowledgeBasePostStatusRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}
	public override async Task<ICommandResult> Handle(
		UpdateKnowledgeBasePostStatusRuleConditionCommand request,
		CancellationToken cancellationToken)
	{
		// Only Id, Name, Operator and RightOperandValue are set. LeftOperandValue, RuleId and
		// ConditionType keep their default values.
		var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
		{
			Id = request.Id,
			Name = request.Name,
			Operator = request.Operator,
			RightOperandValue = JsonConvert.SerializeObject(new KnowledgeBasePostStatusConditionParams
			{
				StatusIds = request.StatusIds
			})
		};

		// Calls the base Handle overload that takes a finished entity, so storing it is left to
		// the base class.
		return await Handle(condition, cancellationToken);
	}

}
