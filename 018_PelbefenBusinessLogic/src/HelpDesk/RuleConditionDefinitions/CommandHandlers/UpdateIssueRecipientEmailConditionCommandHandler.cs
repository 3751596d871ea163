/*
 * Builds the update for a recipient-email condition. The requested addresses are serialized as
 * JSON into RightOperandValue, with RuleId copied from the request. The entity is passed to the
 * inherited Handle overload, whose result is returned.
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

public class UpdateIssueRecipientEmailConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueRecipientEmailConditionCommand>
{
    public UpdateIssueRecipientEmailConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueRecipientEmailConditionCommand request, CancellationToken cancellationToken)
    {
        var recipientEmailRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueRecipientEmailConditionParams
            {
                RecipientEmails = request.RecipientEmails
            }),
            RuleId = request.RuleId
        };

        // Returns the base overload's result for the built entity.
        return await Handle(recipientEmailRuleCondition, cancellationToken);
    }
}
