/*
 * Fetches stored file content through the API client. GetFileContent looks a file up by name and
 * returns its raw bytes as JSON. FilePreview looks a file up by id and renders its text in the
 * FilePreview partial view. Both actions copy the whole content stream into memory before
 * responding.
 */
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FileResources;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using Pelbefen.Web.DTO.Core.FileResource;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class FileResourcesController : BaseHorizonController
{


    public FileResourcesController(
        ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
    }

    //
    // GET: Read Actions
    //

    public async Task<IActionResult> GetFileContent(string fileName)
    {
        var response = await this.apiContext.FileResources.GetAsync(fileName);


        using (var ms = new MemoryStream())
        {
            (await response.GetContentStream()).CopyTo(ms);
            // A byte array is serialized to JSON as a base64 string, not as a numeric array.
            return Json(ms.ToArray());
        }

    }
    public async Task<IActionResult> FilePreview(Guid id, string name)
    {
        var fileContent = await apiContext.FileResources.GetAsync(id);

        var stream = await fileContent.GetContentStream();
        using (var ms = new MemoryStream())
        {
            stream.CopyTo(ms);
            var content = ms.ToArray();
            // The bytes are always decoded as UTF-8 text, whatever the file type, and the
            // extension is passed separately for the view to use.
            var previewModel = new FilePreviewVM(System.Text.Encoding.UTF8.GetString(content), fileContent._GetFileExtensionName());
            return PartialView("FilePreview", previewModel);
        }

    }
}
