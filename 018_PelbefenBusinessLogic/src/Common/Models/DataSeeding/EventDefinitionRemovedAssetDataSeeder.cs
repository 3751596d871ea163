/*
 * Seeds one event definition for removing an asset under MHModule.AssetManagement, named in the
 * context's user language, then adds and commits it.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionRemovedAssetDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only the three languages checked below set the name. Others keep the empty initial
            // value.
            string name = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Removing asset";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Usunięcie zasobu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Asset wird entfernt";
            }
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.RemovedAsset, (int)MHModule.AssetManagement, name, context));
            await context.CommitAsync();
        }
        /// <summary>
        /// Builds the entity with a new Guid, the context's DralaDexId and an empty description. No
        /// business object is assigned here.
        /// </summary>
        private static EventDefinition CreateEventObject(int eventCode, int module, string name, DAOContext context) => new EventDefinition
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
