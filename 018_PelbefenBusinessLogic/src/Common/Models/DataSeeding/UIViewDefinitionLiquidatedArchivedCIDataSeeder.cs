/*
 * Adds two predefined views to the configuration items grid, one filtered to liquidated CIs and
 * one to archived CIs, each with a serialized CIDataFilter. The view names are localized from the
 * context's user language. The helper builds each view, and SeedDataAsync adds both and commits
 * them in one step. The views are added without checking for existing ones.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

public class UIViewDefinitionLiquidatedArchivedCIDataSeeder : IDataSeeder
{
    /// <summary>
    /// The view names follow context.UserLanguage.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // English is the fallback: any language other than pl-PL or de-DE keeps "Liquidated" and
        // "Archived".
        string liquidatedViewName = "Liquidated";
        string archivedViewName = "Archived";
        if (context.UserLanguage == LanguageCode.PL_PL)
        {
            liquidatedViewName = "Zlikwidowane";
            archivedViewName = "Zarchiwizowane";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            liquidatedViewName = "Stillgelegt";
            archivedViewName = "Archiviert";
        }

        // For example, under de-DE the names become "Stillgelegt template" and "Archiviert
        // template". The two flag sets are opposites, so each view selects only one state.
        var liquidatedCIsView = createViewDefinitionForLiquidatedCIs(liquidatedViewName, UIViewDefinitionSystemCode.LiquidatedCIsView, context, isLiquidated: true, isArchived: false);
        var archivedCisView = createViewDefinitionForLiquidatedCIs(archivedViewName, UIViewDefinitionSystemCode.ArchivedCIs, context, isLiquidated: false, isArchived: true);

        await context.UIViewDefinition.AddAsync(liquidatedCIsView);
        await context.UIViewDefinition.AddAsync(archivedCisView);
        await context.CommitAsync();
    }

    /// <summary>
    /// ViewCode and the configuration Key are both HorizonGridKey.GridConfigurationItems.
    /// DefaultCode is the fixed system Guid passed in, and the view is not marked as default.
    /// </summary>
    private UIViewDefinition createViewDefinitionForLiquidatedCIs(string name, Guid defaultCode, DAOContext context, bool isLiquidated = false, bool isArchived = false)
    {
        var uiViewDefinition = new UIViewDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name + " template",
            ViewType = UIViewType.Predefined,
            ViewCode = HorizonGridKey.GridConfigurationItems,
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
                    Key = HorizonGridKey.GridConfigurationItems,
                    Value = BaseUIViewData.UIViewConfigurationAssetsDefault
                }
            },
            UIViewDataFilters = new List<UIViewDataFilter>()
            {
                new UIViewDataFilter
                {
                    // The filter is keyed by the type name "CIDataFilter" and stored as the string
                    // from GetFormattedString.
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = nameof(CIDataFilter),
                    Value = new CIDataFilter()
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
