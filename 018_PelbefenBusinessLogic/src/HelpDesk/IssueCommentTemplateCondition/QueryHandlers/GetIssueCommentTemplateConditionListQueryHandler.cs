/*
 * Lists comment-template conditions. When the query names a template, a dedicated repository
 * method returns only the conditions tied to that template; otherwise the generic list handler
 * answers. Both paths read the same condition repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.QueryHandlers;

public class GetIssueCommentTemplateConditionListQueryHandler : GetListQueryHandler<GetIssueCommentTemplateConditionListQuery, Domain.Entities.HelpDesk.IssueCommentTemplateCondition>, IRequestHandler<GetIssueCommentTemplateConditionListQuery, ICommandResult>
{

    public GetIssueCommentTemplateConditionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueCommentTemplateCondition> GetReadDAORepository()
    {
        return _context.IssueCommentTemplateConditionRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssueCommentTemplateConditionListQuery request, CancellationToken cancellationToken)
    {
        // A non-null AssignedToIssueCommentTemplateId switches to the template-scoped lookup; the
        // whole request is still passed along as query options.
        if (request.AssignedToIssueCommentTemplateId != null)
        {
            // The cast unwraps the nullable Guid that was checked just above.
            return new CommandResult(await _context.IssueCommentTemplateConditionRepository.GetAllAssociatedWithIssueCommentTemplate((Guid)request.AssignedToIssueCommentTemplateId, request));
        }
        // With no template id, the base list handler uses the repository returned by
        // GetReadDAORepository.
        return await base.Handle(request, cancellationToken);
    }
}
