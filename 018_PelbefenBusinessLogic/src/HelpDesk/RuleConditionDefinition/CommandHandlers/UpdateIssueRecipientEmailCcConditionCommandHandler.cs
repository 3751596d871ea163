/*
 * Builds a condition-definition entity from an update command for the recipient-email-CC condition
 * and hands it to the base class's Handle overload. The CC email values from the request form the
 * only parameter and are stored as a JSON string in the right operand, with RuleId copied
 * alongside.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Resources;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssueRecipientEmailCcConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueRecipientEmailCcConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueRecipientEmailCcConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueRecipientEmailCcConditionParams()
            {
                RecipientEmailsCc = request.RecipientEmailsCc
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
