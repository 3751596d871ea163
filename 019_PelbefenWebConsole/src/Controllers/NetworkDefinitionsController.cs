/*
 * Serves the network definition screens: Kendo grid data for the full list and for a lighter list,
 * the create and edit forms, and removal. Reads and writes go through NetworkDefinitionClient,
 * while the stored SNMP and Windows credentials offered in the forms come from ApiContext. Form
 * posts always answer with JSON: either succeed true, or succeed false together with the
 * re-rendered form and its errors. Before a definition is sent, it keeps either its subnet mask or
 * its second IPv4 address, depending on IsEntireSubnet.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;



namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Each action carries its own permission attribute. AllForList is the one action marked as not
/// secured.
/// </summary>
public class NetworkDefinitionsController : BaseHorizonController
{

    private readonly IStringLocalizer<NetworkDefinitionsController> _localizer;
    /// <summary>
    /// Client for reading and writing network definitions. It is set once in the constructor.
    /// </summary>
    private NetworkDefinitionClient _networkDefinitionClient;
    /// <summary>
    /// Held here to reach the credential clients. The same instance is also passed to the base
    /// class.
    /// </summary>
    private ApiContext _apiContext;

    /// <summary>
    /// apiContext, the notification service and the mapper are handed to BaseHorizonController. The
    /// localizer and the client are kept in this class.
    /// </summary>
    public NetworkDefinitionsController(IStringLocalizer<NetworkDefinitionsController> localizer, NetworkDefinitionClient networkDefinitionClient, ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
        _localizer = localizer;
        _networkDefinitionClient = networkDefinitionClient;
        _apiContext = apiContext;
    }

    /// <summary>
    /// Returns every definition mapped to NetworkDefinitionVM. ToDataSourceResultAsync applies the
    /// paging, sorting and filtering from the Kendo request to the list after it has been mapped.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    [MarkedAsSecured("Secured by data access levels")]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var data = await _networkDefinitionClient.GetAllAsync();
        var result = mapper.Map<List<NetworkDefinitionVM>>(data);
        return Json(await result.ToDataSourceResultAsync(request));
    }

    /// <summary>
    /// Lighter rows mapped to NetworkDefinitionListVM. The request's paging and filtering are
    /// applied the same way as in All.
    /// </summary>
    [MarkedAsNotSecured("This is not a sensitive data")]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
    {
        var data = await _networkDefinitionClient.GetAllForListAsync();
        var result = mapper.Map<List<NetworkDefinitionListVM>>(data);
        return Json(await result.ToDataSourceResultAsync(request));
    }

    /// <summary>
    /// Opens an empty create form. The credential lists are filled on the new model before the form
    /// is rendered.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToAddNetworkDefinitions)]
    public async Task<IActionResult> Create()
    {
        var model = new NetworkDefinitionVM();
        await FillCredentialsAsync(model);
        return PartialView(model);
    }

    /// <summary>
    /// Handles the posted create form. Every path ends in JSON.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddNetworkDefinitions)]
    public async Task<IActionResult> Create(NetworkDefinitionVM model)
    {
        // Invalid input re-renders the Create view with its validation errors and returns that
        // markup inside the JSON.
        if (!ModelState.IsValid)
        {
            var renssult = await this.RenderViewAsync("Create", model, true);
            // The anonymous object takes its property names from the variables, so the client
            // receives the keys succeed and renssult.
            return Json(new { succeed = false, renssult });
        }
        try
        {
            var command = mapper.Map<CreateNetworkDefinitionCommand>(model);
            // Only one way of describing the range is sent: subnet mode drops the second address,
            // and range mode drops the mask. Example: IsEntireSubnet is false while both a mask
            // and a second address are filled, so the command keeps the second address and
            // SubnetMask becomes null.
            if (model.IsEntireSubnet)
            {
                command.Ipv4Address2 = null;
            }
            else
            {
                command.SubnetMask = null;
            }
            // An exception from the mapping above or from the service call is caught below.
            await _networkDefinitionClient.CreateAsync(command);
        }

        catch (Exception ex)
        {

            // The exception message becomes a form-level error that is not tied to a field, and
            // the form is sent back for correction.
            ModelState.AddModelError(string.Empty, ex.Message);
            var renssult = await this.RenderViewAsync("Create", model, true);
            return Json(new { succeed = false, renssult });
        }

        // Reached only when CreateAsync returned without throwing.
        return Json(new { succeed = true });
    }

    /// <summary>
    /// Loads one definition into the edit form.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToEditNetworkDefinitions)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var discipline = await _networkDefinitionClient.GetAsync(id);
        var result = mapper.Map<NetworkDefinitionVM>(discipline);
        // A stored second address means the definition was saved in range mode, so the switch is
        // turned off. Otherwise the mapped IsEntireSubnet value stays as it is.
        if (!string.IsNullOrEmpty(result.Ipv4Address2))
        {
            result.IsEntireSubnet = false;
        }
        // Fills the credential lists in the same way Create does.
        await FillCredentialsAsync(result);
        return PartialView(result);
    }

    /// <summary>The stored SNMP and Windows credentials the form offers; the select marks the model's own.</summary>
    private async Task FillCredentialsAsync(NetworkDefinitionVM model)
    {
        // Both lists are rebuilt on every call and overwrite any lists already on the model. Each
        // option takes Id as its value and Name as its text.
        model.AvalaibleCredentialsSnmp = new SelectList(await _apiContext.CredentialSNMP.GetAllAsync(), "Id", "Name");
        model.AvalaibleCredentialWindows = new SelectList(await _apiContext.CredentialWindows.GetAllAsync(), "Id", "Name");
    }

    /// <summary>
    /// The edit post follows the create pattern and re-renders the Edit view when something fails.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditNetworkDefinitions)]
    public async Task<IActionResult> Edit(NetworkDefinitionVM model)
    {
        if (!ModelState.IsValid)
        {
            var renssult = await this.RenderViewAsync("Edit", model, true);
            return Json(new { succeed = false, renssult });
        }
        try
        {
            var command = mapper.Map<UpdateNetworkDefinitionCommand>(model);
            // The same rule as create applies: only the mask or only the second address reaches
            // UpdateAsync.
            if (model.IsEntireSubnet)
            {
                command.Ipv4Address2 = null;
            }
            else
            {
                command.SubnetMask = null;
            }
            // model.Id.Value throws InvalidOperationException when the post has no Id, and the
            // catch below turns that into a form error.
            await _networkDefinitionClient.UpdateAsync(command, model.Id.Value);
        }

        catch (Exception ex)
        {

            ModelState.AddModelError(string.Empty, ex.Message);
            var renssult = await this.RenderViewAsync("Edit", model, true);
            return Json(new { succeed = false, renssult });
        }

        return Json(new { succeed = true });
    }

    /// <summary>
    /// Removes a definition and turns the service response into the action result.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToRemoveNetworkDefinitions)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await _networkDefinitionClient.RemoveAsync(id);
        // Only 204 No Content counts as success. Any other status, including 200, makes the action
        // return 400.
        if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }
        return NoContent();
    }
}
