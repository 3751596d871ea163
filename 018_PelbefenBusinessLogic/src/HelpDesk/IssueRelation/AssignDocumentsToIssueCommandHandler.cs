/*
 * Links one or more existing documents to a help desk issue and records each link in the issue's
 * history. Handle first checks access to the issue, that the issue exists, that it is neither
 * confirmed nor closed, and that every document exists and is not yet related to the issue in the
 * requested relation context. Only after every check passes does it add a relation and a history
 * entry per document, then commit them all with a single call. Any failed check returns early,
 * before anything is added.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{

    /// <summary>
    /// Handles AssignDocumentsToIssueCommand by creating IssueRelation rows through the repository
    /// returned by GetCRUDDAORepository.
    /// </summary>
    public class AssignDocumentsToIssueCommandHandler
   : CreateCommandHandler<AssignDocumentsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly BusinessLogic.Core.Services.DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public AssignDocumentsToIssueCommandHandler(
          DAOContext context,
          ICallingUserService callingUserService,
          IMapper mapper,
          BusinessLogic.Core.Services.DataPermissionService dataPermissionService,
          IStringLocalizer<SharedResource> localizer)
          : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }
        public async override Task<ICommandResult> Handle(AssignDocumentsToIssueCommand request, CancellationToken cancellationToken)
        {
            // A successful result carries the issue ID. The error paths below reuse this object to
            // add messages and a status.
            var result = new BusinessLogic.Common.Commands.CommandResult(request.IssueId);

            var hasPermissionForIssue = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId);
            if (!hasPermissionForIssue)
            {
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Forbidden);
            }

            var issueExist = await _context.IssueRepository.ExistsIssue(request.IssueId);
            if (!issueExist)
            {
                // This message has an empty key and, unlike the conflict messages, is not
                // localized.
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }
            var issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
            if (issue.IsConfirmed())
            {
                // The localized template keeps a literal "{0}" placeholder. String.Replace fills
                // it with the issue number, so string.Format is not needed.
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
            }
            if (issue.IsClosed())
            {
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
            }
            // All documents are validated before any relation is added. One missing or already
            // linked document stops the whole request with nothing written.
            foreach (var documentId in request.DocumentIds)
            {
                var documentExist = await _context.DocumentRepository.ExistsDocument(documentId);
                if (!documentExist)
                {
                    result.AddErrorMessage("", $"Document with ID {documentId} does not exist!");
                    result.CommandStatus = ResultStatus.NotFound;
                    return result;
                }
                // The duplicate check is scoped by RelationContextId. The same document may
                // already be linked to this issue under a different context.
                if (_context.IssueRelationRepository.ExistsIssueDocumentRelation(request.IssueId, documentId, request.RelationContextId))
                {
                    result.CommandStatus = ResultStatus.Conflict;
                    // The error is keyed by the document ID so the caller can tell which document
                    // conflicted.
                    result.AddErrorMessage(documentId.ToString(), $"Document with ID {documentId} is already assigned to issue with ID {request.IssueId}!");
                    return result;
                }
            }

            foreach (var documentId in request.DocumentIds)
            {
                var issueRelation = new Domain.Entities.HelpDesk.IssueRelation()
                {
                    Id = Guid.NewGuid(),
                    IssueId = request.IssueId,
                    DocumentId = documentId,
                    IssueRelationContextId = request.RelationContextId,
                    DralaDexId = this._context.DralaDexId,
                    CreatedDate = DateTime.UtcNow
                };
                // Added relations stay pending until CommitAsync at the end of Handle.
                await GetCRUDDAORepository().AddAsync(issueRelation);

                // The document is loaded only so that its Number can be shown in the history
                // entry.
                var document = (await _context.DocumentRepository.GetAsync(documentId)).Data.FirstOrDefault();

                // The history entry has null old values and the document's ID and Number as new
                // values. It is recorded as an Update of the IssueDocuments attribute.
                var issueHistory = await new BusinessLogic.Services.HelpDesk.Issues.IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueDocuments, null, null, documentId, document.Number, AttributeChangeType.Update);
                await _context.IssueHistoryRepository.AddAsync(issueHistory);
            }
            // One commit saves all relations and history entries together, after the loop has
            // queued every document.
            await this._context.CommitAsync();
            return result;
        }

    }
}
