/*
 * Maps an update command for an issue impact condition onto a WorkflowCondition and delegates to
 * the base Handle. The chosen impact ids are serialized with Newtonsoft into the right operand,
 * the operator comes from the request, and no left operand or database lookup is involved.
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

public class UpdateIssueImpactConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueImpactWorkflowConditionCommand>
{
    public UpdateIssueImpactConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueImpactWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // An empty IssueImpactIds list is stored as an empty JSON array. A null list is stored as
        // null under Newtonsoft's default settings.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueImpactConditionParams
            {
                IssueImpactIds = request.IssueImpactIds
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The entity and the original command both reach the base handler, whose ICommandResult is
        // returned unchanged.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
