/*
 * Creates a related-issue condition whose left operand is the constant IssueHasRelatedIssue. The
 * operator and Value come from the request, and Value is wrapped in
 * IssueHasRelatedIssueConditionParams and serialized as the right operand. The finished entity is
 * passed with the parent condition id and result to the inherited Handle overload.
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

public class CreateIssueHasRelatedIssueRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueHasRelatedIssueRuleConditionCommand>
{
  public CreateIssueHasRelatedIssueRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueHasRelatedIssueRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // Because the operand is a constant rather than a request field, callers cannot point this
    // condition at another property.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "IssueHasRelatedIssue",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueHasRelatedIssueConditionParams
        {
          Value = request.Value
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasRelatedIssue
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
