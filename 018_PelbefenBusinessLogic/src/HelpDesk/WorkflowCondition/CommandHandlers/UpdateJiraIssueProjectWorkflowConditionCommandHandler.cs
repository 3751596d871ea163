/*
 * Maps an update command for a Jira-project condition onto a WorkflowCondition. It lets the Handle
 * overload inherited from UpdateWorkflowConditionCommandHandler finish with that entity and the
 * request.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class
    UpdateJiraIssueProjectWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<
    UpdateJiraIssueProjectWorkflowConditionCommand>
{
    public UpdateJiraIssueProjectWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
        mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateJiraIssueProjectWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Only Id, Name, Operator, the result settings and the project ids are set, and the ids go
        // into RightOperandValue as JiraIssueProjectConditionParams JSON. No left operand is
        // assigned, unlike the create handler's fixed JiraIssueProject.Id. WorkflowId,
        // ConditionKind and ConditionType are also not assigned here.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new JiraIssueProjectConditionParams
            {
                JiraProjectIds = request.JiraProjectIds
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned unchanged.
        return await Handle(entity, request, cancellationToken);
    }
}
