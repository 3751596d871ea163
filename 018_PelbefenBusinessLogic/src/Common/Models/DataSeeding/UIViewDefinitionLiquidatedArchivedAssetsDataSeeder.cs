/*
 * Adds two predefined views to the assets grid, one filtered to liquidated assets and one to
 * archived assets. Both carry the default assets grid configuration and an AssetDataFilter stored
 * as a formatted string. The helper builds each view, and SeedDataAsync adds both and commits them
 * together. The views are added without checking for existing ones.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

public class UIViewDefinitionLiquidatedArchivedAssetsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The flags are opposite for each view: the liquidated view gets IsLiquidated true and
        // IsArchived false, and the archived view gets the reverse. The name passed in becomes,
        // for example, "Zlikwidowane template".
        var uiViewDefinitionLiquidated = createViewDefinitionForLiquidatedAssets("Zlikwidowane", UIViewDefinitionSystemCode.LiquidatedAssetsView, context, isLiquidated: true, isArchived: false);
        var archivedAssetsView = createViewDefinitionForLiquidatedAssets("Zarchiwizowane", UIViewDefinitionSystemCode.ArchivedAssets, context, isLiquidated: false, isArchived: true);

        await context.UIViewDefinition.AddAsync(uiViewDefinitionLiquidated);
        await context.UIViewDefinition.AddAsync(archivedAssetsView);
        await context.CommitAsync();
    }

    /// <summary>
    /// The defaultCode argument is a system code from UIViewDefinitionSystemCode, so each view is
    /// identified by a fixed Guid instead of a random one. IsDefault is false for both views. Only
    /// the record Ids are new Guids.
    /// </summary>
    private UIViewDefinition createViewDefinitionForLiquidatedAssets(string name, Guid defaultCode, DAOContext context, bool isLiquidated = false, bool isArchived = false)
    {
        var uiViewDefinition = new UIViewDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name + " template",
            ViewType = UIViewType.Predefined,
            ViewCode = HorizonGridKey.GridAssets,
            DefaultCode = defaultCode,
            IsDefault = false,
            IsUserDefined = false,
            IsPredefined = true,
            IsAgent = true,
            IsUser = false,
            UIConfigurations = new List<UIConfiguration>()
            {
                new UIConfiguration
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = HorizonGridKey.GridAssets,
                    Value = BaseUIViewData.UIViewConfigurationAssetsDefault
                }
            },
            UIViewDataFilters = new List<UIViewDataFilter>()
            {
                new UIViewDataFilter
                {
                    // The filter is stored as the string from GetFormattedString under the key
                    // "AssetDataFilter", which comes from nameof.
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = nameof(AssetDataFilter),
                    Value = new AssetDataFilter()
                    {
                        IsLiquidated = isLiquidated,
                        IsArchived = isArchived
                    }.GetFormattedString()
                }
            }
        };
        return uiViewDefinition;
    }
}
