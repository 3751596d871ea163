/*
 * Converts an update command for the knowledge-base post last-rate-value condition into a
 * condition-definition entity and forwards it to the base class's Handle overload. The request's
 * Value is the only parameter and is stored as a JSON object in the right operand.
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

public class UpdateKnowledgeBasePostLastRateValueConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateKnowledgeBasePostLastRateValueConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostLastRateValueConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new KnowledgeBasePostLastRateValueConditionParams()
            {
                Value = request.Value
            })
        };

        // Returns the base overload's ICommandResult unchanged, and this override does not
        // validate Value itself.
        return await Handle(entity, cancellationToken);
    }
}
