/*
 * Runs a fixed chain of translation seeders on one shared context. Each is awaited before the next
 * one starts. The sequence matches AddMissingTranslation_FR_VI_DataSeeder step for step.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingTranslation_NL_DataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Order matters only in that later seeders see whatever earlier ones left in the shared
		// context.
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
