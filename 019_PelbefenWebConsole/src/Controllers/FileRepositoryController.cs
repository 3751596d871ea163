/*
 * Serves a grid listing and an edit form for file repositories kept behind the API client. Reads
 * map the API record into FileRepositoryVM and call DeserializeConfiguration so the view model's
 * configuration fields are filled in. Writes run in the opposite order: SerializeConfiguration,
 * then mapping to UpdateFileRepositoryCommand, then UpdateAsync. SetDefault and the POST Edit both
 * follow that fetch, change, serialize, update order, and on success post a localized "Saved"
 * notification.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FileRepository;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;
using Pelbefen.Web.DTO.Settings;


namespace Pelbefen.Web.Console.Controllers;

[Authorize]
[AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList)]
public class FileRepositoryController : BaseHorizonController
{

    private readonly IStringLocalizer<FileRepositoryController> localizer;

    public FileRepositoryController(
        ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper,
        IStringLocalizer<FileRepositoryController> localizer

        ) : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
    }

    //
    // GET: Read Actions
    //

    public async Task<IActionResult> GetAll()
    {
        var response = await apiContext.FileRepositoryClient.GetAllAsync(this.Request);
        // Converts the API response into the Kendo grid result shape, and its Data is then read as
        // a list of view models.
        var data = response.ToDataSourceResult<FileRepositoryVM>();

        // Each item's configuration is unpacked before the grid receives the result, so the rows
        // carry the same fields the edit form uses.
        foreach (var item in (data.Data as List<FileRepositoryVM>))
        {
            item.DeserializeConfiguration();
        }

        return Ok(data);
    }


    public async Task<IActionResult> SetDefault(Guid id)
    {
        var areaDto = await apiContext.FileRepositoryClient.GetAsync(id);
        var model = mapper.Map<FileRepositoryVM>(areaDto);
        model.DeserializeConfiguration();

        // Only the Default flag is changed here; every other value goes back exactly as it was
        // read.
        model.Default = true;

        // Serialization has to come after every change to the model so that the update command
        // carries the current configuration.
        model.SerializeConfiguration();
        var response = await apiContext.FileRepositoryClient.UpdateAsync(mapper.Map<UpdateFileRepositoryCommand>(model), model.Id);
        if (response.IsSuccess)
        {
            await Notify(localizer["Saved"].Value);

            return Ok();

        }

        return BadRequest();
    }





    [HttpGet]
    public async Task<IActionResult> Edit(Guid id)
    {
        var areaDto = await apiContext.FileRepositoryClient.GetAsync(id);
        var model = mapper.Map<FileRepositoryVM>(areaDto);
        model.DeserializeConfiguration();

        return View(model);
    }

    [HttpPost]
    public async Task<IActionResult> Edit(FileRepositoryVM model)
    {
        // ApplyModelErrors runs before the validity check, so any errors it adds stop the save the
        // same way binding errors do.
        model.ApplyModelErrors(ModelState, localizer);

        // Invalid input returns before anything is serialized or sent to the API.
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        model.SerializeConfiguration();
        //  Update model
        var response = await apiContext.FileRepositoryClient.UpdateAsync(mapper.Map<UpdateFileRepositoryCommand>(model), model.Id);
        // A failed API update returns the same response as invalid input, so the client handles
        // both cases alike.
        if (!response.IsSuccess)
            return await JsonNotSucceedEditPartial(model);

        await Notify(localizer["Saved"].Value);

        // Success
        return JsonSucced();
    }


}
