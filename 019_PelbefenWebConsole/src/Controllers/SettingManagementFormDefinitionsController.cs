/*
 * Shows the management form definitions grid and reuses the shared form definition actions with
 * their own permission. Index builds a grid model and hands it to GridResult, and Details passes
 * straight to the base implementation. Cloning is refused for this controller.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Services;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class SettingManagementFormDefinitionsController : FormDefinitionsController
{
  private readonly IStringLocalizer<SharedResource> sharedLocalizer;

  public SettingManagementFormDefinitionsController(ApiContext apiContext,
    IStringLocalizer<SharedResource> sharedLocalizer,
    NotificationService notificationService,
    IMapper mapper) : base(apiContext, notificationService, mapper)
  {
    this.sharedLocalizer = sharedLocalizer;
  }


  [AuthorizePolice(PermissionCode.AccessToPreviewAssetManagementFormList)]
  public virtual Task<IActionResult> Index(Guid? viewDefinitionId)
  {
    // The grid model gets its own grid name and the shared localizer for column texts.
    FormDefinitionGridVM model = new FormDefinitionGridVM(2, null, "GridManagementFormDefinitions", sharedLocalizer);
    return GridResult(model, viewDefinitionId);
  }

  [AuthorizePolice(PermissionCode.AccessToPreviewAssetManagementFormList)]
  public override Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = null)
  {
    return base.Details(id, parentFormAttributeId);
  }

  [MarkedAsSecured("This action is secured internally.")]
  public override async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
  {
    // Cloning is always refused here, whatever the object type or id.
    return Forbid();
  }
}
