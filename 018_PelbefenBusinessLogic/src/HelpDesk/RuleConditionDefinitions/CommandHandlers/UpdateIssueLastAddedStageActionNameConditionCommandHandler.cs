/*
 * Builds the update for a condition on the name of the last added workflow stage action. The
 * requested ActionName is stored as JSON in RightOperandValue, with RuleId copied from the
 * request. The entity is passed to the inherited Handle overload, whose result is returned.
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

public class UpdateIssueLastAddedStageActionNameConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueLastAddedStageActionNameConditionCommand>
{
    public UpdateIssueLastAddedStageActionNameConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueLastAddedStageActionNameConditionCommand request, CancellationToken cancellationToken)
    {
        var lastAddedStageActionNameRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastAddedWorkflowStageActionNameConditionParams
            {
                ActionName = request.ActionName
            }),
            RuleId = request.RuleId

        };

        // Returns whatever result the base overload produces for this entity.
        return await Handle(lastAddedStageActionNameRuleCondition, cancellationToken);
    }
}
