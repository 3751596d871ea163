/*
 * Lists the forms attached to issue workflows by passing the query to the issue workflow form
 * repository.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.HelpDesk.Workflows;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

    public class GetIssueWorkflowFormListQueryHandler : GetListQueryHandler<GetIssueWorkflowFormListQuery, IssueWorkflowForm>
    {
        public GetIssueWorkflowFormListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the issue workflow form repository that the base list handler asks for.
        /// </summary>
        protected override IReadDAORepository<IssueWorkflowForm> GetReadDAORepository()
        {
            return this._context.IssueWorkflowFormRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueWorkflowFormListQuery request, CancellationToken cancellationToken)
        {
            // The query goes directly to the repository's list method, and its data result is
            // wrapped in a command result.
            return new CommandResult(await this._context.IssueWorkflowFormRepository.GetAllAsync(request));
        }
    }
}
