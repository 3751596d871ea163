/*
 * Keeps the list of item styles stored in the "styles" section of the configuration held behind
 * ApiContext. Every write uses the same read-modify-write sequence: fetch the whole section,
 * change its ItemStyles list in memory, send the whole section back through UpdateConfiguration,
 * then store a new Guid in the memory cache under "itemStyles". The POST actions answer JSON that
 * carries a re-rendered partial view on failure. Remove answers only a status code.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers;

public class ItemStyleController : BaseHorizonController
{
    /// <summary>
    /// Only written here, with a new Guid on each change; the stored value carries no style data
    /// itself.
    /// </summary>
    private readonly IMemoryCache memoryCache;

    public ItemStyleController(
        ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper,
        IMemoryCache memoryCache) : base(apiContext, notifficationService, mapper)
    {
        this.memoryCache = memoryCache;
    }

    [MarkedAsSecured("Necessary for grid")]
    public async Task<IEnumerable<string>> GetAll()
    {
        var configuration = await this.apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");
        // Names come back in the stored list order. Duplicates are kept, and an empty ItemStyles
        // list gives an empty result.
        var mapped = this.mapper.Map<List<ItemStyleVM>>(configuration.ItemStyles);
        return mapped.Select(x => x.StyleName);
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> Create()
    {
        ItemStyleVM model = new();
        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> Create(ItemStyleVM model)
    {
        if (!this.ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            // Remove transparent color
            if (model.ForegroundColor == "rgba(255, 255, 255, 0)")
            {
                // Only an exact match, spacing included, is cleared; "rgba(255,255,255,0)" without
                // spaces would be kept. The same test repeats for the background and border
                // colors.
                model.ForegroundColor = null;
            }

            if (model.BackgroundColor == "rgba(255, 255, 255, 0)")
            {
                model.BackgroundColor = null;
            }

            if (model.BorderColor == "rgba(255, 255, 255, 0)")
            {
                model.BorderColor = null;
            }

            // The section is read fresh on each request, so the new style is appended to the
            // latest stored list and GetAll lists it last.
            var configuration = await this.apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");
            var mappedModel = this.mapper.Map<ItemStyleDto>(model);

            // 1. Add
            configuration.ItemStyles.Add(mappedModel);

            // 2. Save 
            var updateResult = await this.apiContext.Configuration.UpdateConfiguration(configuration);

            // 3. Update Cache
            memoryCache.Set("itemStyles", Guid.NewGuid());
            
            // By the time the result is checked, the cache entry has already been replaced, so it
            // changes even when the update reports errors. The validity check is repeated so that
            // errors ApplyModelErrors records from the update result send back the Create partial
            // instead of success.
            this.ApplyModelErrors(updateResult);
            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
        }
        catch (Exception ex)
        {
            // Any exception from the fetch, mapping or save ends here. Its message becomes a
            // model-level error under the empty key, and the Create view is rendered to a string
            // and returned as body with success false.
            this.ModelState.AddModelError("", ex.Message);
            string viewBody = await this.RenderViewAsync("Create", model, true);
            return Json(new { success = false, body = viewBody });
        }
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var configuration = await this.apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");
        // FirstOrDefault takes the first style with this id; when none matches, null goes to the
        // mapper and on to the partial.
        var itemStyle = configuration.ItemStyles.FirstOrDefault(x => x.Id == id);
        var mapped = this.mapper.Map<ItemStyleVM>(itemStyle);
        return PartialView(mapped);
    }


    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> Edit(ItemStyleVM model)
    {
        if (!this.ModelState.IsValid)
        {
            // The failure path renders the Edit partial.
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            // Remove transparent color
            if (model.ForegroundColor == "rgba(255, 255, 255, 0)")
            {
                model.ForegroundColor = null;
            }

            if (model.BackgroundColor == "rgba(255, 255, 255, 0)")
            {
                model.BackgroundColor = null;
            }

            if (model.BorderColor == "rgba(255, 255, 255, 0)")
            {
                model.BorderColor = null;
            }

            // Editing is a remove followed by an append, so the edited style moves to the end:
            // with styles [A, B, C], editing B gives [A, C, B']. RemoveAll drops every entry with
            // the Id, and if none matches, the model is simply appended as a new entry.
            var configuration = await this.apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");
            var mappedModel = this.mapper.Map<ItemStyleDto>(model);

            // 1. Remove
            configuration.ItemStyles.RemoveAll(x => x.Id == model.Id);
            
            // 2. Add
            configuration.ItemStyles.Add(mappedModel);
            
            // 3. Save 
            var updateResult = await this.apiContext.Configuration.UpdateConfiguration(configuration);
            
            // 4. Update cache
            memoryCache.Set("itemStyles", Guid.NewGuid());
            
            // As in Create, errors recorded from the update result send back the Edit partial; the
            // cache key has already been replaced at this point.
            this.ApplyModelErrors(updateResult);
            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception ex)
        {
            // Exceptions render the Edit view rather than Create, so the form the user was on
            // comes back with the message.
            this.ModelState.AddModelError("", ex.Message);
            string viewBody = await this.RenderViewAsync("Edit", model, true);
            return Json(new { success = false, body = viewBody });
        }
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> Remove(Guid id)
    {
        // An id that is absent leaves the list unchanged, yet the section is still saved and the
        // cache key still replaced.
        var configuration = await this.apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");

        // 1. Remove
        configuration.ItemStyles.RemoveAll(x => x.Id == id);
        
        // 2. Save
        var updateResult = await this.apiContext.Configuration.UpdateConfiguration(configuration);
        
        // 3. Update cache
        memoryCache.Set("itemStyles", Guid.NewGuid());

        // Only IsSuccess is checked, which gives 400 with no body on failure and 204 on success;
        // there is no form to show model errors on.
        if (!updateResult.IsSuccess)
        {
            return this.BadRequest();
        }

        return this.NoContent();
    }
}
