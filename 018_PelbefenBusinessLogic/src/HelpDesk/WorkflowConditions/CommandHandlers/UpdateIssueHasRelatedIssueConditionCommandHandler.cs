/*
 * Builds a WorkflowCondition from an update command for a has-related-issue condition and returns
 * what the base Handle returns for it. Everything comes from the request: the operator as given
 * and the single Value, wrapped in IssueHasRelatedIssueConditionParams and stored as JSON in the
 * right operand. No left operand is assigned.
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

public class UpdateIssueHasRelatedIssueConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueHasRelatedIssueWorkflowConditionCommand>
{
    public UpdateIssueHasRelatedIssueConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueHasRelatedIssueWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Id must identify the condition to update. It is copied into the new entity rather than
        // being used to load the stored one first.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueHasRelatedIssueConditionParams
            {
                Value = request.Value
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Passing the request as well lets the shared base logic use command fields that are not
        // on the entity.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
