/*
 * Records which person uses an agent: Handle loads the agent by the command's Id, stores PersonId
 * in its UsedById, stages the edit, commits the context and returns a result carrying the agent's
 * Id. Because Handle is overridden, it works with the agent repository directly, while
 * GetCRUDDAORepository hands the base class that same repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class AssignPersonToAgentCommandHandler : UpdateCommandHandler<AssignPersonToAgentCommand, Agent>
    {
        public AssignPersonToAgentCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Agent> GetCRUDDAORepository()
        {
            return _context.AgentRepository;
        }

        public override async Task<ICommandResult> Handle(AssignPersonToAgentCommand request, CancellationToken cancellationToken)
        {
            var agent = (await _context.AgentRepository.GetAsync(request.Id)).Data.FirstOrDefault();

            agent.UsedById = request.PersonId;
            await _context.AgentRepository.EditAsync(agent);
            await _context.CommitAsync();
            return new CommandResult(request.Id);
        }
    }
}
