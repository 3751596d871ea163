/*
 * Updates an agent task path action, stored as an AgentTaskPathNode, using the shared update
 * handler. The class also declares the MediatR request handler interface directly.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    public class UpdateAgentTaskPathActionCommandHandler(DAOContext context, IMapper mapper)
        : UpdateCommandHandler<UpdateAgentTaskPathActionCommand, AgentTaskPathNode>(context, mapper),
            IRequestHandler<UpdateAgentTaskPathActionCommand, ICommandResult>
    {
        /// <summary>
        /// The base UpdateCommandHandler writes through whichever repository this override returns.
        /// </summary>
        protected override ICRUDDAORepository<AgentTaskPathNode> GetCRUDDAORepository() =>
            _context.AgentTaskPathNodeRepository;
    }
}
