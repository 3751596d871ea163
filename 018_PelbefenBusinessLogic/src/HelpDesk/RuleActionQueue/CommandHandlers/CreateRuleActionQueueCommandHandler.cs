/*
 * CreateCommandHandler, given the same context and mapper, does the work on the repository
 * returned below; nothing else is overridden.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionQueue.CommandHandlers;

/// <summary>
/// Adds a queued rule action through the shared create handler.
/// </summary>
public class CreateRuleActionQueueCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateRuleActionQueueCommand, Domain.Entities.HelpDesk.RuleActionQueue>(context, mapper)
{
    /// <summary>
    /// The base handler writes through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleActionQueue> GetCRUDDAORepository() => _context.RuleActionQueueRepository;
}
