using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers
{
    /// <summary>
    /// Returns the work log grid restricted to the caller's work log access rights.
    /// </summary>
    public class GetIssueWorkLogGridInlineListQueryHandler : IRequestHandler<GetIssueWorkLogGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalService;

        public GetIssueWorkLogGridInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetIssueWorkLogGridInlineListQuery request, CancellationToken cancellationToken)
        {
            // An empty access level list is passed on as is; the repository decides what an empty
            // list means.
            List<WorkLogDataAccessLevel> accessLevels = await this.conditionalService.GetWorkLogDataAccessLevel();
            return new CommandResult(await this.context.IssueWorkLogRepository.GetAllForGrid(request, accessLevels));
        }
    }
}
