/*
 * Runs a directory synchronization for one organization as a help-desk rule action and reports the
 * outcome as a string. The parameters hold the organization id and the synchronization
 * configuration id. They are serialized to JSON when the action is queued and read directly when
 * it runs. A run opens a DI scope and builds a DirectoryServiceSynchronizationService from the
 * action's context, its logger and a scoped LDAP discovery context factory. The service's boolean
 * result is then mapped to a status string.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// AddToQueueAsync serializes this payload with JsonConvert, so these property names form the
    /// queued JSON.
    /// </summary>
    public class SynchronizeWithDomainActionParams
    {
        public Guid OrganizationId { get; set; }
        public Guid SynchronizationConfigurationId { get; set; }
    }
    public class SynchronizeWithDomainAction : IssueAction, IRuleAction<string>
    {
        private SynchronizeWithDomainActionParams _params;
        private readonly ILogger<RulesInvoker> logger;
        private readonly ICallingUserService userService;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; } = true;
        public SynchronizeWithDomainAction(Guid issueId, SynchronizeWithDomainActionParams _params, DAOContext context,
            IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId = null)
            : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            // The logger's category is RulesInvoker, not this action class.
            logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>))!;
            userService = serviceProvider.GetService<ICallingUserService>()!;
            this.serviceProvider = serviceProvider;
        }

        public Task AddToQueueAsync()
        {
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        /// <summary>
        /// Discards the status string, so only exceptions from the synchronization reach the
        /// caller.
        /// </summary>
        public async Task DoActionAsync()
        {
            await DoActionWithResultAsync();
        }

        public async Task<string> DoActionWithResultAsync()
        {
            bool finalResult = false;
            try
            {
                // The scope is disposed when the try block exits, which happens only after
                // SynchronizeOrganization has completed, so the factory resolved from it stays
                // usable for the whole run.
                using var scope = serviceProvider.CreateScope();
                var contextFactory = scope.ServiceProvider.GetService<LdapDiscoveryContextFactory>()!;

                // Only the context factory comes from the new scope; the service itself receives
                // the root serviceProvider.
                var service = new DirectoryServiceSynchronizationService(context, logger, serviceProvider, contextFactory);
                finalResult = await service.SynchronizeOrganization(_params.OrganizationId, _params.SynchronizationConfigurationId);
            }
            catch (Exception e)
            {
                throw e;
            }

            // A false result yields "NOT SUCCEED". Exceptions are rethrown instead of being turned
            // into a string.
            if (!finalResult)
            {
                return "NOT SUCCEED";
            }
            return "SUCCEED";
        }
    }
}
