/*
 * Builds a WorkflowCondition for an issue-created-date check from its create command. It then
 * hands the entity, together with the request, to the Handle overload inherited from
 * CreateWorkflowConditionCommandHandler and returns that overload's result.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

internal class
    CreateIssueCreatedDateWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<
    CreateIssueCreatedDateWorkflowConditionCommand>
{
    public CreateIssueCreatedDateWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
        mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueCreatedDateWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The threshold has no column of its own: it is wrapped in IssueCreatedDateConditionParams
        // and serialized to JSON in RightOperandValue, so whatever reads the condition back must
        // deserialize that type. ConditionType is fixed to IssueCreatedDate rather than taken from
        // the request, and both enums are stored as their int values.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCreatedDateConditionParams
            {
                ThresholdTimeValue = request.ThresholdTimeValue
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreatedDate,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Any failure or cancellation comes from the base overload, because this method adds no
        // handling of its own.
        return await Handle(entity, request, cancellationToken);
    }
}
