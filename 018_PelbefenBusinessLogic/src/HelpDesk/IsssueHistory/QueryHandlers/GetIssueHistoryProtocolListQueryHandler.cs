/*
 * Builds the history protocol for a set of issues. It does so only when the permission service
 * grants read access for the whole set of issue ids. The repository returns the protocol rows,
 * which are wrapped in a data access result.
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
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueHistory.QueryHandlers;

public class GetIssueHistoryProtocolListQueryHandler : GetListQueryHandler<GetIssueHistoryProtocolListQuery, Domain.Entities.HelpDesk.IssueHistory>, IRequestHandler<GetIssueHistoryProtocolListQuery, ICommandResult> {
    private readonly DataPermissionService dataPermissionService;

    public GetIssueHistoryProtocolListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper) {
        this.dataPermissionService = dataPermissionService;
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueHistory> GetReadDAORepository() {
        return _context.IssueHistoryRepository;
    }

    public async override Task<ICommandResult> Handle(GetIssueHistoryProtocolListQuery request, CancellationToken cancellationToken) {
        // A negative answer for the set makes the whole request Forbidden; no partial protocol is
        // returned.
        if (!await dataPermissionService.AreAccessibleAsync(BusinessObjectType.Issue, request.IssueIds, AccessLevel.Read)) {
            return new CommandResult(ResultStatus.Forbidden);
        }
        var data = await _context.IssueHistoryRepository.GetHistoryProtocolList(request.IssueIds);
        // The repository rows are wrapped in a DataAccessResult of protocol DTOs, so the command
        // result carries the same container type as other list results.
        return new CommandResult(new DataAccessResult<Web.DTO.CMDB.Protocol.IssueHistoryProtocolDto>(data));
    }
}
