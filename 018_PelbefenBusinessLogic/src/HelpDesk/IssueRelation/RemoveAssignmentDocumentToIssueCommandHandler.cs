/*
 * Detaches a document from a help desk issue and logs the detachment in the issue's history.
 * Handle runs its guards in order and returns at the first that fails: data permission on the
 * issue, existence of the issue, existence of the document, then the issue's confirmed and closed
 * states. Only then does it look up the relation, remove it and queue a Delete history entry. One
 * CommitAsync at the end persists the removal and the history row together.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.BusinessLogic.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;
public class RemoveAssignmentDocumentToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentDocumentToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
{
    /// <summary>
    /// Only passed on to the IssueHistoryService created in Handle.
    /// </summary>
    private readonly ICallingUserService callingUserService;
    private readonly DataPermissionService dataPermissionService;
    private readonly IStringLocalizer<SharedResource> localizer;

    public RemoveAssignmentDocumentToIssueCommandHandler(
        DAOContext context,
        ICallingUserService callingUserService,
        IMapper mapper,
        DataPermissionService dataPermissionService,
        IStringLocalizer<SharedResource> localizer
        ) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
        this.dataPermissionService = dataPermissionService;
        this.localizer = localizer;
    }

    /// <summary>
    /// Handle removes the relation through this accessor, so it is deleted through the same
    /// repository it was looked up in.
    /// </summary>
    protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentDocumentToIssueCommand request, CancellationToken cancellationToken)
    {
        // The not-found branches add their errors to this instance. It is also returned at the end
        // when the relation is missing, then carrying only an error message.
        CommandResult result = new CommandResult(request.IssueId);

        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return new CommandResult(Utilities.ResultStatus.Forbidden);
        }

        bool issueExists = (await _context.IssueRepository.ExistsIssue(request.IssueId));
        if (!issueExists)
        {
            result.AddErrorMessage(string.Empty, $"Ticket with ID {request.IssueId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }

        bool documentExists = await _context.DocumentRepository.ExistsDocument(request.DocumentId);
        if (!documentExists)
        {
            result.AddErrorMessage(string.Empty, $"Document with ID {request.DocumentId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }

        // The issue is loaded apart from the existence check because the state tests and the
        // message text need its state and Number.
        Domain.Entities.HelpDdesk.Issue? issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
        // Confirmed is tested before closed, so an issue in both states gets the confirmed
        // message. The {0} in the localized template is filled by string replacement: Number
        // "HD-12" gives "Ticket with number HD-12 is already confirmed!".
        if (issue.IsConfirmed())
        {
            return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }

        if (issue.IsClosed())
        {
            return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }

        // The match is on issue, document and RelationContextId, so the same document linked under
        // another context stays.
        Domain.Entities.HelpDesk.IssueRelation? issueRelation = (await _context.IssueRelationRepository.GetIssueDocumentRelation(request.IssueId, request.DocumentId, request.RelationContextId)).Data.FirstOrDefault();
        if (issueRelation != null)
        {
            await GetCRUDDAORepository().RemoveAsync(issueRelation.Id);

            // Read only for its Number, which goes into the history entry.
            Domain.Entities.Core.Documents.Document? document = (await _context.DocumentRepository.GetAsync(request.DocumentId)).Data.FirstOrDefault();

            // Save data to table IssueHistory
            IssueHistoryService issueHistoryService = new IssueHistoryService(_context, callingUserService, null);
            // Logs a Delete change of the IssueDocuments attribute, with the document's ID and
            // Number as the removed value.
            Domain.Entities.HelpDesk.IssueHistory issueHistory = await issueHistoryService.PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueDocuments
                                                                                                            , request.DocumentId, document.Number, null, null, AttributeChangeType.Delete);
            await _context.IssueHistoryRepository.AddAsync(issueHistory);
            // End - Save data to table IssueHistory
        }
        else
        {
            // No NotFound status is set here, unlike the checks above, and the commit below still
            // runs.
            result.AddErrorMessage(string.Empty, $"Relationship between issue with ID {request.IssueId} and document with ID {request.DocumentId} does not exist anymore!");
        }

        await _context.CommitAsync();

        return result;
    }
}
