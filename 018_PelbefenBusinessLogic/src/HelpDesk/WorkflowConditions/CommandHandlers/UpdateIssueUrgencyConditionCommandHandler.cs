/*
 * Updates an existing workflow condition from a command that lists issue urgency ids. Handle
 * stores the ids as JSON of IssueUrgencyConditionParams in RightOperandValue of a detached
 * WorkflowCondition, together with the command's other condition settings. It passes that object
 * to the base handler's Handle overload, which loads the stored row by Id, copies the values onto
 * it and commits.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueUrgencyConditionCommandHandler :
        UpdateWorkflowConditionCommandHandler<UpdateIssueUrgencyWorkflowConditionCommand>
    {
        public UpdateIssueUrgencyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueUrgencyWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // No left operand is set. The base keeps the stored LeftOperandValue when this one is
            // null but copies LeftOperandAttributeId as given.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueUrgencyConditionParams { IssueUrgencyIds = request.IssueUrgencyIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // The returned result is NotFound for an unknown Id, or carries the Id after the
            // commit.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
