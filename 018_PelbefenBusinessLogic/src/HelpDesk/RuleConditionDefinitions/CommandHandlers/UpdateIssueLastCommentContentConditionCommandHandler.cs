/*
 * Builds the update for a last-comment-content condition. The searched phrase and the semicolon
 * setting are serialized as JSON into RightOperandValue, and no left operand is written. The
 * entity is passed to the inherited Handle overload, whose result is returned.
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

public class UpdateIssueLastCommentContentConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueLastCommentContentConditionCommand>
{
    public UpdateIssueLastCommentContentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentContentConditionCommand request, CancellationToken cancellationToken)
    {
        var relatedCIsRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentContentConditionParams
            {
                ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons,
                SearchedPhrase = request.SearchedPhrase,
            })
        };

        // Returns the base overload's result for the built entity.
        return await Handle(relatedCIsRuleCondition, cancellationToken);
    }
}
