/*
 * Creates a created-date rule condition. The field name and operator are taken from the request,
 * and the threshold time value is serialized through IssueCreatedDateConditionParams into the
 * right operand. The entity then goes to the inherited Handle overload with the parent condition
 * id and result.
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

public class CreateIssueCreatedDateConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCreatedDateRuleConditionCommand>
{
  public CreateIssueCreatedDateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueCreatedDateRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // The left operand is the request's field name, so the caller decides which field is compared
    // against the threshold; nothing here checks it.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = request.FieldName,
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCreatedDateConditionParams
        {
          ThresholdTimeValue = request.ThresholdTimeValue
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreatedDate
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
