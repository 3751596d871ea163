/*
 * Builds a new rule condition that tests a Jira issue priority id against a selected set of ids.
 * It passes the condition, with the parent condition id and parent result, to the inherited Handle
 * overload and returns that overload's result unchanged.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        CreateJiraIssuePriorityConditionCommandHandler : CreateConditionCommandHandler<CreateJiraIssuePriorityRuleConditionCommand>
    {
        public CreateJiraIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateJiraIssuePriorityRuleConditionCommand request,
            CancellationToken cancellationToken)
        {
            // Only the right operand depends on the request: the chosen priority ids are
            // serialized into a JSON object under JiraIssuePriorityIds. The left operand is a
            // fixed path string, and ConditionType stores the enum member as an int.
            var ruleConditionDefinition = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "JiraIssuePriority.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssuePriorityConditionParams()
                {
                    JiraIssuePriorityIds = request.JiraIssuePriorityIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssuePriority
            };

            return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
