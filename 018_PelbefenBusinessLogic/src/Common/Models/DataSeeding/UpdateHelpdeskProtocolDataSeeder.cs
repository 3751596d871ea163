/*
 * A seeding step whose SeedDataAsync completes without reading or changing anything in the given
 * context.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UpdateHelpdeskProtocolDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
    }
}
