/*
 * Lists workflow nodes as DTOs with name and description translated into the user's language.
 * Handle adds include paths for the localized text entries, then picks one of three queries: the
 * nodes of one workflow when WorkflowId is set, stage nodes when OnlyStages is set, or otherwise
 * every node through the generic read repository. Every path converts its entities through ToDto.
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
    public class GetWorkflowNodeListQueryHandler : GetListQueryHandler<GetWorkflowNodeListQuery, WorkflowNode>, IRequestHandler<GetWorkflowNodeListQuery, ICommandResult>
    {
        public GetWorkflowNodeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowNode> GetReadDAORepository()
        {
            return _context.WorkflowNodeRepository;
        }

        public override async Task<ICommandResult> Handle(GetWorkflowNodeListQuery request, CancellationToken cancellationToken)
        {
            // Loading the Name and Description entries with the nodes lets ToDto translate them;
            // all three queries receive the same request and so the same includes.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            // WorkflowId wins over OnlyStages: a request with both set returns that workflow's
            // nodes from GetAllForWorkflowAsync, and the stage-only query is never reached.
            if (request.WorkflowId.HasValue)
            {
                return new CommandResult((await _context.WorkflowNodeRepository.GetAllForWorkflowAsync(request.WorkflowId.Value,request)).Convert(x=>ToDto(x)));
                
            }

            if (request.OnlyStages) {
                return new CommandResult((await _context.WorkflowNodeRepository.GetAllStagesNodeAsync(request)).Convert(x => ToDto(x)));
            }

            return new CommandResult((await GetReadDAORepository().GetAllAsync(request)).Convert(x => ToDto(x)));
        }

        private WorkflowNodeDto ToDto(WorkflowNode x)
        {
            var dto = mapper.Map<WorkflowNodeDto>(x);
            // A node without a Name or Description object gets null translated text instead of an
            // exception.
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
            return dto;
        }
    }
}
