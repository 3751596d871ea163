/*
 * Saves a condition on whether an issue's last comment is an internal entry. The command's Value
 * goes into a params object that is serialized to JSON as the right operand. The left operand is
 * the fixed text "IssueLastCommentIsInternalEntry", and the operator comes from the command. The
 * entity is passed, with the parent condition id and parent result, to the inherited Handle
 * overload, and its result is returned.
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
    public class CreateIssueLastCommentIsInternalEntryRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueLastCommentIsInternalEntryRuleConditionCommand>
    {
        public CreateIssueLastCommentIsInternalEntryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueLastCommentIsInternalEntryRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Only Value is serialized. Name, Operator and RuleId are copied unchanged, and
            // ConditionType holds the integer of the IssueLastCommentIsInternalEntry enum member.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueLastCommentIsInternalEntry",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentIsInternalEntryConditionParams()
                {
                    Value = request.Value,
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentIsInternalEntry,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
