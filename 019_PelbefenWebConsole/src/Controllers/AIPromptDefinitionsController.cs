/*
 * Serves the web console's list, create, edit and remove actions for AI prompt definitions by
 * forwarding each one to AIPromptDefinitionClient on the injected ApiContext. The mapper converts
 * API results into AIPromptDefinitionVM and converts view models into create or update commands.
 * Create and Edit each pair a GET, which returns the form as a partial view, with a POST that
 * validates, sends the command and answers JSON with Success true or a failure partial from the
 * base helpers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AI.AIPromptDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AI.AIPromptDefinition;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers;

public class AIPromptDefinitionsController : BaseHorizonController
{
    public AIPromptDefinitionsController(
        ApiContext apiContext,
        NotificationService notificationService,
        IMapper mapper)
        : base(apiContext, notificationService, mapper)
    {
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low, PermissionCode.AccessToPreviewManagementRuleDefinitionList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var rawAIPromptDefinitions = await this.apiContext.AIPromptDefinitionClient.GetAllAsync();
        var aiPromptDefinitions = this.mapper.Map<List<AIPromptDefinitionVM>>(rawAIPromptDefinitions);
        // ToDataSourceResult applies the grid's paging, sorting and filtering in memory, after
        // every definition has been fetched and mapped.
        return this.Json(aiPromptDefinitions.ToDataSourceResult(request));
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low, PermissionCode.AccessToPreviewManagementRuleDefinitionList)]
    public async Task<JsonResult> GetAll()
    {
        var rawAIPromptDefinitions = await this.apiContext.AIPromptDefinitionClient.GetAllAsync();
        var aiPromptDefinitions = this.mapper.Map<List<AIPromptDefinitionVM>>(rawAIPromptDefinitions);
        // Returns the same mapped list without grid shaping, for callers that send no
        // DataSourceRequest.
        return this.Json(aiPromptDefinitions);
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddManagementRuleDefinition)]
    public IActionResult Create()
    {
        // An empty view model gives the create form blank fields.
        return this.PartialView(new AIPromptDefinitionVM());
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddManagementRuleDefinition)]
    public async Task<ActionResult> Create(AIPromptDefinitionVM model)
    {
        if (!this.ModelState.IsValid)
        {
            // Invalid input is returned to the form through the base helper without calling the
            // API.
            return await this.JsonNotSucceedCreatePartial(model);
        }

        try
        {
            // The response is not read, so success here means only that CreateAsync did not throw.
            var response = await this.apiContext.AIPromptDefinitionClient.CreateAsync(this.mapper.Map<CreateAIPromptDefinitionCommand>(model));
            return this.Json(new { Success = true });
        }
        catch (Exception e)
        {
            // The empty key makes the exception message a model-level error rather than one tied
            // to a field.
            this.ModelState.AddModelError("", e.Message);
            return await this.JsonNotSucceedCreatePartial(model);
        }
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddManagementRuleDefinition)]
    public async Task<ActionResult> Edit(Guid id)
    {
        var rawAIPromptDefinition = await this.apiContext.AIPromptDefinitionClient.GetAsync(id);
        return this.PartialView(this.mapper.Map<AIPromptDefinitionVM>(rawAIPromptDefinition));
    }


    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddManagementRuleDefinition)]
    public async Task<IActionResult> Edit(AIPromptDefinitionVM model)
    {
        if (!this.ModelState.IsValid)
        {
            return await this.JsonNotSucceedEditPartial(model);
        }

        try
        {
            // If Id is null, Value throws InvalidOperationException inside the try, so it is
            // reported as a model error like an API failure.
            await this.apiContext.AIPromptDefinitionClient.UpdateAsync(this.mapper.Map<UpdateAIPromptDefinitionCommand>(model), model.Id.Value);
        }
        catch (Exception e)
        {
            this.ModelState.AddModelError("", e.Message);
            return await this.JsonNotSucceedEditPartial(model);
        }

        return this.Json(new { Success = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddManagementRuleDefinition)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await this.apiContext.AIPromptDefinitionClient.RemoveAsync(id);
        // Only 204 counts as success; any other status, even 200, yields a bare 400 with no
        // detail.
        if (response != HttpStatusCode.NoContent)
        {
            return this.BadRequest();
        }

        return this.NoContent();
    }
}
