/*
 * Links contacts to a help desk ticket after checking write access, that the ticket exists, and
 * that each contact exists and is not already linked under the requested relation context.
 * Contacts are linked whatever the ticket's confirmed or closed state, and no history entry or
 * rule run follows. All contacts are validated before any row is added, and the new rows are saved
 * in a single commit.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;

/// <summary>
/// Tickets Management -> Ticket -> Contacts -> Assign Contacts
/// </summary>
public class AssignContactsToIssueCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : CreateCommandHandler<AssignContactsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>(context, mapper)
{
    /// <summary>
    /// Relation rows for the contacts are added through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignContactsToIssueCommand request, CancellationToken cancellationToken)
    {
        CommandResult commandResult = new(request.IssueId);

        // issue.Contacts
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
            return new CommandResult(ResultStatus.Forbidden);

        // Permission is checked before existence, so Forbidden is decided first. A missing ticket
        // then returns NotFound with an empty error key.
        var exists = await _context.IssueRepository.ExistsIssue(request.IssueId);

        if (!exists)
        {
            commandResult.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
            commandResult.CommandStatus = ResultStatus.NotFound;
            return commandResult;
        }

        foreach (var contactId in request.ContactIds)
        {
            var contactExists = await _context.ContactRepository.ExistsContact(contactId);

            if (!contactExists)
            {
                commandResult.AddErrorMessage("", $"Contact with ID {contactId} does not exist!");
                commandResult.CommandStatus = ResultStatus.NotFound;
                return commandResult;
            }

            // RelationContextId takes part in the duplicate test, so the same contact may be
            // linked again under another context. Only stored rows are checked, not repeats within
            // ContactIds.
            var exist = await _context.IssueRelationRepository.ExistsIssueContactRelation(request.IssueId, contactId, request.RelationContextId);
            if (exist)
            {
                commandResult.CommandStatus = ResultStatus.Conflict;
                // Conflict errors are keyed by the contact ID, whereas the NotFound errors above
                // use an empty key.
                commandResult.AddErrorMessage(contactId.ToString(), $"Contact with ID {contactId} is already assigned to ticket with ID {request.IssueId}!");
                return commandResult;
            }
        }

        foreach (var contactId in request.ContactIds)
        {
            var dataRelationEntity = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = request.IssueId,
                ContactId = contactId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };

            await GetCRUDDAORepository().AddAsync(dataRelationEntity);
        }

        // A single commit saves every new link together. If any validation failed, the method
        // returned before anything was added.
        await _context.CommitAsync();

        return commandResult;
    }
}
