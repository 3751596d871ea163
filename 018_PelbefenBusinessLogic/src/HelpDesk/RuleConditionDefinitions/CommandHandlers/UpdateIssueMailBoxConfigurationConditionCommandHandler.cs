/*
 * Maps a mailbox-configuration condition update to a RuleConditionDefinition and passes it to the
 * inherited Handle overload. The selected configuration ids are serialized as JSON into
 * RightOperandValue, and the left operand is left at its default.
 */
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueMailBoxConfigurationConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueMailBoxConfigurationConditionCommand>
{
    public UpdateIssueMailBoxConfigurationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueMailBoxConfigurationConditionCommand request, CancellationToken cancellationToken)
    {
        var mailBoxConfigurationRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueMailBoxConfigurationConditionParams
            {
                MailBoxConfigurationIds = request.MailBoxConfigurationIds
            })
        };

        // Returns the base overload's result for this entity.
        return await Handle(mailBoxConfigurationRuleCondition, cancellationToken);
    }
}
