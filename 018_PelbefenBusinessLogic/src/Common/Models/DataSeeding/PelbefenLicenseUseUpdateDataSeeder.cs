/*
 * Implements IDataSeeder with a body that reads nothing, writes nothing and never calls
 * CommitAsync.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PelbefenLicenseUseUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
        }
    }
}
