/*
 * Adds a workflow condition on Jira issue status. Handle copies the command's settings to a new
 * WorkflowCondition and stores the JiraIssueStatusIds as JSON in RightOperandValue. It fixes
 * LeftOperandValue to JiraIssueStatus.Id and ConditionType to JiraIssueStatus. The entity then
 * goes to the base Handle for saving, and the result is a CommandResult holding the new Id.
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
    public class CreateJiraIssueStatusConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateJiraIssueStatusWorkflowConditionCommand>
    {
        public CreateJiraIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateJiraIssueStatusWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The status ids are serialized here, when the condition is built, so later changes to
            // the list held by the request do not affect the stored text.
            var condition = new WorkflowCondition()
            {
                Name = request.Name,
                LeftOperandValue = "JiraIssueStatus.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssueStatusConditionParams() { JiraIssueStatusIds = request.JiraIssueStatusIds }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueStatus,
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
