/*
 * Builds a condition on an issue's assignee group. It serializes the allowed group ids together
 * with a not-assigned flag, fixes the left operand, and gives the entity to the base Handle
 * overload with the parent linkage.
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
    public class CreateIssueAssigneeGroupRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAssigneeGroupRuleConditionCommand>
    {
        public CreateIssueAssigneeGroupRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAssigneeGroupRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the fixed path "IssueAssigneeGroup.Id"; no attribute id is set.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueAssigneeGroup.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams()
                {
                    UserAssigneeGroupIds = request.UserAssigneeGroupIds,
                    IsNotAssigned = request.IsNotAssigned,
                }),
                RuleId = request.RuleId,
                ConditionType = 22
            };
            // The result of the base overload is returned as is.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
