using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

namespace Pelbefen.BusinessLogic.Settings.Diagnostics.QueryHandlers;

/// <summary>
/// One queued HTTP request action by id, read through the shared get handler.
/// </summary>
public class GetHttpRequestActionQueueQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetHttpRequestActionQueueQuery, HttpRequestActionQueue>(context, mapper)
{
    protected override IReadDAORepository<HttpRequestActionQueue> GetReadDAORepository() => _context.HttpRequestActionQueueRepository;
}
