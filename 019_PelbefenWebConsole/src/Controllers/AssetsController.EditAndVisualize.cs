/*
 * Two POST actions build an asset's attribute form, one for editing and one for the read-only
 * asset card. Each first checks that the user has read access to the asset. It then builds the
 * view model with CreateAssetFormVM and loads the form definition for the asset's CI type along
 * with that form's tabs. Next it asks the API which attributes are visible given the current
 * values and drops the others from the model. Finally it sets alignment and tabs, translates the
 * model, and returns a partial view; only the view name differs between the two actions.
 */
using AutoMapper;
using Flurl;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AssetVendor;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public partial class AssetsController : FileUploadController
    {

        #region Logical

        /// <summary>
        /// Returns the "Edit" partial; removeAttributesBySystemCodes is passed unchanged to
        /// CreateAssetFormVM.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Edit(Guid id, List<Guid>? removeAttributesBySystemCodes = null)
        {
            // Even the edit form is gated on AccessLevel.Read, the same level Visualize checks.
            if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Read))
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.
                    Error);
                // On denied access the notice is queued first, then Forbid() produces the response
                // instead of the partial view.
                return Forbid();
            }

            // The model supplies CITypeId and Attributes, which every later step depends on.
            var model = await CreateAssetFormVM(id, removeAttributesBySystemCodes);
            #region Fill form

            // Only the first form definition returned for the CI type is used.
            var formAssetDefinition = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new() { AssetCITypeId = model.CITypeId })).Content?.FirstOrDefault();
            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formAssetDefinition.Id);
            var visualAlignmentType = formAssetDefinition?.AttributeAlignmentType;

            // Current attribute values go to the server so visibility can be evaluated against
            // them.
            var dataToSend = model.Attributes.Select(x => mapper.Map<AttributeValueForManipulationDto>(x)).ToList();

            var attributeFilterResponse = await apiContext.FormAttributeClient.GetAllVisibleAttributeForAsset(formAssetDefinition?.Id, dataToSend, model.CITypeId);

            var visibleAttributes = attributeFilterResponse.Content;

            // Filters in place by Attribute.Id: if the model holds A, B, C and the server returns
            // A and C, B is removed.
            model.Attributes.RemoveAll(x => visibleAttributes.FirstOrDefault(xx => xx.Attribute.Id == x.Attribute.Id) is null);

            model.AttributeAlignmentType = visualAlignmentType;
            model.Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs);

            // Translation runs after attributes and tabs are final.
            await model.Translate(translationService);
            #endregion
            return PartialView("Edit", model);
        }

        /// <summary>
        /// Visualize runs the same pipeline as Edit but renders the asset card view.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Visualize(Guid id, List<Guid>? removeAttributesBySystemCodes = null)
        {
            if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Asset, id, AccessLevel.Read))
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.
                    Error);
                return Forbid();
            }

            var model = await CreateAssetFormVM(id, removeAttributesBySystemCodes);

            #region Fill form

            var formAssetDefinition = (await apiContext.FormDefinition.GetAssetCIFormDefinition(new() { AssetCITypeId = model.CITypeId })).Content?.FirstOrDefault();

            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formAssetDefinition.Id);

            var visibilityType = formAssetDefinition?.AttributeAlignmentType;

            var dataToSend = model.Attributes.Select(x => mapper.Map<AttributeValueForManipulationDto>(x)).ToList();

            var attributeFilterResponse = await apiContext.FormAttributeClient.GetAllVisibleAttributeForAsset(formAssetDefinition?.Id, dataToSend, model.CITypeId);

            var visibleAttributes = attributeFilterResponse.Content;

            // The same in-place visibility filter as in Edit, matched by Attribute.Id.
            model.Attributes.RemoveAll(x => visibleAttributes.FirstOrDefault(xx => xx.Attribute.Id == x.Attribute.Id) is null);

            model.AttributeAlignmentType = visibilityType;

            model.Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs);

            await model.Translate(translationService);
            #endregion

            // Only this view path distinguishes the result from Edit.
            return PartialView("AssetCardVisualisation/AssetData", model);
        }

        #endregion
    }
}
