/*
 * Loads all system attributes and marks every one of them as visible outside the form in a single
 * repository call, then commits.
 */
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EnableSystemAttributesVisibleOutsideFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var result = await context.AttributeDefinitionDAORepository.GetAllSystemAttributes();

            // The Ids are copied into an array, so an empty result passes an empty array.
            await context.AttributeDefinitionDAORepository.SetIsVisibleOutsideForm(true, result.Data.Select(x => x.Id).ToArray());

            await context.CommitAsync();
        }
    }
}
