/*
 * Builds the asset details page. It first turns away agent users and users without read access to
 * the asset. It then loads the asset with its related data and builds the configuration-item form
 * attributes for its asset type. Used-by, managed-by and inventory-number attributes are refreshed
 * when configuration enables them. The attributes are translated, projected into AssetDetailsVM,
 * and the CI-relation, protocol, agent scan and related-asset grids are set up. It relies on
 * members shared across the partial controller: apiContext, mapper, the localizers,
 * translationService, the viewDefinition fields and InitializedGridReport.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using static Pelbefen.Web.Console.Models.Settings.DirectoryDefinition.DictionaryDefinitionVM;

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController :
    FileUploadController
{
    /// <summary>
    /// Access checks come before any asset data is requested, so a rejected user causes no further
    /// API calls.
    /// </summary>
    public async Task<IActionResult> Details(Guid id)
    {
        // Agent users are redirected before the per-asset access lookup runs.
        if (User.IsAgent())
        {
            return await InvalidUserProfilePermissionRedirectAsync();
        }

        // Read access is checked for this specific asset id, not just the user's role; on failure
        // the user sees an error notification and is then redirected.
        if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Read))
        {
            await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
            return await InvalidUserProfilePermissionRedirectAsync();
        }

        // Each With... call asks for one related set in the same fetch; later steps read
        // Agent.LastScanHardware, Agent.LastScanSoftware, UsedById, ManagedById and
        // ConfigurationItemId from this single result.
        var item = await apiContext.Assets.WithOrganizationalStructure().WithLocationStructure().WithAttributeValuesAndDefinitions().WithAssetType().WithOrganization().WithDistributorOrganization().WithGuarantors().WithAgentLastScanHardware().WithAgentLastScanSoftware().WithProduct().WithFileAttachments().GetAsync(id);

        var formDefinitionId = item.ProgetDeviceId;

        // The form definition is chosen by the asset's type id, and the first returned entry is
        // used.
        FormDefinitionDto form = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery { AssetCITypeId = item.AssetTypeId }))?.Content?.FirstOrDefault();
        List<FormAttributeDto> attributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(form.Id));

        // Keeps attributes whose business object is ConfigurationItem, and also keeps the CI
        // organizational structure system attribute whatever its business object; for example, an
        // Asset attribute is dropped while that system attribute is kept.
        List<FormAttributeDto> configurationItemAttributes = attributes.Where(x => x.Attribute.BusinessObject == BusinessObjectType.ConfigurationItem || x.Attribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure).ToList();

        var dictionaryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
        // The mapped dictionary definitions are passed into AssetFormVM together with the filtered
        // attributes and the asset.
        var dictionaryDefinitionsVM = dictionaryDefinitions.Map<List<DictionaryDefinitionVM>>(mapper);

        // GetDralaDexId must have a value here, because .Value throws on a user without one.
        var assetFormVM = new AssetFormVM(configurationItemAttributes, item, dictionaryDefinitionsVM, mapper, User.GetDralaDexId().Value);

        // Cached asset attribute definitions; the used-by and managed-by entries are picked by
        // system attribute code so tooltips can be attached to them.
        var attrsDef = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
        var attrUsedBy = attrsDef.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);
        var attrManagedBy = attrsDef.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManagedBy);

        // A tooltip is built from the person's short data only when a person is assigned, and it
        // is set before UpdateAttribute so the definition passed there already carries it.
        if (item.UsedById != null)
        {
            attrUsedBy.ToolTip = new PersonShortDataVM(await apiContext.Persons.GetPersonShortData(item.UsedById.Value)).ToToolTipInfo();
        }

        if (item.ManagedById != null)
        {
            attrManagedBy.ToolTip = new PersonShortDataVM(await apiContext.Persons.GetPersonShortData(item.ManagedById.Value)).ToToolTipInfo();
        }

        // Flags in the "assets_general" section decide which of the three system attributes are
        // refreshed below.
        var configuration = await apiContext.Configuration.GetSection<AssetsGeneralConfigurationDto>("assets_general");

        // Both conditions must hold: the flag is on and the form already holds an attribute with
        // that system code; with the flag on but no AssetUsedBy attribute on the form, nothing
        // changes.
        if (configuration.ShowAssetUsedByInAssetDetails)
        {
            if (assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy))
            {
                assetFormVM.UpdateAttribute(item, attrUsedBy, sharedLocalizer, assetModelLocalizer, mapper);
            }
        }

        if (configuration.ShowAssetManagedByInAssetDetails)
        {
            if (assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy))
            {
                assetFormVM.UpdateAttribute(item, attrManagedBy, sharedLocalizer, assetModelLocalizer, mapper);
            }
        }

        if (configuration.ShowAssetInventoryNoInAssetDetails)
        {
            if (assetFormVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo))
            {
                // The inventory-number definition is looked up inline and gets no tooltip, unlike
                // the two person attributes.
                assetFormVM.UpdateAttribute(item, attrsDef.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo), sharedLocalizer, assetModelLocalizer, mapper);
            }
        }

        // Runs after every UpdateAttribute call, so attributes changed above are in the model when
        // translation runs.
        await assetFormVM.Translate(translationService);

        // Attributes sort by section, then by index within the section; sections -1, 0 and 1 come
        // out in that order. ExistsOnForm is false only for a negative section number.
        AssetDetailsVM vm = new AssetDetailsVM
        {
            Asset = mapper.Map<AssetVM>(item),
            AssetAttributes = assetFormVM.Attributes.OrderBy(x => x.LayoutSectionNumber).ThenBy(x => x.LayoutOrderIndex).Select(x => new AssetAttributeVM { Label = x.Label, StringValue = x.StringValue, ToolTip = x.Attribute?.ToolTip, AttributeControlType = x.Attribute?.ControlTypeId, FormAttributeTabId = x.FormAttributeTabId, ExistsOnForm = x.LayoutSectionNumber >= 0 }).ToList()
        };

        // The CI relation grid is built only when the asset is linked to a configuration item. Its
        // edit, delete and disable actions each follow a separate permission, and the CI type id
        // is also copied onto the asset view model.
        if (item.ConfigurationItemId.HasValue)
        {
            var ciTypeId = await apiContext.ConfigurationItems.GetConfigurationItemTypeId(item.ConfigurationItemId.Value);
            vm.CIRelationGrid = new CIRelationGridVM(ciTypeId, item.ConfigurationItemId.Value);
            vm.CIRelationGrid.CrudEditEnabled = this.User.HasPermission(PermissionCode.PossibilityToEditCIRelation);
            vm.CIRelationGrid.CrudDeleteEnabled = this.User.HasPermission(PermissionCode.PossibilityToRemoveCIRelation);
            vm.CIRelationGrid.CrudDisableEnabled = this.User.HasPermission(PermissionCode.PossibilityToDisableCIRelation);
            vm.Asset.ConfigurationItemTypeId = ciTypeId;
            await InitializedGridReport(vm.CIRelationGrid);
        }

        // The protocol grid is always built; the full-access flag comes from a permission.
        var protocolGrid = new AssetProtocolGridVM(id, User.HasPermission(PermissionCode.FullAccessToAssetProtocols));
        vm.ProtocolsGrid = protocolGrid;
        await this.InitializedGridReport(vm.ProtocolsGrid);

        // Scan grids exist only for assets with an agent; scan dates become local time, or stay
        // null when no scan was included.
        if (vm.Asset.AgentId != null)
        {
            vm.Hardware = new ScanHardwareVM();
            vm.Hardware.ScanDate = item.Agent?.LastScanHardware?.ScanDate?.ToLocalTime();

            // Every scan grid is created with AutoFill set to true.
            vm.Hardware.AgentScanWindowsProcessorGrid = new AgentScanWindowsProcessorGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsMemoryGrid = new AgentScanWindowsPhysicalMemoryGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsOperatingSystemGrid = new AgentScanWindowsOperatingSystemGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsBiosGrid = new AgentScanWindowsBiosGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsDiskDriveGrid = new AgentScanWindowsDiskDriveGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsMotherboardGrid = new AgentScanWindowsMotherboardGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsNetworkAdapterGrid = new AgentScanWindowsNetworkAdapterGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsVideoControllerGrid = new AgentScanWindowsVideoControllerGridVM { AutoFill = true };
            vm.Hardware.AgentScanWindowsMonitorGrid = new AgentScanWindowsMonitorGridVM { AutoFill = true };

            vm.SoftwareGrids = new ScanSoftwareGridsVM();
            vm.SoftwareGrids.ScanDate = item.Agent?.LastScanSoftware?.ScanDate?.ToLocalTime();
            vm.SoftwareGrids.GridScanArpAgent = new ScanArpAgentGridVM { AutoFill = true };
            vm.SoftwareGrids.GridScanFilesAgent = new ScanFilesAgentGridVM { AutoFill = true };

            // Each hardware grid is initialized with its own view definition.
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsMemoryGrid, viewDefinitionMemoryGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsProcessorGrid, viewDefinitionProcessorGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsOperatingSystemGrid, viewDefinitionOsGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsBiosGrid, viewDefinitionBiosGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsDiskDriveGrid, viewDefinitionDiskDrivesGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsMotherboardGrid, viewDefinitionMotherboardGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsNetworkAdapterGrid, viewDefinitionNetworkAdapterGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsVideoControllerGrid, viewDefinitionVideoControllerGrid);
            await this.InitializedGridReport(vm.Hardware.AgentScanWindowsMonitorGrid, viewDefinitionMonitorGrid);

            await this.InitializedGridReport(vm.SoftwareGrids.GridScanArpAgent, viewDefinitionArpGrid);
        }

        // This definition list is passed to both related-asset grids below.
        var attrReleations = (await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset)).ToList();

        // Relation types are mapped once and shared by the child and parent grids.
        var reltypesDef = (await apiContext.CIRelationTypes.GetAllAsync()).Map<List<CIRelationTypeVM>>(mapper);

        // The child and parent grids differ in grid name and in where the asset id is passed:
        // sixth argument here, fifth for the parent grid.
        vm.ChildAssetsGrid = new AssetGridVM(User.IsAgent(), "GridRelatedChildAssetList", true, null, null, id, false, null, null, null, null, null, "", "", true, null);
        // Each grid's Initialize completes before its grid-report step runs.
        await vm.ChildAssetsGrid.Initialize(apiContext, attrReleations, reltypesDef, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);
        vm.ParentAssetsGrid = new AssetGridVM(User.IsAgent(), "GridRelatedParentAssetList", true, null, id, null, false, null, null, null, null, null, "", "", true, null);
        await vm.ParentAssetsGrid.Initialize(apiContext, attrReleations, reltypesDef, null, sharedLocalizer, assetModelLocalizer, mapper, translationService);

        // The grid-report results are discarded; only the initialization effect on the grids is
        // kept.
        _ = await this.InitializedGridReport(vm.ChildAssetsGrid, viewDefinitionRelatedChildAssetListGrid);
        _ = await this.InitializedGridReport(vm.ParentAssetsGrid, viewDefinitionRelatedParentAssetListGrid);

        // Renders the default view for this action with the assembled model.
        return View(vm);
    }
}
