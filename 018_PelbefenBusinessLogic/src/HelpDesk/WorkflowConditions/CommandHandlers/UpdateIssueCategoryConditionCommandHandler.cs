/*
 * Maps an update command for an issue category condition onto a WorkflowCondition entity and
 * leaves the rest to the base Handle, which receives both the entity and the original request.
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

public class UpdateIssueCategoryConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueCategoryWorkflowConditionCommand>
{
    public UpdateIssueCategoryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueCategoryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandValue is not assigned, so it keeps whatever WorkflowCondition gives it by
        // default. Only the request's operator and the category ids, serialized to JSON, describe
        // what is matched.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
            {
                IssueCategoryIds = request.IssueCategoryIds
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Both the built entity and the incoming command are passed, so the base handler can draw
        // on fields of the request that are not copied into the entity.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
