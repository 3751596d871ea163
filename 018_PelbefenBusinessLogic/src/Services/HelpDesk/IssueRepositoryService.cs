/*
 * Removes a file attachment from an issue. It deletes the linking relation, records a Delete
 * history entry for the IssueAttachments attribute, commits, and then removes the file resource
 * itself.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

namespace Pelbefen.BusinessLogic.Services.HelpDesk
{
    public class IssueRepositoryService
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;

        public IssueRepositoryService(DAOContext context, ICallingUserService callingUserService)
        {
            this.context = context;
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// Returns false and changes nothing when no attachment relation links the two ids.
        /// Otherwise it returns the result of RemoveFileResource.
        /// </summary>
        public async Task<bool> RemoveIssueAttachment(Guid issueId, Guid attachmentId)
        {
            var issueFileAttachmentRelationId = await context.IssueRelationRepository.GetIssueFileAttachmentRelationId(issueId, attachmentId);
            if (issueFileAttachmentRelationId.HasValue)
            {
                await context.IssueRelationRepository.RemoveAsync(issueFileAttachmentRelationId.Value);

                // The history reads the file name from FileResourceRepository, so it has to be
                // built before the file resource is removed below.
                var history = await GetRemoveIssueAttachmentHistory(issueId, attachmentId);
                await context.IssueHistoryRepository.AddAsync(history);
                await context.CommitAsync();

                var fileResource = context.FileResourceRepository.Get(attachmentId);
                FileResourceService fileResourceService = new FileResourceService(context);
                return await fileResourceService.RemoveFileResource(fileResource);
            }

            return false;
        }

        /// <summary>
        /// Passes the attachment id and its file name as the changed values, with
        /// AttributeChangeType.Delete.
        /// </summary>
        private async Task<IssueHistory> GetRemoveIssueAttachmentHistory(Guid issueId, Guid attachmentId)
        {
            var issueFileResourceName = await context.FileResourceRepository.GetFileResourceName(attachmentId);
            return await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(issueId, SystemAttributeCode.IssueAttachments, attachmentId, issueFileResourceName, null, null, AttributeChangeType.Delete);
        }
    }
}
