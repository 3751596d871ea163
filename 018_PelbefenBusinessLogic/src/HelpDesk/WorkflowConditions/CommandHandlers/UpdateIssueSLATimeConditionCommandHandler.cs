/*
 * Converts an SLA remaining-time condition update into a WorkflowCondition and passes it to the
 * generic base handler. The field name becomes LeftOperandValue, and the threshold is serialized
 * in SLARemainingTimeConditionParams as RightOperandValue. No time unit is stored with it here,
 * unlike in the status-date difference handler.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueSLATimeConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueSLARemainingTimeWorkflowConditionCommand>
    {
        public UpdateIssueSLATimeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// ThresholdValue is copied as given, with no range check in this handler, and then wrapped
        /// so that the stored operand is a JSON object rather than a bare number.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueSLARemainingTimeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new SLARemainingTimeConditionParams()
                {
                    ThresholdValue = request.ThresholdValue
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };


            // Returns the base overload's result for the entity and the original request.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
