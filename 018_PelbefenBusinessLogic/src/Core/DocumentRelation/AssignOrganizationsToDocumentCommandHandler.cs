/*
 * Assigns organizations to a document and leaves out those already linked. All requested ids are
 * checked before anything is added. Already linked ones put an error naming the organization into
 * the result. The rest are gathered and turned into DocumentRelation rows with OrganizationId set.
 * One commit saves the new rows, and the result carries the document id with any errors.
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

public class AssignOrganizationsToDocumentCommandHandler
    : CreateCommandHandler<AssignOrganizationsToDocumentCommand, Domain.Entities.Core.Documents.DocumentRelation>
{
    public AssignOrganizationsToDocumentCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Documents.DocumentRelation> GetCRUDDAORepository()
    {
        return _context.DocumentRelationRepository;
    }

    public override async Task<ICommandResult> Handle(AssignOrganizationsToDocumentCommand request,
        CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.DocumentId);

        var idsToAdd = new List<Guid>();

        foreach (var id in request.OrganizationIds)
        {
            // The document comes first and the organization second; a true answer means a matching
            // relation already exists.
            var alreadyExists = _context.DocumentRelationRepository.ExistsDocumentOrganizationRelation(
                request.DocumentId,
                id);

            if (!alreadyExists)
            {
                idsToAdd.Add(id);
            }
            else
            {
                // Used only for the message text; a missing organization leaves the name empty.
                var organization = (await _context.OrganizationsRepository.GetAsync(id)).Data.FirstOrDefault();
                result.AddErrorMessage(id.ToString(),
                    $"Organization {organization?.Name} has already been assigned to this document!");
            }
        }

        // Runs after every check, so a repeated id with no existing link is added once per
        // occurrence.
        foreach (var orgId in idsToAdd)
        {
            var dataModel = new Domain.Entities.Core.Documents.DocumentRelation
            {
                Id = Guid.NewGuid(),
                DocumentId = request.DocumentId,
                OrganizationId = orgId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(dataModel);
        }

        await _context.CommitAsync();

        return result;
    }
}
