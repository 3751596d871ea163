/*
 * Creates a workflow condition on an issue's remaining SLA time, with the threshold stored as JSON
 * in the right operand. The same command serves two condition types, chosen from the field name.
 * The entity is then passed with the request to the base handler's Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueSLATimeConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueSLARemainingTimeWorkflowConditionCommand>
    {
        public CreateIssueSLATimeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueSLARemainingTimeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // ThresholdValue is stored unchanged whichever type is chosen. A field name containing
            // "Seconds" (ordinal, case-sensitive) gives IssueSLARemainingTime, and any other name,
            // for example one ending in "Percent", gives IssueSLARemainingTimePercentage. A null
            // FieldName throws in Contains.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.SLARemainingTimeConditionParams
                {
                    ThresholdValue = request.ThresholdValue
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = request.FieldName.Contains("Seconds") ? (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTime : (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTimePercentage,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // The built entity and the original request go to the inherited Handle overload, whose
            // result is returned.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
