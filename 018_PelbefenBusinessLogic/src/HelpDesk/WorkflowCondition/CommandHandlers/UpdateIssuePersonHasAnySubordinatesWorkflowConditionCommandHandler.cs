/*
 * Builds a WorkflowCondition from an update command for a person-has-any-subordinates condition.
 * It passes the entity, with the request, to the Handle overload inherited from
 * UpdateWorkflowConditionCommandHandler.
 */
using System.Threading;
using System.Threading.Tasks;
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
    UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<
    UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand>
{
    public UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context,
        mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The left operand text and the operator "IS" are the same constants the create handler
        // uses, so this handler cannot change them. Only Name, the PersonAssignToIssueInContext
        // flag (as JSON in RightOperandValue) and the result settings vary. Id comes from the
        // request, while WorkflowId, ConditionKind and ConditionType are not assigned here.
        var entity = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = "IssuePersonHasAnySubordinates",
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new IssuePersonHasAnySubordinatesConditionParams
            {
                PersonAssignToIssueInContext = request.PersonAssignToIssueInContext
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload's result is returned unchanged.
        return await Handle(entity, request, cancellationToken);
    }
}
