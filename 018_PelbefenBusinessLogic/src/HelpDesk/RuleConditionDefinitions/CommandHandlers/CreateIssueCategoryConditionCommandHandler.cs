/*
 * Creates an issue-category rule condition from a request. The left operand is fixed to
 * IssueCategory.Id and the operator comes from the request. The chosen category ids are serialized
 * as the right operand before the entity goes to the inherited Handle overload.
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

public class CreateIssueCategoryConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCategoryRuleConditionCommand>
{
  public CreateIssueCategoryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(CreateIssueCategoryRuleConditionCommand request,
    CancellationToken cancellationToken)
  {
    // The operand text is constant, so every condition created here targets the same field
    // whatever the request holds.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = "IssueCategory.Id",
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCategoryConditionParams
        {
          IssueCategoryIds = request.IssueCategoryIds
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory
    };
    // The parent condition id and result are passed along untouched; this handler does not read
    // them itself.
    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
