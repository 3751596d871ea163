/*
 * Removes the link between a document and one file attachment. The relation is looked up by
 * document and attachment id. If found, it is removed by its own id; otherwise an error naming the
 * attachment is added to the result. A commit follows in both cases, and the result is built
 * around the document id.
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

public class RemoveAssignmentAttachmentToDocumentCommandHandler
    : DeleteCommandHandler<RemoveAssignmentAttachmentToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public RemoveAssignmentAttachmentToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation>
        GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentAttachmentToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        // Only the first match is used, so if several relations exist for the pair, one call
        // removes just one of them.
        var documentrelation = (await _context.DocumentRelationRepository.GetDocumentFileAttachmentRelation(
            request.DocumentId,
            request.FileAttachmentId)).Data.FirstOrDefault();

        if (documentrelation is not null)
        {
            await GetCRUDDAORepository().RemoveAsync(documentrelation.Id);
        }
        else
        {
            // Unlike the other remove handlers, this lookup is synchronous. When no file name is
            // found, the message falls back to the attachment id's text.
            var file = _context.FileResourceRepository.Get(request.FileAttachmentId);
            result.AddErrorMessage(request.DocumentId.ToString(),
                $"Relationship between this document and attachment {file?.Name ?? request.FileAttachmentId.ToString()} does not exist anymore!");
        }

        // Runs in both branches, so a link that is already gone still leads to a commit, with
        // nothing removed.
        await _context.CommitAsync();

        return result;
    }
}
