/*
 * Seeds a built-in "Server" asset type into the horizon identified by the context's DralaDexId,
 * together with the form fields and grid views that belong to it. The type's Id is generated in
 * memory first, so every later row can reference it before anything is saved. Twelve attribute ids
 * are then looked up by system code and turned into form-attribute rows. Three predefined grid
 * views filtered to the new type are added after them. One CommitAsync call at the end follows all
 * of these adds. The local functions at the bottom capture the same context, so every row they
 * build carries its DralaDexId.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// IDataSeeder implementation whose only member, SeedDataAsync, does all the work; the class
    /// itself holds no fields or state between calls.
    /// </summary>
    public class AssetCITypeAddNewServerTypeDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Every Id comes from Guid.NewGuid() on each call, not from a fixed value, so each run
        /// builds a separate set of rows rather than reusing earlier ones.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Name and FullPathName are built with the same resource-key pattern and identical
            // texts, which matches a type with no parent: its full path is just its own name.
            var serverTypeDef = new AssetCIType()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = Shared.AssetManagement.SystemAssetCITypeCode.Server,
                Name = Domain.Entities.Translations.Translation.Create(
                    "AssetCIType_Server_Name",
                    "Server",
                    "Serwer",
                    "Server",
                    "Servidor"
                ),
                FullPathName = Domain.Entities.Translations.Translation.Create(
                    "AssetCIType_Server_FullPathName",
                    "Server",
                    "Serwer",
                    "Server",
                    "Servidor"
                ),
                Icon = "fad fa-laptop"
            };

            // A null ParentId makes this a top-level type. UserDefined set to false marks it as
            // system-provided rather than created by a user.
            serverTypeDef.ParentId = null;
            serverTypeDef.UserDefined = false;
            serverTypeDef.AwailableForAssetCI = 2;

            // The type row is added before the form attributes and views that point at it through
            // serverTypeDef.Id. All of these rows are saved together by the CommitAsync call at
            // the end.
            await context.AssetCITypesRepository.AddAsync(serverTypeDef);


            // The lookups are awaited one after another and must all finish before any form row is
            // built. Each result is read through .Value below, so a system code that resolves to
            // no attribute makes that .Value throw InvalidOperationException. In that case the
            // method stops before CommitAsync is reached.
            var orgStructureAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetOrganizationalStructure);
            var locStructureAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetLocationStructure);
            var inventoryNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetInventoryNo);
            var nameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetName);
            var vendorAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetVendor);
            var serialNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetSerialNo);
            var modelAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetModel);
            var stateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetState);
            var descriptionAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetDescription);
            var invoiceNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseInvoiceNo);
            var purchaseDateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseDate);
            var grossAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseGrossValue);

            // The orderIndex values run from 0 to 11 in section 1 and set the field order on the
            // form, not the order of the lookups above. For example, serial number comes at 4 and
            // vendor at 5, although vendor is looked up first. Only the organizational structure
            // field passes required: true; every other field keeps the default of false.
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, orgStructureAttributeId.Value, 0, "AssetOrganizationalStructure", required: true));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, locStructureAttributeId.Value, 1, "AssetLocationStructure"));

            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, inventoryNoAttributeId.Value, 2, "AssetInventoryNo"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, nameAttributeId.Value, 3, "AssetName"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, serialNoAttributeId.Value, 4, "AssetSerialNo"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, vendorAttributeId.Value, 5, "AssetVendor"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, modelAttributeId.Value, 6, "AssetModel"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, stateAttributeId.Value, 7, "AssetState"));

            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, invoiceNoAttributeId.Value, 8, "AssetPurchaseInvoiceNo"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, purchaseDateAttributeId.Value, 9, "AssetPurchaseDate"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, grossAttributeId.Value, 10, "AssetPurchaseGrossValue"));

            await context.AssetCITypeFormAttributeRepository.AddAsync(PredefinedAssetCIForm(serverTypeDef.Id, descriptionAttributeId.Value, 11, "AssetDescription"));
            // Three views are attached to the new type: an agent-and-user asset grid named "Server
            // template", a user-only asset grid named "Server client template", and an agent-only
            // configuration-item grid named just "Server".
            await context.UIViewDefinition.AddAsync(PredefinedAssetTypeAgentUIView("Server", serverTypeDef.Id));
            await context.UIViewDefinition.AddAsync(PredefinedAssetTypeClientUIView("Server", serverTypeDef.Id));

            await context.UIViewDefinition.AddAsync(PredefinedCITypeAgentUIView("Server", serverTypeDef.Id));

            // CommitAsync is called once, after every row has been added, so nothing above is
            // written on its own before this point.
            await context.CommitAsync();

            #region Predefined Data

            // Builds one form-attribute row without saving it; the caller passes the result to
            // AddAsync. The doubled braces in the interpolated Label are escapes. For atributeName
            // "AssetName", the label becomes the literal text
            // #{AttributeDefinition_AssetName_Label}, which is a reference to a label key rather
            // than display text.
            AssetCITypeFormAttribute PredefinedAssetCIForm(Guid assetCITypeId, Guid attributeId, int orderIndex, string atributeName, bool required = false)
            {

                var model = new AssetCITypeFormAttribute()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    AssetCITypeId = assetCITypeId,
                    AttributeId = attributeId,
                    LayoutSectionNumber = 1,
                    LayoutOrderIndex = orderIndex,
                    AttributeRequired = required,
                    Label = $"#{{AttributeDefinition_{atributeName}_Label}}",
                };
                return model;
            }
            // Builds the asset grid view shown to both agents and users. DefaultCode and the data
            // filter both point at the given type id, so the view is tied to that type. The
            // filter's AssetTypeIds holds only that one id, and its text form comes from
            // GetFormattedString.
            Domain.Entities.UserConfiguration.UIViewDefinition PredefinedAssetTypeAgentUIView(string name, Guid assetTypeId)
            {
                var uivd = new Domain.Entities.UserConfiguration.UIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = $"{name} template",
                    ViewType = Shared.UIViewType.Grid,
                    ViewCode = Shared.HorizonGridKey.GridAssets,
                    DefaultCode = assetTypeId,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = true,
                    IsUser = true,
                    UIConfigurations = [new Domain.Entities.UserConfiguration.UIConfiguration
                    {
                        // Each nested configuration and filter gets its own fresh id and the same
                        // DralaDexId as its parent view, keeping every seeded row in the
                        // context's horizon.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = Shared.HorizonGridKey.GridAssets,
                        Value = BusinessLogic.Common.Models.DataSeeding.BaseUIViewData.UIViewConfigurationAssetType
                    }],
                    UIViewDataFilters = [new Domain.Entities.UserConfiguration.UIViewDataFilter
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "AssetDataFilter",
                        Value = new Shared.DataFilters.AssetDataFilter
                        {
                            AssetTypeIds = [assetTypeId],
                        }.GetFormattedString()
                    }]
                };
                return uivd;
            }
            // Same shape as PredefinedAssetTypeAgentUIView, but IsAgent is false and the grid
            // configuration comes from BaseUIViewData.UIViwConfigurationAssetClient. Its name ends
            // in " client template", which keeps it apart from the agent view created for the same
            // type.
            Domain.Entities.UserConfiguration.UIViewDefinition PredefinedAssetTypeClientUIView(string name, Guid assetTypeId)
            {
                var uivd = new Domain.Entities.UserConfiguration.UIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = $"{name} client template",
                    ViewType = Shared.UIViewType.Grid,
                    ViewCode = Shared.HorizonGridKey.GridAssets,
                    DefaultCode = assetTypeId,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = false,
                    IsUser = true,
                    UIConfigurations = [new Domain.Entities.UserConfiguration.UIConfiguration
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = Shared.HorizonGridKey.GridAssets,
                        Value = BusinessLogic.Common.Models.DataSeeding.BaseUIViewData.UIViwConfigurationAssetClient
                    }],
                    UIViewDataFilters = [new Domain.Entities.UserConfiguration.UIViewDataFilter
                    {
                        // The filter is built exactly as in the agent view. Both asset views
                        // therefore limit rows to the single type passed in and differ only in
                        // flags, name and grid configuration.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "AssetDataFilter",
                        Value = new Shared.DataFilters.AssetDataFilter
                        {
                            AssetTypeIds = [assetTypeId],
                        }.GetFormattedString()
                    }]
                };
                return uivd;
            }
            // Builds the agent-only view on the configuration-items grid rather than the assets
            // grid: IsAgent is true and IsUser is false. Its filter is a CIDataFilter keyed
            // "CIDataFilter" whose CiTypeIds holds just ciTypeId. The caller passes the same
            // Server type id here that it uses for the two asset views.
            Domain.Entities.UserConfiguration.UIViewDefinition PredefinedCITypeAgentUIView(string name, Guid ciTypeId)
            {
                var uivd = new Domain.Entities.UserConfiguration.UIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    ViewType = Shared.UIViewType.Grid,
                    ViewCode = Shared.HorizonGridKey.GridConfigurationItems,
                    DefaultCode = ciTypeId,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = true,
                    IsUser = false,
                    UIConfigurations = [new Domain.Entities.UserConfiguration.UIConfiguration
                    {
                        // The configuration key matches the view's ViewCode,
                        // GridConfigurationItems, in the same way that both asset views pair
                        // GridAssets with a GridAssets configuration.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = Shared.HorizonGridKey.GridConfigurationItems,
                        Value = BusinessLogic.Common.Models.DataSeeding.BaseUIViewData.UIViewConfigurationCITypeDefault
                    }],
                    UIViewDataFilters = [new Domain.Entities.UserConfiguration.UIViewDataFilter
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "CIDataFilter",
                        Value = new Shared.DataFilters.CIDataFilter
                        {
                            CiTypeIds = [ciTypeId],
                        }.GetFormattedString()
                    }]
                };
                return uivd;
            }


            #endregion
        }

    }
}
