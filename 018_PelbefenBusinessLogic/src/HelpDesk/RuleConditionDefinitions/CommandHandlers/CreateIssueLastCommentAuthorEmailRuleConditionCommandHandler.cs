/*
 * Builds a rule condition that compares the author email of an issue's last comment. It hands the
 * condition to the inherited Handle overload together with the command's parent condition id and
 * parent result. The email from the command is wrapped in a params object and serialized to JSON
 * as the right operand. The left operand is the fixed text "LastCommentAuthorEmail", and the
 * operator is taken from the command as given.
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
    public class CreateIssueLastCommentAuthorEmailRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueLastCommentAuthorEmailRuleConditionCommand>
    {
        public CreateIssueLastCommentAuthorEmailRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueLastCommentAuthorEmailRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The email is not checked here, so a null or empty value is serialized as it stands.
            // ConditionType holds the integer of the IssueLastCommentAuthorEmail member.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "LastCommentAuthorEmail",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentAuthorEmailConditionParams()
                {
                    LastCommentAuthorEmail = request.LastCommentAuthorEmail,
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentAuthorEmail,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
