/*
 * Creates a document form definition and links it to the requested document types. A new form of
 * the document type is added first, then one link row per document type id. Any type already
 * reported as linked is collected by name, and if there are any, the handler returns Conflict with
 * those names instead of committing. Otherwise the changes are committed and the new form id is
 * returned.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.DocumentFormDefinition.CommandHandlers;
using Pelbefen.Domain.Entities.Forms;

public class CreateDocumentFormDefinitionCommandHandler : CreateCommandHandler<CreateDocumentFormDefinitionCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition>
{
    public CreateDocumentFormDefinitionCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition> GetCRUDDAORepository()
    {
        return _context.DocumentFormDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(CreateDocumentFormDefinitionCommand request, CancellationToken cancellationToken)
    {
        // All document types are loaded up front only to turn conflicting ids into readable names.
        var documentTypes  =(await _context.DocumentTypeRepository.GetAllAsync()).Data;
        List<string> exists = new();
        var formdefinition = new FormDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            Name = request.FormDefinitionName,
            Type = (int)FormDefinitionType.Document,
            Default = false,
            Module = (int)MHModule.DocumentManagement,
            BusinessObject = (int)BusinessObjectType.Document
        };
        await _context.FormDefinitionRepository.AddAsync(formdefinition);
        foreach (var id in request.DocumentTypeIds)
        {
            // Checks against the id generated above for this new form.
            if (await _context.DocumentFormDefinitionRepository.ExistsForm(id, formdefinition.Id))
            {
                exists.Add(documentTypes.FirstOrDefault(x => x.Id == id).Name);
            }
            else
            {
                var dao = new Domain.Entities.Core.Documents.DocumentFormDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    FormDefinitionId = formdefinition.Id,
                    DocumentTypeId = id,
                };
                await _context.DocumentFormDefinitionRepository.AddAsync(dao);
            }
        }

        // The conflict path returns before CommitAsync, so nothing added above is committed by
        // this handler. With conflicting types named Invoice and Contract, the message is
        // "Invoice,Contract".
        if (exists.Count > 0)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.Conflict,string.Join(',',exists));
        }

        await _context.CommitAsync();
        // The success result carries the id of the new form definition, not of any link row.
        return new CommandResult(formdefinition.Id);
    }
}
