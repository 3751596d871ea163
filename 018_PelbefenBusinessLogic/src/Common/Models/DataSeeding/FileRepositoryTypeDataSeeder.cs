/*
 * Sets the type of the first stored file repository from the SaveFileResourceOnDisk configuration
 * entry, then saves and commits the edit.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding {
	public class FileRepositoryTypeDataSeeder : IDataSeeder {

		public async Task SeedDataAsync(DAOContext context) {
			var repository = (await context.FileRepositoryDAORepository.GetAllAsync()).Data.FirstOrDefault();

			var storeOnDiskConfig = (await context.Configuration.GetByKey(Shared.ConfigurationKey.SaveFileResourceOnDisk)).Data.FirstOrDefault();
			if (storeOnDiskConfig != null) {
				// bool.ToString() gives "True", so only that exact string selects DIR. The string
				// "true", any other value, or a missing entry selects DataBase.
				if (storeOnDiskConfig.Value == true.ToString()) {
					repository.Type = Shared.FileRepositoryType.DIR;
				} else {
					repository.Type = Shared.FileRepositoryType.DataBase;
				}
			} else {
				repository.Type = Shared.FileRepositoryType.DataBase;
			}

			await context.FileRepositoryDAORepository.EditAsync(repository);


			await context.CommitAsync();
		}
	}
}
