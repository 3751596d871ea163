/*
 * Binds the generic create handler to the agent repository of the context; the command type and
 * the Agent entity type are fixed by the base class's type arguments.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

/// <summary>
/// Adds an agent through the shared create handler.
/// </summary>
public class CreateAgentCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateAgentCommand, Agent>(context, mapper)
{
    protected override ICRUDDAORepository<Agent> GetCRUDDAORepository() => _context.AgentRepository;
}
