/*
 * Finds the Admin, mobile agent and Windows agent persons by first and last name and stamps each
 * one found with its SystemPersonCode. All three lookups run before any update. A person that is
 * not found is skipped without error. The second class reruns the same steps through a new
 * instance.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonSystemCodeUpdateDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var adminPersonId = await context.PersonDAORepository.GetPersonIdByFirstLastName("Admin", "Admin");
            var mobileAgentPersonId = await context.PersonDAORepository.GetPersonIdByFirstLastName("Mobile", "Agent");
            var windowsAgentPersonId = await context.PersonDAORepository.GetPersonIdByFirstLastName("Windows", "Agent");
            // HasValue guards each update; this class makes no commit call of its own.
            if (adminPersonId.HasValue)
            {
                await context.PersonDAORepository.SetSystemCode(adminPersonId.Value, SystemPersonCode.Admin);
            }

            if (mobileAgentPersonId.HasValue)
            {
                await context.PersonDAORepository.SetSystemCode(mobileAgentPersonId.Value, SystemPersonCode.MobileAgent);
            }

            if (windowsAgentPersonId.HasValue)
            {
                await context.PersonDAORepository.SetSystemCode(windowsAgentPersonId.Value, SystemPersonCode.WindowsAgent);
            }
        }
    }

    /// <summary>
    /// Holds no state and delegates to a fresh PersonSystemCodeUpdateDataSeeder, so running it
    /// repeats the same name lookups and SetSystemCode calls.
    /// </summary>
    public class PersonSystemCodeUpdateDataSeeder2: IDataSeeder
    {
        public Task SeedDataAsync(DAOContext context)
        {
            return new PersonSystemCodeUpdateDataSeeder().SeedDataAsync(context);
        }
    }
}
