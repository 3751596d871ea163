/*
 * Binds the generic update handler to the agent repository exposed by the context; all other
 * behavior comes from the base handler, to which the context and mapper are passed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

/// <summary>
/// Updates an agent through the shared update handler.
/// </summary>
public class UpdateAgentCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateAgentCommand, Agent>(context, mapper)
{
    protected override ICRUDDAORepository<Agent> GetCRUDDAORepository() => _context.AgentRepository;
}
