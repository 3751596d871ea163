/*
 * Converts a priority condition update command into a WorkflowCondition entity and delegates the
 * rest to the generic base handler. The chosen priority ids are serialized as
 * IssuePriorityConditionParams into RightOperandValue; no left operand is set, so the condition
 * rests on the operator and that id list.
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
    public class UpdateIssuePriorityConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssuePriorityWorkflowConditionCommand>
    {
        public UpdateIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// Name, operator, expected-result flags and the periodic-check setting are copied straight
        /// from the request, with no validation in this handler.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssuePriorityWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams()
                {
                    IssuePriorityIds = request.IssuePriorityIds
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // The base Handle overload gets both the entity and the original request, and its
            // ICommandResult is returned unchanged.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
