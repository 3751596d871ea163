/*
 * Creates a workflow condition on the group an issue is assigned to. It builds a new
 * WorkflowCondition from the command, passes it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns its result. The left operand is the fixed path
 * "IssueAssigneeGroup.Id". ConditionType is fixed to IssueAssigneeGroup.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using MediatR;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;

public class CreateIssueAssigneeGroupConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAssigneeGroupWorkflowConditionCommand>
{
    public CreateIssueAssigneeGroupConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueAssigneeGroupWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The right operand's JSON carries two values from the request: the list of
        // UserAssigneeGroupIds and the IsNotAssigned flag. A single stored condition can therefore
        // describe both chosen groups and the no-group case, and both are kept in the one
        // RightOperandValue string.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueAssigneeGroup.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams { UserAssigneeGroupIds = request.UserAssigneeGroupIds, IsNotAssigned = request.IsNotAssigned }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeGroup,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
