/*
 * Saves a workflow's layout type and the X/Y positions of its nodes from one command. Handle first
 * stages the layout change on the workflow if it exists. It then loads all requested nodes in one
 * repository call by their ids and stages new coordinates on each node it finds. A single
 * CommitAsync at the end persists the workflow and node edits together.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflows.CommandHandlers
{
    public class UpdateNodePositionsCommandHandler : IRequestHandler<UpdateNodePositionsCommand, ICommandResult>
    {
        /// <summary>
        /// The handler gets the DAOContext directly from its constructor. Both repositories it uses
        /// hang off this one context, so one commit covers all edits.
        /// </summary>
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public UpdateNodePositionsCommandHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }


        public async Task<ICommandResult> Handle(UpdateNodePositionsCommand request, CancellationToken cancellationToken)
        {
            var workflowResult = (await context.WorkflowRepository.GetAsync(request.WorkflowId));
            var workflow = workflowResult.Data?.FirstOrDefault();
            // A missing workflow is skipped silently; node positions are still updated.
            if (workflow != null)
            {
                workflow.Layout = request.LayoutType;
                await context.WorkflowRepository.EditAsync(workflow);
            }


            // request.Nodes must not be null, because Select is called on it directly.
            var ids = request.Nodes.Select(x => x.Id).ToList();
            var nodes = (await context.WorkflowNodeRepository.GetAsync(ids)).Data;
            foreach (var dto in request.Nodes)
            {
                // Each DTO is matched by a linear search of the loaded nodes. Ids with no stored
                // node are skipped. If two DTOs share an Id, the later one's coordinates win,
                // since both edit the same entity.
                var node = nodes.FirstOrDefault(x => x.Id == dto.Id);
                if (node != null)
                {
                    node.X = dto.X;
                    node.Y = dto.Y;
                    await context.WorkflowNodeRepository.EditAsync(node);
                }
            }
            // All edits from both repositories are written by this one call; before it, they are
            // only staged.
            await context.CommitAsync();

            // The result is OK whatever was found, including when no workflow or node matched.
            return new CommandResult(Utilities.ResultStatus.OK);
        }
    }
}
