/*
 * Loads one issue comment by id and returns it only when the caller may read the issue that owns
 * it. Handle picks the repository load variant from the requested includes, then checks read
 * access on the comment's issue. The repository override hands the comment repository to the base
 * get handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComment.QueryHandlers
{
    public class GetIssueCommentQueryHandler : GetQueryHandler<GetIssueCommentQuery, Domain.Entities.HelpDdesk.IssueComment>
    {
        private readonly DataPermissionService _dataPermissionService;

        public GetIssueCommentQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            _dataPermissionService = dataPermissionService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetReadDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueCommentQuery request, CancellationToken cancellationToken)
        {
            DataAccessResult<Domain.Entities.HelpDdesk.IssueComment> result;

            // Remove both tests for the path and changes the include list: when the FileResource
            // path was requested, it is dropped from request.With and the load runs with true as
            // the second argument. A null With, or a path that is not there, gives false.
            if (request.With?.Remove("Attachments.FileResource") != true) // do not include FileResource because it will load all the attachments 
                result = await _context.IssueCommentRepository.GetAsync(request.Id, false, request);
            else
                result = await _context.IssueCommentRepository.GetAsync(request.Id, true, request);

            // Access is judged on the IssueId of the loaded comment, so this check can only run
            // after the load.
            if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, result.Data.First().IssueId, AccessLevel.Read))
                return new CommandResult(ResultStatus.Forbidden);

            return new CommandResult(result);
        }
    }
}
