/*
 * Attaches child documents to a parent document and rejects children already linked to it. Each
 * child id is checked for an existing parent relation. Rejected ones add an error naming the
 * child's number. Accepted ids each get a DocumentRelation, and one commit saves them. The
 * request's DocumentId is the parent throughout, and the result carries it with any errors.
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

public class AssignDocumentsToDocumentCommandHandler
    : CreateCommandHandler<AssignDocumentsToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignDocumentsToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignDocumentsToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        var idsToAdd = new List<Guid>();

        foreach (var id in request.ChildDocumentIds)
        {
            // The child id goes first and the parent second, matching how the rows below are
            // filled.
            var alreadyExists = _context.DocumentRelationRepository.ExistsDocumentParentRelation(
                id,
                request.DocumentId
            );

            if (!alreadyExists)
            {
                idsToAdd.Add(id);
            }
            else
            {
                // Read only for the message; a missing document leaves the number blank.
                var doc = (await _context.DocumentRepository.GetAsync(id)).Data.FirstOrDefault();
                result.AddErrorMessage(id.ToString(),
                    $"Document {doc?.Number} has already been assigned to this document!");
            }
        }

        foreach (var docId in idsToAdd)
        {
            // The child fills DocumentId and the request's document fills ParentDocumentId. For
            // example, with request DocumentId P and child C, the row reads DocumentId C,
            // ParentDocumentId P.
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = docId,
                ParentDocumentId = request.DocumentId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        await _context.CommitAsync();

        return result;
    }
}
