/*
 * Creates a person-has-any-subordinates WorkflowCondition from its command. Apart from the shared
 * name, workflow and result settings, the only input that shapes the condition is the
 * PersonAssignToIssueInContext flag. The finished entity goes to the inherited Handle overload.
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
    CreateIssuePersonHasAnySubordinatesWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<
    CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand>
{
    public CreateIssuePersonHasAnySubordinatesWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) :
        base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The left operand text and the operator "IS" are constants, so the request cannot choose
        // them. The only varying operand is the IssuePersonHasAnySubordinatesConditionParams JSON
        // in RightOperandValue. The update handler for this condition writes the same two
        // constants, so created and edited rows keep the same shape.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssuePersonHasAnySubordinates",
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new IssuePersonHasAnySubordinatesConditionParams
            {
                PersonAssignToIssueInContext = request.PersonAssignToIssueInContext
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePersonHasAnySubordinates,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned as is.
        return await Handle(entity, request, cancellationToken);
    }
}
