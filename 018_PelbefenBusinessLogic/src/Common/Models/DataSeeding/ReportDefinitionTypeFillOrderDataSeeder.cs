/*
 * Implements IDataSeeder with an empty SeedDataAsync that awaits nothing and touches no data, so
 * running it completes at once without reading or writing.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportDefinitionTypeFillOrderDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
    }
}
