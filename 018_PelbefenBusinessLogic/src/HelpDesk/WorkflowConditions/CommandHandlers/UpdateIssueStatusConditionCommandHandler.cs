/*
 * Converts an issue-status condition update into a WorkflowCondition and hands it to the generic
 * base handler. The chosen status ids are serialized as IssueStatusConditionParams into
 * RightOperandValue. No left operand is assigned, so the condition is defined by the operator, the
 * status list and the expected-result settings.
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
    public class UpdateIssueStatusConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueStatusWorkflowConditionCommand>
    {
        public UpdateIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// Every scalar setting is copied straight from the request, and the entity is created new
        /// rather than loaded, carrying the request's Id.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueStatusWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams()
                {
                    IssueStatusIds = request.IssueStatusIds
                }),
		        PendingForExpectedResult = request.PendingForExpectedResult,
		        ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // Returns the base overload's result for this entity and request without changes.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
