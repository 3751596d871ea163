/*
 * Builds a WorkflowCondition of the IssueLastCommentIsInternalEntry type and delegates persistence
 * to the base class's Handle overload. The left operand is the fixed label
 * "IssueLastCommentIsInternalEntry". The right operand is the command's Value wrapped in
 * IssueLastCommentIsInternalEntryConditionParams as JSON. The handler does no lookups, so the
 * entity is built from the command alone.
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

public class CreateIssueLastCommentIsInternalEntryConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand>
{
    public CreateIssueLastCommentIsInternalEntryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // ConditionType is pinned to IssueLastCommentIsInternalEntry and cast to int.
        // ConditionKind is likewise cast from the command's enum before storage.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssueLastCommentIsInternalEntry",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams
            {                                        
                Value = request.Value
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentIsInternalEntry),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload receives both the built entity and the command and produces the
        // ICommandResult.
        return await Handle(model, request, cancellationToken);
    }
}
