/*
 * Adds one event definition, code 80 in module 3, named for the user's language, and commits it.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionUpdatedAssetNameDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The three language checks are separate ifs rather than an else chain. Since they
            // test distinct values, at most one assigns, and any other language leaves the name
            // empty.
            var assetUpdateName = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                assetUpdateName = "Updating asset name";
            }

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                assetUpdateName = "Aktualizacja nazwy zasobu";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                assetUpdateName = "Aktualisieren des Asset-Namens";
            }
            
            // The definition is added without first checking whether code 80 already exists, then
            // saved by the commit that follows.
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(80, 3, assetUpdateName, context));

            await context.CommitAsync();
        }

        /// <summary>
        /// Builds a new event definition with a fresh Id, the current DralaDexId and an empty
        /// description.
        /// </summary>
        private static EventDefinition createEventDefinition(int eventCode, int module, string name, DAOContext context)
        {
            return new EventDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = string.Empty
            };
        }
    }
}
