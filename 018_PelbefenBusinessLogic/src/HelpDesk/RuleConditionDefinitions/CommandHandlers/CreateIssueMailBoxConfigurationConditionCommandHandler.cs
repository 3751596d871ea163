/*
 * Creates a condition that matches issues by mailbox configuration id. The list of mailbox
 * configuration ids from the command is serialized to JSON as the right operand. It is set against
 * the fixed left operand "IssueMailBoxConfiguration.Id", with the command's operator. The built
 * entity goes, with the parent condition id and parent result, to the inherited Handle overload,
 * whose result is returned.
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
    public class CreateIssueMailBoxConfigurationConditionCommandHandler : CreateConditionCommandHandler<CreateIssueMailBoxConfigurationRuleConditionCommand>
    {
        public CreateIssueMailBoxConfigurationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueMailBoxConfigurationRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Neither form of the id list is rejected here: an empty list becomes an empty JSON
            // array, and a null list becomes JSON null. No lookup confirms that the ids exist.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueMailBoxConfiguration.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueMailBoxConfigurationConditionParams()
                {
                    MailBoxConfigurationIds = request.MailBoxConfigurationIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueMailBoxConfiguration,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
