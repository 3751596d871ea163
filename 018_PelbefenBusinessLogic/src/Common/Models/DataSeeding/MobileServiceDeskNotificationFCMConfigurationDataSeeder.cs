/*
 * Implements IDataSeeder with an empty async method, so running it completes without touching the
 * context.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MobileServiceDeskNotificationFCMConfigurationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
        }
    }
}
