/*
 * Saves a new condition on Jira issue priority. Handle fills a WorkflowCondition from the command
 * and serializes the JiraIssuePriorityIds list into RightOperandValue via
 * JiraIssuePriorityConditionParams. It then calls the base Handle, which stores the row and
 * returns its Id.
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
    public class CreateJiraIssuePriorityConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateJiraIssuePriorityWorkflowConditionCommand>
    {
        public CreateJiraIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The request supplies the name, operator, workflow, kind and result flags. This handler
        /// alone decides the left operand text and the condition type, so two requests differing
        /// only in priority ids produce rows that differ only in RightOperandValue.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateJiraIssuePriorityWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // ConditionKind arrives as an enum and is stored as its int value.
            var condition = new WorkflowCondition()
            {
                Name = request.Name,
                LeftOperandValue = "JiraIssuePriority.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssuePriorityConditionParams() { JiraIssuePriorityIds = request.JiraIssuePriorityIds }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssuePriority,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            // The shared base Handle gives the condition its Id and DralaDexId before it is
            // saved.
            return await Handle(condition, request, cancellationToken);
        }
    }
}
