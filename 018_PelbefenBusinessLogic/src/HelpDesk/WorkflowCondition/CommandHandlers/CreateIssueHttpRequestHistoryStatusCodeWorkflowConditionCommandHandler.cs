/*
 * Maps a create command for an HTTP-request-history status-code condition onto a new
 * WorkflowCondition. It then delegates the rest to the inherited Handle overload and returns that
 * overload's ICommandResult.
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
    CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<
    CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand>
{
    public CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) :
        base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The left operand is the fixed text IssueHttpRequestHistoryStatusCode, not a field from
        // the request. Only the first operator lives in the Operator column. SecondOperator is
        // packed with FirstValue and SecondValue as
        // IssueHttpRequestHistoryStatusCodeConditionParams JSON in RightOperandValue, so it is
        // visible only after deserializing. ConditionType is fixed to
        // IssueHttpRequestHistoryStatusCode.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = "IssueHttpRequestHistoryStatusCode",
            RightOperandValue = JsonConvert.SerializeObject(new IssueHttpRequestHistoryStatusCodeConditionParams
            {
                FirstValue = request.FirstValue,
                SecondOperator = request.SecondOperator,
                SecondValue = request.SecondValue
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHttpRequestHistoryStatusCode,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Awaiting the base overload passes its result or exception straight back to the caller.
        return await Handle(entity, request, cancellationToken);
    }
}
