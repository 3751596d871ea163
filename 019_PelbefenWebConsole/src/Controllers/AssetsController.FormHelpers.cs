/*
 * Builds the asset edit form model and carries out bulk asset returns for the assets controller.
 * CreateAssetFormVM loads the asset with its type, attribute values, attachments and guarantors.
 * It then takes the first form definition for the asset's type and keeps only that form's asset
 * attributes. It swaps stored vendor and model values for looked-up names and, when the asset is
 * linked to a configuration item, appends that item's form attributes. ReturnAssetsAsync sends one
 * return command per asset id, gathers error-level messages, and replies either with the Return
 * partial carrying model errors or with a success JSON.
 */
using AutoMapper;
using DTO = Pelbefen.Web.DTO;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelbefen.Releases;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using static System.Net.Mime.MediaTypeNames;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class AssetsController : FileUploadController
    {
        private async Task<AssetFormVM> CreateAssetFormVM(Guid assetId, List<Guid> removeAttributesBySystemCodes = null)
        {
            DTO.CMDB.Asset.AssetDto asset = await apiContext.Assets.WithAssetType().WithAttributeValuesAndDefinitions().WithFileAttachments().WithGuarantors().GetAsync(assetId);
            // Only the first form definition returned for the asset type is used; any others are
            // ignored.
            var formDef = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery { AssetCITypeId = asset.AssetTypeId }))?.Content?.FirstOrDefault();
            var formAttributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDef.Id)).Where(x => x.Attribute.BusinessObject == Shared.Common.BusinessObjectType.Asset).ToList();
            if (removeAttributesBySystemCodes != null && removeAttributesBySystemCodes.Any())
            {
                // Matching is by the form attribute's Id, so the caller's list must hold form
                // attribute ids for anything to be removed.
                var attrToDelete = formAttributes.Where(x => removeAttributesBySystemCodes.Contains(x.Id)).Select(x => x.Id).ToList();
                formAttributes = formAttributes.Where(x => !attrToDelete.Contains(x.Id)).ToList();
            }
            // The dictionary definitions are loaded once and shared by the asset form model and,
            // further down, the configuration item form model.
            var dicDefs = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // Get vendor and model names
            if (!string.IsNullOrEmpty(asset.Vendor))
            {
                var vendor = (await apiContext.AssetVendorClient.GetAll(asset.Vendor)).FirstOrDefault();
                // If the vendor lookup finds nothing, the stored value stays as it was.
                asset.Vendor = vendor != null ? vendor.Name : asset.Vendor;
            }
            if (!string.IsNullOrEmpty(asset.Vendor) && !string.IsNullOrEmpty(asset.Model))
            {
                // This runs after the vendor replacement above, so the lookup receives whatever
                // value asset.Vendor now holds, which is a vendor name when one was found.
                var modelsResult = await apiContext.AssetVendorClient.GetAllModelsForVendor(asset.Vendor);
                var model = modelsResult?.Where(m => m.Name == asset.Model).FirstOrDefault();
                asset.Model = model != null ? model.Name : asset.Model;
            }

            var assetFormVM = new AssetFormVM(formAttributes, asset, dicDefs, mapper, User.GetDralaDexId().Value);
            // add ci attributes

            if (asset.ConfigurationItemId != null)
            {
                var attrCi = await apiContext.ConfigurationItems.GetToEdit(asset.ConfigurationItemId.Value);

                // The configuration item's form is resolved from its own CI type and is filtered
                // to configuration item attributes, not asset ones.
                var formDefCi = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery { AssetCITypeId = attrCi.CITypeId }))?.Content?.FirstOrDefault();
                var formAttributesCi = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefCi.Id)).Where(x => x.Attribute.BusinessObject == Shared.Common.BusinessObjectType.ConfigurationItem).ToList();
                var ciFormVM = new ConfigurationItemFormVM(formAttributesCi, attrCi, dicDefs, mapper, User.GetDralaDexId().Value);

                // CI attributes come after the asset attributes in the combined list.
                assetFormVM.Attributes.AddRange(ciFormVM.Attributes);
            }
            return assetFormVM;
        }

        private async Task<ActionResult> ReturnAssetsAsync(ReturnAssetsVM model)
        {
            List<string> errorMessages = new List<string>();
            // Each asset is returned with its own call; a failure does not stop the loop, so
            // assets returned earlier stay returned.
            foreach (var assetId in model.AssetIds)
            {
                ApiResponse<DTO.CMDB.Asset.AssetDto> result = await apiContext.Assets.ReturnAsset(new DTO.CMDB.Asset.Commands.ReturnAssetCommand()
                {
                    Id = assetId,
                    LocationStructureId = model.LocationStructureId, //Location
                    OrganizationalStructureId = model.OrganizationalStructureId, //Department  
                    WarehouseId = model.WarehouseId, //Warehouse
                    WarehouseLocationId = model.WarehouseLocationId,
                });
                if (!result.IsSuccess)
                    errorMessages.AddRange(result.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error).Select(x => x.Message)?.ToList() ?? new List<string>());
            }
            if (errorMessages.Count > 0)
            {
                errorMessages.ForEach(x => { ModelState.AddModelError("", x); });
                // The redisplayed form gets only the asset ids back, so the chosen location,
                // department and warehouse fields start empty again.
                return await JsonNotSucceedPartial("Return", new ReturnAssetsVM { AssetIds = model.AssetIds });
            }

            return JsonSucced();
        }
    }
}
