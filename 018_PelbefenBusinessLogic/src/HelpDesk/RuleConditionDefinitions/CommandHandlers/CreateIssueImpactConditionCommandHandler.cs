/*
 * Maps an issue-impact condition request onto a rule condition entity with the fixed left operand
 * IssueImpact.Id. It uses the requested operator and serializes the impact ids through
 * IssueImpactConditionParams. It then returns the result of the inherited Handle overload for that
 * entity and the parent condition id and result.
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

public class CreateIssueImpactConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueImpactRuleConditionCommand>
{
  public CreateIssueImpactConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(CreateIssueImpactRuleConditionCommand request,
    CancellationToken cancellationToken)
  {
    // The impact id list is passed as given, so an empty or duplicate-filled list is stored
    // unchanged because nothing here checks it.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "IssueImpact.Id",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueImpactConditionParams
        {
          IssueImpactIds = request.IssueImpactIds
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueImpact
    };
    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
