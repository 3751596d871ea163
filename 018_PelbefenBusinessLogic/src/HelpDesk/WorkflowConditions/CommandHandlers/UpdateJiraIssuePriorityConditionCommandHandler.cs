/*
 * Updates an existing workflow condition from a command that lists Jira issue priority ids. Handle
 * serializes the ids as JiraIssuePriorityConditionParams JSON into RightOperandValue of a detached
 * WorkflowCondition. The condition also gets the command's name, operator and expectation
 * settings. The base handler's Handle overload then applies those values to the stored condition
 * and commits.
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
    public class UpdateJiraIssuePriorityConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateJiraIssuePriorityWorkflowConditionCommand>
    {
        public UpdateJiraIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateJiraIssuePriorityWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The command's IssueJiraPriorityIds feeds the params' JiraIssuePriorityIds; the two
            // property names differ, so a rename must keep this pairing.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssuePriorityConditionParams{ JiraIssuePriorityIds = request.IssueJiraPriorityIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // NotFound comes back when request.Id names no stored condition; otherwise the result
            // carries the Id.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
