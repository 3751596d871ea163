/*
 * Builds a WorkflowCondition of the IssueHasRelatedIssue type and delegates to the shared base
 * creation path. The left operand is the fixed label "IssueHasRelatedIssue". The right operand is
 * the command's Value wrapped in IssueHasRelatedIssueConditionParams and serialized to JSON. No
 * lookups are made, so the entity depends only on the command's fields.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class CreateIssueHasRelatedIssueConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueHasRelatedIssueWorkflowConditionCommand>
{
    public CreateIssueHasRelatedIssueConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueHasRelatedIssueWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // ConditionType is fixed to IssueHasRelatedIssue regardless of the command. ConditionKind,
        // PendingForExpectedResult, ExpectedResult and PeriodicCheckEnabled pass straight through.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssueHasRelatedIssue",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueHasRelatedIssueConditionParams
            {
                Value = request.Value
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasRelatedIssue),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload gets the entity together with the command and returns the result.
        return await Handle(model, request, cancellationToken);
    }
}
