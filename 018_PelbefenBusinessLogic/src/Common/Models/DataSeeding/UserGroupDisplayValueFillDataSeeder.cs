/*
 * Completes immediately without reading or changing any data in the given context.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class UserGroupDisplayValueFillDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
        }
    }
}
