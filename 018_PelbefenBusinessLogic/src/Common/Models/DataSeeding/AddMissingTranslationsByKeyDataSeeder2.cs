/*
 * Has no logic of its own and simply runs a fresh AddMissingTranslationsByKeyDataSeeder with the
 * same context.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingTranslationsByKeyDataSeeder2 : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context) => await new AddMissingTranslationsByKeyDataSeeder().SeedDataAsync(context);
}
