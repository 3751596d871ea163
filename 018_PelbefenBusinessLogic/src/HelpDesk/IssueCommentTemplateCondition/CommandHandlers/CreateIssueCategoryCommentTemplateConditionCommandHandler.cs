/*
 * Builds a comment-template condition that matches on issue category from a create command and
 * hands it to the entity-based Handle of the generic create base, which sets the id and
 * DralaDexId, stores the row and commits. The chosen category ids are kept as a JSON object in
 * RightOperandValue, and the left operand is a fixed path string.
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

public class CreateIssueCategoryCommentTemplateConditionCommandHandler : CreateIssueCommentTemplateConditionCommandHandler<CreateIssueCategoryCommentTemplateConditionCommand>
{
    public CreateIssueCategoryCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateIssueCategoryCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Name = request.Name,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory,
            LeftOperandValue = "IssueCategory.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams()
            {
                IssueCategoryIds = request.IssueCategoryIds,
            }),
            IssueCommentTemplateId = request.IssueCommentTemplateId,
        };
        // This resolves to the base overload that takes an entity, not to this method, because the
        // argument is the entity type.
        return Handle(condition, cancellationToken);
    }
}
