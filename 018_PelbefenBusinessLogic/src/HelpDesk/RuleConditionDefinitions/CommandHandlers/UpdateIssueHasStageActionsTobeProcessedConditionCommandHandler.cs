/*
 * Updates a condition about stage actions still to be processed. FieldName becomes the left
 * operand, and the right operand is the JSON of an empty anonymous object, so the condition
 * carries no parameters beyond its operator. The entity is handed to the inherited Handle
 * overload, which returns the command result.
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

public class UpdateIssueHasStageActionsTobeProcessedConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueHasStageActionsTobeProcessedConditionCommand>
{
    public UpdateIssueHasStageActionsTobeProcessedConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueHasStageActionsTobeProcessedConditionCommand request, CancellationToken cancellationToken)
    {
        var hasStageActionsTobeProcessedCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new { }),
        };

        return await Handle(hasStageActionsTobeProcessedCondition, cancellationToken);
    }
}
