/*
 * Lists issue approvals. When the query names an issue, the caller must be allowed to see that
 * issue first. Otherwise the repository list is returned without a permission check in this
 * handler.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.BusinessLogic.Core.Services;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Shared.Common;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

    public class GetIssueApprovalListQueryHandler : GetListQueryHandler<GetIssueApprovalListQuery, IssueApproval>
    {
        /// <summary>
        /// Decides whether the caller may access a given business object.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        public GetIssueApprovalListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Supplies the issue approval repository that the base list handler asks for.
        /// </summary>
        protected override IReadDAORepository<IssueApproval> GetReadDAORepository()
        {
            return this._context.IssueApprovalRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueApprovalListQuery request, CancellationToken cancellationToken)
        {
            // The permission check runs only when an issue id is given; a query without one goes
            // straight to the repository.
            if (request.IssueId.HasValue)
            {
                if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId.Value))
                {
                    // A Forbidden result is returned before any approvals are read.
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }
            }

            // The full query, including any filters it carries, is handed to the repository.
            return new CommandResult(await this._context.IssueApprovalRepository.GetAllAsync(request));
        }
    }
}
