/*
 * Builds fifteen system translations, each with an English and a Polish entry, adds them one by
 * one through the translation repository and commits once. The local function stamps every record
 * with a new Guid and the context's DralaDexId.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

public class TranslationsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var translations = new Translation[]
        {
            translation("New", "New", "Nowe"),
            translation("In progress", "In progress", "W realizacji"),
            translation("Paused", "Paused", "Wstrzymane"),
            translation("Resumed", "Resumed", "Wznowione"),
            translation("Canceled", "Canceled", "Anulowane"),
            translation("Closed", "Closed", "Zamknięte"),
            translation("Low", "Low", "Niski"),
            translation("Medium", "Medium", "Średni"),
            translation("High", "High", "Wysoki"),
            translation("LowUrgency", "Low", "Niska"),
            translation("MediumUrgency", "Medium", "Średnia"),
            translation("HighUrgency", "High", "Wysoka"),
            translation("Phone", "Phone", "Telefon"),
            translation("Email", "Email", "Email"),
            translation("Portal", "Portal", "Website"),
        };

        foreach (var t in translations)
        {
            await context.TranslationRepository.AddAsync(t);
        }

        await context.CommitAsync();
        // The explicit return ends the method's work before the local function declared below it.
        // That function still captures context for DralaDexId.
        return;

        // local functions
        Translation translation(string key, string enTrans, string plTrans)
        {
            // Each call creates a fresh Id and sets IsSystem to true. The entries always come in
            // the order en-US, then pl-PL.
            return new Translation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Key = key,
                IsSystem = true,
                Entries =
                [
                    new TranslationEntryDO(enTrans, LanguageCode.EN_US),
                    new TranslationEntryDO(plTrans, LanguageCode.PL_PL)
                ]
            };
        }
    }
}
