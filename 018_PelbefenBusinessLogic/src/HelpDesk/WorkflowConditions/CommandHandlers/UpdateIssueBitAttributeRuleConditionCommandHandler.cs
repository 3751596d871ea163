/*
 * Turns an update command for a boolean attribute condition into a WorkflowCondition entity and
 * hands it, with the original request, to the shared base Handle, whose result is returned. The
 * attribute definition is loaded first because its name becomes part of the left operand.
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

public class UpdateIssueBitAttributeRuleConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueBitAttributeWorkflowConditionCommand>
{
    public UpdateIssueBitAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueBitAttributeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must be set, since reading Value on a null nullable throws
        // InvalidOperationException. The lookup's first match must also exist, because its Name is
        // read below.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault();


        // The left operand is the attribute name plus "(Boolean)", so an attribute named Urgent
        // gives "Urgent(Boolean)". The operator is always "IS", and the request's Value is stored
        // as JSON.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = operandAttribute.Name + "(Boolean)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams
            {
                Value = request.Value
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
