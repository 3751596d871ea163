/*
 * Assigns persons to a document and skips persons already linked. All person ids are checked
 * first. For already linked ones, the person's FullName goes into an error. The rest are
 * collected, stored as DocumentRelation rows with PersonId set, and saved with one commit. The
 * result carries the document id and an error for each rejected person.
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

public class AssignPersonsToDocumentCommandHandler
    : CreateCommandHandler<AssignPersonsToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignPersonsToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignPersonsToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        var idsToAdd = new List<Guid>();

        foreach (var id in request.PersonIds)
        {
            // Same check, argument order and row shape as the documents-to-person handler, so a
            // link made by either handler blocks a repeat from the other.
            var alreadyExists = _context.DocumentRelationRepository.ExistsDocumentPersonRelation(
                request.DocumentId,
                id
            );

            if (!alreadyExists)
            {
                idsToAdd.Add(id);
            }
            else
            {
                var person = (await _context.PersonDAORepository.GetAsync(id)).Data.FirstOrDefault();
                // Errors here are keyed by an empty string rather than by the person id.
                result.AddErrorMessage(string.Empty,
                    $"Person {person?.FullName} has already been assigned to this document!");
            }
        }

        foreach (var perId in idsToAdd)
        {
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = request.DocumentId,
                PersonId = perId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        // The commit runs even when every id was rejected and nothing was added.
        await _context.CommitAsync();

        return result;
    }
}
