/*
 * Rebuilds an issue-assignee-is-logged-user condition from its update command for the inherited
 * update Handle. The request's Id, name, operator, FieldName and result settings are copied onto a
 * new WorkflowCondition.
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
    public class UpdateIssueAssigneeIsLoggedUserConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand>
    {
        public UpdateIssueAssigneeIsLoggedUserConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The right operand is the JSON of a freshly constructed
            // IssueAssigneeIsLoggedUserConditionParams with nothing taken from the request, so the
            // request never influences the right operand. WorkflowId, ConditionKind and
            // ConditionType stay unset on this object.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeIsLoggedUserConditionParams()),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
