/*
 * Adds one system rule action type for setting an asset's color, tied to the asset management
 * module and the Asset business object, with English, Polish, German and Spanish names, and
 * commits it at once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <inheritdoc />
public class RuleActionTypSetAssetColorDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // The value 7000 is passed only as the order index; the action code comes from the enum
        // member.
        var codeId = 7000;
        var newRuleActionType = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId,
            actName: RuleActionTypeEnum.SetAssetColor.ToString(),
            actCode: RuleActionTypeEnum.SetAssetColor,
            module: MHModule.AssetManagement,
            businessObject: BusinessObjectType.Asset,
            nameEn: "Set asset color",
            namePl: "Ustaw kolor zasobu",
            nameDe: "Asset-Farbe festlegen",
            nameEs: "Establecer color del activo",
            orderIndex: codeId,
            hidden: false);

        await context.RuleActionTypeRepository.AddAsync(newRuleActionType);
        await context.CommitAsync();
    }
}
