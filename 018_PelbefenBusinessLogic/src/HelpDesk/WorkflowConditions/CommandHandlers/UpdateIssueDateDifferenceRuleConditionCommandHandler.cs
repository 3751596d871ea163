/*
 * Converts an update command for a date difference condition into a WorkflowCondition. It is the
 * only handler here that stores JSON in both operands. The left operand describes the subtraction:
 * two sides, each carrying an attribute id and a DateTimeNow value, copied together into
 * DateDifferenceLeftArgumentConditionParams. The right operand holds the threshold and its time
 * unit. The built entity and the request then go to the base Handle.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class UpdateIssueDateDifferenceRuleConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueDateDifferenceWorkflowConditionCommand>
{
    public UpdateIssueDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueDateDifferenceWorkflowConditionCommand request, CancellationToken cancellationToken)
    {

        // The four left-side fields are copied pairwise as received, so the serialized left
        // operand keeps both sides even when some of them are null. Operator is taken from the
        // request unchanged.
        var workflowCondition = new WorkflowCondition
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
                TimeUnit = request.TimeUnit
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };
        // ThresholdValue and TimeUnit are stored together, so a stored threshold is only
        // meaningful with its unit.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
