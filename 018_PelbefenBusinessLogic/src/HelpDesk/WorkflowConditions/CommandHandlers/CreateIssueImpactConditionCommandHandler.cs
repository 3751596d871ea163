/*
 * Builds an IssueImpact WorkflowCondition from the command and hands it to the base class's Handle
 * overload. The left operand is the fixed path "IssueImpact.Id". The right operand is the
 * requested IssueImpactIds list serialized inside IssueImpactConditionParams. The other fields are
 * copied from the command unchanged.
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

public class CreateIssueImpactConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueImpactWorkflowConditionCommand>
{
    public CreateIssueImpactConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueImpactWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The impact ids are stored exactly as given. They are not looked up or checked here, so
        // an empty or unknown list is saved as is.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssueImpact.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueImpactConditionParams
            {
                IssueImpactIds = request.IssueImpactIds
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueImpact),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload receives the entity and the original command and yields the result.
        return await Handle(model, request, cancellationToken);
    }
}
