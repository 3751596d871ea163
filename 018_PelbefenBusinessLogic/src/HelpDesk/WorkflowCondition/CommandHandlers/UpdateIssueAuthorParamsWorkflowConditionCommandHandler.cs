/*
 * Turns an update command for an author-parameter condition into a WorkflowCondition. It leaves
 * the rest to the inherited Handle overload and returns that overload's result.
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

public class UpdateIssueAuthorParamsWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAuthorParamsWorkflowConditionCommand>
{
    public UpdateIssueAuthorParamsWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueAuthorParamsWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Id comes from the request, while WorkflowId, ConditionKind and ConditionType are not
        // assigned here. FieldName becomes the left operand, and Values is serialized as
        // IssueAuthorParamsConditionParams JSON into RightOperandValue.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorParamsConditionParams()
            {
                Values = request.Values
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Awaiting here lets exceptions from the base overload reach the caller.
        return await Handle(entity, request, cancellationToken);
    }
}
