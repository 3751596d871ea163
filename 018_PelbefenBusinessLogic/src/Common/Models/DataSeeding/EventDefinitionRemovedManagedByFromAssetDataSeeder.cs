/*
 * Seeds the asset management event definition for unassigning a manager from an asset, tied to
 * BusinessObjectType.Asset. It skips the write and the commit when ExistsByCode reports that code
 * as already present. The localized name is picked first and is used only when the check lets the
 * write through.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class EventDefinitionRemovedManagedByFromAssetDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string name = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Unassigning a manager from an asset";
            }

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Usunięcie przypisania zarządzającego do zasobu";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Abberufung eines Managers von einem Vermögenswert";
            }

            // The existence check comes before any write, so a repeated run neither adds a
            // duplicate nor commits.
            bool exists = await context.EventDefinitionRepository.ExistsByCode((int)EventType.RemovedManagedByFromAsset);

            if (!exists)
            {
                // CreateSystem receives the EventType, MHModule and BusinessObjectType enums
                // directly, whereas some seeders cast them to int for a private factory.
                var eventDefinition = EventDefinition.CreateSystem(
                    draladexId: context.DralaDexId,
                    eventCode: EventType.RemovedManagedByFromAsset,
                    module: MHModule.AssetManagement,
                    businessObject: BusinessObjectType.Asset,
                    name: name,
                    description: string.Empty
                );

                await context.EventDefinitionRepository.AddAsync(eventDefinition);
                await context.CommitAsync();
            }
        }
    }
}
