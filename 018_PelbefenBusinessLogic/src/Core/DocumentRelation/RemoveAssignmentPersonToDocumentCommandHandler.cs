/*
 * Removes a person from a document. The relation for the document and person is fetched. If
 * present, it is removed by its id; if not, an error keyed by the document id and naming the
 * person is added instead. Both branches end in one commit, and the result carries the document
 * id.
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

public class RemoveAssignmentPersonToDocumentCommandHandler
    : DeleteCommandHandler<RemoveAssignmentPersonToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public RemoveAssignmentPersonToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentPersonToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        // The repository method name is plural, but only the first relation it returns is removed;
        // any others for the same pair stay.
        var documentRelation = (await _context.DocumentRelationRepository.GetDocumentPersonRelations(
            request.DocumentId,
            request.PersonId)).Data.FirstOrDefault();
        if (documentRelation is not null)
        {
            await GetCRUDDAORepository().RemoveAsync(documentRelation.Id);
        }
        else
        {
            // Used only for the message; an unknown person leaves FullName empty in the text.
            var person = (await _context.PersonDAORepository.GetAsync(request.PersonId)).Data.FirstOrDefault();
            result.AddErrorMessage(request.DocumentId.ToString(),
                $"Relationship between this document and person {person?.FullName} does not exist anymore!");
        }

        // Runs whether or not a relation was removed.
        await _context.CommitAsync();

        return result;
    }
}
