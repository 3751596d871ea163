/*
 * Lists workflow stage actions by passing the query and the calling user's agent flag to the stage
 * action repository's list method, then wraps the list in a command result. The calling user
 * service is taken from the service provider at construction instead of being injected directly.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowStageActionListQueryHandler :
        GetListQueryHandler<GetWorkflowStageActionListQuery, WorkflowStageAction>,
        IRequestHandler<GetWorkflowStageActionListQuery, ICommandResult>
    {
        private readonly ICallingUserService userService;

        public GetWorkflowStageActionListQueryHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
        {
            // GetService returns null instead of throwing when the type is not registered, so
            // Handle relies on ICallingUserService being registered.
            this.userService = serviceProvider.GetService<ICallingUserService>();
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowStageAction> GetReadDAORepository()
        {
            return _context.WorkflowStageActionRepository;
        }

        public override async Task<ICommandResult> Handle(GetWorkflowStageActionListQuery request, CancellationToken cancellationToken)
        {
            // The agent flag is evaluated on every Handle call, so it describes the user making
            // this request.
            return new CommandResult(await _context.WorkflowStageActionRepository.GetAllAsync(request, userService.UserIsAgent()));
        }
    }
}
