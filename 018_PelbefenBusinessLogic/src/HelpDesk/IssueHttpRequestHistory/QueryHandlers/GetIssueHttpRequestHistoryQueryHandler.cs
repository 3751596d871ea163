using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueHttpRequestHistory.QueryHandlers;

/// <summary>
/// One web-call history entry of an issue by id, read through the shared get handler.
/// </summary>
public class GetIssueHttpRequestHistoryQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetIssueHttpRequestHistoryQuery, Domain.Entities.HelpDesk.IssueHttpRequestHistory>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueHttpRequestHistory> GetReadDAORepository() => _context.IssueHttpRequestHistoryRepository;
}
