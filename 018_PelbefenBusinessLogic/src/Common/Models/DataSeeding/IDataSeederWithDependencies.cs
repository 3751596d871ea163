/*
 * Extends the seeder contract with an IServiceProvider overload; the base SeedDataAsync forwards
 * to it.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public interface IDataSeederWithDependencies : IDataSeeder
    {
        Task SeedDataAsync(DAOContext context, IServiceProvider serviceProvider);

        Task IDataSeeder.SeedDataAsync(DAOContext context)
        {
            // Called through IDataSeeder, implementations receive a null provider.
            return SeedDataAsync(context, null);
        }
    }
}
