/*
 * Rule action that archives an issue by delegating to IssueArchivingService. The constructor
 * passes the issue id and the optional action, rule and workflow-node ids to the IssueAction base.
 * It keeps the params, the calling-user service and the service provider. DoActionAsync uses them
 * to build a new archiving service over the shared context.
 */
using Hangfire;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ArchiveIssueActionParams
    {
        public Guid? OrganizationId { get; set; }
        /// <summary>
        /// This is the only parameter DoActionAsync reads, and it is passed straight to
        /// ConfirmIssue along with the issue id.
        /// </summary>
        public bool RemoveAllIssueAttachemnts { get; set; }
    }

    public class ArchiveIssueAction : IssueAction, IRuleAction
    {
        protected ArchiveIssueActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly bool triggerRuleEvent;

        /// <summary>
        /// The optional ids default to null and go unchanged to the base class together with the
        /// context.
        /// </summary>
        public ArchiveIssueAction(Guid issueId, ArchiveIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid? actionId = null, Guid? ruleId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // A fresh service is created on every run, sharing this action's context and
            // calling-user service.
            var _issueArchivingService =  new IssueArchivingService(context, callingUserService, serviceProvider);
            await _issueArchivingService.ConfirmIssue(issueId, _params.RemoveAllIssueAttachemnts);
        }
    }

}
