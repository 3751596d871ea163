/*
 * Builds an IssueDateDifference WorkflowCondition in which both operands are JSON documents rather
 * than plain labels, then hands it to the base class's Handle overload. The left operand describes
 * a subtraction between two sides. Each side carries an attribute id and a DateTimeNow setting
 * taken from the command. The right operand carries the ThresholdValue and its TimeUnit, and
 * Operator relates the difference to that threshold.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class CreateIssueDateDifferenceConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueDateDifferenceWorkflowConditionCommand>
{
    public CreateIssueDateDifferenceConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueDateDifferenceWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Code reading this condition back must deserialize LeftOperandValue as
        // DateDifferenceLeftArgumentConditionParams and RightOperandValue as
        // DateDifferenceRightArgumentConditionParams. Renaming a property in either class changes
        // the stored JSON shape.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams
            {
                LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,                  
                LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = request.RightSubstractionAttributeId,                
                RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
            }), 
            Operator = request.Operator,                           
            RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams
            {     
                ThresholdValue = request.ThresholdValue,          
                TimeUnit = request.TimeUnit                       
            }),  
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDateDifference),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };
      
        // The entity and the command go together to the shared base overload, which produces the
        // result.
        return await Handle(model, request, cancellationToken);
    }
}
