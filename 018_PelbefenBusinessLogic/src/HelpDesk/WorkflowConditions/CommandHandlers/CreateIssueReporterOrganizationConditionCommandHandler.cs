/*
 * Creates a workflow condition that matches issues by the reporter's organization. It stores the
 * chosen organization ids as JSON in the right operand under a fixed condition type, then passes
 * the entity and the request to the base handler's Handle overload.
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
    public class CreateIssueReporterOrganizationConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueReporterOrganizationWorkflowConditionCommand>
    {
        public CreateIssueReporterOrganizationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // Only OrganizationIds goes into the right operand. The name, field name, operator,
            // workflow id and the pending, expected-result and periodic-check settings are copied
            // from the request as given, and both enum fields are stored as integers.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueReporterOrganizationConditionParams
                {
                    OrganizationIds = request.OrganizationIds
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganization,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // Returns whatever the inherited Handle overload produces for this entity and request.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
