/*
 * Builds the WorkflowCondition for an assigned-person condition update and hands it to the generic
 * base handler. Person ids and the IsNotAssigned flag are serialized together in
 * IssueAssigneePersonsConditionParams as RightOperandValue, so both travel as a single JSON
 * string; no left operand is set.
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
    public class UpdateIssueRelatedPersonConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueRelatedPersonWorkflowConditionCommand>
    {
        public UpdateIssueRelatedPersonConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// PendingForExpectedResult, ExpectedResult and PeriodicCheckEnabled are copied one to one
        /// onto the entity, and nothing here checks PersonIds against IsNotAssigned.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueRelatedPersonWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneePersonsConditionParams()
                {
                    PersonIds = request.PersonIds,
                    IsNotAssigned = request.IsNotAssigned
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // Returns whatever ICommandResult the base overload produces for this entity and the
            // unchanged request.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
