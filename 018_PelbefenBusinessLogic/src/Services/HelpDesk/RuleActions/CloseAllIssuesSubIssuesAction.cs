/*
 * Closes every open sub-issue of an issue by running a CloseIssueAction for each one, using the
 * same target status, the same data context and the same services. A failure on one sub-issue is
 * logged and the loop moves on, so it does not stop the rest. DoActionAsync only logs errors,
 * while DoActionAsyncWithResult also returns one result per sub-issue.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class CloseAllIssueSubIssuesActionParams
    {
        public CloseAllIssueSubIssuesActionParams()
        {
        }

        public CloseAllIssueSubIssuesActionParams(Guid issueStatusId)
        {
            this.IssueStatusId = issueStatusId;
        }

        public Guid? IssueStatusId { get; set; }
    }

    public class CloseAllIssueSubIssuesAction : IssueAction, IRuleAction
    {
        CloseAllIssueSubIssuesActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker> logger;

        public bool IsQueuable { get; set; }

        public CloseAllIssueSubIssuesAction(Guid issueId,
            CloseAllIssueSubIssuesActionParams _params,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider) : base(issueId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            // The logger is resolved from the service provider and may be null when none is
            // registered, so the calls below use the null-conditional operator.
            this.logger = serviceProvider.GetService<ILogger<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker>>();
        }

        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public async Task DoActionAsync()
        {
            // Only sub-issues that are open when this list is read are processed; the list is not
            // read again while the sub-issues are closed.
            var ids = await context.IssueRepository.GetAllOpenedSubIssueIds(issueId);

            foreach (var id in ids)
            {
                var act = new CloseIssueAction(id, new CloseIssueActionParams() { IssueStatusId = _params.IssueStatusId }, context, callingUserService, serviceProvider);
                try
                {
                    await act.DoActionAsync();
                }
                catch (Exception ex)
                {
                    // Only the message is logged, at error level; the exception itself is not
                    // rethrown.
                    logger?.LogError(ex.Message);
                }
            }
        }

        public async Task<List<IssueActionResult>> DoActionAsyncWithResult()
        {
            List<IssueActionResult> result = new List<IssueActionResult>();
            var ids = await context.IssueRepository.GetAllOpenedSubIssueIds(issueId);

            foreach (var id in ids)
            {
                // Each result starts as a success and is flipped only if the close throws. With
                // three sub-issues where the second throws, the list is [success, failure with its
                // message, success].
                var r=new IssueActionResult() { IssueId = id, Success=true };
                var act = new CloseIssueAction(id, new CloseIssueActionParams() { IssueStatusId = _params.IssueStatusId }, context, callingUserService, serviceProvider);
                try
                {
                    await act.DoActionAsync();
                }
                catch (Exception ex)
                {
                    r.Success = false;
                    r.Error = ex.Message;
                    // Here failures are logged at debug level and reported through the result list
                    // instead.
                    logger?.LogDebug(ex.Message);
                }
                result.Add(r);
            }
            return result;
        }
    }
}
