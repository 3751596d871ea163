/*
 * Updates an existing workflow condition from a command that lists Jira issue status ids. Handle
 * serializes the ids as JiraIssueStatusConditionParams JSON into RightOperandValue of a detached
 * WorkflowCondition, along with the command's other condition settings. It then hands that object
 * to the base handler's Handle overload, which loads the stored row, overwrites its fields and
 * commits.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateJiraIssueStatusConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateJiraIssueStatusWorkflowConditionCommand>
    {
        public UpdateJiraIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateJiraIssueStatusWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue is left null so the base keeps the stored one;
            // LeftOperandAttributeId is left unset and is copied over by the base.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssueStatusConditionParams { JiraIssueStatusIds = request.JiraIssueStatusIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // The result is NotFound when no condition has request.Id, else it carries the updated
            // Id.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
