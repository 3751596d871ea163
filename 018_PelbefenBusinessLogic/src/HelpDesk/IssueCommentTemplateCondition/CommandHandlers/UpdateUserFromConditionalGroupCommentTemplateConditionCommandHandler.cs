/*
 * Turns an update command for a conditional-group condition into a partial entity and passes it to
 * the entity-based Handle of the generic update base. Only id, name, operator and the new
 * serialized group ids are set.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.CommandHandlers;

public class UpdateUserFromConditionalGroupCommentTemplateConditionCommandHandler : UpdateIssueCommentTemplateConditionCommandHandler<UpdateUserFromConditionalGroupCommentTemplateConditionCommand>
{
    public UpdateUserFromConditionalGroupCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserFromConditionalGroupCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandValue is left null, so the stored path to the logged-in user's groups stays
        // unchanged.
        var condition = new Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new UserFromConditionalGroupConditionParams()
            {
                ConditionalGroupIds = request.ConditionalGroupIds,
            })
        };

        // The entity argument selects the base overload that loads, patches and commits.
        return Handle(condition, cancellationToken);
    }
}
