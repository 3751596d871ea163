/*
 * Builds a RuleConditionDefinition for a date-difference condition from an update command and
 * passes it to the inherited Handle overload that takes the finished entity. Both operands are
 * stored as JSON text. The left side holds the two attributes whose dates are subtracted, each
 * with its DateTimeNow flag, and the right side holds the threshold and time unit.
 */
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueDateDifferenceRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueDateDifferenceConditionCommand>
{
    public UpdateIssueDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueDateDifferenceConditionCommand request, CancellationToken cancellationToken)
    {
        // The entity is created fresh from the request and is not loaded from the database. It is
        // identified by Id, and any property not assigned here keeps its type default.
        var dateDifferenceRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams
            {
                LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
            }),
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams
            {
                ThresholdValue = request.ThresholdValue,
                TimeUnit = request.TimeUnit,
            }),
            RuleId = request.RuleId

        };

        // The base overload receives the assembled entity and produces the ICommandResult returned
        // to the caller.
        return await Handle(dateDifferenceRuleCondition, cancellationToken);
    }
}
