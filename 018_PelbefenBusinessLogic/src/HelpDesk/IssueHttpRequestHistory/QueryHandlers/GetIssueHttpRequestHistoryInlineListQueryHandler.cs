/*
 * Returns the inline list of HTTP request history for one issue, gated on permission to that
 * issue. With an IssueId, it asks DataPermissionService for read access to the issue. It then
 * returns either Forbidden or the repository's inline list for that issue, shaped by the request's
 * query options. Without an IssueId it returns an InternalServerError result with a message and
 * reads nothing.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueHttpRequestHistory.QueryHandlers
{
    public class GetIssueHttpRequestHistoryInlineListQueryHandler : GetListQueryHandler<GetIssueHttpRequestHistoryInlineListQuery, Domain.Entities.HelpDesk.IssueHttpRequestHistory>
    {
        private readonly DataPermissionService dataPermissionService;

        public GetIssueHttpRequestHistoryInlineListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueHttpRequestHistory> GetReadDAORepository()
        {
            return _context.IssueHttpRequestHistoryRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueHttpRequestHistoryInlineListQuery request, CancellationToken cancellationToken)
        {
            if (request.IssueId.HasValue)
            {
                // Access is checked on the Issue business object at Read level, so a user who can
                // read the issue can see its request history.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }
                return new CommandResult(await _context.IssueHttpRequestHistoryRepository.GetAllForIssueInline(request.IssueId.Value, request));
            }
            // Reached only when IssueId is null; no repository query runs on this path.
            return new CommandResult(ResultStatus.InternalServerError, "Parameter IssueId is required.");

        }
    }
}
