/*
 * Edits an issue comment in place and commits the change. The content is sanitized, and the
 * comment is loaded with its attachments. Access to the parent issue is checked before the
 * content, internal flag and content attachments are replaced. If that commit returns non-zero and
 * the content differs, an issue history entry with the old and new plain text is built and saved
 * in a second commit. The user service resolved in the constructor is used only for that history
 * entry.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.CommandHandlers
{
    using IssueComment = Pelbefen.Domain.Entities.HelpDdesk.IssueComment;
    public class UpdateIssueCommentCommandHandler : UpdateCommandHandler<UpdateIssueCommentCommand, IssueComment>
    {
        private readonly ICallingUserService userService;
        private readonly DataPermissionService dataPermissionService;

        public UpdateIssueCommentCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService) : base(context, mapper, serviceProvider)
        {
            // Resolved from the service provider and later handed to IssueHistoryService when a
            // history entry is built.
            userService = serviceProvider.GetService<ICallingUserService>();
            this.dataPermissionService = dataPermissionService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<IssueComment> GetCRUDDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssueCommentCommand request, CancellationToken cancellationToken)
        {
            var dataQuery = new DataQuery();
            // Attachments are loaded with the comment because the handler edits that collection in
            // place below.
            dataQuery.AddWith("Attachments");
            try
            {
                // Sanitizing happens before loading, so the change check below compares the stored
                // content with the sanitized text. If the sanitizer throws, the content is
                // HTML-encoded instead, e.g. "<b>" becomes "&lt;b&gt;", and is kept as text rather
                // than markup.
                request.Content = HtmlSanitizer.SanitizeHtmlMail(request.Content);
            }
            catch (Exception)
            {
                request.Content = System.Net.WebUtility.HtmlEncode(request.Content);
            }
            var result = await _context.IssueCommentRepository.GetAsync(request.Id, dataQuery);
            var comment = result.Data.FirstOrDefault();
            if (comment == null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, comment.IssueId, AccessLevel.Read))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }
            // Captured before Content is overwritten, so the history entry can show the previous
            // plain text.
            var oldContent = comment.ContentPlainText;
            var contentChanged = comment.Content != request.Content;
            comment.Content = request.Content;
            comment.IsInternalEntry = request.IsInternalEntry;
            // Only attachments flagged ContentAttachment are replaced by the request's list, and
            // the others stay. An empty request list removes all content attachments.
            comment.Attachments.RemoveAll(x => x.ContentAttachment);
            foreach (var item in request.Attachments)
            {
                comment.Attachments.Add(new Domain.Entities.HelpDdesk.IssueCommentAttachment
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    IssueCommentId = request.Id,
                    FileResourceId = item.FileResourceId,
                    ContentAttachment = true
                });
            }
            await _context.IssueCommentRepository.EditAsync(comment);
            var commandResult = await _context.CommitAsync();
            // A commit result of zero skips the history. An edit that changes only IsInternalEntry
            // or the attachments also writes no history, because contentChanged is false.
            if (commandResult != 0 & contentChanged)
            {
                var issueHistory = await CreateIssueCommentHistory(oldContent, comment);
                await _context.IssueHistoryRepository.AddAsync(issueHistory);
                await _context.CommitAsync();
            }

            // The result carries the request id whether or not a history entry was written.
            return new CommandResult(request.Id);
        }

        private async Task<IssueHistory> CreateIssueCommentHistory(string oldContent, IssueComment newComment)
        {
            var history = new IssueHistoryService(_context, userService);
            // Recorded as an Update of the IssueComment attribute on the parent issue, with the
            // old and new plain text as the values.
            var issueHistory = await history.PrepareIssueHistoryDO(newComment.IssueId, SystemAttributeCode.IssueComment, null, oldContent, null, newComment.ContentPlainText, AttributeChangeType.Update);
            return issueHistory;
        }
    }
}
