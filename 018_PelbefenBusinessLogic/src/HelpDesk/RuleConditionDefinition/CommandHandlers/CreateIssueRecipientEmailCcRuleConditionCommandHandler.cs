/*
 * Maps a CreateIssueRecipientEmailCcRuleConditionCommand onto a rule condition entity and
 * delegates to the inherited Handle overload with the command's parent condition id and parent
 * result. The CC address list is carried only as JSON in the right operand, built by serializing
 * IssueRecipientEmailCcConditionParams.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateIssueRecipientEmailCcRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateIssueRecipientEmailCcRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateIssueRecipientEmailCcRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the bare identifier RecipientEmailCc produced by nameof. The
            // operator comes from the command as sent. The condition type is stored as the integer
            // value of the shared enum member.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.RecipientEmailCc),
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new IssueRecipientEmailCcConditionParams() { RecipientEmailsCc = request.RecipientEmailsCc }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRecipientEmailCc,
                };

            // Any result, success or failure, comes from the base overload.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
