/*
 * A seeding step that only builds a PersonRoleMarkingService over the given context and awaits its
 * Synchronize call.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UpdateIsAgentDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await new PersonRoleMarkingService(context).Synchronize();
    }
}
