/*
 * Serves the partial forms and JSON endpoints for notes on a configuration item: creating,
 * editing, removing and listing them for a widget. Each action first checks a user permission for
 * its own operation and refuses without calling the API if the permission is missing. Both POST
 * actions run the same steps. The note content is HTML-decoded, its inline images are moved into a
 * FormFileBag, and those files are uploaded. Their ids are added to the command as content
 * attachments before the create or update command goes through the ApiContext. The bag is disposed
 * in a finally block whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNoteAttachment;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Uses the base controller's apiContext and JSON result helpers. Its only state of its own is
    /// the shared localizer, which it passes to each inline image service it builds.
    /// </summary>
    public class ConfigurationItemNotesController : BaseHorizonController
    {
        private readonly IStringLocalizer<SharedResource> _sharedStringLocalizer;

        public ConfigurationItemNotesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<SharedResource> sharedStringLocalizer) : base(apiContext, notifficationService, mapper)
        {
            _sharedStringLocalizer = sharedStringLocalizer;
        }

        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult Create(Guid parentId)
        {
            // The GET form is guarded by the same permission as the POST, so a user without it
            // never receives the form.
            if (!this.User.HasPermission(PermissionCode.PossibilityToCreateCINotes))
            {
                return this.Forbid();
            }

            // parentId becomes the configuration item id that the new note's form carries.
            var model = new CINoteFormVM(parentId);
            return PartialView(model);
        }

        /// <summary>
        /// Inline images travel inside the content field, so the form limits are raised to
        /// 40,000,000 bytes for the multipart body and for any single value, and to 10,000 form
        /// values.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Create(CINoteFormVM model)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToCreateCINotes))
            {
                return this.Forbid();
            }

            if (!this.ModelState.IsValid)
            {
                // An invalid form is answered through JsonNotSucceedCreatePartial, passing the
                // posted model back.
                return await JsonNotSucceedCreatePartial(model);
            }

            // Content is HTML-decoded before image replacement, so the service below works on the
            // markup itself rather than on its encoded form.
            var createCommand = new CreateConfigurationItemNoteCommand { ConfigurationItemId = model.ConfigurationItemId, Content = HttpUtility.HtmlDecode(model.Content) };

            var contentfilesToUpload = new FormFileBag();
            try
            {
                // GetDralaDexId is dereferenced with .Value, so a user without that id throws
                // here instead of getting a failed result.
                var inlineImageSavingService = new InlineImageReplacingService(apiContext, this.User.GetDralaDexId().Value, _sharedStringLocalizer);
                // ReplaceAllImages rewrites the content and fills the bag. It must run before
                // UploadFiles, which uploads whatever the bag holds at that moment.
                createCommand.Content = inlineImageSavingService.ReplaceAllImages(createCommand.Content, contentfilesToUpload);
                List<Guid> contentFiles = await inlineImageSavingService.UploadFiles(contentfilesToUpload);
                // Each uploaded file id is added to the command as an attachment with
                // ContentAttachment set. With two inline images, the note is sent with two such
                // attachments.
                foreach (Guid fileId in contentFiles)
                {
                    var attachment = new ConfigurationItemNoteAttachmentDto();
                    attachment.ContentAttachment = true;
                    attachment.FileResourceId = fileId;
                    createCommand.Attachments.Add(attachment);
                }

                var ret = await apiContext.ConfigurationItemNotes.CreateAsync(createCommand);

                if (ret.IsSuccess)
                {
                    return JsonSucced();
                }

                // A failed API result is answered the same way as an invalid form.
                return await JsonNotSucceedCreatePartial(model);
            }
            finally
            {
                // Disposes the bag on every exit path: success, API failure, or an exception from
                // the image service or the upload.
                if (contentfilesToUpload != null)
                {
                    contentfilesToUpload.Dispose();
                }
            }
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(Guid id, Guid configurationItemId)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToEditCINotes))
            {
                return this.Forbid();
            }

            // The note is fetched by its own id together with the id of its configuration item,
            // and both come from the request.
            var note = await apiContext.ConfigurationItemNotes.GetAsync(id, configurationItemId);
            var model = new CINoteFormVM(note);
            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Edit(CINoteFormVM model)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToEditCINotes))
            {
                return this.Forbid();
            }

            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            // Follows the same steps as Create. The note id is not part of the command and is
            // passed separately to UpdateAsync below.
            var updateCommand = new UpdateConfigurationItemNoteCommand { ConfigurationItemId = model.ConfigurationItemId, Content = HttpUtility.HtmlDecode(model.Content) };

            var contentfilesToUpload = new FormFileBag();
            try
            {
                var inlineImageSavingService = new InlineImageReplacingService(apiContext, this.User.GetDralaDexId().Value, _sharedStringLocalizer);
                updateCommand.Content = inlineImageSavingService.ReplaceAllImages(updateCommand.Content, contentfilesToUpload);
                List<Guid> contentFiles = await inlineImageSavingService.UploadFiles(contentfilesToUpload);
                foreach (Guid fileId in contentFiles)
                {
                    var attachment = new ConfigurationItemNoteAttachmentDto();
                    attachment.ContentAttachment = true;
                    attachment.FileResourceId = fileId;
                    updateCommand.Attachments.Add(attachment);
                }

                var ret = await apiContext.ConfigurationItemNotes.UpdateAsync(updateCommand, model.Id);

                if (ret.IsSuccess)
                {
                    return JsonSucced();
                }

                return await JsonNotSucceedCreatePartial(model);
            }
            finally
            {
                if (contentfilesToUpload != null)
                {
                    contentfilesToUpload.Dispose();
                }
            }
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Remove(Guid id, Guid configurationItemId)
        {
            // Answers with JsonForbid rather than Forbid, matching the JSON results that the other
            // branches of this action return.
            if (!this.User.HasPermission(PermissionCode.PossibilityToRemoveCINotes))
            {
                return JsonForbid();
            }

            var res = await apiContext.ConfigurationItemNotes.RemoveAsync(id, configurationItemId);
            if (res.IsSuccess)
            {
                return JsonSucced();
            }
            return JsonNotSucced();
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> AllRelatedNotesForWidget([DataSourceRequest] DataSourceRequest request, Guid configurationItemId)
        {
            // Without preview permission the grid gets JsonForbid instead of a list of rows.
            if (!this.User.HasPermission(PermissionCode.PossibilityToPreviewCINotes))
                return JsonForbid();

            IEnumerable<ConfigurationItemNoteVM> list;

            // Fetches the item's full note list and wraps each entry in a view model.
            // ToDataSourceResult then applies the Kendo request's paging, sorting and filtering in
            // memory.
            var notes = await apiContext.ConfigurationItemNotes.GetCINoteWidgetDataList(configurationItemId);
            list = notes.Select(x => new ConfigurationItemNoteVM(x));

            return Json(list.ToDataSourceResult(request));
        }
    }
}
