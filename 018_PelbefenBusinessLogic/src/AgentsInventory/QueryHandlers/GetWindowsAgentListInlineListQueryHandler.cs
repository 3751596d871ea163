/*
 * Lists Windows agents by passing the whole query to GetWindowsAgentListForList on AgentRepository
 * and wrapping the answer in a CommandResult. GetReadDAORepository gives the GetListQueryHandler
 * base that same repository.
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

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetWindowsAgentListInlineListQueryHandler :
        GetListQueryHandler<GetWindowsAgentListInlineListQuery, Agent>,
        IRequestHandler<GetWindowsAgentListInlineListQuery, ICommandResult>
    {
        public GetWindowsAgentListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Agent> GetReadDAORepository()
        {
            return _context.AgentRepository;
        }

        /// <summary>
        /// No access level filter is applied here, unlike the grid handler; the repository method
        /// receives only the query.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetWindowsAgentListInlineListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.AgentRepository.GetWindowsAgentListForList(request));
        }
    }
}
