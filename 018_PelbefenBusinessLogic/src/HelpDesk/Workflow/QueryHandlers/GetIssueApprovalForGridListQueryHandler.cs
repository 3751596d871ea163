/*
 * Returns issue approvals shaped for a grid, passing the whole query to the repository's grid
 * method instead of the plain list query.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

    public class GetIssueApprovalForGridListQueryHandler : GetListQueryHandler<GetIssueApprovalForGridListQuery, IssueApproval>
    {
        public GetIssueApprovalForGridListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the issue approval repository that the base list handler asks for.
        /// </summary>
        protected override IReadDAORepository<IssueApproval> GetReadDAORepository()
        {
            return this._context.IssueApprovalRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueApprovalForGridListQuery request, CancellationToken cancellationToken)
        {
            // The query goes straight to the grid-specific repository call, and its result is
            // wrapped in a command result.
            return new CommandResult(await this._context.IssueApprovalRepository.GetAllForGridAsync(request));
        }
        
    }
}
