/*
 * Maps a request for a configuration-item-type condition onto a new rule condition entity. The
 * entity is passed to the inherited Handle overload with the parent condition id and result, and
 * that call produces the command result.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueCITypeRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueCITypeRuleConditionCommand>
{
  public CreateIssueCITypeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  public override async Task<ICommandResult> Handle(CreateIssueCITypeRuleConditionCommand request,
    CancellationToken cancellationToken)
  {
    // The left operand and operator come straight from the request; no field name is fixed here.
    // The selected type ids are wrapped in IssueCITypeConditionParams and serialized, so the whole
    // list is kept in the single RightOperandValue string.
    var ruleConditionDefinition = new RuleConditionDefinition
    {
      Name = request.Name,
      LeftOperandValue = request.FieldName,
      Operator = request.Operator,
      RightOperandValue = JsonConvert.SerializeObject(
        new IssueCITypeConditionParams
        {
          ConfigurationItemTypeIds = request.ConfigurationItemTypeIds
        }),
      RuleId = request.RuleId,
      ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCIType
    };

    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
