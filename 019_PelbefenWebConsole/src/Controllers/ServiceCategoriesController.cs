/*
 * Serves the help-desk service category screens: a grid page, tree and list data feeds for Kendo
 * widgets, create and edit forms shown as partial views, and removal. Read feeds load the
 * categories from the API client, map them to ServiceCategoryVM with AutoMapper and project
 * anonymous rows. Create and edit posts map the form to a command, attach the uploaded icon id and
 * call the API. They answer with JSON holding either success or the re-rendered form with its
 * errors. Localized notifications report successful saves and failed removals.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class ServiceCategoriesController : FileUploadController
{
  private readonly TranslationService translationService;
  private IStringLocalizer<ServiceCategoriesController> _localizer;

  public ServiceCategoriesController(ApiContext apiContext, IStringLocalizer<ServiceCategoriesController> localizer, TranslationService translationService, NotificationService notificationService, IMapper mapper)
      : base(apiContext, notificationService, mapper)
  {
    _localizer = localizer;
    this.translationService = translationService;
  }

  [AuthorizePolice(PermissionCode.PossibilityToRemoveServiceCategory)]
  public IActionResult Index(Guid? viewDefinitionId)
  {
    ServiceCategoryDetailsVM model = new ServiceCategoryDetailsVM("GridServiceCategories");
    return View(model);
  }

  [MarkedAsSecured("This action is secured internally.")]
  public async Task<JsonResult> GetAll(
    [DataSourceRequest] DataSourceRequest request)
  {
    // The whole list is fetched and mapped here; ToDataSourceResult then applies the grid's
    // paging, sorting and filtering in memory.
    var serviceCategories = await apiContext.ServiceCategories.GetAllAsync();

    var mappedSC = mapper.Map<List<ServiceCategoryVM>>(serviceCategories);

    return Json(mappedSC.ToDataSourceResult(request));
  }

  [MarkedAsSecured("This action is secured internally.")]
  public async Task<JsonResult> GetNode(Guid? id)
  {
    // Only the direct children of id come back from the API, with null meaning top-level
    // categories, and the child flag is taken from the API result as is.
    var serviceCategories = await apiContext.ServiceCategories.GetAllForParentAsync(id);

    var data = serviceCategories
        .Select(c => new
        {
          c.Id,
          c.NameTranslated,
          c.HasChilderen,
        }).ToList();

    return Json(data);
  }

  /// <summary>
  /// Kendo treeview Dynamic generation
  /// https://demos.telerik.com/kendo-ui/treeview/dynamic-generation
  /// </summary>
  [MarkedAsSecured("This action is secured internally.")]
  public async Task<JsonResult> GetNodeRead(
    [DataSourceRequest] DataSourceRequest request,
    Guid? id, string? nameFilter)
  {
    var categories = await apiContext.ServiceCategories.GetAllAsync();
    var mappedSC = mapper.Map<List<ServiceCategoryVM>>(categories);
    // A name filter switches to a flat search over every level, so id is ignored while it is set.
    if (nameFilter != null)
    {
      // Splitting on single spaces gives terms that must all match. For example, "net card" keeps
      // "Network Card", because each term appears in the upper-cased name. An empty term from a
      // double space matches everything.
      var filters = nameFilter.Split(' ');
      mappedSC = mappedSC.Where(x => filters.All(y => (x.NameTranslated.ToUpper().Contains(y.ToUpper()) || (x.Description != null && x.DescriptionTranslated.ToUpper().Contains(y.ToUpper())))))
        .ToList();
    }
    else
    {
      // Without a filter only the direct children of id are returned; with a null id, categories
      // whose ParentId is null are the roots.
      mappedSC = mappedSC
      .Where(c => c.ParentId == id)
      .ToList();
    }


    var data = mappedSC
        .Select(c => new
        {
          c.Id,
          Name = c.Name,
          c.NameTranslated,
          DescriptionTranslated = c.DescriptionTranslated ?? "",
          Description = c.DescriptionTranslated ?? "",
          IconId = c.IconId,
          c.Icon,
          hasChildren = categories.Any(x => x.ParentId == c.Id),

        }).ToList();

    return Json(data.ToDataSourceResult(request));
  }

  [MarkedAsSecured("This action is secured internally.")]
  public async Task<JsonResult> GetNodeFlatHierarchy([DataSourceRequest] DataSourceRequest request, Guid? id)
  {
    var categories = await apiContext.ServiceCategories.GetAllAsync();


    var mappedSC = mapper.Map<List<ServiceCategoryVM>>(categories);
    // Same parent-by-parent loading as GetNodeRead, without search and with a smaller row shape.
    var data = mappedSC
        .Where(c => c.ParentId == id)
        .Select(c => new
        {
          c.Id,
          TranslatedName = c.NameTranslated,
          hasChildren = categories.Any(x => x.ParentId == c.Id),

        }).ToList();

    return Json(data.ToDataSourceResult(request));
  }

  [AuthorizePolice(PermissionCode.PossibilityToAddServiceCategory)]
  public async Task<IActionResult> Create(Guid? parentId)
  {
    var localization = await translationService.GetLocalizationSettings();
    // A given parentId makes the new category a subcategory of that node; the name and description
    // fields start with one entry per available language.
    var vm = new ServiceCategoryFormVM()
    {
      ServiceCategory = new ServiceCategoryVM(localization.UserAvalaibleLanguages)
      {
        ParentId = parentId
      },
      ImageUpload = new ImageUploadVM("ServiceCategories", User.GetDralaDexId().Value, ImageContainerSize.Small)
    };
    return PartialView(vm);
  }

  [HttpPost]
  [AuthorizePolice(PermissionCode.PossibilityToAddServiceCategory)]
  public async Task<IActionResult> Create(ServiceCategoryFormVM model)
  {
    // Empty translations are filled only here, before the form is sent back for correction.
    if (!ModelState.IsValid)
    {
      model.ServiceCategory.TryFillEmptyTranslations();
      var tempPartialViewResult = await this.RenderViewAsync("Create", model, true);
      // The client receives the re-rendered form so it can replace the dialog content and show the
      // validation messages.
      return Json(new { success = false, viewPartial = tempPartialViewResult });
    }

    try
    {
      var request = mapper.Map<CreateServiceCategoryCommand>(model.ServiceCategory);
      request.IconFileResourceId = model.ImageUpload.ImageId;

      var result = await apiContext.ServiceCategories.CreateAsync(request);

      // ModelState is checked again after this call, so any errors recorded from the API result
      // send the form back instead of reporting success.
      ApplyModelErrors(result);

      if (!ModelState.IsValid)
      {
        var tempPartialViewResult = await this.RenderViewAsync("Create", model, true);
        return Json(new { success = false, viewPartial = tempPartialViewResult });
      }

    }
    catch (Exception ex)
    {
      // Any exception from mapping or the API becomes a form-level error rather than a failed
      // request.
      ModelState.AddModelError("", ex.Message);
      var tempPartialViewResult = await this.RenderViewAsync("Create", model, true);

      return Json(new { success = false, viewPartial = tempPartialViewResult });
    }

    // The localized text carries a %name% placeholder that is replaced with the translated
    // category name.
    await Notify(_localizer["Added new category named %name%..."].Value.Replace("%name%", model.ServiceCategory.NameTranslated));
    return Json(new { success = true });
  }

  [AuthorizePolice(PermissionCode.PossibilityToEditServiceCategory)]
  public async Task<IActionResult> Edit(Guid id)
  {
    var category = await apiContext.ServiceCategories.GetAsync(id);
    var localization = await translationService.GetLocalizationSettings();
    var vm = new ServiceCategoryFormVM()
    {
      ServiceCategory = mapper.Map<ServiceCategoryVM>(category),

      ImageUpload = new ImageUploadVM(category.IconFileResourceId, "ServiceCategories",
      User.GetDralaDexId().Value, ImageContainerSize.Small)
    };

    // Categories stored without a name or description get empty translation sets. Languages
    // missing from existing sets are then added, so the form offers an input for every available
    // language.
    vm.ServiceCategory.Name ??= new TranslationInlineVM(localization.UserAvalaibleLanguages);
    vm.ServiceCategory.Description ??= new TranslationInlineVM(localization.UserAvalaibleLanguages);
    vm.ServiceCategory.Name.AddMissingTranslations(localization.UserAvalaibleLanguages);
    vm.ServiceCategory.Description.AddMissingTranslations(localization.UserAvalaibleLanguages);
    return PartialView(vm);
  }

  [HttpPost]
  [AuthorizePolice(PermissionCode.PossibilityToEditServiceCategory)]
  public async Task<IActionResult> Edit(ServiceCategoryFormVM model)
  {
    // Empty translations are filled before validation here, unlike in Create, so they also reach
    // the update command.
    model.ServiceCategory.TryFillEmptyTranslations();
    if (!ModelState.IsValid)
    {
      var tempPartialViewResult = await this.RenderViewAsync("Edit", model, true);
      return Json(new { success = false, viewPartial = tempPartialViewResult });
    }

    try
    {
      var request = mapper.Map<UpdateServiceCategoryCommand>(model.ServiceCategory);
      request.IconFileResourceId = model.ImageUpload.ImageId;
      // Id.Value requires the form to post back the category id; a null id throws and lands in the
      // catch below.
      var result = await apiContext.ServiceCategories.UpdateAsync(request, model.ServiceCategory.Id.Value);

      ApplyModelErrors(result);

      // Success is decided by the API result rather than by ModelState.
      if (!result.IsSuccess)
      {
        var tempPartialViewResult = await this.RenderViewAsync("Edit", model, true);
        return Json(new { success = false, viewPartial = tempPartialViewResult });
      }

    }
    catch (Exception ex)
    {
      ModelState.AddModelError("", ex.Message);
      var tempPartialViewResult = await this.RenderViewAsync("Edit", model, true);

      return Json(new { success = false, viewPartial = tempPartialViewResult });
    }


    await Notify(_localizer["Updated category named %name%..."].Value.Replace("%name%", model.ServiceCategory.NameTranslated));

    return Json(new { success = true });
  }

  [AuthorizePolice(PermissionCode.PossibilityToRemoveServiceCategory)]
  public async Task<IActionResult> Remove(Guid id)
  {
    var response = await apiContext.ServiceCategories.RemoveAsync(id);
    // Any status other than 204 No Content is reported as the category or one of its subcategories
    // being in use, with an error notification and a 400 response.
    if (response != System.Net.HttpStatusCode.NoContent)
    {
      await Notify(_localizer["A category or subcategory is in use and cannot be deleted"].Value, ResultMessageLevel.Error);
      return BadRequest();
    }
    return NoContent();
  }
}
