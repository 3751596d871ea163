/*
 * Runs FileResourceAddMissingFileRepositoryDataSeeder again as a separate seeder class, with the
 * same context.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding {


	public class FileResourceAddMissingFileRepositoryDataSeeder2 : IDataSeeder {

		public async Task SeedDataAsync(DAOContext context) {
			await (new FileResourceAddMissingFileRepositoryDataSeeder().SeedDataAsync(context));
		}
	}

}
