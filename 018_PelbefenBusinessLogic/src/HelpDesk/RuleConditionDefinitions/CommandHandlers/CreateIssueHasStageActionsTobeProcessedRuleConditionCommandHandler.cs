/*
 * Creates a rule condition of type IssueHasStageActionsTobeProcessed that carries no parameters.
 * Only the field name, operator and rule id come from the request. The entity then goes to the
 * inherited Handle overload with the parent condition id and result.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueHasStageActionsTobeProcessedRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueHasStageActionsTobeProcessedRuleConditionCommand>
{
  public CreateIssueHasStageActionsTobeProcessedRuleConditionCommandHandler(DAOContext context, IMapper mapper) :
    base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueHasStageActionsTobeProcessedRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // An empty anonymous object is serialized, so the right operand is the JSON text {} rather
    // than null. This matches the handlers that store a params object.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = request.FieldName,
      Operator = request.Operator,
      RuleId = request.RuleId,
      RightOperandValue = JsonConvert.SerializeObject(
        new { }),
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasStageActionsTobeProcessed
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
