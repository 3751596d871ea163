/*
 * Seeds one S3-type FileRepository whose name is localized to the context's user language, then
 * commits it. The second constructor argument is an empty string.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding {
	public class FileRepositoryS3DataSeeder : IDataSeeder {

		public async Task SeedDataAsync(DAOContext context) {

			var lang = context.UserLanguage;

			// English is the fallback for any language other than Polish and German.
			var name = "Location of files on Amazon S3";
			if (lang == LanguageCode.PL_PL) {
				name = "Lokalizacja plików w Amazon S3";
			} else if (lang == LanguageCode.DE_DE) {
				name = "Speicherort der Dateien auf Amazon S3";
			}

			var entity = new FileRepository(name, "", FileRepositoryType.S3);

			await context.FileRepositoryDAORepository.AddAsync(entity);

			await context.CommitAsync();
		}

	}

}
