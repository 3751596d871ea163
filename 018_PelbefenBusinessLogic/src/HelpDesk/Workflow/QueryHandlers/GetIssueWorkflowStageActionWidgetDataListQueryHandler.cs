/*
 * Returns widget data for issue workflow stage actions by sending the query straight to a
 * dedicated list method on the issue stage action repository. It then wraps the returned list in a
 * command result.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetIssueWorkflowStageActionWidgetDataListQueryHandler :
        GetListQueryHandler<GetIssueWorkflowStageActionWidgetDataListQuery, IssueWorkflowStageAction>,
        IRequestHandler<GetIssueWorkflowStageActionWidgetDataListQuery, ICommandResult>
    {
        public GetIssueWorkflowStageActionWidgetDataListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base list handler would read through this repository, but Handle below bypasses that
        /// generic path and calls the widget-specific query directly.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<IssueWorkflowStageAction> GetReadDAORepository()
        {
            return _context.IssueWorkflowStageActionRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueWorkflowStageActionWidgetDataListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.IssueWorkflowStageActionRepository.GetAllStageActionWidgetDataList(request));
        }
    }
}
