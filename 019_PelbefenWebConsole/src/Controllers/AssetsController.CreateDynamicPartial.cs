/*
 * Builds the partial view for creating an asset of a given type. It looks up the asset form
 * definition for that type, then loads from the API the form's attributes, the dictionary
 * definitions, the current person and the form's tabs. It keeps only the attributes the API
 * reports as visible for the model's initial values, translates the model and renders it. When no
 * form definition exists for the type, the result is 404.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Transactions;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Views.Shared.Components;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class AssetsController : FileUploadController
    {
        public async Task<IActionResult> CreateDynamicPartial(Guid assetTypeId)
        {
            // Only the first form definition returned for the type is used. A null response, null
            // content or an empty list all end up as null.
            var assetFormDefinition = (await this.apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery()
            {
                AssetCITypeId = assetTypeId
            }))?.Content?.FirstOrDefault();
            if (assetFormDefinition == null)
            {
                return NotFound();
            }

            var formAttributes = await this.apiContext.FormAttributeClient.WithAttributes().GetAllForForm(assetFormDefinition.Id);
            var dictionaries = this.mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var currentUser = (PersonDto)(await this.apiContext.Persons
                .WithAttributeValues()
                .WithOrganizationPerson()
                .GetCurrentPerson());
            var model = new AssetFormVM(formAttributes, dictionaries, currentUser, mapper, this.User.GetDralaDexId().Value)
            {
                CITypeId = assetTypeId
            };

            var tabs = await this.apiContext.FormAttributeTabClient.GetAllForForm(assetFormDefinition.Id);
            var attributeAlignmentType = assetFormDefinition?.AttributeAlignmentType;

            // The model's initial attribute values are mapped to manipulation DTOs so the API can
            // decide visibility from them.
            var value = model.Attributes.Select(x => mapper.Map<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>(x)).ToList();
            var visibleAttributes = (await this.apiContext.FormAttributeClient.GetAllVisibleAttributeForAsset(assetFormDefinition.Id, value, assetTypeId)).Content;
            // Removes in place every attribute whose Id does not appear in the visible list. Tab
            // and alignment settings are applied after this filtering.
            model.Attributes.RemoveAll(x => !visibleAttributes.Any(y => y.Id == x.Id));
            model.Tabs = mapper.Map<List<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(tabs);
            model.AttributeAlignmentType = attributeAlignmentType;
            // Translation runs last, so it works on the filtered attributes and the tabs set just
            // above.
            await model.Translate(this.translationService);

            return PartialView(model);
        }
    }
}
