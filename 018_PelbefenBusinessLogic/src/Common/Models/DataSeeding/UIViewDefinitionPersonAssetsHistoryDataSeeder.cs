/*
 * Adds one default predefined view for the GridPersonAssetsHistory grid, with a configuration
 * holding the base asset-history view data, and commits it straight away.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;

public class UIViewDefinitionPersonAssetsHistoryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The key passed here is used both as the view's ViewCode and as its configuration Key.
        var uiViewDefinitionPersonAssetHistoryGrid = createViewDefinition("GridPersonAssetsHistory", context);

        await context.UIViewDefinition.AddAsync(uiViewDefinitionPersonAssetHistoryGrid);
        await context.CommitAsync();
    }

    /// <summary>
    /// The view gets a fresh random DefaultCode and is marked as the default. It is visible to
    /// agents but not to users.
    /// </summary>
    private UIViewDefinition createViewDefinition(string key, DAOContext context)
    {
        var uiViewDefinitionPersonAssetHistoryGrid = new UIViewDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Default template",
            ViewType = Shared.UIViewType.Predefined,
            ViewCode = key,
            DefaultCode = Guid.NewGuid(),
            IsDefault = true,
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
                    Key = key,
                    Value = BaseUIViewData.UIViewConfigurationAssetHistory
                }
            }
        };
        return uiViewDefinitionPersonAssetHistoryGrid;
    }
}
