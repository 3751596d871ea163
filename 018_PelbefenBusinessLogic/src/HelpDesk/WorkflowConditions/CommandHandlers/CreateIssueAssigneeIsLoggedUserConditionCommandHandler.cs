/*
 * Creates a workflow condition testing whether an issue's assignee is the logged-in user. It fills
 * a new WorkflowCondition from the command, hands it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns that result. The left operand is the request's
 * FieldName, and ConditionType is fixed to IssueAssigneeIsLoggedUser.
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

public class CreateIssueAssigneeIsLoggedUserConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand>
{
    public CreateIssueAssigneeIsLoggedUserConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The request supplies no comparison values, so IssueAssigneeIsLoggedUserConditionParams
        // is created with an empty initializer. Its JSON holds only that class's default values.
        // What the condition tests is carried by ConditionType and the operator rather than by the
        // right operand.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeIsLoggedUserConditionParams { }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeIsLoggedUser,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
