/*
 * Moves a batch of agent task path nodes to new X/Y positions. It loads every listed node in one
 * query, copies the coordinates onto each node it finds, and commits once.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    public class UpdateAgentTaskPathNodePositionsCommandHandler : IRequestHandler<UpdateAgentTaskPathNodePositionsCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        public UpdateAgentTaskPathNodePositionsCommandHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }
        public async Task<ICommandResult> Handle(UpdateAgentTaskPathNodePositionsCommand request, CancellationToken cancellationToken)
        {
            // All ids are gathered first so the nodes come back in one repository call, not one
            // per node.
            var ids = request.Nodes.Select(x => x.Id).ToList();
            var nodes = (await this.context.AgentTaskPathNodeRepository.GetAsync(ids)).Data;
            foreach (var dto in request.Nodes)
            {
                // A DTO whose id matches no loaded node is skipped silently. For example, sending
                // ids [n1, n9] when only n1 exists moves n1 alone.
                var dao = nodes.FirstOrDefault(x => x.Id == dto.Id);
                if (dao != null)
                {
                    dao.X = dto.X;
                    dao.Y = dto.Y;
                    await this.context.AgentTaskPathNodeRepository.EditAsync(dao);
                }
            }
            // Every position edit is saved by this one commit.
            await this.context.CommitAsync();
            // The result holds only an OK status and no id, even when some nodes were skipped.
            return new CommandResult(Utilities.ResultStatus.OK);
        }
    }
}
