/*
 * Renames a document form definition and brings its document type links in line with the requested
 * list. The form is loaded with its links. Links whose type is no longer requested are dropped,
 * and requested types without a link get a new one. Types that ExistsForm still reports as linked
 * are gathered by name into a Conflict result, which is returned before EditAsync and CommitAsync.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.DocumentFormDefinition.CommandHandlers;

public class UpdateDocumentFormDefinitionCommandHandler : UpdateCommandHandler<UpdateDocumentFormDefinitionCommand, Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition>
{
    public UpdateDocumentFormDefinitionCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition> GetCRUDDAORepository()
    {
        return _context.DocumentFormDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateDocumentFormDefinitionCommand request, CancellationToken cancellationToken)
    {
        var exists = new List<string>();
        DataQuery query = new();
        query.AddWith(nameof(Domain.Entities.Forms.FormDefinition.DocumentFormDefinition));
        var result = await _context.FormDefinitionRepository.GetAsync(request.FormDefinitionId, query);
        var form = result.Data.FirstOrDefault();
        // An unknown FormDefinitionId yields NotFound with an empty message before anything is
        // changed.
        if (form == null)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.NotFound, string.Empty);
        }
        // Both lists are materialised with ToList before form.DocumentFormDefinition is changed,
        // so the loops below never enumerate a collection they are modifying. For existing links
        // to types A and B and a request for B and C, A is removed and C is inserted.
        var documentFormDefinitionToRemove = form.DocumentFormDefinition
.Where(x => !request.DocumentTypeIds.Contains(x.DocumentTypeId))
.ToList();
        var toInsert =
            request.DocumentTypeIds
                   .Where(x => form.DocumentFormDefinition.All(y => y.DocumentTypeId != x))
                   .ToList();

        form.Name = request.FormDefinitionName;
      
        foreach (var id in toInsert)
        {
            var dao = new Domain.Entities.Core.Documents.DocumentFormDefinition
            {
                Id = Guid.NewGuid(),
                FormDefinitionId = form.Id,
                DralaDexId = _context.DralaDexId,
                DocumentTypeId = id
            };
            if (await _context.DocumentFormDefinitionRepository.ExistsForm(id, form.Id))
            {
                // Because of the ?. operator, the name is null when the document type is not
                // found, and that null is still added to the conflict list.
                exists.Add((await _context.DocumentTypeRepository.GetAsync(id)).Data.FirstOrDefault()?.Name);
            }
            else
            {
                form.DocumentFormDefinition.Add(dao);
            }
        }
        // Stale links are removed from the loaded collection, and EditAsync is reached only if the
        // conflict check below passes.
        foreach(var x in documentFormDefinitionToRemove)
        {
            form.DocumentFormDefinition.Remove(x);
        }
        if (exists.Count > 0)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.Conflict, string.Join(',', exists));
        }
        await _context.FormDefinitionRepository.EditAsync(form);
        await _context.CommitAsync();
        return new CommandResult(request.FormDefinitionId);
    }
}
