/*
 * Confirms an issue when a rule fires. Each DoActionAsync call builds an IssueConfirmationService
 * from the action's DAOContext, calling-user service and service provider, then confirms the issue
 * held by the IssueAction base.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Carries no settings; the constructor accepts an instance and never reads it.
    /// </summary>
    public class ConfirmIssueActionParams
    {
        public ConfirmIssueActionParams()
        {
        }
    }
    
    public class ConfirmIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        /// <summary>
        /// _params is not stored; only the issue id and context go to the base class, and the two
        /// services are kept for DoActionAsync.
        /// </summary>
        public ConfirmIssueAction(Guid issueId, ConfirmIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
        {
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            var issueConfirmationService = new IssueConfirmationService(context, callingUserService, serviceProvider);
            // The confirmation is recorded with the System type, whatever user callingUserService
            // reports.
            await issueConfirmationService.ConfirmIssue(issueId, IssueConfirmationType.System);
        }
    }
}
