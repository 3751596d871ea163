using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public partial class IssueHttpRequestAction
{
    /// <summary>
    /// Sends the configured HTTP request for the issue; nodeId is the workflow node that invoked it, if any.
    /// </summary>
    public IssueHttpRequestAction(
        Guid issueId,
        IssueHttpRequestActionParams _params,
        DAOContext context,
        Guid ruleActionId,
        Guid? ruleId,
        IHttpClientFactory clientFactory,
        ILogger logger,
        IServer server,
        IServiceProvider serviceProvider,
        Guid? nodeId = null)
        : base(issueId, ruleActionId, ruleId, nodeId, context)
    {
        this._params = _params;
        this.clientFactory = clientFactory;
        this.logger = logger;
        this.server = server;
        this.serviceProvider = serviceProvider;
        this.workflowNodeId = nodeId;
    }
}
