/*
 * Calls the domain controller repository to reset display values to their defaults. The seeder
 * itself has no other logic.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class DomainControllerSetDefaultDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.DomainControllerRepository.ResetDisplayValueToDefault();
        }
    }
}
