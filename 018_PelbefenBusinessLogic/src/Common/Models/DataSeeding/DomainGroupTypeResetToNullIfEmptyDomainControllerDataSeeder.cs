/*
 * Calls the user group repository to set the domain group type to null where the domain controller
 * is empty. The seeder adds no logic of its own.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class DomainGroupTypeResetToNullIfEmptyDomainControllerDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.UserGroupRepository.ResetDomainGroupTypeToNullIfEmptyDomainController();
        }
    }
}
