/*
 * Assigns cost centers to a document and skips those already linked. Every requested id is checked
 * first. Rejected ids add an error naming the cost center number, and accepted ids are collected.
 * A second loop then creates one DocumentRelation per collected id, and one commit follows. The
 * result carries the document id plus any errors, so a partly rejected request still saves the
 * accepted links.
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

public class AssignCostCentersToDocumentCommandHandler
    : CreateCommandHandler<AssignCostCentersToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignCostCentersToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignCostCentersToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        // Built up front so errors can be attached while the ids are being checked.
        var result = new CommandResult(request.DocumentId);

        var idsToAdd = new List<Guid>();

        foreach (var id in request.CostCenterIds)
        {
            var alreadyExists = _context.DocumentRelationRepository.ExistsDocumentCostCenterRelation(
                request.DocumentId,
                id
            );

            if (!alreadyExists)
            {
                idsToAdd.Add(id);
            }
            else
            {
                // Used only for the message; if no cost center is found, the number interpolates
                // as an empty string.
                var cc = (await _context.CostCenterRepository.GetAsync(id)).Data.FirstOrDefault();
                result.AddErrorMessage(id.ToString(),
                    $"Cost Center {cc?.Number} has already been assigned to this document!");
            }
        }

        // All checks run before any row is added. An id listed twice with no existing link
        // therefore passes both checks and gets two rows.
        foreach (var calId in idsToAdd)
        {
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = request.DocumentId,
                CostCenterId = calId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        await _context.CommitAsync();

        return result;
    }
}
