/*
 * Manages the form definitions used by CI relation types: a grid page, a details page, modal
 * create and edit forms, removal and cloning, all requiring the CI relation types permission. GET
 * create and edit return partial views; their POST counterparts answer with JSON built by base
 * helpers, either success or the re-rendered form with ModelState errors. Form definitions flagged
 * Default are never opened for editing and never removed. All data comes from and goes to the API
 * through the ApiContext clients.
 */
namespace Pelbefen.Web.Console.Controllers;

using AutoMapper;

using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;

public class CIRelationFormDefinitionsController : FormDefinitionsController {
  /// <summary>
  /// Held only to be passed into the grid model that Index builds.
  /// </summary>
  private readonly IStringLocalizer<SharedResource> sharedLocalizer;

  public CIRelationFormDefinitionsController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
    : base(apiContext, notificationService, mapper) {
    this.sharedLocalizer = sharedLocalizer;
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public virtual Task<IActionResult> Index(Guid? viewDefinitionId) {
    // The string names the grid instance; the numeric arguments are passed to the grid model as
    // they stand.
    FormDefinitionGridVM gridViewModel = new FormDefinitionGridVM(1, 10, "GridCIRelationTypeFormDefinitions", this.sharedLocalizer);

    return GridResult(gridViewModel, viewDefinitionId);
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public override async Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = default) {
    // Tabs, form, top-level attributes and the condition grid are gathered into one view model;
    // the API calls run one after another in the order written, tabs first.
    var allTabs = await this.apiContext.FormAttributeTabClient.GetAllForForm(id);
    // Only top-level attributes are loaded here, not those nested under other attributes.
    FormDetailsVM viewModel = new FormDetailsVM {
      Form = mapper.Map<FormDefinitionVM>(
        await this.apiContext.FormDefinition.GetAsync(id)
        ),
      Attributes = mapper.Map<List<FormAttributeVM>>(
        await this.apiContext.FormAttributeClient.GetTopLevelAttributesAsync(id)
        ),
      Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs),
      ConditionGrid = new FormDefinitionConditionGridVM(id)
    };

    // Renders the full details view, not a partial.
    return View(viewModel);
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public IActionResult Create() {
    // The create form starts from an empty view model.
    CIRelationTypeFormDefinitionVM viewModel = new CIRelationTypeFormDefinitionVM();
    return this.PartialView(viewModel);
  }

  [HttpPost]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<IActionResult> Create(CIRelationTypeFormDefinitionVM model) {
    // Validation failures never reach the API; the form comes back re-rendered inside the JSON
    // failure response.
    if (!ModelState.IsValid) {
      return await JsonNotSucceedCreatePartial(model);
    }

    try {
      CreateCIRelationTypeFormDefinitionCommand insertCommand = model.GetCreateCommand();
      var response = await this.apiContext.CIRelationTypeFormDefinition.CreateCIRelationTypeFormDefinitionAsync(insertCommand);

      // Any status other than 201 Created has the response's errors copied into ModelState by
      // ApplyModelErrors, and the form is re-rendered when that records errors.
      if (response.StatusCode != System.Net.HttpStatusCode.Created) {
        ApplyModelErrors(response);
        if (!ModelState.IsValid) {
          return await JsonNotSucceedCreatePartial(model);
        }
      }
    } catch (Exception ex) {
      // Exceptions from building the command or calling the API become a model-level error (empty
      // key) carrying the exception message.
      this.ModelState.AddModelError("", ex.Message);
      return await JsonNotSucceedCreatePartial(model);
    }

    return JsonSucced();
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<ActionResult> Edit(Guid id) {
    var dto = await this.apiContext.FormDefinition.GetAsync(id);
    // Default form definitions yield 204 No Content instead of an edit form, so the caller gets
    // nothing to display.
    if (dto.Default) {
      return this.NoContent();
    }

    CIRelationTypeFormDefinitionVM viewModel = new CIRelationTypeFormDefinitionVM(dto);
    return this.PartialView(viewModel);
  }

  [HttpPost]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<IActionResult> Edit(CIRelationTypeFormDefinitionVM model) {
    if (!ModelState.IsValid) {
      return await JsonNotSucceedEditPartial(model);
    }

    try {
      var updateCommand = model.GetUpdateCommand();
      var response = await this.apiContext.CIRelationTypeFormDefinition.UpdateCIRelationTypeFormDefinitionAsync(updateCommand);

      // Unlike Create, any 2xx status counts as success here. On failure, when ApplyModelErrors
      // adds nothing, the status name itself is added, so a 404 shows as "NotFound".
      if ((int)response.StatusCode < 200 || (int)response.StatusCode > 299) {
        ApplyModelErrors(response);
        if (ModelState.IsValid) {
          this.ModelState.AddModelError("", response.StatusCode.ToString());
        }
        return await JsonNotSucceedEditPartial(model);
      }
    } catch (Exception ex) {
      this.ModelState.AddModelError("", ex.Message);
      return await JsonNotSucceedEditPartial(model);
    }

    return JsonSucced();
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<IActionResult> Remove(Guid id) {
    var dto = await this.apiContext.FormDefinition.GetAsync(id);
    // Default definitions are rejected with 400 before any delete request is sent.
    if (dto.Default) {
      return this.BadRequest();
    }

    var status = await this.apiContext.CIRelationTypeFormDefinition.RemoveCIRelationTypeFormDefinition(id);

    // Only 204 No Content from the API counts as a successful removal; every other status becomes
    // 400.
    if (status != System.Net.HttpStatusCode.NoContent) {
      return this.BadRequest();
    }

    return this.NoContent();
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationTypes)]
  public override Task<IActionResult> Clone(BusinessObjectType objectType, Guid id) {
    // Forwards to the base clone with the object type and id as given, adding the CI relation
    // types permission requirement.
    return base.Clone(objectType, id);
  }
}
