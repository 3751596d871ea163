/*
 * Converts a created-week-day condition request into a rule condition entity. The field name and
 * operator pass through unchanged. The requested week days are wrapped in
 * IssueCreatedWeekDayConditionParams and stored as JSON in the right operand. The entity goes with
 * the parent condition id and result to the inherited Handle overload.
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

public class CreateIssueCreatedWeekDayRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCreatedWeekDayRuleConditionCommand>
{
  public CreateIssueCreatedWeekDayRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueCreatedWeekDayRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // The week-day collection is serialized as given, so duplicates or an empty set are stored
    // unchanged because nothing here checks them.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = request.FieldName,
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCreatedWeekDayConditionParams
        {
          WeekDays = request.WeekDays
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreatedWeekDay
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
