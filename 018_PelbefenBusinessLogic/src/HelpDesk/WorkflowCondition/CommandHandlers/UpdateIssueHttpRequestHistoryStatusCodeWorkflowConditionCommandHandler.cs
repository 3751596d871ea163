/*
 * Builds a WorkflowCondition holding the edited values of an HTTP-request-history status-code
 * condition. It delegates to the inherited Handle overload with that entity and the request.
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
    UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<
    UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand>
{
    public UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) :
        base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Here the left side is given by LeftOperandAttributeId, whereas the create handler writes
        // the fixed text IssueHttpRequestHistoryStatusCode to LeftOperandValue. Operator stays a
        // column, while FirstValue, SecondOperator and SecondValue are serialized together as
        // IssueHttpRequestHistoryStatusCodeConditionParams JSON into RightOperandValue.
        // WorkflowId, ConditionKind and ConditionType are not assigned here.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            RightOperandValue = JsonConvert.SerializeObject(new IssueHttpRequestHistoryStatusCodeConditionParams
            {
                FirstValue = request.FirstValue,
                SecondOperator = request.SecondOperator,
                SecondValue = request.SecondValue
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned as is.
        return await Handle(entity, request, cancellationToken);
    }
}
