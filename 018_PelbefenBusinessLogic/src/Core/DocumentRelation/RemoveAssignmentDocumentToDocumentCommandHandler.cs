/*
 * Detaches a document from a parent document. The relation is searched with the request's
 * DocumentId as the child and ParentDocumentId as the parent, matching how the assign-documents
 * handler stores it. A found relation is removed by its id; a missing one adds an error naming the
 * parent's number. The commit runs either way, and the result carries the document id.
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

public class RemoveAssignmentDocumentToDocumentCommandHandler
    : DeleteCommandHandler<RemoveAssignmentDocumentToDocumentCommand,
        Domain.Entities.Core.Documents.DocumentRelation>
{
    public RemoveAssignmentDocumentToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation>
        GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentDocumentToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        // The child comes first and the parent second, as in the existence check the
        // assign-documents handler makes.
        var documentRelation = (await _context.DocumentRelationRepository.GetDocumentParentRelation(
            request.DocumentId,
            request.ParentDocumentId)).Data.FirstOrDefault();

        if (documentRelation is not null)
        {
            await GetCRUDDAORepository().RemoveAsync(documentRelation.Id);
        }
        else
        {
            // The parent is read only to put its number into the message; a missing parent leaves
            // the number blank.
            var parentDoc = (await _context.DocumentRepository.GetAsync(request.ParentDocumentId)).Data
                .FirstOrDefault();
            result.AddErrorMessage(request.DocumentId.ToString(),
                $"Relationship between this document and document {parentDoc?.Number} does not exist anymore!");
        }

        // Commits even on the error branch, where nothing was removed.
        await _context.CommitAsync();

        return result;
    }
}
