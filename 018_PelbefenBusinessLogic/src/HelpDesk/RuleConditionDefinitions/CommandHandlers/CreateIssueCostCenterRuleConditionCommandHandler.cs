/*
 * Turns a cost-center condition request into a rule condition entity. Its left operand is the
 * fixed text IssueCostCenter.Id, and its right operand is the JSON form of the requested cost
 * center ids. The handler then delegates to the inherited Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueCostCenterRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCostCenterRuleConditionCommand>
{
  public CreateIssueCostCenterRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(CreateIssueCostCenterRuleConditionCommand request,
    CancellationToken cancellationToken)
  {
    // The ids are the only value copied into the params object before serialization; name,
    // operator and rule id go onto the entity directly.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "IssueCostCenter.Id",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCostCenterConditionParams
        {
          CostCenterIds = request.CostCenterIds
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCostCenter
    };

    // Returns whatever the inherited overload yields for the built entity, the parent condition id
    // and the parent condition result.
    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
