/*
 * Removes a file attachment from a help-desk ticket, whether the file is linked to the ticket
 * directly or attached to the ticket's comments. After loading the ticket, Handle checks write
 * permission on that entity and rejects confirmed or closed tickets. A direct issue relation is
 * handed to IssueRepositoryService.RemoveIssueAttachment. Otherwise, every comment that carries
 * the file loses it, each changed comment gets a history entry, and all of it is committed at
 * once. If neither the ticket nor its comments hold the file, the result gains an error message
 * naming the file.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using IssueHistory = Pelbefen.Domain.Entities.HelpDesk.IssueHistory;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;
public class RemoveAssignmentAttachmentToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentAttachmentToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation> {
    private readonly ICallingUserService callingUserService;
    private readonly DataPermissionService dataPermissionService;
    private readonly IStringLocalizer<SharedResource> localizer;

    /// <summary>
    /// This constructor passes no service provider to the base class, unlike the asset handler.
    /// </summary>
    public RemoveAssignmentAttachmentToIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer):base(context, mapper) {
        this.callingUserService = callingUserService;
        this.dataPermissionService = dataPermissionService;
        this.localizer = localizer;
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository() {
        return this._context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentAttachmentToIssueCommand request, CancellationToken cancellationToken) {
        // Created up front so that the final return carries the issue ID plus any error message
        // added along the way.
        CommandResult result = new(request.IssueId);

        var issueResult = await _context.IssueRepository.GetAsync(request.IssueId);
        var issue = issueResult.Data.FirstOrDefault();

        // Permission is checked against the loaded entity rather than by object type and ID.
        if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write)) {
            return new CommandResult(ResultStatus.Forbidden);
        }

        if (issue.IsConfirmed()) {
            return new CommandResult(ResultStatus.Conflict, this.localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed()) {
            return new CommandResult(ResultStatus.Conflict, this.localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        // Only a relation for this exact ticket and file counts here; without one, the comment
        // path below is tried instead.
        var dataAccessResult = await this._context.IssueRelationRepository
            .GetIssueFileAttachmentRelation(request.IssueId, request.FileAttachmentId);

        Pelbefen.Domain.Entities.HelpDesk.IssueRelation? relation = dataAccessResult.Data.FirstOrDefault();

        if (relation != null) {
            // The service handles removal of the ticket-level attachment; this handler issues no
            // CommitAsync of its own on this path.
            IssueRepositoryService IssueService = new IssueRepositoryService(this._context, this.callingUserService);
            await IssueService.RemoveIssueAttachment(request.IssueId, request.FileAttachmentId);
        } else {
            // Comments are loaded together with their Attachments so that each list can be edited
            // in memory below.
            var comments = await this._context.IssueCommentRepository.GetAllByAttachmentAsync(request.FileAttachmentId, new DataQuery().AddWith("Attachments"));
            if (comments.Data.Any()) {
                // Read once before the loop to supply the file name for every history entry.
                var att = this._context.FileResourceRepository.Get(request.FileAttachmentId);
                foreach (var c in comments.Data) {
                    // RemoveAll returns how many entries it removed, so a comment is saved and
                    // logged only when it actually held the file; removing one link, for example,
                    // yields 1 and passes the check.
                    if (c.Attachments.RemoveAll(x => x.FileResourceId == request.FileAttachmentId)>0) {
                        await this._context.IssueCommentRepository.EditAsync(c);
                        IssueHistoryService IssueHistoryService = new IssueHistoryService(this._context, this.callingUserService);
                        IssueHistory history = await IssueHistoryService.PrepareIssueHistoryDO(
                            request.IssueId,
                            SystemAttributeCode.IssueAttachments,
                            request.FileAttachmentId,
                            att.Name);
                        // Each edited comment adds its own IssueAttachments history entry, and all
                        // of them are stored by the single commit after the loop.
                        await this._context.IssueHistoryRepository.AddAsync(history);
                    }
                }
                await _context.CommitAsync();
            } else {
                var att = this._context.FileResourceRepository.Get(request.FileAttachmentId);
                // The message is keyed by the issue ID string; the status stays as it was set at
                // creation, so this message is the only sign that nothing was removed.
                result.AddErrorMessage(request.IssueId.ToString(), $"Relationship between this document and attachment {att.Name} does not exist anymore!");
            }
        }
        return result;
    }
}
