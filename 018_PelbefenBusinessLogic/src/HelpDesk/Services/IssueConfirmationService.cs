/*
 * Confirms a closed, not yet confirmed issue: it stamps date, type and confirmer and clears any
 * unconfirmation. It then saves the issue, adds a history entry, sends a change notification and
 * runs the ConfirmIssue rules.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueConfirmationService
    {
        private DAOContext context;

        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        public IssueConfirmationService(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }


        public async Task ConfirmIssue(Guid issueId, IssueConfirmationType type)
        {
            var issues = await context.IssueRepository.GetAsync(issueId);
            var issue = issues.Data.FirstOrDefault();

            // Issues that are already confirmed, or not closed, are left unchanged.
            if (issue.IsConfirmed())
                return;

            if (!issue.IsClosed())
                return;

            issue.ConfirmationDate = DateTime.Now;
            issue.ConfirmationType = (int)type;
            // Only user confirmations record a confirmer; other types leave ConfirmedBy null.
            issue.ConfirmedBy = type == IssueConfirmationType.User ? callingUserService.UserId : null;

            issue.UnconfirmedById = null;
            issue.UnconfirmedDate = null;

            await context.IssueRepository.EditAsync(issue);

            var historyService = new IssueHistoryService(context, callingUserService);

            // The history value is the confirming person's full name, or "System" for non-user
            // confirmations.
            var historyIssue = await historyService.PrepareIssueHistoryDO(
                issue.Id,
                SystemAttributeCode.IssueConfirm,
                null,
                null,
                null,
                type == IssueConfirmationType.User ? (await context.PersonDAORepository.GetAsNoTrackingAsync(callingUserService.UserId)).Data.FirstOrDefault()?.FullName : "System",
                AttributeChangeType.Update
                );


            var updatedRows = await context.CommitAsync();
            // The history entry, notification and rules follow only when the issue edit saved
            // rows; the history gets its own second commit.
            if (updatedRows != 0)
            {
                await context.IssueHistoryRepository.AddAsync(historyIssue);
                await context.CommitAsync();

                var hubService = this.serviceProvider.GetService<IItemChangeHubService>();
                await hubService.NotiffyItemChanged(
                    BusinessObjectType.Issue,
                    issueId,
                    ItemChangeType.Update
                    );



                var invoker = new RulesInvoker(EventType.ConfirmIssue, issue, this.context, serviceProvider);       
                await invoker.Invoke();
            }
        }
    }
}
