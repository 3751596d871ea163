/*
 * Maps an update of a related-configuration-items condition onto a WorkflowCondition and leaves
 * the rest to the generic base handler. Unlike the priority or status handlers, it copies
 * request.FieldName into LeftOperandValue, while the configuration item ids go into
 * RightOperandValue as serialized IssueRelatedCIsConditionParams.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueRelatedCIsWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueRelatedCIsWorkflowConditionCommand>
    {
        public UpdateIssueRelatedCIsWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        public override async Task<ICommandResult> Handle(UpdateIssueRelatedCIsWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The entity is created new here rather than loaded, and it carries the request's Id
            // into the base handler.
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedCIsConditionParams()
                {
                    ConfigurationItemIds = request.ConfigurationItemIds
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // The original request is passed along with the entity, and the base result is
            // returned without change.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
