/*
 * Seeds one default form definition for resuming a ticket, naming it in the context user's
 * language and saving it with a single commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class FormDefinitionDefaultIssueResumingFormDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // English is the fallback name; only Polish and German replace it, so any other language
        // keeps the English text.
        var name = "Default form for resuming a ticket";
        if (context.UserLanguage == LanguageCode.PL_PL) name = "Domyślny formularz wznowienia zgłoszenia";
        if (context.UserLanguage == LanguageCode.DE_DE) name = "Standardformular zum Fortsetzen eines Tickets";
        // Module and business object are 0 and type is 13; the form is tied to the context's
        // DralaDexId.
        var formDefinition = CreateFormDefinition(name, 0, 0, 13);
        await context.FormDefinitionRepository.AddAsync(formDefinition);
        // The commit is what persists the added definition to the store.
        await context.CommitAsync();

        FormDefinition CreateFormDefinition(string name, int module, int businessObject, int type)
        {
            // Each call gets a new Guid and the seeder does no lookup, so each run adds another
            // row.
            return new FormDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Default = true,
                Module = module,
                BusinessObject = businessObject,
                Type = type,
                Agent = true,
                User = false,
            };
        }
    }
}
