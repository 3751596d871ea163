/*
 * Builds a WorkflowCondition entity of the IssueCreateType kind from the incoming command and
 * passes it to the shared creation logic in CreateWorkflowConditionCommandHandler. The left
 * operand is the fixed label "IssueCreateType". The right operand is the command's Value wrapped
 * in IssueCreateTypeConditionParams and stored as JSON. Every other field is copied from the
 * command.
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

public class CreateIssueCreateTypeConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueCreateTypeWorkflowConditionCommand>
{
    public CreateIssueCreateTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueCreateTypeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // ConditionKind comes from the command and is cast to int, while ConditionType is
        // hard-wired to IssueCreateType. Both are stored as integers, so the enum order must stay
        // stable for saved rows.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssueCreateType",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCreateTypeConditionParams
            {
                Value = request.Value
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreateType),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,                   
            PeriodicCheckEnabled = request.PeriodicCheckEnabled        
        };
      
        // The base overload receives both the built entity and the original command, and supplies
        // the ICommandResult returned here.
        return await Handle(model, request, cancellationToken);
    }
}
