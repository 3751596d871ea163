/*
 * Archives a help-desk issue that is confirmed and closed. It stamps the archive date, saves the
 * issue with a history entry in one commit, optionally removes its attachments, and then announces
 * the issue as updated. All repositories share the injected context.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueArchivingService
    {

        private DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public IssueArchivingService(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }


        public async Task ConfirmIssue(Guid issueId, bool removeAllIssueAttachemnts = false)
        {

            var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();

            // Missing, unconfirmed, still-open or already-archived issues return quietly without
            // notifying, so a repeated call does nothing.
            if (issue == null || !issue.IsConfirmed() || !issue.IsClosed() || issue.IsArchived())
            {
                return;
            }

            // DateTime.Now gives local time, not UTC.
            issue.ArchivedDate = DateTime.Now;

            await context.IssueRepository.EditAsync(issue);

            IssueHistoryDAORepository issueHistoryRepository = context.IssueHistoryRepository;
            var logEntry = await PrepareIssueHistoryEntry(issueId);
            await issueHistoryRepository.AddAsync(logEntry);

            // The commit comes before attachment removal, so the archive date and history entry
            // are already saved if a later removal fails.
            await context.CommitAsync();

            if (removeAllIssueAttachemnts)
            {
                var attachmentIds = await context.IssueRepository.GetAttachmentIds(issueId);
                foreach (var attachmentId in attachmentIds)
                {
                    // A new service is made for each attachment, but all of them use the same
                    // context as this method.
                    var issueRepositoryService = new IssueRepositoryService(context, callingUserService);
                    await issueRepositoryService.RemoveIssueAttachment(issueId, attachmentId);
                }
            }

            await serviceProvider.GetService<IItemChangeHubService>().NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);
        }


        /// <summary>
        /// Builds a history entry for the IssueArchivedDate attribute; it does not save it, and
        /// ConfirmIssue adds it before committing.
        /// </summary>
        public async Task<Domain.Entities.HelpDesk.IssueHistory> PrepareIssueHistoryEntry(Guid issueId)
        {
            IssueHistoryService ihs = new IssueHistoryService(context, callingUserService, null);
            return await ihs.PrepareIssueHistoryDO(issueId, SystemAttributeCode.IssueArchivedDate);
        }

    }
}
