/*
 * Builds a protocol list of comments for several issues at once, answering only when the caller
 * may read the given issues. Results are returned as IssueCommentProtocolDto rows in a data access
 * result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.QueryHandlers
{
    public class GetIssueCommentProtocolListQueryHandler : GetListQueryHandler<GetIssueCommentProtocolListQuery, Domain.Entities.HelpDdesk.IssueComment>, IRequestHandler<GetIssueCommentProtocolListQuery, ICommandResult>
    {
        private readonly DataPermissionService _dataPermissionService;

        public GetIssueCommentProtocolListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            _dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetReadDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public async override Task<ICommandResult> Handle(GetIssueCommentProtocolListQuery request, CancellationToken cancellationToken)
        {

            // AreAccessibleAsync judges the whole IssueIds collection in one call. When it reports
            // false, the request is refused outright, with no partial list for the readable
            // issues.
            if (!await _dataPermissionService.AreAccessibleAsync(BusinessObjectType.Issue, request.IssueIds, AccessLevel.Read))
                return new CommandResult(ResultStatus.Forbidden);

            // Only the issue ids reach the repository; unlike the single-issue list, the request
            // object itself is not passed.
            return new CommandResult(new DataAccessResult<IssueCommentProtocolDto>(await _context.IssueCommentRepository.GetCommentProtocolList(request.IssueIds)));
        }

    }
}
