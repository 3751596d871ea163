/*
 * Takes the first file repository of type DataBase and passes its Id to BulkUpdateDbFileResource
 * on the file resource repository.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding {
	public class FileResourceAddMissingFileRepositoryDataSeeder : IDataSeeder {

		public async Task SeedDataAsync(DAOContext context) {
			var repository = (await context.FileRepositoryDAORepository.GetByTypeAsync(Shared.FileRepositoryType.DataBase)).Data.FirstOrDefault();
			await context.FileResourceRepository.BulkUpdateDbFileResource(repository.Id);
		}
	}

}
