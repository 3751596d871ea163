/*
 * Serves the cost center screens of the web console: a grid page, Kendo data-source JSON
 * endpoints, create and edit forms returned as partial views, and removal. Every action forwards
 * to the backend through ApiContext clients and maps DTOs to view models with AutoMapper. The
 * attribute set of the default CostCenter form drives both the grid columns and the form fields,
 * and each action fetches it again rather than storing it. POST actions answer with JSON: success
 * with an id, or a failure response built by JsonNotSucceedCreatePartial or
 * JsonNotSucceedEditPartial after errors are placed in ModelState.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    public class CostCentersController : BaseHorizonController
    {
        private readonly IStringLocalizer<CostCentersController> localizer;
        private IHtmlLocalizer<Models.SharedResource> _sharedLocalizer;
        /// <summary>
        /// Holds the same ApiContext instance that is passed to the base constructor; actions use
        /// it and the base class's apiContext interchangeably.
        /// </summary>
        private ApiContext _apiContext;
        private TranslationService translationService;
    
        public CostCentersController(IStringLocalizer<CostCentersController> localizer, IHtmlLocalizer<Models.SharedResource> sharedLocalizer, ApiContext apiContext, NotificationService notificationService, TranslationService translationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this._sharedLocalizer = sharedLocalizer;
            this.localizer = localizer;
            this._apiContext = apiContext;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCostCenterList)]
        public async Task <IActionResult> Index(Guid? viewDefinitionId)
        {
            // Attributes on the default cost center form define which columns the grid view model
            // offers.
            var formAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.CostCenter);
			List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> usedAttributeDefinitions = formAttributes.Select(c => c.Attribute).ToList();
			CostCentersGridVM grid = new CostCentersGridVM(usedAttributeDefinitions);
            var result = await GridResult(grid, viewDefinitionId);
            return result;
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool includeFileAttachments = false)
        {
            var api = this._apiContext.CostCenters;

            // File attachments are only requested when the caller asks for them.
            if (includeFileAttachments)
            {
                api.WithFileAttachments();
            }

            var costCenters = await api.WithAttributeValues().GetAllAsync(Request);

            var costCenterFormAttributes = await apiContext.FormAttributeClient
                .GetAllForDefaultFormAsync(FormDefinitionType.CostCenter);

            // Keeps one attribute per name, because ToDictionary below throws on duplicate keys;
            // two form attributes both named "Budget" leave only the first in the list.
            var uniqueAttributes = costCenterFormAttributes
                .Select(c => c.Attribute)
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .ToList();

			var result = costCenters.ToDataSourceResult(doc =>
            {
                var model = this.mapper.Map<CostCenterVM>(doc);
                // The original DTO is looked up by Id to reach its AttributeValues; First throws
                // if no DTO in Content has that Id.
                var DTO = costCenters.Content.First(c => c.Id == model.Id);
                // Every unique attribute gets an empty value object first, so all rows share the
                // same keys and a cost center with no value for an attribute still has an entry
                // for that column.
                model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new CostCenterAttributeValueVM());
                
				foreach (var av in DTO.AttributeValues)
                {
                    // Resolves the attribute against the deduplicated list; a value whose
                    // attribute id is not in that list, for example the second of two same-named
                    // attributes, gets null and is skipped.
                    av.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == av.AttributeId);
					
                    // Only names made solely of letters or digits are filled: "CostCode1" passes,
                    // "Cost Code" does not, and its entry stays the empty object.
                    if (av.Attribute?.Name != null && av.Attribute.Name.All(char.IsLetterOrDigit))
                    {
                        // If several values point to the same attribute, the last one wins.
                        model.Values[av.Attribute.Name] = new CostCenterAttributeValueVM(av);
                    }
                    
                }
                return model;
            });
            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            var api = this._apiContext.CostCenters;

            var costCenters = await api.GetAllForListAsync(Request);

            var result = costCenters.ToDataSourceResult(dto =>
            {
                // List rows are built directly from each DTO without AutoMapper.
                return new CostCenterListInlineVM(dto);
            });

            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedFileAttachments([DataSourceRequest] DataSourceRequest request, Guid costCenterId)
        {
            var documents = await _apiContext.FileResources.GetAllForCostCenterAsync(costCenterId);

            var VMs = mapper.Map<List<Models.Others.FileResourceVM>>(documents);

            // Paging, sorting and filtering from the request are applied here to the full list
            // fetched for the cost center.
            return Json(VMs.ToDataSourceResult(request));
        }

        #region Create

        [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
        public async Task<ActionResult> Create()
        {
            var costCenterFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.CostCenter);
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var model = new CostCenterFormVM(costCenterFormAttributes, dictionaries, mapper);

            // Translation has to finish before the partial is rendered.
            await model.Translate(translationService);

            return PartialView("Create", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
        public async Task<IActionResult> Create(CostCenterFormVM model)
        {
            // Attribute errors are added to ModelState first so the IsValid check below takes them
            // into account.
            model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                // Attributes can be null when the posted form has no attribute fields; the empty
                // list keeps the loop from failing.
                model.Attributes ??= [];
                foreach (var attribute in model.Attributes)
                {
                    // Dictionary definitions are re-attached by id so the re-rendered form has
                    // them again.
                    attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
                }
                return await JsonNotSucceedCreatePartial(model);
            }

            // Stays Guid.Empty unless the backend answers Created.
            Guid? costCenterId = Guid.Empty;
            try
            {
                var cmd = new CreateCostCenterCommand
                {
                    AttributeValues = model.MappAttributes(mapper),
                };

                var result = await apiContext.CostCenters.CreateAsync(cmd);

                if (result.StatusCode == HttpStatusCode.Created)
                {
                    costCenterId = result.Content.Id;
                }
                else if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    // Uses the first backend message, or an empty string when the response carries
                    // none.
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Document, this.ModelState, _sharedLocalizer, result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedCreatePartial(model);
                }
                else
                {
                    // Any other status goes through ApplyModelErrors, and failure is returned only
                    // if that left ModelState invalid.
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception e)
            {
                // An empty key records the exception message as a model-level error rather than
                // one tied to a field.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            return Json(new { success = true, costCenterId = costCenterId });
        }

        #endregion

        #region Edit

        [AuthorizePolice(PermissionCode.PossibilityToEditCostCenter)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // Loads attribute values and attachments so the edit form opens prefilled.
            var costCenter = await this._apiContext.CostCenters.WithAttributeValues().WithFileAttachments().GetAsync(id);
            var costCenterFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.CostCenter);
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var model = new CostCenterFormVM(costCenterFormAttributes, costCenter, dictionaries, mapper);

            await model.Translate(translationService);

            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditCostCenter)]
        public async Task<IActionResult> Edit(CostCenterFormVM model)
        {
			model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
            {
                var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                model.Attributes = model.Attributes ?? new List<Models.CMDB.AttributeDefinition.FormAttributeValueVM>();
                foreach (var attribute in model.Attributes)
                {
                    attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
                }
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
				UpdateCostCenterCommand command = new UpdateCostCenterCommand
				{
					AttributeValues = model.MappAttributes(mapper),
				};

				// CostCenterId.Value throws InvalidOperationException when the posted model has no
				// id; the catch below turns that into a failed response.
				var result = await apiContext.CostCenters.UpdateAsync(command, model.CostCenterId.Value);

				if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
				{
					model.ApplyAttributeValidationErrors(BusinessObjectType.Document, this.ModelState, _sharedLocalizer, result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedEditPartial(model);
				}
				else if ((int)result.StatusCode >= 400)
				{
					ApplyModelErrors(result);
					// Guarantees a failed response always carries at least one error: when
					// ApplyModelErrors added nothing, the status name, e.g. "NotFound", is used.
					if (ModelState.IsValid)
					{
						ModelState.AddModelError("", result.StatusCode.ToString());
					}
					return await JsonNotSucceedEditPartial(model);
				}
			}
			catch (Exception e)
			{
				ModelState.AddModelError("", e.Message);
				// The exception path renders the Edit view itself with RenderViewAsync and wraps
				// the HTML, unlike the other failure paths.
				var htmlResult = await this.RenderViewAsync("Edit", model, true);
				return Json(new { success = false, html = htmlResult });
			}
			// Any status below 400 counts as a successful update.
			return Json(new { success = true });
		}
        #endregion

        #region Delete
        [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await this._apiContext.CostCenters.RemoveAsync(id);

            // Every status other than 204 becomes a bare 400, so the caller receives no backend
            // detail.
            if (result.StatusCode != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
        #endregion
    }
}
