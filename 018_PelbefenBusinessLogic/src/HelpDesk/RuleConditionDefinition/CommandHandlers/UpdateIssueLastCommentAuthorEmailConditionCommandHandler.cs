/*
 * Maps an update command for the last-comment-author-email condition onto a condition-definition
 * entity and forwards it to the base class's Handle overload. The email from the request is the
 * only parameter and is kept as a JSON string in the right operand, with RuleId copied alongside.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Resources;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssueLastCommentAuthorEmailConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueLastCommentAuthorEmailRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentAuthorEmailRuleConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentAuthorEmailConditionParams()
            {
                LastCommentAuthorEmail = request.LastCommentAuthorEmail
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
