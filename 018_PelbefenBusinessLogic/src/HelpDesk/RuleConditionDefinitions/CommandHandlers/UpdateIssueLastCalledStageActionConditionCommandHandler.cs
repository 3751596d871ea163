/*
 * Builds the update for a condition on the last called workflow stage action. The selected stage
 * action ids are serialized as JSON into RightOperandValue, with RuleId copied from the request.
 * The entity is passed to the inherited Handle overload, whose result is returned to the caller.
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

public class UpdateIssueLastCalledStageActionConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueLastCalledStageActionConditionCommand>
{
    public UpdateIssueLastCalledStageActionConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCalledStageActionConditionCommand request, CancellationToken cancellationToken)
    {
        var lastAddedStageActionNameRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCalledWorkflowStageActionConditionParams
            {
                WorkFlowStageActionIds = request.WorkFlowStageActionIds
            }),
            RuleId = request.RuleId
        };

        // Returns the base overload's result for the built entity.
        return await Handle(lastAddedStageActionNameRuleCondition, cancellationToken);
    }
}
