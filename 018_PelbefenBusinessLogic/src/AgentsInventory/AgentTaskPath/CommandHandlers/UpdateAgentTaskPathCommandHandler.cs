using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    /// <summary>
    /// Updates an agent task path using the shared update handler. The class also declares the
    /// MediatR request handler interface directly.
    /// </summary>
    public class UpdateAgentTaskPathCommandHandler(DAOContext context, IMapper mapper)
        : UpdateCommandHandler<UpdateAgentTaskPathCommand, Domain.Entities.AgentsInventory.AgentTaskPath>(context, mapper),
            IRequestHandler<UpdateAgentTaskPathCommand, ICommandResult>
    {
        /// <summary>
        /// The base UpdateCommandHandler writes through whichever repository this override returns.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentTaskPath> GetCRUDDAORepository() =>
            _context.AgentTaskPathRepository;
    }
}
