/*
 * Creates a rule condition entity naming the last updated asset attribute as its left operand, via
 * nameof. The selected attribute ids are stored in JSON in the right operand. The entity is
 * passed, with the command's parent condition id and parent result, to the inherited Handle
 * overload.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateLastUpdatedAssetAttributeConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateLastUpdatedAssetAttributeConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateLastUpdatedAssetAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // ToList materializes SelectedAttributeIds once here, so the JSON holds a plain array.
            // If the sequence is null, the ToList extension throws ArgumentNullException before
            // anything reaches the base handler.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.LastUpdatedAssetAttribute),
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new LastUpdatedAssetAttributeConditionParams() { SelectedAttributeIds = request.SelectedAttributeIds.ToList() }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.LastUpdatedAssetAttribute,
                };

            // Returns the base overload's result.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
