/*
 * Renumbers each dictionary definition's values from zero in ascending order of Value, then edits
 * the definition and commits once. Values are loaded with the definition through AddWith so they
 * can be renumbered.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DictionaryOrderIndexDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var query = new DataQuery().AddWith("Values");
        var definitions = (await context.DictionaryDefinitionRepository.GetAllAsync(query)).Data.ToList();

        foreach (var definition in definitions)
        {
            var index = 0;
            // For example, values whose Value sorts as A, B, C get OrderIndex 0, 1, 2, whatever
            // their earlier indexes were.
            foreach (var value in definition.Values.OrderBy(x => x.Value))
            {
                value.OrderIndex = index;
                index++;
            }

            await context.DictionaryDefinitionRepository.EditAsync(definition);
        }

        await context.CommitAsync();
    }
}
