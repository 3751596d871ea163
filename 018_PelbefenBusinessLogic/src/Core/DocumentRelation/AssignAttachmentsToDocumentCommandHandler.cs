/*
 * Links a document to a list of file attachments by creating one DocumentRelation row per
 * attachment id and saving them all with a single commit. Each row gets a fresh Guid, the
 * request's DocumentId, the attachment id, the context's DralaDexId and the local creation time.
 * Unlike the cost center, document, organization and person handlers, no check for an existing
 * link is made first.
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

public class AssignAttachmentsToDocumentCommandHandler
    : CreateCommandHandler<AssignAttachmentsToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignAttachmentsToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation>
        GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignAttachmentsToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        // An empty list adds nothing, but the commit still runs and the result still carries the
        // document id.
        foreach (var fileId in request.FileAttachmentIds)
        {
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = request.DocumentId,
                FileAttachmentId = fileId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        // The commit comes once, after every row has been added.
        await _context.CommitAsync();

        return new CommandResult(request.DocumentId);
    }
}
