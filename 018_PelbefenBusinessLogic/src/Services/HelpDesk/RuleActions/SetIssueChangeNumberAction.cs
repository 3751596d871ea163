/*
 * Regenerates an issue's change number from a configured mask and writes it to the store. The
 * change-number update is completed only when that write touched a row. A missing issue makes the
 * action do nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Reflection.Metadata;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueChangeNumberActionParams
    {
        /// <summary>
        /// Passed unchanged to the change-number generator.
        /// </summary>
        public string Mask { get; set; }
    }

    public class SetIssueChangeNumberAction : IssueAction, IRuleAction
    {
        private SetIssueChangeNumberActionParams _params;
        private readonly ICallingUserService _callingUserServie;
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            // Runs the action immediately instead of queuing it.
            return DoActionAsync();
        }

        public SetIssueChangeNumberAction(Guid issueId, SetIssueChangeNumberActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid actionId, Guid? ruleId) : base(issueId, actionId, ruleId, null, context)
        {
            _params = @params;
            _callingUserServie = serviceProvider.GetService<ICallingUserService>();
        }

        public async Task DoActionAsync()
        {
            var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();
            if (issue != null)
            {
                // The builder sets issue.ChangeNumber on the loaded object, and the next line
                // reads it back from there.
                await new IssueBuilder(context, _callingUserServie).GenerateIssueAutoChangeNumber(issue, _params.Mask);

                int rowsAffected = await context.IssueRepository.EditIssueChangeNumber(issueId, issue.ChangeNumber);

                // Zero rows means nothing was written, so the completion step is skipped.
                if (rowsAffected != 0)
                {
                    await context.IssueRepository.CompleteIssueChangeNumber(issueId, issue.IssueTypeId, issue.IssueCategoryId);
                }
            }
        }
    }
}
