/*
 * Returns the Jira issue priority list for inline lists. It passes the request to the priority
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
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.JiraIssueStatus.QueryHandlers
{
    public class GetJiraIssuePriorityListInlineQueryHandler : GetListQueryHandler<GetJiraIssuePriorityListInlineQuery, JiraIssuePriority>, IRequestHandler<GetJiraIssuePriorityListInlineQuery, ICommandResult>
    {
        public GetJiraIssuePriorityListInlineQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This is the repository hook that the GetListQueryHandler base requires; it names the
        /// same repository that Handle reads.
        /// </summary>
        protected override IReadDAORepository<JiraIssuePriority> GetReadDAORepository()
        {
            return this._context.JiraIssuePriorityRepository;
        }

        /// <summary>
        /// Overrides the base Handle and wraps whatever GetAllForListAsync returns for the request,
        /// with no further filtering here.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetJiraIssuePriorityListInlineQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await this._context.JiraIssuePriorityRepository.GetAllForListAsync(request));
        }
    }
}
