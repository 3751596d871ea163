/*
 * Builds a comment-template condition that matches on issue status from a create command and
 * passes it to the entity-based Handle of the generic create base for id, DralaDexId, storage and
 * commit. The status ids are kept as JSON in RightOperandValue, beside a fixed left-operand path.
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

public class CreateIssueStatusCommentTemplateConditionCommandHandler : CreateIssueCommentTemplateConditionCommandHandler<CreateIssueStatusCommentTemplateConditionCommand>
{
    public CreateIssueStatusCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateIssueStatusCommentTemplateConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition
        {
            Name = request.Name,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus,
            LeftOperandValue = "IssueStatus.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams()
            {
                IssueStatusIds = request.IssueStatusIds,
            }),
            IssueCommentTemplateId = request.IssueCommentTemplateId,
        };
        // The entity argument selects the base overload, which finishes the create.
        return Handle(condition, cancellationToken);
    }
}
