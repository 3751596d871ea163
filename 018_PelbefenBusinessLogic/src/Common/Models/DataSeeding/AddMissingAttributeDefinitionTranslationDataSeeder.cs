/*
 * Fills in label translations for built-in attribute definitions by loading the system attributes,
 * fetching each non-user-defined label with its entries, and handing it to
 * TranslationHelper.UpdateTranslation with the shared translation table.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public partial class AddMissingAttributeDefinitionTranslationDataSeeder : IDataSeeder
{
    public static partial class TranslationsData
    {
        public static List<Translation_EN_PL_DE_ES_FR_VI_NL> All;
    }


    public async Task SeedDataAsync(DAOContext context)
    {
        var allDefinitions = (await context.AttributeDefinitionDAORepository.GetAllSystemAttributes()).Data;

        foreach (var attribute in allDefinitions.Where(x => x.UserDefined == false))
        {
            // The Entries include loads the label's existing per-language entries for the helper.
            var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith(nameof(AttributeDefinition.Label.Entries)), attribute.LabelId);
         
            // A null SystemAttributeCode is passed as 0.
            await TranslationHelper.UpdateTranslation(context, translation, attribute.SystemAttributeCode.GetValueOrDefault(), TranslationsData.All);
        }

        // Changes are committed once, after every attribute has been processed.
        await context.CommitAsync();
    }
}
