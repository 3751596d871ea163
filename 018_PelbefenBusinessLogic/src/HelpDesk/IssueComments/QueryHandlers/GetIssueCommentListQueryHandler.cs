/*
 * Returns all comments of one issue to an authenticated caller with read access to it. A query
 * with no issue id is refused with Forbidden, so the handler never lists comments across issues.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.QueryHandlers
{
    public class GetIssueCommentListQueryHandler : GetListQueryHandler<GetIssueCommentListQuery, Domain.Entities.HelpDdesk.IssueComment>, IRequestHandler<GetIssueCommentListQuery, ICommandResult>
    {
        private readonly DataPermissionService _dataPermissionService;

        public GetIssueCommentListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            _dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetReadDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public async override Task<ICommandResult> Handle(GetIssueCommentListQuery request, CancellationToken cancellationToken)
        {

            if (request.IssueId != null)
            {
                // The permission check is made on the issue before the repository is touched, so a
                // denied caller triggers no comment query.
                if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, (Guid)request.IssueId, AccessLevel.Read))
                    return new CommandResult(ResultStatus.Forbidden);

                // The request itself is forwarded to the repository as its query options, with
                // true as the third argument.
                return new CommandResult(await _context.IssueCommentRepository.GetAllForIssueAsync((Guid)request.IssueId, request, true));
            }

            // Reached only when IssueId is null.
            return new CommandResult(ResultStatus.Forbidden);
        }

    }
}
