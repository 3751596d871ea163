/*
 * Gives one shared new GUID as DefaultCode to the default, non-user-defined asset grid views that
 * have no DefaultCode, and commits the edits.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Sets th <see cref="UIViewDefinition.DefaultCode"/> to a new guid on the initial <see cref="UIViewDefinition"/> for the asset grid
    /// </summary>
    public class SetDefaultCodeOnDefaultAssetClientTemplateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Keeps only views that are default, not user defined and have no DefaultCode, so a
            // second run finds nothing to change.
            var uiViews = (await context.UIViewDefinition.GetByViewCode(
                        HorizonGridKey.GridAssets,
                        new DataQuery())).Data.Where(code => code.IsDefault && !code.IsUserDefined && !code.DefaultCode.HasValue).ToList();
            // One GUID is created per run, so if several views match they all get the same code.
            Guid newDefaultCode = Guid.NewGuid();
            foreach (var uiView in uiViews)
            {
                if (!uiView.DefaultCode.HasValue)
                {
                    uiView.DefaultCode = newDefaultCode;
                    await context.UIViewDefinition.EditAsync(uiView);
                }
            }
            await context.CommitAsync();
        }
    }
}
