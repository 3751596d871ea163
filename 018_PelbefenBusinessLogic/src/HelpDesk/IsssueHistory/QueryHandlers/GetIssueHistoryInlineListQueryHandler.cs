/*
 * Returns the inline history of a single issue after checking that the current user may read that
 * issue. The permission check runs before any history is loaded, so a caller without read access
 * gets no data. A request without an issue id is rejected with an error message.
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
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueHistory.QueryHandlers;

public class GetIssueHistoryInlineListQueryHandler : GetListQueryHandler<GetIssueHistoryInlineListQuery, Domain.Entities.HelpDesk.IssueHistory>, IRequestHandler<GetIssueHistoryInlineListQuery, ICommandResult> {
    private readonly DataPermissionService dataPermissionService;

    public GetIssueHistoryInlineListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper) {
        this.dataPermissionService = dataPermissionService;
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueHistory> GetReadDAORepository() {
        return _context.IssueHistoryRepository;
    }

    public async override Task<ICommandResult> Handle(GetIssueHistoryInlineListQuery request, CancellationToken cancellationToken) {
        // Without an IssueId, the handler returns an InternalServerError status carrying the
        // message below, not a validation status.
        if (request.IssueId is not null) {
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId.Value, AccessLevel.Read)) {
                return new CommandResult(ResultStatus.Forbidden);
            }
            // History is fetched through the repository's issue-specific inline query, not through
            // the base handler's generic list path.
            var data = await _context.IssueHistoryRepository.GetAllForIssueInline(request.IssueId.Value, request);
            return new CommandResult(data);
        }
        return new CommandResult(ResultStatus.InternalServerError, "Parameter IssueId is required.");
    }
}
