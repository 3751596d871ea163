/*
 * Builds a WorkflowCondition carrying the edited values of an all-task-templates-done condition.
 * It passes the entity, with the request, to the Handle overload inherited from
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

public class UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand>
{
    public UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Id is taken from the request, while WorkflowId, ConditionKind and ConditionType are not
        // assigned here. The left side is given as LeftOperandAttributeId rather than
        // LeftOperandValue. The request's Value is wrapped in
        // IssueAllTaskTemplatesDoneConditionParams and stored as JSON in RightOperandValue.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            RightOperandValue =  JsonConvert.SerializeObject(new IssueAllTaskTemplatesDoneConditionParams
            {
                Value = request.Value
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

            // The base overload's result is returned unchanged.
            return await Handle(entity, request, cancellationToken);
    }
}
