/*
 * Rebuilds an issue-attribute-value-exists-in-context condition from its update command and passes
 * it to the inherited update Handle. Instead of a text left operand, it sets
 * LeftOperandAttributeId from the request. The right operand is the JSON of
 * IssueAttributeValueExistsInContextConditionParams holding the request's ContextType.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueAttributeValueExistsInContextWorkflowConditionCommandCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand>
    {
        public UpdateIssueAttributeValueExistsInContextWorkflowConditionCommandCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue, WorkflowId, ConditionKind and ConditionType are not set on this
            // object, so they stay at the defaults of a new WorkflowCondition. The attribute id
            // and the serialized ContextType are the condition-specific data it carries.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAttributeValueExistsInContextConditionParams() { ContextType = request.ContextType }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
