/*
 * Creates a workflow condition on an issue's cost center. It builds a new WorkflowCondition from
 * the command, passes it to the inherited Handle overload of CreateWorkflowConditionCommandHandler
 * and returns its result. The left operand is the fixed path "IssueCostCenter.Id". ConditionType
 * is fixed to IssueCostCenter.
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

public class CreateIssueCostCenterConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueCostCenterWorkflowConditionCommand>
{
    public CreateIssueCostCenterConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueCostCenterWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The selected CostCenterIds are wrapped in IssueCostCenterConditionParams and stored as
        // JSON in RightOperandValue. ConditionKind is cast from the request's enum to int, and the
        // pending, expected-result and periodic-check flags are copied as given.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueCostCenter.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCostCenterConditionParams { CostCenterIds = request.CostCenterIds }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCostCenter,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
