/*
 * Creates a rule condition on the content of an issue's last comment and forwards the entity to
 * the inherited Handle overload. The command's parent condition id and parent result go with it.
 * SearchedPhrase and ValuesSeparatedSemicolons are copied from the command into one params object,
 * which is serialized to JSON as the right operand, so both travel together in a single string.
 * The left operand is the fixed text "IssueLastComment.Content".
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
    public class CreateIssueLastCommentContentRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueLastCommentContentRuleConditionCommand>
    {
        public CreateIssueLastCommentContentRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueLastCommentContentRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Newtonsoft writes the params class's property names into the JSON unless attributes
            // say otherwise, so renaming those properties changes the stored right operand.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueLastComment.Content",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentContentConditionParams()
                {
                    SearchedPhrase = request.SearchedPhrase,
                    ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentContent,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
