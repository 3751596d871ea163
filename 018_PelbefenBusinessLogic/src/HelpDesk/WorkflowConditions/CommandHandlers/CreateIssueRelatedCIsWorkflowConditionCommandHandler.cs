/*
 * Builds a workflow condition on an issue's related configuration items from a create command,
 * then hands it to the shared creation path of the generic base handler. The command's fields are
 * copied across and the item ids are packed as JSON into the right operand. The condition type is
 * fixed here rather than taken from the request.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueRelatedCIsWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueRelatedCIsWorkflowConditionCommand>
    {
        public CreateIssueRelatedCIsWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueRelatedCIsWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // ConditionKind and ConditionType are stored as the integer values of their enums. The
            // right operand is a JSON object with a single ConfigurationItemIds property, so any
            // reader of it must deserialize the same params type.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueRelatedCIsConditionParams
                {
                    ConfigurationItemIds = request.ConfigurationItemIds
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelatedConfigurationItems,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // The inherited Handle overload receives both the built entity and the original
            // request, and its result is returned unchanged.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
