/*
 * Hands the whole job to the person repository's ResetDisplayValueToDefault, and no commit is made
 * here.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonDisplayValueSetDefaultDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.PersonDAORepository.ResetDisplayValueToDefault();
        }
    }
}
