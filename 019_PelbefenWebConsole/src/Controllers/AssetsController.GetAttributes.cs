/*
 * Builds the partial view for editing an asset's attributes. The action first checks both a
 * permission and read access, and then loads the asset with its type, attribute values, guarantors
 * and attachments. It takes the form definition for the asset's type and keeps only the form
 * attributes that belong to assets. Vendor and model are normalized to the names known by the
 * vendor client before the form view model is built. Configuration flags can then add used-by,
 * managed-by and inventory-number attributes that the form lacks, after which the list is sorted
 * by layout, translated and rendered.
 */
using AutoMapper;
using Flurl;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AssetVendor;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class AssetsController : FileUploadController
    {
        #region PartialViews and JSON

        public async Task<IActionResult> GetAttributes(Guid id)
        {
            // Both the edit-asset permission and read access through conditional groups are
            // required; the access call is skipped by short-circuiting when the permission is
            // missing.
            if (!User.HasPermission(PermissionCode.PossibilityToEditAsset) || !(await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Read)))
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }
            var asset = await apiContext.Assets.WithAssetType().WithAttributeValuesAndDefinitions().WithGuarantors().WithFileAttachments().GetAsync(id);

            ApiResponse<List<FormDefinitionDto>> currentFormDefinition = await apiContext.FormDefinition.GetAssetCIFormDefinition(new DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery() { AssetCITypeId = asset.AssetTypeId });
            // Only the first returned definition is used; a null response, null content or an
            // empty list leaves formDefinition null.
            FormDefinitionDto? formDefinition = currentFormDefinition?.Content?.FirstOrDefault();

            List<FormAttributeDto> attributes = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id);
            // The form may include attributes of other business objects, so only those tied to
            // Asset are kept.
            attributes = attributes.Where(x => x.Attribute.BusinessObject == BusinessObjectType.Asset).ToList();

            // Dictionary definitions are mapped to view models and handed to the form view model
            // together with the attributes and the asset.
            var codeDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            if (!string.IsNullOrEmpty(asset.Vendor))
            {
                // The stored vendor value is used as the lookup; when no vendor matches, the
                // original string is kept.
                var vendor = (await apiContext.AssetVendorClient.GetAll(asset.Vendor)).FirstOrDefault();
                asset.Vendor = vendor != null ? vendor.Name : asset.Vendor;
            }
            if (!string.IsNullOrEmpty(asset.Vendor) && !string.IsNullOrEmpty(asset.Model))
            {
                // This runs after the vendor replacement above, so models are requested with the
                // resolved vendor name.
                var vendorModels = await apiContext.AssetVendorClient.GetAllModelsForVendor(asset.Vendor);
                // Matching ignores case, so a stored "xps 13" is replaced by the catalog's "XPS
                // 13" when that is the model name.
                var model = vendorModels != null ? vendorModels.Where(x => string.Equals(x.Name, asset.Model, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() : null;
                asset.Model = model != null ? model.Name : asset.Model;
            }

            AssetFormVM formVM = new AssetFormVM(attributes, asset, codeDefinitions, mapper, User.GetDralaDexId()!.Value);

            List<AttributeDefinitionDto> attributeDefinitions = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.CmdbAsset);
            var assetConf = await apiContext.Configuration.GetSection<AssetsGeneralConfigurationDto>("assets_general");
            // Each system attribute is injected only when its flag is on and the form does not
            // already contain it, so none is added twice.
            if (assetConf.ShowAssetUsedByInAssetDetails && !formVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy))
            {
                formVM.UpdateAttribute(asset, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetUsedBy), -1, -2, mapper);
            }
            if (assetConf.ShowAssetManagedByInAssetDetails && !formVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy))
            {
                formVM.UpdateAttribute(asset, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManagedBy), -1, -3, mapper);
            }
            if (assetConf.ShowAssetInventoryNoInAssetDetails && !formVM.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo))
            {
                formVM.UpdateAttribute(asset, attributeDefinitions.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo), -1, -1, mapper);
            }

            // Sorting after the injections places added attributes among the form's own; LINQ
            // ordering is stable, so ties keep their insertion order.
            formVM.Attributes = formVM.Attributes
                                      .OrderBy(x => x.LayoutSectionNumber)
                                      .ThenBy(x => x.LayoutOrderIndex)
                                      .ToList();

            // Translation runs last, after every attribute has been added and ordered.
            await formVM.Translate(translationService);
            return PartialView("~/Views/Partial/Assets/EditAttributesView.cshtml", formVM);
        }
        #endregion
    }
}
