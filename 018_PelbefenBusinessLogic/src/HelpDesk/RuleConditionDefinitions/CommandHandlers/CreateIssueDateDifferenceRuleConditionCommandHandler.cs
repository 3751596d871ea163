/*
 * Creates a date-difference condition, the only handler here that serializes both operands. The
 * left operand JSON holds an attribute id and a DateTimeNow value for each of the two subtraction
 * sides. The right operand JSON holds the threshold and its time unit. The operator comes from the
 * request, and the entity goes on to the inherited Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueDateDifferenceRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueDateDifferenceRuleConditionCommand>
{
  public CreateIssueDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueDateDifferenceRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // The stored left text follows the members of DateDifferenceLeftArgumentConditionParams, so
    // changing that class changes what is written. ThresholdValue and TimeUnit go into one JSON
    // object, so a threshold is never stored without its unit.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = JsonConvert.SerializeObject(
        new DateDifferenceLeftArgumentConditionParams
        {
          LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
          LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,

          RightSubstractionAttributeId = request.RightSubstractionAttributeId,
          RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
        }),
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new DateDifferenceRightArgumentConditionParams
        {
          ThresholdValue = request.ThresholdValue,
          TimeUnit = request.TimeUnit
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDateDifference
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
