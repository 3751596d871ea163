/*
 * Adds one event definition with module 3 and code 74 for the context's DralaDexId. Its name is
 * chosen by the context's user language, and the new row is committed before the method returns.
 */
using AutoMapper.Configuration.Annotations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetEventDefinitionSelectInDetailsSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // A language other than EN_US, PL_PL or DE_DE matches none of the checks below, so the
        // name keeps its string.Empty starting value.
        string MakeName = string.Empty;
        if (context.UserLanguage == LanguageCode.EN_US)
            MakeName = "Choosing an action in the asset details";
        if (context.UserLanguage == LanguageCode.PL_PL)
            MakeName = "Wybranie akcji w szczegółach zasobu";
        if (context.UserLanguage == LanguageCode.DE_DE)
            MakeName = "Auswählen einer Aktion in den Asset-Details";
        await context.EventDefinitionRepository.AddAsync(new EventDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = 3,
            Code = 74,
            Name = MakeName,
            Description = ""
        });

        await context.CommitAsync();
    }
}
