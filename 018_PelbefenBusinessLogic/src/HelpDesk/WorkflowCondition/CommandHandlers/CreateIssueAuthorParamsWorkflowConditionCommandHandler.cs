/*
 * Builds a workflow condition of type IssueAuthorParams, in which the caller chooses the field to
 * compare and the list of values. It passes the condition, along with the request, to the base
 * handler's Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class CreateIssueAuthorParamsWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAuthorParamsWorkflowConditionCommand>
{
    public CreateIssueAuthorParamsWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueAuthorParamsWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Unlike the two handlers above, the left operand comes from request.FieldName rather than
        // a fixed literal, so the compared field is set per condition. The Values are wrapped in
        // IssueAuthorParamsConditionParams and serialized, so the right operand is a JSON object
        // that holds them.
        var item = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,

            RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorParamsConditionParams()
            {
                Values = request.Values
            }),

            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorParams,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Nothing is saved here; the base overload gets both the built entity and the request.
        return await Handle(item, request, cancellationToken);
    }
}
