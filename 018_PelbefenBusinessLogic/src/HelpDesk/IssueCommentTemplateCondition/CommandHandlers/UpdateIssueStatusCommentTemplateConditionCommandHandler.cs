/*
 * Turns an update command for an issue-status condition into a partial entity and passes it to the
 * entity-based Handle of the generic update base. Only id, name, operator and the new serialized
 * status ids are set.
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

public class UpdateIssueStatusCommentTemplateConditionCommandHandler : UpdateIssueCommentTemplateConditionCommandHandler<UpdateIssueStatusCommentTemplateConditionCommand>
{
    public UpdateIssueStatusCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateIssueStatusCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        // Fields left unset here, such as LeftOperandValue, are taken from the stored row by the
        // base.
        var condition = new Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams()
            {
                IssueStatusIds = request.IssueStatusIds,
            })
        };

        // The entity argument selects the base overload that loads, patches and commits.
        return Handle(condition, cancellationToken);
    }
}
