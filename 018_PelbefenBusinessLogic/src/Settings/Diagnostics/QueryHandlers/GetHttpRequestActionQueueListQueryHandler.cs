/*
 * Lists queued HTTP request actions through the shared list-query handler, which reads from the
 * HTTP request action queue repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

namespace Pelbefen.BusinessLogic.Settings.Diagnostics.QueryHandlers;

public class GetHttpRequestActionQueueListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetHttpRequestActionQueueListQuery, HttpRequestActionQueue>(context, mapper)
{
    /// <summary>
    /// Holds the same context that was passed to the base constructor; the repository lookup below
    /// reads it.
    /// </summary>
    private readonly DAOContext _context = context;

    protected override IReadDAORepository<HttpRequestActionQueue> GetReadDAORepository()
    {
        return _context.HttpRequestActionQueueRepository;
    }

}
