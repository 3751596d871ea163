/*
 * Lists agent types. The generic list-handler base is pointed at the agent type repository, while
 * Handle is overridden to call that repository's GetAllAsync with the whole request and wrap the
 * answer.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentTypeListQueryHandler(DAOContext context, IMapper mapper) :
        GetListQueryHandler<GetAgentTypeListQuery, AgentType>(context, mapper),
        IRequestHandler<GetAgentTypeListQuery, ICommandResult>
    {
        /// <summary>
        /// Gives the base handler its repository; the overridden Handle reads the same repository
        /// directly, so both paths share one data source.
        /// </summary>
        protected override IReadDAORepository<AgentType> GetReadDAORepository()
        {
            return _context.AgentTypeRepository;
        }
        public override async Task<ICommandResult> Handle(GetAgentTypeListQuery request, CancellationToken cancellationToken)
        {
            // The request object itself goes to the repository, which interprets whatever options
            // it carries.
            return new CommandResult(await _context.AgentTypeRepository.GetAllAsync(request));
        }
    }
}
