/*
 * Maps an update command for the knowledge-base post date-difference condition onto a
 * condition-definition entity and passes it to the base class's Handle overload. Unlike most
 * sibling handlers, both operands here are JSON. The left operand carries the four subtraction
 * settings for its two sides, and the right operand holds the threshold value and time unit.
 * RuleId and Operator are copied directly.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateKnowledgeBasePostDateDifferenceConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateKnowledgeBasePostDateDifferenceConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostDateDifferenceConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
            {
                LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
            }),
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
            {
                ThresholdValue = request.ThresholdValue,
                TimeUnit = request.TimeUnit
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
