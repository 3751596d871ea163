/*
 * Builds a condition on an issue's recipient email addresses. The emails from the command are
 * serialized to JSON as the right operand. The left operand is the fixed text "RecipientEmail",
 * and the operator comes from the command unchanged. The finished entity goes, with the parent
 * condition id and parent result, to the inherited Handle overload.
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
    public class CreateIssueRecipientEmailRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueRecipientEmailRuleConditionCommand>
    {
        public CreateIssueRecipientEmailRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueRecipientEmailRuleConditionCommand request, CancellationToken cancellationToken)
        {

            // The addresses are not trimmed, lower-cased or checked here. Duplicates and differing
            // case are therefore kept exactly as sent.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "RecipientEmail",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRecipientEmailConditionParams()
                {
                    RecipientEmails = request.RecipientEmails
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRecipientEmail,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
