/*
 * Builds an IssuePriority WorkflowCondition from the command and passes it to the base class's
 * shared Handle overload. The left operand is the fixed path "IssuePriority.Id". The right operand
 * is the requested IssuePriorityIds list wrapped in IssuePriorityConditionParams and serialized to
 * JSON. Like the other fixed-label handlers, it makes no database lookups before building the
 * entity.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class CreateIssuePriorityConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssuePriorityWorkflowConditionCommand>
{
    public CreateIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssuePriorityWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The priority ids are serialized unchanged, and ConditionType is fixed to IssuePriority.
        // ConditionKind and the expected-result settings pass straight through from the command.
        var model = new WorkflowCondition
        {
            Name = request.Name,                                           
            LeftOperandValue = "IssuePriority.Id",              
            Operator = request.Operator,                                           
            RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams
            {
                IssuePriorityIds = request.IssuePriorityIds 
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePriority),                        
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The entity and the command go together to the base overload, which produces the
        // ICommandResult.
        return await Handle(model, request, cancellationToken);
    }
}
