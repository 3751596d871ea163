/*
 * Rebuilds an issue-assignee-group condition from its update command and passes it to the
 * inherited update Handle. Its right operand is the JSON of IssueAssigneeGroupConditionParams,
 * which holds both the UserAssigneeGroupIds list and the IsNotAssigned flag. One stored value
 * therefore covers the group list and the not-assigned setting together.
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
    public class UpdateIssueAssigneeGroupWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAssigneeGroupWorkflowConditionCommand>
    {
        public UpdateIssueAssigneeGroupWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueAssigneeGroupWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // No LeftOperandValue is set here, unlike the asset handlers that copy FieldName.
            // WorkflowId, ConditionKind and ConditionType are also left at their defaults.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams() {
                    UserAssigneeGroupIds = request.UserAssigneeGroupIds,
                    IsNotAssigned = request.IsNotAssigned,
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
