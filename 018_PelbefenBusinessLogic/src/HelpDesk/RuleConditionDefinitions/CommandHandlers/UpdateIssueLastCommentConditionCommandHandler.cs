/*
 * Builds the update for a last-comment condition. FieldName goes to LeftOperandValue, and the
 * searched phrase and the semicolon setting are serialized together as JSON into
 * RightOperandValue. The entity is then handed to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueLastCommentConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueLastCommentConditionCommand>
{
    public UpdateIssueLastCommentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentConditionCommand request, CancellationToken cancellationToken)
    {
        var relatedCIsRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams
            {
                SearchedPhrase = request.SearchedPhrase,
                ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons,
            })
        };

        // Returns the base overload's result for the built entity.
        return await Handle(relatedCIsRuleCondition, cancellationToken);
    }
}
