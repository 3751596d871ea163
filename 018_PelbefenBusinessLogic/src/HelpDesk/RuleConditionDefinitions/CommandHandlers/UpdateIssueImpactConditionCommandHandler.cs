/*
 * Maps an issue-impact condition update to a RuleConditionDefinition and passes it to the
 * inherited Handle overload. The selected impact ids are serialized as JSON into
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

public class UpdateIssueImpactConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueImpactConditionCommand>
{
    public UpdateIssueImpactConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueImpactConditionCommand request, CancellationToken cancellationToken)
    {
        var impactRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueImpactConditionParams
            {
                IssueImpactIds = request.IssueImpactIds
            })
        };

        // Returns whatever result the base overload produces for the built entity.
        return await Handle(impactRuleCondition, cancellationToken);
    }
}
