/*
 * Lists checklist items. When the query names an issue, it first checks the caller's access to
 * that issue and then returns only the items associated with it. Queries without an issue fall
 * through to the generic list handling of the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItem.QueryHandlers;

public class GetIssueChecklistItemListQueryHandler : GetListQueryHandler<GetIssueChecklistItemListQuery, Domain.Entities.IssueChecklistItems.IssueChecklistItem>, MediatR.IRequestHandler<GetIssueChecklistItemListQuery, Web.DTO.Common.Commands.ICommandResult>
{
    private readonly DataPermissionService dataPermissionService;

    public GetIssueChecklistItemListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
    {
        this.dataPermissionService = dataPermissionService;
    }

    protected override IReadDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItem> GetReadDAORepository()
    {
        return _context.IssueChecklistItemRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(GetIssueChecklistItemListQuery request, CancellationToken cancellationToken)
    {
        // The property pattern both checks that AssignedToIssueId has a value and unwraps it into
        // issueId.
        if (request.AssignedToIssueId is { } issueId)
        {
            // Write access to the issue is required even though this is a read. A caller with only
            // lower access gets Forbidden, with no message, rather than an empty list.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, issueId, AccessLevel.Write))
            {
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);
            }

            // The whole request is passed as the data query, so its filters and paging apply
            // within that issue's items.
            var result = await _context.IssueChecklistItemRepository.GetAllAssociatedWithIssue(issueId, request);
            return new CommandResult(result);
        }
        return await base.Handle(request, cancellationToken);
    }
}
