/*
 * Converts a create command for a reporter-parameter condition into a WorkflowCondition. It then
 * lets the inherited Handle overload finish the work with that entity and the request.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class CreateIssueReporterParamsWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueReporterParamsWorkflowConditionCommand>
{
    public CreateIssueReporterParamsWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueReporterParamsWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The request's FieldName names the left operand. Its Values are wrapped in
        // IssueReporterParamsConditionParams and kept as JSON in RightOperandValue, so the
        // compared values exist only in that string. ConditionType is fixed to
        // IssueReporterParams, and ConditionKind is stored as its int value.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueReporterParamsConditionParams()
            {
                Values = request.Values
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterParams,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned unchanged.
        return await Handle(entity, request, cancellationToken);
    }
}
