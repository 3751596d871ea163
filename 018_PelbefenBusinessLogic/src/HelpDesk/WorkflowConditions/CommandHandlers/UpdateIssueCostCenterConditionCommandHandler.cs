/*
 * Builds a WorkflowCondition for a cost center update command and hands it to the base handler.
 * The left operand is the fixed text "IssueCostCenter.Id", so callers cannot choose which field is
 * compared. Only the operator and the list of cost center ids, stored as JSON, vary.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class UpdateIssueCostCenterConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueCostCenterWorkflowConditionCommand>
{
    public UpdateIssueCostCenterConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueCostCenterWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Id and Name come from the request unchanged. PendingForExpectedResult, ExpectedResult
        // and PeriodicCheckEnabled are copied the same way as in every other update handler here.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = "IssueCostCenter.Id",
            RightOperandValue = JsonConvert.SerializeObject(new IssueCostCenterConditionParams
            {
                CostCenterIds = request.CostCenterIds
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
