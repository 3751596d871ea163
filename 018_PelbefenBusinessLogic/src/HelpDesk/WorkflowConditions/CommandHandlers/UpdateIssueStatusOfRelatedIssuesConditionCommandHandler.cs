/*
 * Updates an existing workflow condition from a command that carries a list of issue status ids.
 * Handle builds a detached WorkflowCondition holding only the values to write. It serializes the
 * ids into RightOperandValue as JSON of IssueStatusOfRelatedIssuesConditionParams. The base
 * handler's Handle overload then loads the stored row, copies these values onto it and commits.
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
    public class UpdateIssueStatusOfRelatedIssuesConditionCommandHandler :
        UpdateWorkflowConditionCommandHandler<UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand>
    {
        public UpdateIssueStatusOfRelatedIssuesConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue is left null here, so the base handler keeps the stored value.
            // LeftOperandAttributeId is also left unset, and the base copies it over
            // unconditionally.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusOfRelatedIssuesConditionParams { IssueStatusIds = request.IssueStatusIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // The base overload returns NotFound when no condition has request.Id, or the Id on
            // success.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
