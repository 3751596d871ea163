/*
 * Updates a dictionary definition, renumbering its values and rebuilding their full paths after a
 * successful save. The base update handler does the mapping and saving. A DbUpdateException during
 * the update becomes a localized BadRequest message that lists the entities involved. The
 * AdditionalIncludes override names a related path for the base handler to include.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using ResultStatus = Pelbefen.Utilities.ResultStatus;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.CommandHandlers;
internal class UpdateDictionaryDefinitionCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> stringLocalizer) :
    UpdateCommandHandler<UpdateDictionaryDefinitionCommand, Domain.Entities.Dictionaries.DictionaryDefinition>(context, mapper)
{
    private readonly IStringLocalizer<SharedResource> stringLocalizer = stringLocalizer;

    protected override ICRUDDAORepository<Domain.Entities.Dictionaries.DictionaryDefinition> GetCRUDDAORepository()
    {
        return _context.DictionaryDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateDictionaryDefinitionCommand request, CancellationToken cancellationToken)
    {

        // A null Values list skips the renumbering.
        if (request.Values != null)
        {
            var orderIndex = 0;
            foreach (var value in request.Values)
            {
                // OrderIndex follows the submitted order from zero, so reordering the list in the
                // request reorders the stored values.
                value.OrderIndex = orderIndex;
                orderIndex++;
            }
        }

        try
        {
            var result = await base.Handle(request, cancellationToken);
            // Paths are regenerated only when the status equals 200, so failed or rejected updates
            // leave them as they were.
            if ((int)result.CommandStatus == 200)
            {
                await new DictionaryValueFullPathValueGenerator(_context).Generate(request.Id);
            }
            return result;
        }
        catch (DbUpdateException ex)
        {
            // Each entity listed in the exception is described by its ToString text if it exposes
            // a Guid Id. Entities without such an Id are left out of the message.
            if (ex.Entries.Any())
            {
                var entities = new Dictionary<Guid, string>();
                foreach (var identifiable in ex.Entries.Select(x => x.Entity).ToList())
                {
                    var id = (identifiable as IIdentifiable<Guid>)?.Id;
                    if (id != null)
                    {
                        var about = identifiable.ToString()!;
                        entities.Add(id.Value, about);
                    }
                }

                // The descriptions are joined with ", " into the localized "Cannot remove item
                // with connections" message.
                return new CommandResult(ResultStatus.BadRequest, string.Format(stringLocalizer["Cannot remove item with connections: {0}"].Value, string.Join(", ", entities.Values)));
            }

            // When the exception lists no entries, the message falls back to "???" because no
            // entity can be named.
            return new CommandResult(ResultStatus.BadRequest, string.Format(stringLocalizer["Cannot remove item with connections: {0}"].Value, "???"));
        }

    }

    /// <summary>
    /// Names Values.EligibleUserConditionalGroups as a related path for the base handler to include
    /// along with the definition.
    /// </summary>
    protected override IEnumerable<string>? AdditionalIncludes =>
    [
        "Values.EligibleUserConditionalGroups"
    ];
}
