/*
 * Creates a workflow condition that compares the time between two dates on an issue with a
 * threshold. Both operands are JSON. The left one holds the current-time flag for the minuend and
 * the field name for the subtrahend, and the right one holds the threshold with its time unit. The
 * request's field name is not used. The entity and request then go to the base handler's Handle
 * overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueStatusLastChangedDateDifferenceConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand>
    {
        public CreateIssueStatusLastChangedDateDifferenceConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator here sits between two serialized objects rather than a field path and a
            // value. Changing either params type therefore changes the stored JSON shape of every
            // new condition of this type.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.DateDifferenceLeftArgumentConditionParams
                {
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionFieldName = request.RightSubstractionFieldName
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.Params.DateDifferenceRightArgumentConditionParams
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusLastChangeDateDifference,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // Returns whatever the inherited Handle overload produces for this entity and request.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
