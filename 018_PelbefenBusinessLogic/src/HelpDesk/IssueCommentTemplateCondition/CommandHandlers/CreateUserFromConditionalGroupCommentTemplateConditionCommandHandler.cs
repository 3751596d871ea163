/*
 * Builds a condition that matches when the logged-in user belongs to one of the listed conditional
 * groups, from a create command, and passes it to the entity-based Handle of the generic create
 * base. The group ids are kept as JSON in RightOperandValue; the base then sets id and DralaDexId,
 * stores the row and commits.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.CommandHandlers;

public class CreateUserFromConditionalGroupCommentTemplateConditionCommandHandler : CreateIssueCommentTemplateConditionCommandHandler<CreateUserFromConditionalGroupCommentTemplateConditionCommand>
{
    public CreateUserFromConditionalGroupCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserFromConditionalGroupCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Name = request.Name,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup,
            LeftOperandValue = "LoggedUser.ConditionalGroup.Any.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new UserFromConditionalGroupConditionParams()
            {
                ConditionalGroupIds = request.ConditionalGroupIds,
            }),
            IssueCommentTemplateId = request.IssueCommentTemplateId,
        };
        // The entity argument selects the base overload, which finishes the create.
        return Handle(condition, cancellationToken);
    }
}
