/*
 * Creates a workflow condition on an issue's category. It fills a new WorkflowCondition from the
 * command, hands it to the inherited Handle overload of CreateWorkflowConditionCommandHandler and
 * returns that result. The left operand is the fixed path "IssueCategory.Id". ConditionType is
 * fixed to IssueCategory.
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

public class CreateIssueCategoryConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueCategoryWorkflowConditionCommand>
{
    public CreateIssueCategoryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueCategoryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The chosen IssueCategoryIds are wrapped in IssueCategoryConditionParams and serialized
        // to a JSON string in RightOperandValue. The operator, kind and the pending,
        // expected-result and periodic-check flags come straight from the request.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueCategory.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = request.IssueCategoryIds }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
