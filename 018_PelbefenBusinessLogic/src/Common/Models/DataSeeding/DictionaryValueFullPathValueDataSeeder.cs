/*
 * Loads every dictionary value and hands the full list, together with this context, to
 * DictionaryValueFullPathValueGenerator, whose Generate method does the work.
 */
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

class DictionaryValueFullPathValueDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var dictionaryValues = (await context.DictionaryValueRepository.GetAllAsync()).Data.ToList();

        var dictionaryValueFullPathValueGenerator = new DictionaryValueFullPathValueGenerator(context);
        await dictionaryValueFullPathValueGenerator.Generate(dictionaryValues);
    }
}
