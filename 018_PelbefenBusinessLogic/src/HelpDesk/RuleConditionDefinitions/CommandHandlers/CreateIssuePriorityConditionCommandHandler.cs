/*
 * Creates a condition that matches issues by priority. The selected priority ids are serialized to
 * JSON as the right operand, against the fixed left operand "IssuePriority.Id", with the operator
 * taken from the command. The entity is then passed, with the command's parent condition id and
 * parent result, to the inherited Handle overload, and its result is returned unchanged.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssuePriorityConditionCommandHandler : CreateConditionCommandHandler<CreateIssuePriorityRuleConditionCommand>
    {
        public CreateIssuePriorityConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssuePriorityRuleConditionCommand request, CancellationToken cancellationToken)
        {

            // Nothing is looked up here, so ids that match no priority are stored as given. An
            // empty list becomes an empty JSON array.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssuePriority.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams()
                {
                    IssuePriorityIds = request.IssuePriorityIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePriority,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
