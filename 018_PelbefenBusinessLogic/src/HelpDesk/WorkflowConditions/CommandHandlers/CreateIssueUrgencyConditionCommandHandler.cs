/*
 * Creates an issue-urgency condition for a workflow from its command. Handle maps the request onto
 * a new WorkflowCondition and writes the IssueUrgencyIds list into RightOperandValue as JSON
 * through IssueUrgencyConditionParams. It then delegates storing to the inherited Handle, whose
 * CommandResult carries the generated Id back to the caller.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueUrgencyConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueUrgencyWorkflowConditionCommand>
    {
        public CreateIssueUrgencyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueUrgencyWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // Only the right operand and the copied fields come from the request. The left operand
            // text IssueUrgency.Id and the IssueUrgency condition type are set here for every
            // request, and both enum values are cast to int for storage.
            var condition = new WorkflowCondition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueUrgency.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueUrgencyConditionParams() { IssueUrgencyIds = request.IssueUrgencyIds }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueUrgency,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            // The base Handle assigns a new Id and the current DralaDexId, then adds and
            // commits the condition.
            return await Handle(condition, request, cancellationToken);
        }
    }
}
