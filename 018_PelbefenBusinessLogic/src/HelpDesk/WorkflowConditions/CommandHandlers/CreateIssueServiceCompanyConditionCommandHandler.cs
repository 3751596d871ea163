/*
 * Creates a workflow condition that matches issues by service company. It stores the organization
 * ids and a not-assigned flag together as JSON in the right operand under a fixed condition type.
 * The built entity and the original request then go to the base handler's Handle overload.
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
    public class CreateIssueServiceCompanyConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueServiceCompanyWorkflowConditionCommand>
    {
        public CreateIssueServiceCompanyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueServiceCompanyWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // OrganizationIds and IsNotAssigned share one JSON object, so a stored condition keeps
            // both. The field name is copied as given and does not influence the condition type.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueServiceCompanyConditionParams
                {
                    OrganizationIds = request.OrganizationIds,
                    IsNotAssigned = request.IsNotAssigned
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueServiceCompany,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // Returns the result of the inherited Handle overload for this entity and request.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
