/*
 * Creates a WorkflowCondition from an update command for a last-comment-is-internal condition and
 * returns the base Handle's result. The request's single Value is wrapped in
 * IssueLastCommentIsInternalEntryConditionParams and stored as JSON in the right operand. No left
 * operand is set, and nothing is read from the database.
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

public class UpdateIssueLastCommentIsInternalEntryConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand>
{
    public UpdateIssueLastCommentIsInternalEntryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // As in the other update handlers, Id and Name are copied unchanged, and the three result
        // and periodic-check flags pass straight through from the request.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams
            {
                Value = request.Value
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base handler receives the new entity and the command together.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
