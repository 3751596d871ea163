/*
 * Rule action that sets labels on the issue's linked external issue from the titles of chosen
 * tags. DoActionAsync loads the titles for the given tag ids and turns whitespace into dashes. It
 * then looks up the issue's JiraIssueId and, when one exists, initializes a JiraService and sets
 * the labels on that issue. An issue without a linked id is logged and skipped. AddToQueueAsync
 * runs the action directly.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetJiraIssueLabelsParams
    {
        /// <summary>
        /// Ids of the tags whose titles become labels.
        /// </summary>
        public Guid[] TagIds { get; set; }
    }
    public class SetJiraIssueLabelsAction : IssueAction, IRuleAction
    {
        private readonly SetJiraIssueLabelsParams _params;
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<SetJiraIssueLabelsAction> _logger;
        private readonly DAOContext _context;

        public SetJiraIssueLabelsAction(Guid issueId, SetJiraIssueLabelsParams @params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
        {
            _params = @params;
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
            _context = context;
            _logger = serviceProvider.GetService<ILogger<SetJiraIssueLabelsAction>>();
        }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            var tags = await context.Tag.GetTagTitles(_params.TagIds);
            // Whitespace in each title is replaced with dashes through ReplaceWhiteSpaceWithDash
            // before the titles are sent as labels.
            string[] titles = tags.Select(x => x.ReplaceWhiteSpaceWithDash()).ToArray();

            var jiraIssueId = await context.IssueRepository.GetJiraIssueId(issueId);
            // A missing linked id is only logged; the method returns without throwing.
            if (String.IsNullOrEmpty(jiraIssueId))
            {
                LogError($"Issue '{issueId}' field JiraIssueId was null or empty.");
                return;
            }

            // A new JiraService is created and initialized on each run, using this action's
            // context and logger.
            var jiraService = await new JiraService(context, _logger).Initialize();
            await jiraService.Issues.SetLabelsAsync(jiraIssueId, titles);
        }

        private void LogError(string err)
        {
            // Every message gets the same fixed prefix so entries from this action can be found in
            // the log.
            _logger.LogError($"[AddJiraIssueLabelsAction] "+err);
        }
    }
}
