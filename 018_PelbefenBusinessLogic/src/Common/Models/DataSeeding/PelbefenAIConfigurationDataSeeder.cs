/*
 * Stores the AI provider name and a model under two configuration keys, then commits. The model
 * string comes from LLMModelCatalog for the Google provider.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AI;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PelbefenAIConfigurationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.Configuration.AddOrUpdateConfiguration("PelbefenAI_Provider", LLMProvider.Google.ToString());
            await context.Configuration.AddOrUpdateConfiguration("PelbefenAI_Model", LLMModelCatalog.Get(LLMProvider.Google, 4));

            await context.CommitAsync();
        }
    }
}
