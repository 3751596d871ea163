/*
 * Builds a WorkflowCondition from an update command for a configuration item type condition and
 * passes it, with the request, to the base handler's Handle. Unlike the bit and dictionary
 * handlers, it reads nothing from the database, and every value comes straight from the request.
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

public class UpdateIssueCITypeWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueCITypeWorkflowConditionCommand>
{
    public UpdateIssueCITypeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueCITypeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is the request's FieldName unchanged. The selected type ids go into the
        // right operand as JSON; Newtonsoft writes an empty list as [] and, under its default
        // settings, a null list as null.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCITypeConditionParams
            {
                ConfigurationItemTypeIds = request.ConfigurationItemTypeIds
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
