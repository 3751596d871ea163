/*
 * Builds an issue-create-type condition whose left operand is the constant IssueCreateType. The
 * operator and the single Value come from the request, and Value is wrapped in
 * IssueCreateTypeConditionParams and serialized to JSON. The entity goes with the parent condition
 * id and result to the inherited Handle overload.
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

public class CreateIssueCreateTypeRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCreateTypeRuleConditionCommand>
{
  public CreateIssueCreateTypeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueCreateTypeRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // Serializing a params object rather than the bare value keeps the right operand a JSON
    // object, the same form the other handlers here store.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "IssueCreateType",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCreateTypeConditionParams
        {
          Value = request.Value
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreateType
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
