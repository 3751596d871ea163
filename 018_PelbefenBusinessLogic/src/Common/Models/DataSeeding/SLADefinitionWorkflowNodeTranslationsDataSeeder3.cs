/*
 * Runs the SLA definition and workflow node translation migration again under its own seeder type,
 * by delegating to a new instance.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class SLADefinitionWorkflowNodeTranslationsDataSeeder3 : IDataSeeder
{
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        var seeder = new SLADefinitionWorkflowNodeTranslationsDataSeeder();
        await seeder.SeedDataAsync(context);
    }
}
