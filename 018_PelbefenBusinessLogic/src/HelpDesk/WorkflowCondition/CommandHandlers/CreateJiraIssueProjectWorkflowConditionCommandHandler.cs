/*
 * Builds a Jira-project WorkflowCondition from its create command. It passes the entity, with the
 * request, to the Handle overload inherited from CreateWorkflowConditionCommandHandler.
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
    CreateJiraIssueProjectWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<
    CreateJiraIssueProjectWorkflowConditionCommand>
{
    public CreateJiraIssueProjectWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
        mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateJiraIssueProjectWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The left operand is always the fixed path JiraIssueProject.Id, so the command chooses
        // only the operator and the set of project ids. The ids are wrapped in
        // JiraIssueProjectConditionParams and serialized to JSON in RightOperandValue.
        // ConditionType is fixed to JiraIssueProject, and the matching update handler does not
        // assign LeftOperandValue on its entity.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "JiraIssueProject.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new JiraIssueProjectConditionParams
            {
                JiraProjectIds = request.JiraProjectIds
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueProject,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned as is.
        return await Handle(entity, request, cancellationToken);
    }
}
