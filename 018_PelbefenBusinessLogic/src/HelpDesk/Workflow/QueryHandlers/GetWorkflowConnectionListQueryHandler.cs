/*
 * Lists the connections of one workflow as DTOs whose parent and child nodes carry name and
 * description text in the user's language. Handle first adds include paths for both nodes'
 * localized text entries. It then loads the workflow's connections through the connection
 * repository and converts each one with ToConnectionDto. That method maps the connection and
 * replaces both ends with node DTOs built by ToNodeDto.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowConnectionListQueryHandler : GetListQueryHandler<GetWorkflowConnectionListQuery, WorkflowNode>,
        IRequestHandler<GetWorkflowConnectionListQuery, ICommandResult>
    {
        public GetWorkflowConnectionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowNode> GetReadDAORepository()
        {
            return _context.WorkflowNodeRepository;
        }

        public override async Task<ICommandResult> Handle(GetWorkflowConnectionListQuery request, CancellationToken cancellationToken)
        {
            // These include paths load each end node's Name and Description entries with the
            // connections, so GetText in ToNodeDto works from loaded entries.
            request.AddWith("ChildNode.Name.Entries");
            request.AddWith("ChildNode.Description.Entries");
            request.AddWith("ParentNode.Name.Entries");
            request.AddWith("ParentNode.Description.Entries");
            return new CommandResult((await _context.WorkflowNodeConnectionRepository.GetAllFromWorkflowAsync(request.WorkflowId.Value, request)).Convert(x => ToConnectionDto(x)));
        }

        private WorkflowNodeConnectionDto ToConnectionDto(WorkflowNodeConnection x)
        {
            var dto = mapper.Map<WorkflowNodeConnectionDto>(x);
            // Both ends are rebuilt with ToNodeDto so that their translated texts are filled; the
            // plain mapping alone sets no translated text.
            dto.ChildNode = ToNodeDto(x.ChildNode);
            dto.ParentNode = ToNodeDto(x.ParentNode);
            return dto;
        }

        private WorkflowNodeDto ToNodeDto(WorkflowNode x)
        {
            var dto = mapper.Map<WorkflowNodeDto>(x);
            // The null-conditional leaves the translated text null when a node has no Name or
            // Description object.
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);

            // Clearing ChildConnections stops each end node from carrying its own nested
            // connection list, so the output stays one level deep: connection, then its two nodes.
            dto.ChildConnections = null;

            return dto;
        }
    }
}
