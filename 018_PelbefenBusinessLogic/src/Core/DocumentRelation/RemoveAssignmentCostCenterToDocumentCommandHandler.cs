/*
 * Removes a cost center from a document. The relation for the document and cost center pair is
 * fetched. An existing relation is removed by its id. A missing one adds an error, keyed by the
 * document id, that names the cost center number. The commit runs either way, and the result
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

public class RemoveAssignmentCostCenterToDocumentCommandHandler
    : DeleteCommandHandler<RemoveAssignmentCostCenterToDocumentCommand,
        Domain.Entities.Core.Documents.DocumentRelation>
{
    public RemoveAssignmentCostCenterToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation>
        GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentCostCenterToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        // FirstOrDefault gives null when no relation matches, which selects the error branch
        // below.
        var documentRelation = (await _context.DocumentRelationRepository.GetDocumentCostCenterRelation(
            request.DocumentId,
            request.CostCenterId)).Data.FirstOrDefault();

        if (documentRelation is not null)
        {
            await GetCRUDDAORepository().RemoveAsync(documentRelation.Id);
        }
        else
        {
            // Looked up only for the message; if the cost center is gone too, its number shows as
            // empty.
            var cc = (await _context.CostCenterRepository.GetAsync(request.CostCenterId)).Data.FirstOrDefault();
            result.AddErrorMessage(request.DocumentId.ToString(),
                $"Relationship between this document and CC {cc?.Number} does not exist anymore!");
        }

        // Called in both branches, so a request for a link that no longer exists still commits,
        // with nothing removed.
        await _context.CommitAsync();

        return result;
    }
}
