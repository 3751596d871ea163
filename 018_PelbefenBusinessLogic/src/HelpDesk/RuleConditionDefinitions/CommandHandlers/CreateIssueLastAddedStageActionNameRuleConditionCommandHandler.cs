/*
 * Creates a condition of type IssueLastAddedWorkflowStageActionName whose left operand is the
 * constant ActionName. The operator comes from the request. The requested action name is wrapped
 * in IssueLastAddedWorkflowStageActionNameConditionParams and serialized as the right operand. The
 * entity then goes to the inherited Handle overload with the parent condition id and result.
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

public class CreateIssueLastAddedStageActionNameRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueLastAddedStageActionNameRuleConditionCommand>
{
  public CreateIssueLastAddedStageActionNameRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(
    context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueLastAddedStageActionNameRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // The action name is stored inside a JSON object, not as plain text, so the right operand of
    // this condition is never the bare action name.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "ActionName",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueLastAddedWorkflowStageActionNameConditionParams
        {
          ActionName = request.ActionName
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastAddedWorkflowStageActionName
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
