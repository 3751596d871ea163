/*
 * Returns a single checklist item, relying entirely on the base class's get logic and supplying
 * only the repository it reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItem.QueryHandlers;

public class GetIssueChecklistItemQueryHandler : GetQueryHandler<GetIssueChecklistItemQuery, Domain.Entities.IssueChecklistItems.IssueChecklistItem>
{
    public GetIssueChecklistItemQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The base query handler reads the item through this repository.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItem> GetReadDAORepository()
    {
        return _context.IssueChecklistItemRepository;
    }
}
