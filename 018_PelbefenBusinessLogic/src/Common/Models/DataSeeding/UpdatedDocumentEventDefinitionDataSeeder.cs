/*
 * Adds one event definition, code 60, with the module fixed at 5 inside createEvent, named in the
 * context's user language, and then commits.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UpdatedDocumentEventDefinitionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var language = context.UserLanguage;

        // The name depends on UserLanguage, and any language other than the three listed yields an
        // empty name.
        var document = language switch
        {
            Shared.LanguageCode.EN_US => "Updating a document",
            Shared.LanguageCode.PL_PL => "Aktualizacja dokumentu",
            Shared.LanguageCode.DE_DE => "Aktualisierung eines Dokuments",
            _ => ""
        };
        await context.EventDefinitionRepository.AddAsync(createEvent(60, document, context));

        // This single commit saves the new definition together with any other pending changes in
        // the context.
        await context.CommitAsync();
    }
    
    /// <summary>
    /// Unlike the issue seeder's variant, the module is hard-coded here, so only the code and name
    /// vary per call.
    /// </summary>
    private static EventDefinition createEvent(int eventCode, string name, DAOContext context)
    {
        EventDefinition evnt = new EventDefinition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = 5,
            Code = eventCode,
            Name = name,
            Description = "",
        };
        return evnt;
    }
}
