/*
 * Looks up a single Jira user by id and returns it wrapped in a DataAccessResult. A JiraService is
 * created and initialized on each call, and its user lookup is then queried with the requested id.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.BusinessLogic.Services.Jira.Models.Tempo;

namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers
{
    public class GetJiraUserQueryHandler : IRequestHandler<GetJiraUserQuery, ICommandResult>
    {
        public GetJiraUserQueryHandler(DAOContext context, ILogger<GetJiraUserQueryHandler> logger)
        {
            jiraContext = context;
            this.logger = logger;
        }

        private DAOContext jiraContext { get; }
        private ILogger<GetJiraUserQueryHandler> logger { get; }

        public async Task<ICommandResult> Handle(GetJiraUserQuery request, CancellationToken cancellationToken)
        {
            var jira = await new JiraService(jiraContext, logger).Initialize();
            // The second argument is default, so the handler's cancellation token does not reach
            // this lookup.
            var user = await jira.Users.GetByIdAsync(request.Id, default);

            // The single user is wrapped in the same DataAccessResult type that the list handlers
            // return, with its page set to 0 before it is placed in the command result.
            var res = new DataAccessResult<JiraUserDto>(user);
            res.SetPage(0);
            return new CommandResult(res);
        }
    }
}
