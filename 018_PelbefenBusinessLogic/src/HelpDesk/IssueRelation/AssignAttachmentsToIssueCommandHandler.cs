/*
 * Attaches file resources to a help desk ticket once the caller has write access and the ticket is
 * neither confirmed nor closed. It loads the ticket first and checks access against that loaded
 * entity rather than by ID. For each file it adds a relation row, optionally tagged with the
 * content-attachment relation context, and a history entry naming the file. It then commits and
 * fires the attachment-added rules for the ticket.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;

/// <summary>
/// Tickets Management -> Ticket -> Attachment -> Assign Attachments
/// </summary>
public class AssignAttachmentsToIssueCommandHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper,
    ILogger<RulesInvoker> logger,
    PersonAbsenceService personAbsenceService,
    IssueHistoryService historyService,
    DataPermissionService dataPermissionService,
    IServiceProvider serviceProvider,
    IStringLocalizer<SharedResource> localizer)
    : CreateCommandHandler<AssignAttachmentsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>(context, mapper, serviceProvider)
{
    /// <summary>
    /// Relation rows for the attachments are added through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignAttachmentsToIssueCommand request, CancellationToken cancellationToken)
    {
        var result = await _context.IssueRepository.GetAsync(request.IssueId);
        var issue = result.Data.FirstOrDefault();

        if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write))
            return new CommandResult(ResultStatus.Forbidden);

        // A confirmed ticket is reported before a closed one, and {0} in the localized text
        // becomes the ticket number.
        if (issue.IsConfirmed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        foreach (var fileAttachmentId in request.FileAttachmentIds)
        {
            var relationEntity = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = request.IssueId,
                FileAttachmentId = fileAttachmentId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };

            // When ContentAttachment is set, the relation context is looked up by its system code
            // and the ID of the first match is used. This lookup repeats for every file in the
            // request.
            if (request.ContentAttachment)
            {
                var contextSl = await _context.IssueRelationContextRepository.GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment);
                relationEntity.IssueRelationContextId = contextSl.Data[0].Id;
            }
            await GetCRUDDAORepository().AddAsync(relationEntity);

            // The file resource supplies the name recorded in the history entry.
            FileResource file = _context.FileResourceRepository.Get(fileAttachmentId);

            var history = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueAttachments, null, null, fileAttachmentId, file.Name);
            await _context.IssueHistoryRepository.AddAsync(history);

            // Each file commits separately, so the rules run once per file whose commit wrote
            // rows, and each run receives the loaded ticket entity.
            var saveResult = await _context.CommitAsync();
            if (saveResult > 0)
            {
                await new RulesInvoker(Shared.EventType.AddedAttachmentToIssue, issue, _context, serviceProvider).Invoke();
            }
        }

        // A new success result with the ticket ID. An empty FileAttachmentIds reaches here with
        // nothing written.
        return new CommandResult(request.IssueId);
    }
}
