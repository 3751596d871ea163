/*
 * Serves the worklog type screens. It reads types from the API client at apiContext.WorklogTypes
 * and returns them as JSON in three forms: a flat list, one tree level, or a Kendo tree data
 * source. It renders the partial views for the create and edit forms and sends create, update and
 * remove commands back to the API. When a post fails, the errors are put into ModelState and the
 * form is rendered again into a JSON reply. When a create or update succeeds, a localized
 * notification is sent through Notify.
 */
using System.Security.Claims;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Hubs;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers
{
  [Authorize]
  public class WorkLogTypesController : BaseHorizonController
  {

    /// <summary>
    /// Its strings are keyed by English templates containing {0}, which Create and Edit fill in
    /// with the type's translated name.
    /// </summary>
    private readonly IStringLocalizer<IssueWorkLogsController> localizer;
    private readonly TranslationService translationService;
    private readonly IMapper _mapper;

    public WorkLogTypesController(
    ApiContext apiContext,
      NotificationService notifficationService,
      IMapper mapper,
        IStringLocalizer<IssueWorkLogsController> localizer, TranslationService translationService) : base(apiContext, notifficationService, mapper)
    {
      this.localizer = localizer;
      this.translationService = translationService;
      this._mapper = mapper;
    }

    /// <summary>
    /// Get all
    /// </summary>
    /// <returns></returns>
    public async Task<JsonResult> GetAll()
    {
      List<WorkLogTypeDto> response = await apiContext.WorklogTypes.GetAllAsync();
      return Json(response);
    }


    /// <summary>
    /// Loads every type, keeps only the direct children of id and computes hasChild by searching
    /// the full list. With A as a root, B under A and C under B, a null id returns A with hasChild
    /// true, because root items have a null ParentId. The id of A returns B with hasChild true.
    /// </summary>
    public async Task<JsonResult> AllChildsForType(Guid? id, [DataSourceRequest] DataSourceRequest request)
    {

      var httpResponse = await apiContext.WorklogTypes.GetAllAsync(Request);
      var response = httpResponse.Content;
      return Json(response.Where(x => x.ParentId == id).Select(i =>
        new
        {
          id = i.Id,
          name = i.NameTranslated,
          hasChild = response.Any(x => x.ParentId == i.Id)
        }).OrderBy(x => x.name).ToList());
    }


    [AuthorizePolice(PermissionCode.AccessToPreviewIssueWorklogTypeList)]
    public async Task<JsonResult> GetAllForList([DataSourceRequest] DataSourceRequest request)
    {
      var responce = await apiContext.WorklogTypes.GetAllAsync();
      var list = this._mapper.Map<List<IssueWorkLogTypeVM>>(responce);
      // Hands the mapped list, keyed by Id, to Kendo's tree data source conversion together with
      // the grid request.
      var workLogTypes = list.ToTreeDataSourceResult(
            request,
            e => e.Id,
            e => e);

      return Json(workLogTypes);
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewIssueWorklogTypeList)]
    public async Task<IActionResult> GetIssueWorklogTypesListView()
    {
      var model = new IssueWorkLogTypeGrid()
      {
        Deffered = true
      };
      // The grid model is initialized before it is assigned to ViewData, so the partial view
      // receives a prepared model.
      await this.InitializedGridReport(model);
      ViewData.Model = model;
      return PartialView("../Partial/HelpdeskConfiguration/IssueWorklogTypeWideBlocksListView");
    }


    /// <summary>
    /// Create
    /// </summary>
    /// <returns></returns>
    [AuthorizePolice(PermissionCode.PossibilityToAddIssueWorklogType)]
    public async Task<IActionResult> Create(Guid? parentId)
    {
      LocalizationConfigurationDto settings = await translationService.GetLocalizationSettings();
      // The form starts with a name entry for each language the user may use, and parentId carries
      // through to the posted model.
      return PartialView(new IssueWorkLogTypeVM(settings.UserAvalaibleLanguages) { ParentId = parentId });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddIssueWorklogType)]
    public async Task<IActionResult> Create(IssueWorkLogTypeVM model)
    {
      LocalizationConfigurationDto settings = await translationService.GetLocalizationSettings();
      // Invalid input is returned with the re-rendered form and the API is not called.
      if (!ModelState.IsValid)
      {
        return await JsonNotSucceedCreatePartial(model);
      }
      try
      {
        var command = mapper.Map<CreateWorkLogTypeCommand>(model);
        var apiResult = await apiContext.WorklogTypes.CreateAsync(command);
        // The second ModelState check after ApplyModelErrors is what turns an API rejection into a
        // failed reply instead of a success.
        ApplyModelErrors(apiResult);
        if (!ModelState.IsValid)
        {
          return await JsonNotSucceedCreatePartial(model);
        }
      }
      catch (Exception e)
      {
        ModelState.AddModelError("", e.Message);
        // Unlike Edit, an exception here renders the Create view into a string and returns it as
        // Message with Succedd set to false.
        var str = await ControllerExtensions.RenderViewAsync(this, "Create", model, true);
        return Json(new
        {
          Succedd = false,
          Message = str
        });
      }
      // This is reached only when neither check nor the catch returned. The {0} placeholder is
      // replaced by the name translated into the user's culture.
      await Notify(this.localizer["Added new worklog type named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
      return JsonSucced();
    }

    /// <summary>
    /// Edit
    /// </summary>
    /// <returns></returns>
    [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorklogType)]
    public async Task<IActionResult> Edit(Guid id)
    {
      var status = await apiContext.WorklogTypes.GetAsync(id);
      LocalizationConfigurationDto settings = await translationService.GetLocalizationSettings();
      var model = this.mapper.Map<IssueWorkLogTypeVM>(status);
      // A missing name is replaced, and languages the stored name lacks are added, so the form
      // shows an input for every available language.
      model.Name ??= new(settings.UserAvalaibleLanguages);
      model.Name.AddMissingTranslations(settings.UserAvalaibleLanguages);
      return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorklogType)]
    public async Task<IActionResult> Edit(IssueWorkLogTypeVM model)
    {

      if (!ModelState.IsValid)
      {
        return await JsonNotSucceedEditPartial(model);
      }
      try
      {
        var command = mapper.Map<UpdateWorkLogTypeCommand>(model);
        // A null Id makes Value throw inside the try, and the catch turns that into a model error.
        var apiResult = await apiContext.WorklogTypes.UpdateAsync(command, model.Id.Value);
        ApplyModelErrors(apiResult);
        if (!ModelState.IsValid)
        {
          return await JsonNotSucceedEditPartial(model);
        }
      }
      catch (Exception e)
      {
        ModelState.AddModelError("", e.Message);
        return await JsonNotSucceedEditPartial(model);
      }
      await Notify(this.localizer["Updated issue WorkLog type named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
      return JsonSucced();
    }

    /// <summary>
    /// Remove worklog type
    /// </summary>
    /// <param name="id">Worklog type id</param>
    /// <returns></returns>
    [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueWorklogType)]
    public async Task<IActionResult> Remove(Guid id)
    {
      var responce = await apiContext.WorklogTypes.RemoveAsync(id);
      // The response is converted to an HTTP status. Anything other than 204 counts as failure:
      // each metadata message is sent as an error notification and a 400 is returned.
      if ((System.Net.HttpStatusCode)responce != System.Net.HttpStatusCode.NoContent)
      {
        foreach (var item in responce.Metadata.Messages)
        {
          await Notify(item.Message, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
        }

        return BadRequest();
      }
      return NoContent();
    }



    /// <summary>
    /// Loads one tree level on demand by asking the API only for the children of id. It uses the
    /// server's HasChilderen flag instead of scanning the whole list as AllChildsForType does.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> GetNode(Guid? id)
    {
      var responce = await apiContext.WorklogTypes.GetAllForParentAsync(id);
      var list = ((List<WorkLogTypeDto>)responce).Select(c => new
      {
        id = c.Id,
        name = c.NameTranslated,
        hasChild = c.HasChilderen
      }).ToList();
      return Json(list);
    }


  }


}
