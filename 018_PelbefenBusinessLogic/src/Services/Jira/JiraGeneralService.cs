/*
 * Lists the components of a Jira project through the SDK client inherited from JiraBaseService;
 * JiraService calls Initialize on this service before handing it out.
 */
using Atlassian.Jira;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.Jira.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.Jira;

public class JiraGeneralService : JiraBaseService
{
    private readonly DAOContext _context;

    public JiraGeneralService(
        DAOContext context,
        JiraClientFactory clientFactory,
        ILogger logger) : base(clientFactory, logger, "JiraGeneralService")
    {
        _context = context;
    }

    public Task<IEnumerable<ProjectComponent>> GetComponents(string projectKey, CancellationToken token = default)
    {
        // Relies on the inherited _jiraClient already being set, which is why the call is made
        // through the null-forgiving operator.
        return _jiraClient!.Components.GetComponentsAsync(projectKey, token);
    }
}
