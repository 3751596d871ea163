using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionQueue.QueryHandlers;

/// <summary>
/// One queued rule action by id, read through the shared get handler.
/// </summary>
public class GetRuleActionQueueQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetRuleActionQueueQuery, Domain.Entities.HelpDesk.RuleActionQueue>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleActionQueue> GetReadDAORepository() => _context.RuleActionQueueRepository;
}
