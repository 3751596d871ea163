/*
 * Seeds a pair of asset-management action types: one sets an asset location structure and one
 * removes it. They use codes 131 and 132 and sort positions 5825 and 5925. Both are built by the
 * local CreateAction, queued on the repository in that order and persisted by a single
 * CommitAsync, with no existence check.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetRemoveAssetLocationStructureDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The 100-point gap between 5825 and 5925 places the remove action after the set
            // action when sorted by order index.
            var action1 = CreateAction("SetAssetLocationStructure", 131, MHModule.AssetManagement, "Set asset location structure", "Ustaw strukturę lokalizacyjną zasobu", "Festlegen der Asset-Standortstruktur", "Establecer la estructura de ubicación del activo", 5825, false);
            var action2 = CreateAction("RemoveAssetLocationStructure", 132, MHModule.AssetManagement, "Remove asset location structure", "Usuń strukturę lokalizacyjną zasobu", "Asset-Standortstruktur entfernen", "Eliminar la estructura de ubicación del activo", 5925, false);

            await context.RuleActionTypeRepository.AddAsync(action1);
            await context.RuleActionTypeRepository.AddAsync(action2);

            // save
            await context.CommitAsync();

            // Builds a RuleActionType with a fresh Guid and the captured context's DralaDexId, and
            // sets no BusinessObject. The translation key is "RuleActionType_Name_" plus the code,
            // giving "RuleActionType_Name_131" and "RuleActionType_Name_132" here.
            RuleActionType CreateAction(string name, int code, MHModule module, string en, string pl, string de, string es, decimal orderIndex, bool hidden)
            {
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = name,
                    ActionCode = code,
                    Module = module,
                    OrderIndex = orderIndex,
                    Hidden = hidden,
                    Name = Translation.CreateSystem("RuleActionType_Name_" + code, en, pl, de, es),
                };
            }
        }
    }
}
