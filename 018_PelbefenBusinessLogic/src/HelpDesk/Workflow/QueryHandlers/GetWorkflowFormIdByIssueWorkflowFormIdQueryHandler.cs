/*
 * Finds the workflow form Id behind an issue workflow form Id with a single repository lookup. The
 * answer comes back as a one-element list in a command result marked OK.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowFormIdByIssueWorkflowFormIdQueryHandler : IRequestHandler<GetWorkflowFormIdByIssueWorkflowFormIdQuery, ICommandResult>
    {
        private DAOContext context;

        public GetWorkflowFormIdByIssueWorkflowFormIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetWorkflowFormIdByIssueWorkflowFormIdQuery request, CancellationToken cancellationToken)
        {
            var workflowFormId = await context.IssueWorkflowFormRepository.GetWorkflowFormIdByIssueWorkflowFormId(request.Id);
            // The list always holds exactly one nullable Guid, and the status is OK whatever that
            // value is, so callers must inspect the element rather than the status.
            return new CommandResult()
            {
                Data = new List<Guid?>
                {
                    workflowFormId
                },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
