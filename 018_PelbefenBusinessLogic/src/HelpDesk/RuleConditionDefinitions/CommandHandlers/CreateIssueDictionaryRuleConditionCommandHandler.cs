/*
 * Builds a condition on a custom dictionary attribute of an issue. It loads the attribute
 * definition; for DictionaryValue attributes it swaps the requested value ids for value texts from
 * the attribute's dictionary. Other data types keep the request strings as sent. The left operand
 * becomes the attribute name plus "(Dictionary)", and the values are stored as JSON before the
 * inherited Handle overload runs.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class CreateIssueDictionaryRuleConditionCommandHandler :
  CreateConditionCommandHandler<CreateIssueDictionaryRuleConditionCommand>
{
  public CreateIssueDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
    mapper)
  {
  }

  public override async Task<ICommandResult> Handle(
    CreateIssueDictionaryRuleConditionCommand request, CancellationToken cancellationToken)
  {
    // A set attribute id that exists is required, because the first match is used without a null
    // check.
    var operandAttribute =
      (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value))
      .Data.FirstOrDefault();

    if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
    {
      // Ids are matched as strings against Id.ToString(), so unknown ids drop out without error;
      // requested "3" and "9" against values 3 High and 5 Low leave only High.
      var dictionaryValues =
        (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value,
          new DataQuery
          {
            With = ["Values"]
          })).Data.FirstOrDefault().Values
        .Where(v =>
          request.DictionaryValues.Any(d => d == v.Id.ToString()));
      // The request itself is overwritten, so the list serialized below holds value texts instead
      // of ids.
      request.DictionaryValues = dictionaryValues.Select(v => v.Value).ToList();
    }

    var ruleConditionDefinition =
      new RuleConditionDefinition
      {
        Name = request.Name,
        LeftOperandValue = operandAttribute.Name + "(Dictionary)",
        LeftOperandAttributeId = request.LeftOperandAttributeId,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(
          new DictionaryConditionParams
          {
            DictionaryValues = request.DictionaryValues
          }),
        RuleId = request.RuleId,
        ConditionType = (int) Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute
      };
    return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult,
      cancellationToken);
  }
}
