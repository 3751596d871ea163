/*
 * Links several documents to one person and skips documents already linked to that person. Checks
 * run for every document id first. Each rejected one adds an error whose text carries the
 * document's number or name. Only afterwards are rows created for the accepted ids and committed
 * together. The result is built around the person id, not a document id.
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

public class AssignDocumentsToPersonCommandHandler
    : CreateCommandHandler<AssignDocumentsToPersonCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignDocumentsToPersonCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignDocumentsToPersonCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.PersonId);

        var idsToAdd = new List<Guid>();

        foreach (var id in request.DocumentIds)
        {
            // The document comes first and the person second, the same order the
            // person-to-document handler uses. Both store the link as a DocumentRelation with
            // DocumentId and PersonId set.
            var alreadyExists = _context.DocumentRelationRepository.ExistsDocumentPersonRelation(
                id,
                request.PersonId
            );

            if (!alreadyExists)
            {
                idsToAdd.Add(id);
            }
            else
            {
                var documentNameOrNumber = await _context.DocumentRepository.GetDocumentNumberOrName(id);
                // Unlike most of the assign handlers, the error key is an empty string instead of
                // the rejected id.
                result.AddErrorMessage(string.Empty,
                    $"Document {documentNameOrNumber} has already been assigned to this person!");
            }
        }

        // Runs only after every check has finished, so a repeated id with no existing link is
        // added once per occurrence.
        foreach (var docId in idsToAdd)
        {
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = docId,
                PersonId = request.PersonId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        await _context.CommitAsync();

        return result;
    }
}
