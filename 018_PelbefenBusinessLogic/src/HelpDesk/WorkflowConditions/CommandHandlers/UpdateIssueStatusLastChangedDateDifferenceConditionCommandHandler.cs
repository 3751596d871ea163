/*
 * Builds a condition whose two operands both hold serialized JSON: the left describes a
 * subtraction of two dates, and the right holds a threshold with its time unit. The entity and the
 * original request then go to the base handler's Handle overload, and its result is returned.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueStatusLastChangedDateDifferenceConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand>
    {
        public UpdateIssueStatusLastChangedDateDifferenceConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The threshold and its TimeUnit are serialized together, so a stored threshold of 3 can
        /// only be read alongside its unit; both values are copied exactly as sent.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue holds DateDifferenceLeftArgumentConditionParams built from
            // LeftSubstractionAttributeDateTimeNow and RightSubstractionFieldName. The left side
            // is therefore a JSON description of the subtraction rather than the plain field name
            // that the other handlers store.
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,

                LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
                {
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionFieldName = request.RightSubstractionFieldName
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),

		        PendingForExpectedResult = request.PendingForExpectedResult,
		        ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // The base overload receives the entity and the request, and its ICommandResult is
            // returned unchanged.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
