/*
 * Updates an existing workflow condition from a command that lists issue type ids. Handle
 * serializes the ids as IssueTypeConditionParams JSON into RightOperandValue of a detached
 * WorkflowCondition. It also copies the command's name, operator, pending and expected results,
 * and periodic check flag. The shared Handle overload of the base handler then writes these onto
 * the stored condition and commits.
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
    public class UpdateIssueTypeConditionCommandHandler :
        UpdateWorkflowConditionCommandHandler<UpdateIssueTypeWorkflowConditionCommand>
    {
        public UpdateIssueTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueTypeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue stays null, which tells the base to keep the stored value;
            // LeftOperandAttributeId is not set, and the base copies it as is.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams { IssueTypeIds = request.IssueTypeIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // The base overload returns a NotFound result when no condition has request.Id.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
