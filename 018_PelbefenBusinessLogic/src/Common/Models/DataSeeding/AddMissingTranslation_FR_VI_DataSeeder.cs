/*
 * Runs a fixed chain of translation seeders on one shared context. Each seeder is awaited before
 * the next one starts. The chain and its order are the same as in
 * AddMissingTranslation_NL_DataSeeder.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingTranslation_FR_VI_DataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Each seeder is a fresh instance, and all of them receive the same context passed in
		// here.
		await new AddMissingAttributeDefinitionTranslationDataSeeder().SeedDataAsync(context);
		await new AddMissingIssuTypeNameTranslationDataSeeder().SeedDataAsync(context);
		await new AddMissingCITypeAndCIRelationTranslationDataSeeder().SeedDataAsync(context);
		await new AddMissingTranslationsByKeyDataSeeder().SeedDataAsync(context);
		await new AddMissingReportTranslationDataSeeder().SeedDataAsync(context);
		// no such seeder in the tree: await new VulnerabilityRulesTranslationDataSeeder().SeedDataAsync(context);
		await new AddMissingReportTranslationDataSeeder2().SeedDataAsync(context);
		await new AddMissingSLADefinitionWorkflowNodeTranslationsDataSeeder().SeedDataAsync(context);
	}
}
