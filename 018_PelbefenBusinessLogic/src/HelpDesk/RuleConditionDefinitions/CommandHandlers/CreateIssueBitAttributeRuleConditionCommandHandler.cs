/*
 * Builds a rule condition that tests a custom boolean attribute of an issue. It looks up the
 * attribute definition named by the request and builds the left operand from that attribute's
 * name. The operator is fixed to IS, and the wanted flag is stored as JSON. The entity then goes
 * to the inherited Handle overload along with the parent condition id and result.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueBitAttributeRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueBitAttributeRuleConditionCommand>
{
  public CreateIssueBitAttributeRuleConditionCommandHandler(
    DAOContext context,
    IMapper mapper) : base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueBitAttributeRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // The request must carry a set attribute id that exists, because .Value needs a value and the
    // first match is used without a null check.
    var attributeDefinition =
      (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data
      .FirstOrDefault();

    // An attribute named Urgent gives the left operand "Urgent(Boolean)". The flag is wrapped in
    // BooleanConditionParams before serialization, so the right operand is a JSON object rather
    // than a bare true or false.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = attributeDefinition.Name + "(Boolean)",
      LeftOperandAttributeId = request.LeftOperandAttributeId,
      Operator = "IS",
      RightOperandValue = JsonConvert.SerializeObject(
        new BooleanConditionParams
        {
          Value = request.Value
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute
    };
    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
