/*
 * Builds the update for a related configuration item condition. FieldName goes to
 * LeftOperandValue, and the selected configuration item ids are serialized as JSON into
 * RightOperandValue. The entity is handed to the inherited Handle overload, whose result is
 * returned.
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

public class UpdateIssueRelatedCIsConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueRelatedCIsConditionCommand>
{
    public UpdateIssueRelatedCIsConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueRelatedCIsConditionCommand request, CancellationToken cancellationToken)
    {
        var relatedCIsRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedCIsConditionParams
            {
                ConfigurationItemIds = request.ConfigurationItemIds
            })
        };

        // Returns the base overload's result for the built entity.
        return await Handle(relatedCIsRuleCondition, cancellationToken);
    }
}
