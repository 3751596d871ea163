/*
 * Maps an update command for an issue-created-date condition onto a WorkflowCondition. It hands
 * the entity, with the request, to the Handle overload inherited from
 * UpdateWorkflowConditionCommandHandler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class
    UpdateIssueCreatedDateWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<
    UpdateIssueCreatedDateWorkflowConditionCommand>
{
    public UpdateIssueCreatedDateWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
        mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueCreatedDateWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Unlike its create counterpart, this sets both LeftOperandValue (from FieldName) and
        // LeftOperandAttributeId. The threshold is again wrapped in
        // IssueCreatedDateConditionParams and stored as JSON in RightOperandValue. Id comes from
        // the request, while WorkflowId, ConditionKind and ConditionType are not assigned here.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCreatedDateConditionParams
            {
                ThresholdTimeValue = request.ThresholdTimeValue
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned unchanged.
        return await Handle(entity, request, cancellationToken);
    }
}
