/*
 * A seeding step whose SeedDataAsync completes without touching the given context.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class UpdateProtocolsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
        }
    }
}
