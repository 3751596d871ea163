/*
 * Adds one event definition, code 30 in module 0, named in the context's user language, and then
 * commits.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UpdateIssueEventDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var language = context.UserLanguage;

        // The name follows UserLanguage, and any language other than the three listed yields an
        // empty name rather than an error.
        var issue = language switch
        {
            Shared.LanguageCode.EN_US => "Updating an issue",
            Shared.LanguageCode.PL_PL => "Aktualizacja zgłoszenia",
            Shared.LanguageCode.DE_DE => "Aktualisierung einer Ausgabe",
            _ => ""
        };
        await context.EventDefinitionRepository.AddAsync(createEvent(30, 0, issue, context));

        // This is the only commit, so the added definition and any other pending context changes
        // are saved together.
        await context.CommitAsync();
    }
    
    /// <summary>
    /// Builds a definition with a fresh Guid and the context's DralaDexId, leaving the description
    /// empty.
    /// </summary>
    private static EventDefinition createEvent(int eventCode, int module, string name, DAOContext context)
    {
        EventDefinition evnt = new EventDefinition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = module,
            Code = eventCode,
            Name = name,
            Description = "",
        };
        return evnt;
    }
}
