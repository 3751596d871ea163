/*
 * The access check runs first. The asset is then loaded with its related data, and the asset
 * type's form is resolved into attribute rows, with optional standard fields added. Grids follow,
 * each one passed through InitializedGridReport with a view definition id chosen by the caller.
 * Both a denied user and a missing asset produce null, so the caller handles them the same way.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController
{
    /// <summary>
    /// Builds the asset details page: the asset with its form attributes as display rows, its CI
    /// relations, protocols, history, agent scan grids and related assets. Returns null when the
    /// asset does not exist or the user has no read access to it.
    /// </summary>
    private async Task<AssetDetailsVM?> GetAssetDetail(Guid id, Guid? viewDefinitionAssetHistoryGrid, Guid? viewDefinitionProcessorGrid, Guid? viewDefinitionMemoryGrid, Guid? viewDefinitionOsGrid, Guid? viewDefinitionArpGrid, Guid? viewDefinitionFilesGrid, Guid? viewDefinitionBiosGrid, Guid? viewDefinitionDiskDrivesGrid, Guid? viewDefinitionMotherboardGrid, Guid? viewDefinitionNetworkAdapterGrid, Guid? viewDefinitionVideoControllerGrid, Guid? viewDefinitionMonitorGrid, Guid? viewDefinitionRelatedChildAssetListGrid, Guid? viewDefinitionRelatedParentAssetListGrid)
    {
        // Access is checked before the asset is loaded, so a denied user gets an error
        // notification and the asset is never fetched.
        if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Read))
        {
            await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ApiClient.Client.ResultMessageLevel.Error);
            return null;
        }

        // Each With call adds related data to the single GetAsync request, and the form rows and
        // the mapped AssetVM read from that data.
        var item = await apiContext.Assets.WithOrganizationalStructure().WithLocationStructure().WithAttributeValuesAndDefinitions().WithAssetType().WithOrganization().WithDistributorOrganization().WithGuarantors().WithUsedBy().WithManagedBy().WithProduct().WithFileAttachments().GetAsync(id);
        if (item == null)
        {
            return null;
        }

        // The attribute rows follow the asset type's form, with the standard fields the
        // configuration asks for added when the form does not place them.
        var form = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery { AssetCITypeId = item.AssetTypeId }))?.Content?.FirstOrDefault();
        // When the type has no form, the list stays empty, and the only rows are the standard
        // fields added below. Otherwise only attributes whose business object is Asset are kept.
        var formAttributes = form == null
            ? new List<DTO.Core.FormAttribute.FormAttributeDto>()
            : (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(form.Id)).Where(x => x.Attribute.BusinessObject == BusinessObjectType.Asset).ToList();
        var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
        // The current user must have a GetDralaDexId value here, because .Value is taken directly.
        var assetFormVM = new AssetFormVM(formAttributes, item, dictionaries, mapper, User.GetDralaDexId()!.Value);

        var attributeDefinitions = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.CmdbAsset);
        var assetConf = await apiContext.Configuration.GetSection<AssetsGeneralConfigurationDto>("assets_general");
        // Each standard field is added only when the assets_general section turns it on and the
        // form does not already include that system attribute, so no field appears twice.
        if (assetConf.ShowAssetUsedByInAssetDetails && !assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy))
        {
            assetFormVM.UpdateAttribute(item, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetUsedBy), -1, -2, mapper);
        }
        if (assetConf.ShowAssetManagedByInAssetDetails && !assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy))
        {
            assetFormVM.UpdateAttribute(item, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManagedBy), -1, -3, mapper);
        }
        if (assetConf.ShowAssetInventoryNoInAssetDetails && !assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo))
        {
            assetFormVM.UpdateAttribute(item, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo), -1, -1, mapper);
        }
        // Translation runs after the standard fields are added, so their labels are translated
        // before they are copied into rows.
        await assetFormVM.Translate(translationService);

        // Rows are sorted by section and then by order, and a row counts as on the form only when
        // its section is zero or more. A row in section -1 therefore sorts ahead of section 0 rows
        // and gets ExistsOnForm false.
        var vm = new AssetDetailsVM
        {
            Asset = mapper.Map<AssetVM>(item),
            AssetAttributes = assetFormVM.Attributes
                .OrderBy(x => x.LayoutSectionNumber)
                .ThenBy(x => x.LayoutOrderIndex)
                .Select(x => new AssetAttributeVM
                {
                    Label = x.Label,
                    StringValue = x.GetValueToString(),
                    ToolTip = x.Attribute?.ToolTip,
                    AttributeControlType = x.Attribute?.ControlTypeId,
                    FormAttributeTabId = x.FormAttributeTabId,
                    ExistsOnForm = x.LayoutSectionNumber >= 0
                })
                .ToList()
        };

        // The relation grid and the CI type id exist only for assets linked to a configuration
        // item. The edit, delete and disable buttons each follow their own permission.
        if (item.ConfigurationItemId.HasValue)
        {
            var ciTypeId = await apiContext.ConfigurationItems.GetConfigurationItemTypeId(item.ConfigurationItemId.Value);
            var relationGrid = new CIRelationGridVM(ciTypeId, item.ConfigurationItemId.Value)
            {
                CrudEditEnabled = User.HasPermission(PermissionCode.PossibilityToEditCIRelation),
                CrudDeleteEnabled = User.HasPermission(PermissionCode.PossibilityToRemoveCIRelation),
                CrudDisableEnabled = User.HasPermission(PermissionCode.PossibilityToDisableCIRelation)
            };
            vm.CIRelationGrid = await InitializedGridReport(relationGrid);
            vm.Asset.ConfigurationItemTypeId = ciTypeId;
        }

        // The protocols and history grids are always built. Full protocol access comes from the
        // FullAccessToAssetProtocols permission.
        vm.ProtocolsGrid = await InitializedGridReport(new AssetProtocolGridVM(id, User.HasPermission(PermissionCode.FullAccessToAssetProtocols)));
        vm.AssetHistoryGrid = await InitializedGridReport(new AssetHistoryGridVM(id, sharedLocalizer), viewDefinitionAssetHistoryGrid);

        // Scan grids are built only for assets with an agent; they read the agent from the page.
        if (vm.Asset.AgentId != null)
        {
            // The grids are awaited one after another, and each gets its own view definition id.
            // For assets without an agent, Hardware and SoftwareGrids are left unset.
            vm.Hardware = new ScanHardwareVM
            {
                AgentScanWindowsProcessorGrid = await InitializedGridReport(new AgentScanWindowsProcessorGridVM { AutoFill = true }, viewDefinitionProcessorGrid),
                AgentScanWindowsMemoryGrid = await InitializedGridReport(new AgentScanWindowsPhysicalMemoryGridVM { AutoFill = true }, viewDefinitionMemoryGrid),
                AgentScanWindowsOperatingSystemGrid = await InitializedGridReport(new AgentScanWindowsOperatingSystemGridVM { AutoFill = true }, viewDefinitionOsGrid),
                AgentScanWindowsBiosGrid = await InitializedGridReport(new AgentScanWindowsBiosGridVM { AutoFill = true }, viewDefinitionBiosGrid),
                AgentScanWindowsDiskDriveGrid = await InitializedGridReport(new AgentScanWindowsDiskDriveGridVM { AutoFill = true }, viewDefinitionDiskDrivesGrid),
                AgentScanWindowsMotherboardGrid = await InitializedGridReport(new AgentScanWindowsMotherboardGridVM { AutoFill = true }, viewDefinitionMotherboardGrid),
                AgentScanWindowsNetworkAdapterGrid = await InitializedGridReport(new AgentScanWindowsNetworkAdapterGridVM { AutoFill = true }, viewDefinitionNetworkAdapterGrid),
                AgentScanWindowsVideoControllerGrid = await InitializedGridReport(new AgentScanWindowsVideoControllerGridVM { AutoFill = true }, viewDefinitionVideoControllerGrid),
                AgentScanWindowsMonitorGrid = await InitializedGridReport(new AgentScanWindowsMonitorGridVM { AutoFill = true }, viewDefinitionMonitorGrid)
            };
            vm.SoftwareGrids = new ScanSoftwareGridsVM
            {
                GridScanArpAgent = await InitializedGridReport(new ScanArpAgentGridVM { AutoFill = true }, viewDefinitionArpGrid),
                GridScanFilesAgent = await InitializedGridReport(new ScanFilesAgentGridVM { AutoFill = true }, viewDefinitionFilesGrid)
            };
        }

        // Child assets are those whose parent is this asset, and parent assets the reverse.
        var relationAttributes = (await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset)).ToList();
        // These relation grids use attribute definitions for BusinessObjectType.Asset, unlike the
        // CmdbAsset definitions read earlier for the standard fields.
        var relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
        // The child grid is filtered by parentAssetId set to this asset, and the parent grid by
        // childAssetId set to this asset.
        vm.ChildAssetsGrid = new AssetGridVM(User.IsAgent(), "GridRelatedChildAssetList", autofill: true, parentAssetId: id);
        await vm.ChildAssetsGrid.Initialize(apiContext, relationAttributes, relationTypes, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);
        vm.ParentAssetsGrid = new AssetGridVM(User.IsAgent(), "GridRelatedParentAssetList", autofill: true, childAssetId: id);
        await vm.ParentAssetsGrid.Initialize(apiContext, relationAttributes, relationTypes, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);
        // Initialize must run before the report step, and the object returned by
        // InitializedGridReport replaces the property, so the page receives that returned
        // instance.
        vm.ChildAssetsGrid = await InitializedGridReport(vm.ChildAssetsGrid, viewDefinitionRelatedChildAssetListGrid);
        vm.ParentAssetsGrid = await InitializedGridReport(vm.ParentAssetsGrid, viewDefinitionRelatedParentAssetListGrid);

        return vm;
    }
}
