/*
 * Returns one issue history entry, guarded by read permission on the issue that the entry belongs
 * to. Handle first loads the entry only to learn its issue id, then checks access to that issue.
 * After that, the base get handler loads and returns the entry.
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
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueHistory.QueryHandlers;

public class GetIssueHistoryQueryHandler : GetQueryHandler<GetIssueHistoryQuery, Domain.Entities.HelpDesk.IssueHistory> {
    private readonly DataPermissionService dataPermissionService;

    public GetIssueHistoryQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper) {
        this.dataPermissionService = dataPermissionService;
    }
    protected override IReadDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueHistory> GetReadDAORepository() {
        return _context.IssueHistoryRepository;
    }
    public async override Task<ICommandResult> Handle(GetIssueHistoryQuery request, CancellationToken cancellationToken) {
        // The entry is loaded here without the request's query options, and base.Handle loads it
        // again for the actual response.
        var history = (await GetReadDAORepository().GetAsync(request.Id)).Data.FirstOrDefault();
        if (history == null) {
            // When no entry has this id there is no issue to check, so the base handler produces
            // its usual result for a missing id.
            return await base.Handle(request, cancellationToken);
        }
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, history!.IssueId, AccessLevel.Read)) {
            return new CommandResult(ResultStatus.Forbidden);
        }
        return await base.Handle(request, cancellationToken);
    }


}
