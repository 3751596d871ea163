/*
 * Backs the license type screens of the web console. The two list endpoints fetch data from the
 * API client and hand it to Kendo grids as JSON. GET actions return partial views. Create and Edit
 * posts follow one order: check the bound form, map it to a command, send it, copy the API's
 * errors into ModelState, and check again. Only after that do they notify the user and return
 * success JSON. Remove chooses its reply from the HTTP status code of the API response.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers;

public class LicenseTypesController : BaseHorizonController
{
    /// <summary>
    /// Resolves the user-facing notification texts shown after create, update and remove.
    /// </summary>
    private readonly IStringLocalizer<LicenseTypesController> _localizer;

    public LicenseTypesController(ApiContext apiContext, NotificationService notificationService, IMapper mapper, IStringLocalizer<LicenseTypesController> localizer) : base(apiContext, notificationService, mapper)
    {
        _localizer = localizer;
    }
    /// <summary>
    /// Fetches the full list, wraps each item in a view model, and lets Kendo apply the grid's
    /// paging, sorting and filtering to that in-memory list.
    /// </summary>
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var dto = await apiContext.LicenseTypeClient.GetAllAsync();
        var models = dto.Select(x=> new LicenseTypeVM(x)).ToList();
        return Json(models.ToDataSourceResult(request));
    }


    /// <summary>
    /// The optional licenseTypeId is passed to the client unchanged, and is null when the request
    /// does not carry one.
    /// </summary>
    public async Task<JsonResult> GetActiveWithSelected([DataSourceRequest] DataSourceRequest request, Guid? licenseTypeId = null)
    {
        var dto = await apiContext.LicenseTypeClient.GetActiveWithSelectedAsync(licenseTypeId);
        var models = dto.Select(x => new LicenseTypeVM(x)).ToList();
        return Json(models.ToDataSourceResult(request));
    }
    public IActionResult Index()
    {
        return PartialView();
    }


    
    [AuthorizePolice(PermissionCode.FullAccessToCITypes)]
    public IActionResult Create()
    {
        // A new, empty form model gives the create view blank fields.
        LicenseTypeFormVM model = new LicenseTypeFormVM();
        return PartialView(model);
    }
    

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToCITypes)]
    public async Task<IActionResult> Create(LicenseTypeFormVM model)
    {
        // Filled from the API response only after both validation checks pass, and returned to the
        // client as ResultId.
        Guid? newProductTypeId = null;

        // This first check rejects binding and validation errors before any API call is made.
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            var dto = mapper.Map<CreateLicenseTypeCommand>(model);
            var response = await apiContext.LicenseTypeClient.CreateAsync(dto);

            // Runs before the second check, so any errors it records in ModelState make the action
            // return the failing partial instead of success.
            ApplyModelErrors(response);

            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            newProductTypeId = response.Content.Id;
        }
        catch (Exception e)
        {
            // The exception text goes under an empty key as a model-level error. The Create view
            // is then rendered with it and sent back as html inside the JSON.
            ModelState.AddModelError("", e.Message);
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new {success = false, html = html});
        }

        // The localized text keeps a literal {0} that Replace fills in, e.g. Name "Standard" gives
        // "Added new license type Standard.".
        await Notify(_localizer["Added new license type {0}."].Value.Replace("{0}", model.Name));
        return Json(new { success = true, ResultId = newProductTypeId });
        
    }
    
    [AuthorizePolice(PermissionCode.FullAccessToCITypes)]
    public async Task<IActionResult> Edit(Guid id)
    {
        // Loads the stored license type by id and prefills the edit form with it.
        var dto = await apiContext.LicenseTypeClient.GetAsync(id);
        return PartialView(new LicenseTypeFormVM(dto));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToCITypes)]
    public async Task<IActionResult> Edit(LicenseTypeFormVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        try
        {
            var dto = mapper.Map<UpdateLicenseTypeCommand>(model);
            // The id travels as its own argument next to the mapped command.
            var response = await apiContext.LicenseTypeClient.UpdateAsync(dto, model.Id);
            ApplyModelErrors(response);

            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);
        }
        catch (Exception ex)
        {
            // Exceptions end in the same failure partial as validation errors, with the message
            // shown as a model-level error.
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        await Notify(_localizer["Updated license type {0}."].Value.Replace("{0}", model.Name));
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.FullAccessToCITypes)]
    public async Task<IActionResult> Remove(Guid id)
    {
        // A 409 response shows the first message from the API metadata as a warning and returns
        // 409. Any other status except 204 gives a generic warning and 400. Only 204 leads to the
        // success notice and a 204 reply.
        var response = await apiContext.LicenseTypeClient.RemoveAsync(id);
        if (response.StatusCode == HttpStatusCode.Conflict)
        {
            await Notify(response.Metadata.Messages.First().Message, ResultMessageLevel.Warning);
            return this.Conflict();
        }

        if (response.StatusCode != HttpStatusCode.NoContent)
        {
            await Notify(_localizer["Failed to delete license type."], ResultMessageLevel.Warning);
            return this.BadRequest();
        }

        await Notify(_localizer["License type deleted."]); 
        return this.NoContent();
    }
}
