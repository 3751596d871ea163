/*
 * Lists people who can be assigned to a given Jira project. Handle loads person access levels
 * first and returns NotFound if the project key is missing. It then initializes a JiraService,
 * asks Jira for the project's assignable users and loads the locally available persons within
 * those access levels. Only persons whose JiraUserId appears among Jira's account ids are kept,
 * optionally narrowed by a name search.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Extensions.Jira;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetAllAssignableForJiraProjectListQueryHandler : IRequestHandler<GetAllAssignableForJiraProjectListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ILogger<GetAllAssignableForJiraProjectListQueryHandler> logger;
        private readonly DataPermissionService dataPermissionService;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAllAssignableForJiraProjectListQueryHandler(
            DAOContext context,
            ILogger<GetAllAssignableForJiraProjectListQueryHandler> logger,
            DataPermissionService dataPermissionService,
            UserConditionalGroupService conditionalGroupService)
        {
            this.context = context;
            this.logger = logger;
            this.dataPermissionService = dataPermissionService;
            this.conditionalGroupService = conditionalGroupService;
        }

        public async Task<ICommandResult> Handle(GetAllAssignableForJiraProjectListQuery request, CancellationToken cancellationToken)
        {
            // Loaded before the project-key check, so this call runs even when the request ends in
            // NotFound.
            List<PersonDataAccessLevel> accessLevels = await conditionalGroupService.GetPersonDataAccessLevel(true);
            if (request.ProjectKey == null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }
            // The instance returned by the awaited Initialize call is the one used for the Users
            // lookup below.
            var jiraService = await new JiraService(context, logger).Initialize();
            List<JiraUserDto> jiraAssignablePersons = await jiraService.Users.GetAllAssignableAsync(request.ProjectKey, cancellationToken);
            List<Domain.Entities.Users.Person> availableOrganizationalPersons = (await context.PersonDAORepository.GetAllJiraAvailableToAssign(request, accessLevels)).Data!;
            // Null account ids are dropped and matching ignores case, so "AbC" from Jira matches
            // "abc" stored on a person.
            var assignableIds = jiraAssignablePersons
                .Select(p => p.AccountId)
                .Where(id => id != null)
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
            // This filter is lazy and runs only at ToList below, after the optional search has
            // been chained on.
            var assignedOrganizationalPersons = availableOrganizationalPersons.Where(p => p.JiraUserId != null && assignableIds.Contains(p.JiraUserId));
            // Search is a case-insensitive substring of FullName, so "ann" matches "Banner Team";
            // a null or empty search keeps every match.
            if (!string.IsNullOrEmpty(request.Search)) assignedOrganizationalPersons = assignedOrganizationalPersons.Where(x => x.FullName.Contains(request.Search, StringComparison.OrdinalIgnoreCase));
            return new CommandResult(new DataAccessResult<Domain.Entities.Users.Person>(assignedOrganizationalPersons.ToList()));
        }
    }
}
