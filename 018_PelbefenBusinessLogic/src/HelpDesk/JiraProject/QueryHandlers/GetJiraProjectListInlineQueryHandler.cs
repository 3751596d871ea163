/*
 * Returns the Jira project list for inline lists. It passes the request to the project
 * repository's GetAllForListAsync and wraps the result in a CommandResult. The handler has no base
 * class and holds only the context and a logger.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.JiraProject.QueryHandlers
{
    public class GetJiraProjectListInlineQueryHandler : IRequestHandler<GetJiraProjectListInlineQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ILogger<GetJiraProjectListInlineQueryHandler> logger;

        public GetJiraProjectListInlineQueryHandler(DAOContext context, ILogger<GetJiraProjectListInlineQueryHandler> logger)
        {
            this.context = context;
            this.logger = logger;
        }

        /// <summary>
        /// The request goes to the repository unchanged, and no user or access-level filtering
        /// happens in this handler.
        /// </summary>
        public async Task<ICommandResult> Handle(GetJiraProjectListInlineQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await this.context.JiraProjectRepository.GetAllForListAsync(request));
        }
    }
}
