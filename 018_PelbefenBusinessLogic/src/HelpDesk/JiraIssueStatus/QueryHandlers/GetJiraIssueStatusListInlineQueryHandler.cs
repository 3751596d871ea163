/*
 * Returns the Jira issue status list for inline lists. It passes the request to the status
 * repository's GetAllForListAsync and wraps the result in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.JiraIssueStatus.QueryHandlers
{
    using JiraIssueStatus = Pelbefen.Domain.Entities.HelpDesk.JiraIssueStatus;
    public class GetJiraIssueStatusListInlineQueryHandler : GetListQueryHandler<GetJiraIssueStatusListInlineQuery, JiraIssueStatus>, IRequestHandler<GetJiraIssueStatusListInlineQuery, ICommandResult>
    {
        public GetJiraIssueStatusListInlineQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This is the repository hook that the GetListQueryHandler base requires; it names the
        /// same repository that Handle reads.
        /// </summary>
        protected override IReadDAORepository<JiraIssueStatus> GetReadDAORepository()
        {
            return this._context.JiraIssueStatusRepository;
        }
        /// <summary>
        /// Reads the statuses matching the request in one awaited repository call, with no user or
        /// access-level filtering in this handler.
        /// </summary>
        public async Task<ICommandResult> Handle(GetJiraIssueStatusListInlineQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await this._context.JiraIssueStatusRepository.GetAllForListAsync(request));
        }
    }
}
