/*
 * Accepts multipart uploads from a Kendo Upload widget and forwards them to the API. UploadImage
 * stores the first file with an empty repository id and an optional decoded access key, then
 * returns the file id and a cache path. UploadDataFile first finds the repository for the given
 * type under the user's dralaDex id, then uploads into it. RemoveImage deletes the first id it
 * receives. The overridable ValidateUploadedFiles flag decides whether image uploads are checked
 * by the API.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;
using Pelbefen.Web.DTO.Core.FileResource;
using System.Linq;
using System.Net;

namespace Pelbefen.Web.Console.Controllers;

[IgnoreAntiforgeryToken]
public class FileUploadController : BaseHorizonController
{
    protected ApiContext apiContext;
    /// <summary>
    /// A derived controller can override this to true; UploadImage then asks the API to validate
    /// the file and turns a 400 into a localized extension message.
    /// </summary>
    protected virtual bool ValidateUploadedFiles => false;
    /// <summary>
    /// The returned path is this prefix plus the file id, for example "/images/cache/" followed by
    /// the id.
    /// </summary>
    public const string RelativeImageCacheLocation = "/images/cache";



    public FileUploadController(
        ApiContext apiContext,
        NotificationService notificationService,
        IMapper mapper, IStringLocalizer localizer = null
        ) : base(apiContext, notificationService, mapper, localizer)
    {
        this.apiContext = apiContext;
    }


    [AllowAnonymous]
    [IgnoreAntiforgeryToken]
    [DisableRequestSizeLimit]
    [RequestFormLimits(MultipartBodyLengthLimit = 2_350_000_000, ValueLengthLimit = 350)]
    public async Task<ActionResult> UploadImage(IEnumerable<IFormFile> fileList, FileRepositoryType type, Guid? dralaDexId = null, string? accessToken = null)
    {

        // A missing or empty list is answered with a 400 and an empty message.
        if (fileList == null || fileList.Count() <= 0)
            return BadRequest("");

        // Only the first file is uploaded; any others in the request are ignored.
        var file = fileList.FirstOrDefault();
        if(accessToken != null)
        {
            // The token arrives base64url-encoded and is decoded to a plain string before it is
            // passed on as the access key.
            accessToken = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Decode(accessToken);
        }

        
        var response = await apiContext.FileResources.UploadFile(
            file,
            Guid.Empty,
            dralaDexId: dralaDexId,
            accessKey: accessToken,
            validate: ValidateUploadedFiles);

        // This check comes before the general one, so with validation on a 400 gets the localized
        // message; if localizer is null, the message is null.
        if (ValidateUploadedFiles && response.StatusCode == HttpStatusCode.BadRequest)
            return BadRequest(localizer?["Invalid file extension"].Value);

        if (response.Content == null || response.StatusCode == HttpStatusCode.BadRequest)
            return BadRequest("");

        var relativePath = $"{RelativeImageCacheLocation}/{response.Content.Id}";

        return Json(new
        {
            fileId = response.Content.Id,
            path = relativePath,
            fileName = file.FileName
        });
    }


    [DisableRequestSizeLimit]
    [RequestFormLimits(MultipartBodyLengthLimit = 500_000_000, ValueLengthLimit = 500_000_000)]
    [IgnoreAntiforgeryToken]
    public async Task<ActionResult> UploadDataFile(IEnumerable<IFormFile> dataFileList, FileRepositoryType type)
    {
        // A user without a dralaDex id is rejected the same way as an empty upload.
        var areaId = User.GetDralaDexId();
        if (dataFileList == null || dataFileList.Count() <= 0 || !areaId.HasValue)
            return BadRequest("");

        var dataFile = dataFileList.FirstOrDefault();

        // Get Server File Repository
        var repository = await this.apiContext.FileRepositoryClient.GetByType(type, areaId.Value);
        if (repository == null)
            return BadRequest("");

        // Data files are always sent with validation off, whatever ValidateUploadedFiles returns.
        FileResourceDto response = await this.apiContext.FileResources.UploadFile(dataFile, repository.Id, null, null, validate: false);
        if (response == null)
            return BadRequest("");

        // Return File Id
        return Json(new
        {
            fileId = response.Id,
            fileName = dataFile.FileName
        });
    }


    public async Task<ActionResult> RemoveImage(IEnumerable<Guid> fileList, FileRepositoryType type)
    {
        // Only the first id is removed, and an empty sequence makes the index access throw.
        var statusCode = await apiContext.FileResources.RemoveFile(fileList.ToList()[0]);

        if (statusCode != HttpStatusCode.OK)
            return Json(new { fileId = fileList.ToList()[0] });

        // Remove file info sended by Kendo Upload component
        return Json(new { fileId = fileList.ToList()[0] });
    }




}
