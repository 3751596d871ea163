/*
 * Builds a numeric-threshold workflow condition from an update command, reading the attribute
 * definition first so that its name can label the left operand. The threshold goes into
 * RightOperandValue as serialized NumericConditionParams, and the finished entity is passed with
 * the request to the base class's Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    public class UpdateIssueNumericAttributeRuleConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueNumericAttributeWorkflowConditionCommand>
    {
        public UpdateIssueNumericAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(UpdateIssueNumericAttributeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The request's attribute id is read through .Value, and only the first definition the
            // repository returns is used.
            var attribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            // LeftOperandValue appends "(Numeric)" directly to the attribute name, so an attribute
            // named Cost gives "Cost(Numeric)" with no space; the id itself is kept separately in
            // LeftOperandAttributeId.
            var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = attribute.Name + "(Numeric)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams() { ThresholdValue = request.ThresholdValue }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };


            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
