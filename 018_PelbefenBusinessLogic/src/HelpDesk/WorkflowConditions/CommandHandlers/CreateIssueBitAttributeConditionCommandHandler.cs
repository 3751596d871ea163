/*
 * Creates a workflow condition on a custom Boolean attribute of an issue. It first loads the
 * attribute definition by LeftOperandAttributeId through the context's
 * AttributeDefinitionDAORepository. It then builds a WorkflowCondition whose left operand is the
 * definition's name with "(Boolean)" appended. The entity is passed to the inherited Handle
 * overload of CreateWorkflowConditionCommandHandler, and that result is returned.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using MediatR;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;

public class CreateIssueBitAttributeConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueBitAttributeWorkflowConditionCommand>
{
    public CreateIssueBitAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueBitAttributeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId is nullable and is read with .Value, so the request must carry
        // it. The first item of the returned Data is taken as the definition.
        var attributeDefinition = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
        // For an attribute named Urgent, the left operand becomes "Urgent(Boolean)". The id is
        // also kept in LeftOperandAttributeId, the operator is fixed to "IS", and the wanted value
        // is stored as BooleanConditionParams JSON.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = attributeDefinition.Name + "(Boolean)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams { Value = request.Value }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
