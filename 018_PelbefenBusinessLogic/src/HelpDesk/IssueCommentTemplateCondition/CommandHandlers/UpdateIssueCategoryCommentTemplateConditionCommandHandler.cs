/*
 * Turns an update command for an issue-category condition into a partial condition entity and
 * passes it to the entity-based Handle of the generic update base. Only the id, name, operator and
 * new serialized category ids are set.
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

public class UpdateIssueCategoryCommentTemplateConditionCommandHandler : UpdateIssueCommentTemplateConditionCommandHandler<UpdateIssueCategoryCommentTemplateConditionCommand>
{
    public UpdateIssueCategoryCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateIssueCategoryCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandValue stays null here, so the base keeps the stored path; ConditionType and
        // the template link are not set and the base does not copy them.
        var condition = new Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams()
            {
                IssueCategoryIds = request.IssueCategoryIds,
            })
        };

        // The entity argument selects the base overload that loads, patches and commits.
        return Handle(condition, cancellationToken);
    }
}
