/*
 * Fetches one workflow node by Id and returns it as a DTO with name and description translated
 * into the context's user language. Handle overrides the generic single-item handler to add
 * include paths for the localized entries before reading. It then converts the entity through
 * ToDto.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowNodeQueryHandler :
        GetQueryHandler<GetWorkflowNodeQuery, WorkflowNode>
    {
        public GetWorkflowNodeQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {

        }

        protected override IReadDAORepository<WorkflowNode> GetReadDAORepository()
        {
            return _context.WorkflowNodeRepository;
        }

        public override async Task<ICommandResult> Handle(GetWorkflowNodeQuery request, CancellationToken cancellationToken)
        {
            // Without these include paths the Name and Description entries would not be loaded
            // with the node for GetText to read.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            return new CommandResult((await GetReadDAORepository().GetAsync(request.Id, request)).Convert(ToDto));
        }

        private WorkflowNodeDto ToDto(WorkflowNode x)
        {
            var dto = mapper.Map<WorkflowNodeDto>(x);
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            // The null-conditional leaves the translated text null when the node has no
            // Description object, and likewise for Name above.
            dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
            return dto;
        }
    }
}
