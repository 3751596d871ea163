/*
 * Creates a dictionary definition, numbering its values and then building their full path values.
 * The handler first sets each value's OrderIndex from its position in the request. The base create
 * handler then maps and saves the definition. Finally, DictionaryValueFullPathValueGenerator runs
 * for the new definition's Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.CommandHandlers;

public class CreateDictionaryDefinitionCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateDictionaryDefinitionCommand, Domain.Entities.Dictionaries.DictionaryDefinition>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.Dictionaries.DictionaryDefinition> GetCRUDDAORepository()
    {
        return _context.DictionaryDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(CreateDictionaryDefinitionCommand request, CancellationToken cancellationToken)
    {
        // A null Values list is allowed and skips the numbering.
        if (request.Values != null)
        {
            var orderIndex = 0;
            foreach (var value in request.Values)
            {
                // Positions start at zero in request order; three values get OrderIndex 0, 1 and
                // 2, replacing any indexes the client sent.
                value.OrderIndex = orderIndex;
                orderIndex++;
            }
        }

        var result = await base.Handle(request, cancellationToken);
        // Runs after the base create so the definition and its values exist under the new Id. It
        // relies on the result carrying that Id.
        await new DictionaryValueFullPathValueGenerator(_context).Generate(result.Id!.Value);
        return result;
    }
}
