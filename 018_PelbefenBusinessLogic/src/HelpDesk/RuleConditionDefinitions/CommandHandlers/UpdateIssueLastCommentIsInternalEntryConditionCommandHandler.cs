/*
 * Builds the update for a condition on whether the last comment is an internal entry. The
 * request's Value is wrapped in IssueLastCommentIsInternalEntryConditionParams, serialized as JSON
 * into RightOperandValue, and RuleId is copied. The entity then goes to the inherited Handle
 * overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueLastCommentIsInternalEntryConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueLastCommentIsInternalEntryConditionCommand>
{
    public UpdateIssueLastCommentIsInternalEntryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentIsInternalEntryConditionCommand request, CancellationToken cancellationToken)
    {
        var relatedCIsRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams
            {
                Value = request.Value
            }),
            RuleId = request.RuleId
        };

        // Returns the base overload's result for the built entity.
        return await Handle(relatedCIsRuleCondition, cancellationToken);
    }
}
