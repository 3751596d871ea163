/*
 * Serves the product management screens: it renders partial views for the product grids, selection
 * dialogs and create/edit forms, and passes data and commands to the backend API through
 * apiContext. The grid endpoints forward the incoming HTTP request to the API and turn its
 * responses into Kendo DataSourceResult JSON. The Create and Edit GETs build a ProductFormVM from
 * the form definition for the product type, that form's attributes and the cached dictionary
 * definitions, then translate it. The POSTs validate the attributes, copy the uploaded image id
 * into the image attribute, send the command and map API errors into ModelState. They answer with
 * JSON holding Succeed = true, or with the result of the JsonNotSucceed helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action needs an authenticated user with AssetManagement module access; actions without
    /// their own AuthorizePolice, such as All, AllForList, ValueMapper and Select, rely on this
    /// check alone.
    /// </summary>
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public class ProductsController : FileUploadController
    {
        /// <summary>
        /// Resolves the notification texts sent after a product is created or updated.
        /// </summary>
        private readonly IStringLocalizer<ProductsController> _localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;

        /// <summary>
        /// HTML localizer passed to ApplyAttributeErrors and ApplyUniqueAttributeErrors to produce
        /// the attribute error texts.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;

        public ProductsController(IStringLocalizer<ProductsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, IHtmlLocalizer<SharedResource> _sharedLocalizer, ApiContext apiContext,TranslationService translationService, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            this._sharedLocalizer = _sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewProductList)]
        public IActionResult Index()
        {
            return View();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewProductList)]
        public IActionResult Products()
        {
            return PartialView();
        }

        /// <summary>
        /// Paging, sorting and filters reach the API through the raw HttpContext.Request rather
        /// than the bound request parameter, and the converted result wraps each DTO in a
        /// ProductVM.
        /// </summary>
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var response = await apiContext.Products.GetAllAsync(HttpContext.Request);
            // The user's available languages are passed to every ProductVM so that it can pick
            // translated values.
            var localizationSettings = await translationService.GetLocalizationSettings();

            var result = response.ToDataSourceResult(dto =>
            {
                return new ProductVM(dto, localizationSettings.UserAvalaibleLanguages);
            });
            return Json(result);
        }

        public async Task<IActionResult> AllForList([DataSourceRequest] DataSourceRequest request, Guid? assetTypeId = null)
        {
            // assetTypeId is forwarded as given, including null, together with the raw request.
            var response = await apiContext.Products.GetAllForList(HttpContext.Request, assetTypeId);
            var result = response.ToDataSourceResult(dto => new ProductListInlineVM(dto));
            return Json(result);
        }

        /// <summary>
        /// Resolves a set of selected product ids into list items; a null or empty array returns an
        /// empty JSON array without calling the API.
        /// </summary>
        public async Task<JsonResult> ValueMapper(Guid[] values)
        {
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }
            // No asset type filter is applied here; the ids themselves restrict the result, so
            // values [a, b] request only those two products.
            var response = await apiContext.Products.GetAllForList(HttpContext.Request, null, values.ToList());

            return Json(response.Content.ConvertAll(x => new ProductListInlineVM(x)));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddProduct)]
        public async Task<IActionResult> Create(Guid? productTypeId)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            var form = await apiContext.FormDefinition.GetProductFormDefinition(new DTO.Core.FormDefinition.Queries.GetProductFormDefinitionListQuery()
            {
                ProductTypeId = productTypeId
            });

            // Only the first form definition returned is used to load the attributes.
            var mainform = form?.Content?.FirstOrDefault();

            var attributes = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(mainform.Id);
            // Dictionary definitions come from the cached client and are mapped to view models
            // that the form uses.
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            
            // The form is tied to the user's draladex; .Value throws if the user has none.
            ProductFormVM model = new(
                productTypeId,
                attributes,
                dictionaries,
                mapper,
                User.GetDralaDexId().Value,
                localizationSettings.UserAvalaibleLanguages
            );
            // Translation must run after construction, because the model's contents are only known
            // once it is built.
            await model.Translate(translationService);
            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddProduct)]
        [HttpPost]
        public async Task<IActionResult> Create(ProductFormVM model)
        {
            // Attribute-level errors are added before the ModelState check so that they also block
            // the submit.
            model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // The uploaded image id is copied into the image attribute's IdValue before
                // MappAttributes runs, so that the mapped attribute values carry it.
                var imageAttributeValue = model.Attributes.FirstOrDefault(
                    a => a.Attribute.SystemAttributeCode == SystemAttributeCode.ProductImage
                );

                if (imageAttributeValue != null)
                {
                    imageAttributeValue.IdValue = imageAttributeValue?.ImageUpload.ImageId;
                }

                var productCommand = model.GetCreateProductCommand(mapper);
                // The attribute list on the command is replaced by the values mapped from the
                // form.
                productCommand.AttributeValueList = model.MappAttributes(mapper);

                var response = await apiContext.Products.CreateAsync(productCommand);
                // A 422 response is treated as a unique-attribute conflict; the first API message,
                // or "" when there is none, decides which attribute gets the error.
                if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyUniqueAttributeErrors(this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedCreatePartial(model);
                }

                // Other API errors are copied into ModelState, and any error returns the failure
                // partial instead of success.
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }

                // The doubled braces in the interpolated string produce the literal key "Added new
                // product {0}.", and the product name in the user's culture then replaces {0},
                // giving for example "Added new product Drill.".
                await Notify(_localizer[$"Added new product {{0}}."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));

                // The new product's id is returned so that the client can use the created record.
                return Json(new { Succeed = true, Id = response.Content.Id });
            }
            catch (Exception ex)
            {
                // Any exception from mapping or from the API call becomes a model-level error, and
                // the form is shown again with the user's input.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditProduct)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // The product is loaded with its task template definition, and its ProductTypeId
            // selects the form definition, so the form matches the stored product type.
            var request = await apiContext.Products.WithTaskTemplateDefinition().GetAsync(id);
            var form = await apiContext.FormDefinition.GetProductFormDefinition(new DTO.Core.FormDefinition.Queries.GetProductFormDefinitionListQuery()
            {
                ProductTypeId = request.ProductTypeId
            });

            var mainform = form?.Content?.FirstOrDefault();

            var attributes = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(mainform.Id);
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // This constructor overload takes the loaded product so that the form starts with its
            // current values.
            ProductFormVM model = new(
                attributes,
                request,
                dictionaries,
                mapper,
                User.GetDralaDexId().Value,
                localizationSettings.UserAvalaibleLanguages
            );
            await model.Translate(translationService);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditProduct)]
        public async Task<IActionResult> Edit(ProductFormVM model)
        {
            model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                var imageAttributeValue = model.Attributes.FirstOrDefault(
                    a => a.Attribute.SystemAttributeCode == SystemAttributeCode.ProductImage
                );

                if (imageAttributeValue != null)
                {
                    imageAttributeValue.IdValue = imageAttributeValue?.ImageUpload.ImageId;
                }

                var productCommand = model.GetUpdateProductCommand(mapper);
                productCommand.AttributeValueList = model.MappAttributes(mapper);


                // The update is addressed by model.Id, so the posted form must carry the product
                // id.
                var response = await apiContext.Products.UpdateAsync(productCommand,model.Id.Value);
                if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyUniqueAttributeErrors(this.ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedEditPartial(model);
                }

                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return  await JsonNotSucceedEditPartial(model);
            }

            // The notification is sent outside the try block and is reached only after a
            // successful update with no errors.
            await Notify(_localizer[$"Updated product {{0}}."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));

            return Json(new { Succeed = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveProduct)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Only a 204 NoContent from the API counts as success; any other status code becomes a
            // 400 BadRequest.
            var response = await apiContext.Products.RemoveAsync(id);
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        public async Task<IActionResult> Select(Guid? viewDefinitionId)
        {
            // The selection grid is named "SelectionGrid", and the grid falls back to an empty
            // view definition when none is found for the id.
            var grid = new ProductSelectGridVM("SelectionGrid", false, false);

            grid.SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new UIViewDefinitionVM();

            return PartialView(new SelectItemsFormVM
            {
                Grid = grid,
                ViewDefinitionId = viewDefinitionId
            });
        }

        [HttpPost]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            // The grid is not posted back, so it is rebuilt from ViewDefinitionId before the form
            // is shown again.
            if (!ModelState.IsValid)
            {
                var grid = new ProductSelectGridVM("SelectionGrid", false, false);
                grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new UIViewDefinitionVM();
                model.Grid = grid;

                return await JsonNotSucceedPartial("Select", model);
            }
            // On success the posted selected items are returned as they came, for the calling
            // dialog to use.
            return Json(new { Succeed = true, SelectedItems = model.SelectedItems });
        }

        public async Task<IActionResult> SelectProductType()
        {
            return PartialView(new SelectProductTypeVM());
        }

        [HttpPost]
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<IActionResult> SelectProductType(SelectProductTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // The form is shown again with a new empty model, so the earlier choice is not
                // kept.
                return await JsonNotSucceedPartial("SelectProductType", new SelectProductTypeVM());
            }

            // The product type is loaded to return its translated name together with the id.
            var productType = await apiContext.ProductTypes.GetAsync(model.ProductTypeId.GetValueOrDefault());

            return Json(new { Succeed = true, ProductTypeId = model.ProductTypeId, ProductTypeName = productType.NameTranslated });
        }
    }
}
