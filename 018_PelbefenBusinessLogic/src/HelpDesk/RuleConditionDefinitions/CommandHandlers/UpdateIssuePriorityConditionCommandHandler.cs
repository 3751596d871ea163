/*
 * Maps an issue-priority condition update to a RuleConditionDefinition and passes it to the
 * inherited Handle overload. The selected priority ids are serialized as JSON into
 * RightOperandValue, and the left operand is left at its default.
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

public class UpdateIssuePriorityConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssuePriorityConditionCommand>
{
    public UpdateIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssuePriorityConditionCommand request, CancellationToken cancellationToken)
    {
        var priorityRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams
            {
                IssuePriorityIds = request.IssuePriorityIds
            })
        };

        // Returns the base overload's result for the built entity.
        return await Handle(priorityRuleCondition, cancellationToken);
    }
}
