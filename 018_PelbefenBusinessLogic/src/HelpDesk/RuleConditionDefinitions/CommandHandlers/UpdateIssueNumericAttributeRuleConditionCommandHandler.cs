/*
 * Updates a numeric attribute condition. It loads the attribute named by LeftOperandAttributeId
 * only to read its name, which is stored with a "(Numeric)" tag as LeftOperandValue beside the
 * attribute id. The threshold is serialized as JSON into RightOperandValue, and the entity goes to
 * the inherited Handle overload.
 */
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueNumericAttributeRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueNumericAttributeConditionCommand>
{
    public UpdateIssueNumericAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {}

    public override async Task<ICommandResult> Handle(UpdateIssueNumericAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // A null LeftOperandAttributeId makes .Value throw. If no attribute has that id,
        // FirstOrDefault gives null, and the ! does not stop operandAttribute.Name from throwing
        // below.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault()!;
        var numericRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = operandAttribute.Name + "(Numeric)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams
            {
                ThresholdValue = request.ThresholdValue,
            }),
            RuleId = request.RuleId
        };

        // Returns the base overload's result for the built entity.
        return await Handle(numericRuleCondition, cancellationToken);
    }
}
