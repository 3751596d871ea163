/*
 * Seeds the asset-management action type that sets a dictionary attribute value. It is bound to
 * the Asset business object, has names in seven languages and has sort position 6500. The entity
 * is always built, but it is added only when the repository reports no row for its enum code, so
 * rerunning the seeder adds nothing.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetAssetDictionaryAttributeValueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var action = RuleActionType.CreateSystem(
                context.DralaDexId,
                "SetAssetDictionaryAttributeValue",
                RuleActionTypeEnum.SetAssetDictionaryAttributeValue,
                MHModule.AssetManagement,
                BusinessObjectType.Asset,
                "Set dictionary attribute value",
                "Ustaw wartość atrybutu słownikowego",
                "Wert des Wörterbuchattributs festlegen",
                "Establecer el valor del atributo del diccionario",
                "Définir la valeur d'un attribut de dictionnaire",
                "Đặt giá trị thuộc tính từ điển",
                "Woordenboekattribuutwaarde instellen",
                6500,
                false);

            // CommitAsync runs on both branches, so the existing-row case still ends in a commit.
            if (await context.RuleActionTypeRepository.Exists(RuleActionTypeEnum.SetAssetDictionaryAttributeValue) == false)
            {
                await context.RuleActionTypeRepository.AddAsync(action);
            }

            await context.CommitAsync();
        }
    }
}
