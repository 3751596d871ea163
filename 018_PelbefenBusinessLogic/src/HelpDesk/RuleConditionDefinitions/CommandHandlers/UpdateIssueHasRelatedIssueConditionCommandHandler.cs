/*
 * Turns an update command for a "has related issue" condition into a RuleConditionDefinition and
 * passes it to the inherited Handle overload. The right operand is the request's Value wrapped in
 * IssueHasRelatedIssueConditionParams and serialized as JSON. No left operand is written, so
 * LeftOperandValue and LeftOperandAttributeId keep their defaults.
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

public class UpdateIssueHasRelatedIssueConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueHasRelatedIssueConditionCommand>
{
    public UpdateIssueHasRelatedIssueConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {}

    public override async Task<ICommandResult> Handle(UpdateIssueHasRelatedIssueConditionCommand request, CancellationToken cancellationToken)
    {
        var hasRelatedIssueRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueHasRelatedIssueConditionParams
            {
                Value = request.Value
            }),
            RuleId = request.RuleId
        };

        // The result of the base overload is returned unchanged.
        return await Handle(hasRelatedIssueRuleCondition, cancellationToken);
    }
}
