/*
 * Lists Windows agents by passing the whole query to GetWindowsAgentList on AgentRepository and
 * wrapping the answer in a CommandResult. GetReadDAORepository gives the GetListQueryHandler base
 * that same repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetWindowsAgentListQueryHandler :
        GetListQueryHandler<GetWindowsAgentListQuery, Agent>,
        IRequestHandler<GetWindowsAgentListQuery, ICommandResult>
    {
        public GetWindowsAgentListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Agent> GetReadDAORepository()
        {
            return _context.AgentRepository;
        }

        /// <summary>
        /// Only the query reaches the repository, so any paging or filtering must already be set on
        /// it by the sender.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetWindowsAgentListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.AgentRepository.GetWindowsAgentList(request));
        }
    }
}
