/*
 * Builds one JiraClientFactory and, in the constructor, the four sub-services that share it.
 * Initialize creates this service's own SDK client, reads the JiraIsCloud setting and passes the
 * flag to every sub-service. Initialize must be awaited before Jira or the sub-services are used;
 * the Jira property throws until then.
 */
using Atlassian.Jira;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Jira;

public class JiraService
{
    private readonly DAOContext context;
    private readonly ILogger logger;

    private Atlassian.Jira.Jira? _jira;

    public bool IsCloud { get; private set; }

    public Atlassian.Jira.Jira Jira
    {
        get
        {
            if (_jira is null)
                throw new Exception("[JiraService] Jira is not initialized. Call the 'Initialize' method.");
            return _jira;
        }
        private set => _jira = value;
    }

    public JiraIssueService Issues { get; }

    public JiraUserService Users { get; }

    public JiraTempoService Tempo { get; }
    public JiraGeneralService General { get; }

    private JiraClientFactory jiraClientFactory;

    public async Task<JiraService> Initialize()
    {
        Jira = await jiraClientFactory.CreateSdkClientAsync();
        // The second argument is true.ToString(), which is "True". The == comparison below is
        // ordinal and case-sensitive, so only the exact text "True" selects Cloud; "true" selects
        // Server.
        var isCloud = await context.Configuration.GetValueByKey(ConfigurationKey.JiraIsCloud, true.ToString());
        IsCloud = isCloud == true.ToString()!;
        await Issues.Initialize(IsCloud);
        await Tempo.Initialize(IsCloud);
        await General.Initialize(IsCloud);
        // The user service receives the flag through a property rather than through an Initialize
        // call.
        Users.IsCloud = IsCloud;

        return this;
    }

    public JiraService(DAOContext context, ILogger logger)
    {
        this.context = context;
        this.logger = logger;
        jiraClientFactory = new JiraClientFactory(context);
        Users = new JiraUserService(context, jiraClientFactory, logger);
        Issues = new JiraIssueService(context, jiraClientFactory, logger);
        Tempo = new JiraTempoService(context, jiraClientFactory, logger);
        General = new JiraGeneralService(context, jiraClientFactory, logger);
    }
}
