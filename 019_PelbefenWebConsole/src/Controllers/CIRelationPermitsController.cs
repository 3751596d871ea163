/*
 * Renders the form for creating a CI relation permit as a partial view and handles its post,
 * answering in JSON. Both actions load the configuration-item type hierarchy and all relation
 * types from the API and attach them to the view model, the hierarchy as a dropdown tree. The post
 * re-renders the form inside the JSON when validation fails, when the API call leaves errors, or
 * when it throws, and otherwise returns success true.
 */
namespace Pelbefen.Web.Console.Controllers;

using AutoMapper;

using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Mvc;

using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;

public class CIRelationPermitsController : BaseHorizonController {
  private ApiContext _apiContext;
  public CIRelationPermitsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper)
    : base(apiContext, notificationService, mapper) {
    _apiContext = apiContext;
  }

  [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<IActionResult> Create(Guid parentId) {
    var ciTypes = await this._apiContext.AssetCITypes.GetAllAwaiableFor(Pelbefen.Shared.AssetCIType.ConfigurationItem);
    var allRelationTypes = await this._apiContext.CIRelationTypes.GetAllAsync();

    var viewModel = new CIRelationPermitFormVM();
    viewModel.CIRelationPermit = new CIRelationPermitVM(parentId);
    PopulateTreeStructure(viewModel.CITypes, ciTypes);
    viewModel.CIRelationTypes = mapper.Map<List<CIRelationTypeVM>>(allRelationTypes);

    return this.PartialView(viewModel);
  }

  [HttpPost]
  [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToCIRelationTypes)]
  public async Task<IActionResult> Create(CIRelationPermitFormVM model) {
    // The option lists are rebuilt before validation so that any re-rendered form still has its
    // type tree and relation type choices.
    var ciTypes = await this._apiContext.AssetCITypes.GetAllAwaiableFor(Pelbefen.Shared.AssetCIType.ConfigurationItem);
    var allRelationTypes = await this._apiContext.CIRelationTypes.GetAllAsync();

    PopulateTreeStructure(model.CITypes, ciTypes);
    model.CIRelationTypes = mapper.Map<List<CIRelationTypeVM>>(allRelationTypes);

    if (!ModelState.IsValid) {
      string partialView = await this.RenderViewAsync("Create", model, true);
      return Json(new { success = false, html = partialView });
    }

    try {
      var insertCommand = mapper.Map<Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands.CreateCIRelationPermitCommand>(model.CIRelationPermit);
      var response = await this._apiContext.CIRelationPermits.CreateAsync(insertCommand);

      // ModelState is checked again after this call, so if it records errors the form goes back
      // with success false rather than reporting success.
      await ApplyModelErrorsAndNotiffyUserAsync(response);

      if (!ModelState.IsValid) {
        string partialView = await this.RenderViewAsync("Create", model, true);
        return Json(new { success = false, html = partialView });
      }
    } catch (Exception ex) {
      // The empty key attaches the exception message to the model as a whole rather than to one
      // field.
      this.ModelState.AddModelError("", ex.Message);
      string partialView = await this.RenderViewAsync("Create", model, true);
      return Json(new { success = false, html = partialView });
    }

    return Json(new { success = true });
  }

  /// <summary>
  /// Recursively turns each type into an expanded node keyed by its Id as text. A type with two
  /// children becomes one node with HasChildren set and two nodes in its Items. A non-null but
  /// empty Children list still sets HasChildren.
  /// </summary>
  private void PopulateTreeStructure(List<DropDownTreeItemModel> destination, IEnumerable<Pelbefen.Web.DTO.CMDB.AssetCIType.AssetCITypeDto> source) {
    foreach (var item in source) {
      var dropDownTreeItem = new DropDownTreeItemModel {
        Id = item.Id.ToString(),
        Text = item.NameTranslated,
        Expanded = true
      };

      if (item.Children != null) {
        dropDownTreeItem.HasChildren = true;
        this.PopulateTreeStructure(dropDownTreeItem.Items, item.Children);
      }

      destination.Add(dropDownTreeItem);
    }
  }
}
