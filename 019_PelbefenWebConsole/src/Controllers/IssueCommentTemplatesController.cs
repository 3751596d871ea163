/*
 * Serves the help-desk issue comment template screens: a grid page, JSON rows for the settings
 * grid and for a single issue, create and edit dialogs, and removal. Reads go through
 * apiContext.IssueCommentTemplate, are mapped to IssueCommentTemplateVM and have Content
 * HTML-decoded before they are returned. The create and edit posts share one order of steps:
 * initialize the model, check ModelState, swap inline images in Content for files collected in a
 * FormFileBag, send the command, copy API errors into ModelState, and upload the files only after
 * that. On failure the form is rendered again and sent back in a JSON reply.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using AutoMapper;
using Pelbefen.Utilities.Others;
using System.Web;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.Web.Console.Controllers
{
    public class IssueCommentTemplatesController : BaseHorizonController
    {
        /// <summary>
        /// Kept for the edit post, which passes it to the image service instead of the help-desk
        /// localizer.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        /// <summary>
        /// Passed to IssueCommentTemplateVM.Initialize in every form action and to the image
        /// service on create.
        /// </summary>
        private IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer;

        public IssueCommentTemplatesController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer,
            NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
            this.helpDeskSharedLocalizer = helpDeskSharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueCommentTemplates)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            IssueCommentTemplateGridVM model = new IssueCommentTemplateGridVM();
            // The grid view model starts empty; GridResult builds the page from it and the
            // optional saved view definition.
            return GridResult(model, viewDefinitionId);
        }


        /// <summary>
        /// Requires the template settings permission. It returns every template with its author, with
        /// Content HTML-decoded so the grid gets markup rather than entities.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToIssueCommentTemplates)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            List<IssueCommentTemplateDto> commenTemplateHelpDeskDto = await apiContext.IssueCommentTemplate.WithAuthor().GetAllAsync();

            List<IssueCommentTemplateVM> model = mapper.Map<List<IssueCommentTemplateVM>>(commenTemplateHelpDeskDto);

            model.ForEach(x => x.Content = HttpUtility.HtmlDecode(x.Content));

            return Json(model.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        public async Task<JsonResult> AllForIssue([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // Returns only the templates that the API relates to this issue, for use when writing
            // a comment on it.
            List<IssueCommentTemplateDto> commenTemplateHelpDeskDto = await apiContext.IssueCommentTemplate.GetAllRelatedToIssueCommentTemplate(issueId);

            // Sorted by OrderIndex before mapping, so the rows reach the grid in their configured
            // order unless the request asks for another sort.
            List<IssueCommentTemplateVM> model = mapper.Map<List<IssueCommentTemplateVM>>(commenTemplateHelpDeskDto.OrderBy(x => x.OrderIndex));

            model.ForEach(x => x.Content = HttpUtility.HtmlDecode(x.Content));

            return Json(model.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddIssueCommentTemplate)]
        public IActionResult Create()
        {
            IssueCommentTemplateVM model = new IssueCommentTemplateVM();
            model.Initialize(helpDeskSharedLocalizer, apiContext);

            return PartialView(model);
        }

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToAddIssueCommentTemplate)]
        public async Task<IActionResult> Create(IssueCommentTemplateVM model)
        {
            // Initialize runs before the validity check, so the model is already initialized on
            // whichever path the partial is re-rendered.
            model.Initialize(helpDeskSharedLocalizer, apiContext);
            if(!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            // The using block disposes the bag on every exit, including the early returns inside
            // try and catch.
            FormFileBag contentFilesToUpload = new FormFileBag();

            using (contentFilesToUpload)
            {
                try
                {
                    // GetDralaDexId().Value throws when the user has no draladex id.
                    // The catch below turns that into a model error.
                    InlineImageReplacingService imageReplacing = new InlineImageReplacingService(
                        apiContext: apiContext,
                        dralaDexId: User.GetDralaDexId().Value,
                        helpDeskSharedLocalizer
                        );

                    CreateIssueCommentTemplateCommand creationCommand = mapper.Map<CreateIssueCommentTemplateCommand>(model);
                    // ReplaceAllImages rewrites Content and adds the extracted image files to the
                    // bag; nothing is uploaded yet.
                    creationCommand.Content = imageReplacing.ReplaceAllImages(creationCommand.Content, contentFilesToUpload);


                    var response = await apiContext.IssueCommentTemplate.CreateAsync(creationCommand);
                    // Copies errors from the API response into ModelState, so a rejected command
                    // is caught by the validity check that follows.
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }


                    // Upload happens only after the API accepted the template, so a rejected
                    // create leaves no uploaded files behind.
                    await imageReplacing.UploadFiles(contentFilesToUpload);
                }
                catch (Exception ex)
                {
                    // Any exception, including a missing draladex id or a failed upload, becomes a
                    // model error with an empty key, shown as a form-level message.
                    ModelState.AddModelError("", ex.Message);
                    return await JsonNotSucceedCreatePartial(model);
                }
            }

            return JsonSucced();
        }

		[AuthorizePolice(PermissionCode.PossibilityToEditIssueCommentTemplate)]
		public async Task<IActionResult> Edit(Guid id)
		{
			IssueCommentTemplateDto modelDto = await apiContext.IssueCommentTemplate.GetAsync(id);
			IssueCommentTemplateVM model = mapper.Map<IssueCommentTemplateVM>(modelDto);
            model.Initialize(helpDeskSharedLocalizer, apiContext);
            // Decoded so the editor shows markup rather than entities, matching the grid reads.
            model.Content = HttpUtility.HtmlDecode(model.Content);
			return PartialView(model);
		}

        

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToEditIssueCommentTemplate)]
        public async Task<IActionResult> Edit(IssueCommentTemplateVM model)
        {
            model.Initialize(helpDeskSharedLocalizer, apiContext);
            if (!ModelState.IsValid)
            {
                // Content is decoded again before rendering so the re-shown editor holds markup.
                model.Content = HttpUtility.HtmlDecode(model.Content);
                string html = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new { success = false, html = html });
            }

            FormFileBag contentFilesToUpload = new FormFileBag();

            using (contentFilesToUpload)
            {
                try
                {
                    InlineImageReplacingService imageReplacing = new InlineImageReplacingService(
                        apiContext: apiContext,
                        dralaDexId: User.GetDralaDexId().Value,
                        sharedLocalizer
                        );

                    UpdateIssueCommentTemplateCommand updateCommand = mapper.Map<UpdateIssueCommentTemplateCommand>(model);
                    // Overwrites the mapped Content with the decoded form value, so image
                    // replacement works on markup and not on entities.
                    updateCommand.Content = HttpUtility.HtmlDecode(model.Content);
                    updateCommand.Content = imageReplacing.ReplaceAllImages(updateCommand.Content, contentFilesToUpload);

                    // A null Id throws here and ends in the catch below as a model error.
                    var response = await apiContext.IssueCommentTemplate.UpdateAsync(updateCommand, model.Id.Value);
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                    {
                        string html2 = await this.RenderViewAsync(nameof(Edit), model, true);
                        return Json(new { success = false, html = html2 });
                    }

                    // As in create, files are uploaded only once the update has been accepted.
                    await imageReplacing.UploadFiles(contentFilesToUpload);
                }
                catch (Exception ex)
                {
                    ModelState.AddModelError("", ex.Message);
                    string html = await this.RenderViewAsync(nameof(Edit), model, true);
                    return Json(new { success = false, html = html });
                }
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueCommentTemplate)]
        public async Task<IActionResult> Remove(Guid id)
		{
			var response = await apiContext.IssueCommentTemplate.RemoveAsync(id);

			// Only 204 counts as success; any other status from the API becomes a 400 with no
			// body.
			if (response != System.Net.HttpStatusCode.NoContent)
			{
				return BadRequest();
			}

			return NoContent();
		}
	}
}
