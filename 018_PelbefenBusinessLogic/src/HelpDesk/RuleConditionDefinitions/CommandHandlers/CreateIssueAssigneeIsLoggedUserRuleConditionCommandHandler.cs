/*
 * Builds a condition on whether an issue's assignee is the logged-in user. The right operand is a
 * freshly constructed params object that holds no request data. The assembled entity goes to the
 * base Handle overload together with the parent condition id and result.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueAssigneeIsLoggedUserRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAssigneeIsLoggedUserRuleConditionCommand>
    {
        public CreateIssueAssigneeIsLoggedUserRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAssigneeIsLoggedUserRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Only Name, FieldName, Operator and RuleId come from the request. No user id is
            // stored, so the condition names no specific user.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeIsLoggedUserConditionParams()),
                RuleId = request.RuleId,
                ConditionType = 25
            };

            // Parent linkage passes through unchanged.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
