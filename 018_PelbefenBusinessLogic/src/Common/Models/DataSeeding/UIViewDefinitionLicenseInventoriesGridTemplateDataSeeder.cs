/*
 * Creates the default predefined view for the LicenseInventoriesGrid grid, with one UI
 * configuration that holds the base license inventories grid data, but only when no view with that
 * code already exists. Because of the check, later runs write nothing.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;

public class UIViewDefinitionLicenseInventoriesGridTemplateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The same string serves as the view's ViewCode and as the configuration's Key.
        string viewCode = "LicenseInventoriesGrid";
        if (!await context.UIViewDefinition.ExistsView(viewCode))
        {
            // DefaultCode gets a fresh Guid, so it is not the same from one database to another.
            // The view is marked as the default and is visible to agents but not to users.
            var uiViewDefinitionLicenseInventoriesGrid = new UIViewDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "Default template",
                ViewType = Shared.UIViewType.Predefined,
                ViewCode = viewCode,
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
                        Key = viewCode,
                        Value = BaseUIViewData.UIViewConfigurationGrid_LicenseInventories
                    }
                }
            };

            await context.UIViewDefinition.AddAsync(uiViewDefinitionLicenseInventoriesGrid);
            // The commit happens only inside the branch, so nothing is saved when the view already
            // exists.
            await context.CommitAsync();
        }
    }
}
