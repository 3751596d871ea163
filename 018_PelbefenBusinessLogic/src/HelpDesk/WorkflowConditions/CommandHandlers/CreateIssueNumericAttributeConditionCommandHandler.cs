/*
 * Creates a condition on a custom numeric issue attribute. It first reads the attribute definition
 * for LeftOperandAttributeId so that the condition can carry a readable left operand. It then
 * stores the comparison threshold as JSON and passes the entity to the base class's Handle
 * overload.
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

public class CreateIssueNumericAttributeConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueNumericAttributeWorkflowConditionCommand>
{
    public CreateIssueNumericAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueNumericAttributeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must be present, because .Value on an empty nullable throws
        // InvalidOperationException. The attribute is only used for its Name, and its data type is
        // not checked here.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault();

        // The left operand is the attribute name with a "(Numeric)" suffix; for example, an
        // attribute named Cost becomes "Cost(Numeric)". The attribute id is kept alongside it in
        // LeftOperandAttributeId.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = $"{operandAttribute.Name}(Numeric)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams
            {
                ThresholdValue = request.ThresholdValue
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomNumericAttribute),          
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };
      
        // The base overload receives the entity and the original command and supplies the result.
        return await Handle(model, request, cancellationToken);
    }
}
