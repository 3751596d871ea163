using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionQueue.CommandHandlers;

/// <summary>
/// Deletes a queued rule action by id through the shared delete handler.
/// </summary>
public class RemoveRuleActionQueueCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<RemoveRuleActionQueueCommand, Domain.Entities.HelpDesk.RuleActionQueue>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionQueue> GetCRUDDAORepository() => _context.RuleActionQueueRepository;
}
