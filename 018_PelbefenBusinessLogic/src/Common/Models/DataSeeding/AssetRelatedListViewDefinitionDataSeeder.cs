/*
 * Seeds the default grid views for the related child and related parent asset lists. SeedDataAsync
 * builds one UIViewDefinition per view code through GetUIViewDefinitionForRelatedListViewCode,
 * adds both, and commits them together. Each definition carries a single UIConfiguration holding
 * the shared related-asset-list layout from BaseUIViewData.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    #region Using Directives

    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models.UserSettings;
    using Pelbefen.Domain.Entities.UserConfiguration;
    using Pelbefen.Shared;

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    ///   UI views related to Asset Related Child/Parent asset lists.
    /// </summary>
    public class AssetRelatedListViewDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var childView = GetUIViewDefinitionForRelatedListViewCode("GridRelatedChildAssetList", context);
            var parentView = GetUIViewDefinitionForRelatedListViewCode("GridRelatedParentAssetList", context);

            await context.UIViewDefinition.AddAsync (childView);
            await context.UIViewDefinition.AddAsync (parentView);

            await context.CommitAsync ();
        }

        /// <summary>
        /// Although context defaults to null, callers must pass it, because both the view and its
        /// configuration read DralaDexId from it.
        /// </summary>
        private static UIViewDefinition GetUIViewDefinitionForRelatedListViewCode (string viewKeyCode, DAOContext context = null)
        {
            // Id and DefaultCode get fresh Guids on every call, so the two views never share them;
            // the flags mark each view as the predefined default for agents, not a user-defined or
            // user view.
            return new UIViewDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "Default template",
                ViewType = UIViewType.Grid,
                ViewCode = viewKeyCode,
                DefaultCode = Guid.NewGuid(),
                IsDefault = true,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                UIConfigurations = new List<UIConfiguration>
                {
                    new UIConfiguration
                    {
                        // The configuration Key repeats the view code, so the child view's single
                        // entry is keyed "GridRelatedChildAssetList" and the parent's
                        // "GridRelatedParentAssetList".
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = viewKeyCode,
                        Value = BaseUIViewData.UIViewConfigurationRelatedAssetList
                    }
                }
            };
        }
    }
}
