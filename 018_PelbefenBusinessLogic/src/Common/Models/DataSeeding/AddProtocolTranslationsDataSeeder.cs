/*
 * Gives every protocol definition a translation record in the application's default language. Each
 * record points at that definition's report file. All records are committed in a single save after
 * the loop, and an empty definition list commits nothing new.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddProtocolTranslationsDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The default language is stored as an int configuration value and cast straight to
		// LanguageCode.
		var lang = await context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage);
		var applicationLang = (LanguageCode)lang;

		var list = (await context.ProtocolDefinitionRepository.GetAllAsync()).Data.ToList();

		foreach (var d in list)
		{
			// Each translation gets a fresh Guid and reuses the definition's ReportFileId as its
			// file resource.
			var translation = new ProtocolTranslation
			{
				Id = Guid.NewGuid(),
				ProtocolDefinitionId = d.Id,
				FileResourceId = d.ReportFileId,
				LanguageCode = applicationLang
			};

			await context.ProtocolDefinitionRepository.AddTranslationAsync(translation);
		}

		await context.CommitAsync();
	}
}
