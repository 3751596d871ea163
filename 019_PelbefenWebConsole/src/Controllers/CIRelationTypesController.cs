/*
 * Manages CI relation types through ApiContext: the grid page, JSON feeds for Kendo grids, create
 * and edit dialogs, the form details view and removal. Dialog posts follow one pattern: validate,
 * call the API, then answer JSON success true, or success false with the re-rendered view markup.
 * Grid feeds fetch the full list, map the DTOs to view models with AutoMapper and then let
 * ToDataSourceResult apply the grid request. Create and Edit dialogs take the user's available
 * languages from TranslationService so that every translated name field offers each language.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
using System.Net;
using Kendo.Mvc.Extensions;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class CIRelationTypesController : BaseHorizonController
    {
        /// <summary>
        /// Handed to AttributeDefinitionsVMBuilder when the attribute grid data is built.
        /// </summary>
        private readonly IStringLocalizer<CIRelationTypesController> _localizer;

        private ApiContext _apiContext;
        private readonly TranslationService translationService;
        public CIRelationTypesController(IStringLocalizer<CIRelationTypesController> localizer, ApiContext apiContext, NotificationService notificationService, IMapper mapper, TranslationService translationService) : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            _apiContext = apiContext;
            this.translationService = translationService;
        }
        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // An empty grid model and the optional view definition id go to the base GridResult,
            // which produces the page.
            IActionResult result = await GridResult(new CIRelationTypeGridVM(), viewDefinitionId);
            return result;
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? systemAssetCiTypeCode)
        {
            var types = new List<CIRelationTypeVM>();

            // With a code supplied, only the types tied to that system asset CI type are returned;
            // without one, every relation type is returned.
            if (systemAssetCiTypeCode != null)
            {
                var result = await _apiContext.CIRelationTypes.GetAllWithSystemAssetCiTypeAsync(systemAssetCiTypeCode.Value);
                types = mapper.Map<List<CIRelationTypeVM>>(result);
            }
            else
            {
                var configurationItemRelations = await _apiContext.CIRelationTypes.GetAllAsync();
                types = mapper.Map<List<CIRelationTypeVM>>(configurationItemRelations);
            }

            // Paging, sorting and filtering from the grid request run in memory on the list that
            // was already fetched, so the API returns the full set on each request.
            return Json(types.ToDataSourceResult(request));
        }

        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<JsonResult> AllAttributes([DataSourceRequest] DataSourceRequest request, Guid? ciRelationTypeId)
        {
            // The type and attribute are included in each link row, and only each row's Attribute
            // is kept for the grid.
            var ciRelationTypes = _apiContext.CIRelationTypeAttributes
                .WithConfigurationItemRelationAttribute().WithConfigurationItemRelationType()
                .GetAllForCIRelationTypeAsync(ciRelationTypeId.Value).Result;

            var attributes = ciRelationTypes.Select(x => x.Attribute).ToList();

            // Dictionary definitions come from the cached client and go to the builder together
            // with the localizer and mapper.
            var mapperDictionaryDef = mapper.Map<List<DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var finalAttributes = new AttributeDefinitionsVMBuilder(_localizer, mapperDictionaryDef).Build(attributes, mapper);
            return Json(finalAttributes.ToDataSourceResult(request));
        }



        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Create()
        {
            var localizatoinConfig = await translationService.GetLocalizationSettings();
            // A new type starts with translation entries for the languages the user can use.
            var model = new CIRelationTypeVM(localizatoinConfig.UserAvalaibleLanguages);
            return PartialView(model);
        }
        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Create(CIRelationTypeVM ciRelationType)
        {
            if (!ModelState.IsValid)
            {
                var viewRendered = await this.RenderViewAsync("Create", ciRelationType, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }

            try
            {
                // The API result goes to ApplyModelErrorsAndNotiffyUserAsync, and ModelState is
                // checked again afterwards, so any errors it adds send the form back instead of
                // success.
                var res = await _apiContext.CIRelationTypes.CreateAsync(mapper.Map<CreateCIRelationTypeCommand>(ciRelationType));
                await ApplyModelErrorsAndNotiffyUserAsync(res);
                if (!ModelState.IsValid)
                {
                    var viewRendered = await this.RenderViewAsync("Create", ciRelationType, true);
                    return Json(new { success = false, viewMarkup = viewRendered });
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                var viewRendered = await this.RenderViewAsync("Create", ciRelationType, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }

            return Json(new { success = true });
        }


        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var ciRelationType = await _apiContext.CIRelationTypes.GetAsync(id);
            var localizatoinConfig = await translationService.GetLocalizationSettings();
            var model = mapper.Map<CIRelationTypeVM>(ciRelationType);
            // A mapped type can have no inverse name, so one is created here; both names then get
            // entries for any available language they lack, so the edit form shows every language.
            model.InverseName ??= new TranslationInlineVM(localizatoinConfig.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localizatoinConfig.UserAvalaibleLanguages);
            model.InverseName.AddMissingTranslations(localizatoinConfig.UserAvalaibleLanguages);
            return PartialView(model);
        }
        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Edit(CIRelationTypeVM ciRelationType)
        {
            if (!ModelState.IsValid)
            {
                var viewRendered = await this.RenderViewAsync("Edit", ciRelationType, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }
            try
            {
                // If the posted model has no Id, .Value throws InvalidOperationException inside
                // the try, and the catch shows that message as a form error.
                await _apiContext.CIRelationTypes.UpdateAsync(mapper.Map<UpdateCIRelationTypeCommand>(ciRelationType),
                    ciRelationType.Id!.Value);

            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                var viewRendered = await this.RenderViewAsync("Edit", ciRelationType, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }

            return Json(new { success = true });
        }


        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Details(Guid? id, Guid? formId)
        {
            // When id is given, formId is replaced by the first form definition of that relation
            // type, and a type with no definitions yields 204 NoContent; otherwise formId is used
            // as passed.
            var fId = formId;
            if (id != null)
            {
                var definitions = await apiContext.FormDefinition.GetCIRelationFormDefinition(new GetCIRelationFormDefinitionListQuery()
                {
                    CIRelationTypeId = id.Value
                });

                fId = definitions.Content.FirstOrDefault()?.Id;
                if (fId == null)
                {
                    return NoContent();
                }
            }

            // The form and its top-level attributes are both loaded with the same resolved form
            // id.
            var model = new FormDetailsVM()
            {
                Form = mapper.Map<FormDefinitionVM>(await apiContext.CIRelationTypeFormDefinition.GetAsync(fId.Value)),
                Attributes = mapper.Map<List<FormAttributeVM>>(await apiContext.FormAttributeClient.GetTopLevelAttributesAsync(fId.Value))
            };

            return View(model);
        }


        [AuthorizePolice(Shared.PermissionCode.FullAccessToCIRelationTypes)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var apiResult = await _apiContext.CIRelationTypes.RemoveAsync(id);

            // The remove result is cast to HttpStatusCode; only NoContent redirects back to Index,
            // and any other status returns 400.
            if ((HttpStatusCode)apiResult != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return RedirectToAction("Index");
        }


    }
}
