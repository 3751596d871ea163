/*
 * Removes an organization from a document. The document and organization pair is used to fetch the
 * relation. If one exists, it is removed by its id; otherwise the result gets an error, keyed by
 * the document id, with the organization's name. A commit follows in both branches, and the result
 * carries the document id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentRelation;

public class RemoveAssignmentOrganizationToDocumentCommandHandler
    : DeleteCommandHandler<RemoveAssignmentOrganizationToDocumentCommand,
        Domain.Entities.Core.Documents.DocumentRelation>
{
    public RemoveAssignmentOrganizationToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation>
        GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentOrganizationToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        // Only the first relation for the pair is taken, so one call removes at most one row.
        var documentRelation = (await _context.DocumentRelationRepository.GetDocumentOrganizationRelation(
            request.DocumentId,
            request.OrganizationId)).Data.FirstOrDefault();

        if (documentRelation is not null)
        {
            await GetCRUDDAORepository().RemoveAsync(documentRelation.Id);
        }
        else
        {
            // Read only for the message text; a missing organization leaves the name blank.
            var org = (await _context.OrganizationsRepository.GetAsync(request.OrganizationId)).Data.FirstOrDefault();
            result.AddErrorMessage(request.DocumentId.ToString(),
                $"Relationship between this document and organization {org?.Name} does not exist anymore!");
        }

        // Commits even on the error branch, where nothing was removed.
        await _context.CommitAsync();

        return result;
    }
}
