/*
 * Backs the issue template screens: it lists, creates, edits and removes templates through the API
 * client and maps DTOs to view models with AutoMapper. Creating a template takes two posts. The
 * first validates the base parameters and returns them as JSON with the issue type's system code
 * added. The second builds an issue flagged as a template from the issue form, uploads its inline
 * images as attachments, then creates the template record linked to that issue. Form posts answer
 * with JSON carrying a success flag, and failures send back the re-rendered form.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate;

using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;

using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;
using System.Net;
using System.Net.Http;
using System.Web;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Uses the apiContext, mapper and JSON/partial-view helpers inherited from the base
    /// controller; every action checks a permission unless it is marked as not secured.
    /// </summary>
    public class IssueTemplatesController : BaseHorizonController
    {

        /// <summary>
        /// Passed to the model's attribute error helpers so validation messages are localized.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        /// <summary>
        /// Passed to InlineImageReplacingService, the only place this string localizer is used.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedStringLocalizer;

        public IssueTemplatesController(
            ApiContext apiContext,
            IHtmlLocalizer<SharedResource> sharedLocalizer,
            IStringLocalizer<SharedResource> sharedStringLocalizer,
            NotificationService notifficationService,
            IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            _sharedLocalizer = sharedLocalizer;
            this.sharedStringLocalizer = sharedStringLocalizer;
        }
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueTemplateList)]
        public Task<IActionResult> Index()
        {
            return GridResult<IssueTemplateGridVM>(new IssueTemplateGridVM());
        }
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Loads every template with its linked issue. Kendo's ToDataSourceResult then applies
            // the grid request's paging, sorting and filtering in memory to the mapped list.
            var data = await apiContext.IssueTemplate
                .WithIssue()
                .GetAllAsync();
            var viewData = mapper.Map<List<IssueTemplateVM>>(data);
            return Json(viewData.ToDataSourceResult(request));
        }
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<List<IssueTemplateVM>> GetAll(Guid? issueTypeId = null)
        {
            // The optional issueTypeId is passed straight to the API, and the mapped list is
            // returned as the action result.
            var data = await apiContext.IssueTemplate.GetAllAsync(issueTypeId);
            var viewData = mapper.Map<List<IssueTemplateVM>>(data);
            return viewData;
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public IActionResult SelectBaseParams()
        {
            // Starts the base-parameters step with an empty template model.
            return PartialView(new IssueTemplateVM());
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public async Task<JsonResult> SelectBaseParams(IssueTemplateVM model)
        {
            if (ModelState.IsValid == false)
                return await JsonNotSucceedPartial(nameof(SelectBaseParams), model);

            if (model.Description == null)
                model.Description = ""; // wymagane żeby nie wyrzucało wyjątku w mapowaniu na obiekt IssueTemplateCreateQueryItem

            // Looks up the chosen issue type so the JSON returned to the client carries its
            // SystemTypeCode for the next step.
            var issueType = await apiContext.IssueTypes.GetAsync(model.IssueTypeId.Value);
            model.IssueTypeCode = issueType.SystemTypeCode;

            return new JsonResult(new
            {
                Success = true,
                JsonModel = model
            });
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public async Task<IActionResult> Create(IssueTemplateVM template, IssueFormVM model)
        {
            // Declared outside the try block so the catch block can delete the issue if it was
            // already created.
            Guid? issueId = null;
            // The description editor posts HTML-encoded text. Decoding it before validation turns,
            // for example, "&lt;p&gt;" into "<p>", and a null value becomes "".
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription))
            {
                var editor = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription);
                editor.StringValue = HttpUtility.HtmlDecode(editor.StringValue ?? "");
            }

            // Moves per-attribute errors from the form model into ModelState, so the check below
            // also covers attribute rules.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            if (ModelState.IsValid == false)
            {
                // The re-rendered form needs each attribute's dictionary definition. The
                // definitions are matched by DictionaryDefinitionId, and an attribute with no
                // match gets null.
                var dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

                model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
                foreach (var item in model.Attributes)
                    item.Attribute.DictionaryDefinition = dictionaryDefinitions.FirstOrDefault(d => d.Id == item.Attribute.DictionaryDefinitionId);
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                // The bag gathers files pulled out of the description and is disposed when the try
                // block ends, after the attachments are uploaded.
                using var contentfilesToUpload = new FormFileBag();
                // The template is backed by a real issue created with IsTemplate set, carrying the
                // chosen type and category.
                var uploadIssueCommand = new CreateIssueCommand()
                {
                    IsTemplate = true,
                    IssueTypeId = model.IssueTypeId,
                    IssueCategoryId = model.IssueCategoryId
                };



                // The inline-image replacement runs before AttributeValueList is built, so the
                // rewritten description is in the command sent; the collected files in
                // contentfilesToUpload are used after the issue exists.
                var editor = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription);
                if (editor != null)
                {
                    // ReplaceAllImages returns the rewritten description and adds the extracted
                    // images to contentfilesToUpload.
                    var inlineImagesReplacingService = new InlineImageReplacingService(apiContext, HttpContext.User.GetDralaDexId().Value, sharedStringLocalizer);
                    editor.StringValue = inlineImagesReplacingService.ReplaceAllImages(editor.StringValue, contentfilesToUpload);
                }

                uploadIssueCommand.AttributeValueList = model.MappAttributes(mapper);
                var uploadResult = await apiContext.Issues.CreateAsync(uploadIssueCommand);
                // Any status other than Created skips template creation and returns the form with
                // an error.
                if (uploadResult.StatusCode == HttpStatusCode.Created)
                {

                    // The new issue's Id is kept both in issueId, for cleanup, and on the model,
                    // so a re-rendered form refers to it.
                    var issueCreated = uploadResult.Content;
                    issueId = issueCreated.Id;
                    model.IssueId = issueId;
                    // Aktualizacja załączników
                    var inlineImagesReplacingService = new InlineImageReplacingService(apiContext, HttpContext.User.GetDralaDexId().Value, sharedStringLocalizer);
                    // A second service instance uploads the collected images as attachments of the
                    // issue that now exists.
                    await inlineImagesReplacingService.ReplaceIssueAttachments(issueId.Value, contentfilesToUpload);

                    // Integracja z templatkami
                    var createItemCommand = mapper.Map<Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands.CreateIssueTemplateCommand>(template);
                    // The template is mapped from the first-step model and linked to the issue
                    // through IssueId.
                    createItemCommand.IssueId = issueId.Value;
                    var response = await apiContext.IssueTemplate.CreateAsync(createItemCommand);

                    // A validation failure puts the first server message, or "" if there is none,
                    // onto the form's attribute errors.
                    if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                    {
                        // Błąd w walidacji
                        var errorMessage = response.Metadata.Messages.FirstOrDefault()?.Message ?? "";
                        model.ApplyAttributeValidationErrors(BusinessObjectType.IssueTemplate, ModelState, _sharedLocalizer, errorMessage);
                        return await JsonNotSucceedCreatePartial(model);
                    }

                    // Any other errors in the template response go into ModelState. If there are
                    // any, the issue created above is deleted before the form is returned.
                    ApplyModelErrors(response);
                    if (ModelState.IsValid == false)
                    {
                        // Usunięcie zgłoszenia w razie ewentualnego utworzenia go
                        if (issueId.HasValue) await apiContext.Issues.RemoveAsync(issueId.Value);
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
                else
                {
                    // The error text is the status name, for example "BadRequest".
                    ModelState.AddModelError("", uploadResult.StatusCode.ToString());
                    return await JsonNotSucceedCreatePartial(model);
                }

            }
            catch (Exception ex)
            {
                // Usunięcie zgłoszenia w razie ewentualnego utworzenia go
                if (issueId.HasValue) await apiContext.Issues.RemoveAsync(issueId.Value);
                // The exception message is shown on the form. The Create view is rendered directly
                // here, not through the partial helper used on the other failure paths.
                ModelState.AddModelError("", ex.Message);
                var viewResponse = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { Success = false, ViewResponse = viewResponse });
            }
            // Reached only when both the issue and the template were created without errors.
            return JsonSucced();
        }
        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Załadowanie danych templatki
            var issueTemplateDto = await apiContext.IssueTemplate.WithIssue().GetAsync(id);
            var template = mapper.Map<IssueTemplateVM>(issueTemplateDto);
            // The edit form's issue type comes from the linked issue, not from the template DTO.
            template.IssueTypeId = template.Issue.IssueTypeId;
            return PartialView(template);

        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public async Task<IActionResult> Edit(IssueTemplateVM model)
        {
            if (ModelState.IsValid == false)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                // Only template fields are updated; the linked issue is left unchanged.
                var item = mapper.Map<Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands.UpdateIssueTemplateCommand>(model);

                var response = await apiContext.IssueTemplate.UpdateAsync(item, model.Id);
                // Copies any errors from the API response into ModelState, so the check below can
                // return the form.
                ApplyModelErrors(response);
                if (ModelState.IsValid == false)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                // Exceptions from mapping or the API call are shown as a form-level error.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }
        [AuthorizePolice(PermissionCode.FullAccessToIssueTemplate)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.IssueTemplate.RemoveAsync(id);
            // Only 204 No Content counts as success, and any other status returned by RemoveAsync
            // gives 400 Bad Request.
            if ((HttpStatusCode)response != HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }
    }
}
