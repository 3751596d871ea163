/*
 * Converts an update command for the last-comment-type condition into a condition-definition
 * entity and hands it to the base class's Handle overload, returning its result. The comment type
 * ids from the request are serialized as one JSON object into the right operand.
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

public class UpdateIssueLastCommentTypeConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueLastCommentTypeConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentTypeConditionCommand request, CancellationToken cancellationToken)
    {
        // Fields are copied straight from the request. The entity is a new instance whose Id is
        // the request's Id, and any property not listed keeps its default.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentTypeConditionParams()
            {
                IssueCommentTypeIds = request.IssueCommentTypeIds
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
