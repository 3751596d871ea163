/*
 * Serves the web console's knowledge base post pages and grid endpoints by forwarding each request
 * to an API client reached through _apiContext, mapping the returned DTOs to view models with
 * AutoMapper, and answering with partial views or JSON. Create and Edit decode the posted body,
 * move inline images out of it into a FormFileBag, send the command, and upload the collected
 * files only after the API accepts the post. State-changing actions copy API errors into
 * ModelState through ApplyModelErrors and then answer with a not-succeeded JSON or a re-rendered
 * partial. Rating, liking, favouriting, tagging and person or attachment assignment each come down
 * to one API call, guarded either by an attribute or by an inline permission check.
 */
#nullable enable
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Reports.KnowledgeBase;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// The constructor passes ApiContext, the notification service and the mapper to
/// FileUploadController, and this class declares no mapper field of its own, so the lowercase
/// mapper used throughout is the one the base keeps.
/// </summary>
public class KnowledgeBasePostsController : FileUploadController
{
    /// <summary>
    /// Kept here as well as handed to the base so that every action can reach
    /// KnowledgeBasePostClient, FileResources, UserConditionalGroupClient and the status lookups.
    /// </summary>
    private readonly ApiContext _apiContext;
    /// <summary>
    /// Resolves texts specific to this controller, such as the rating notices and the relation
    /// context names shown in AllRelatedPersons.
    /// </summary>
    private readonly IStringLocalizer<KnowledgeBasePostsController> _localizer;
    /// <summary>
    /// Resolves shared texts, such as the access-level error, and is passed into the view models'
    /// Translate calls.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    /// <summary>
    /// Supplies the user's available languages for translatable fields and the current language for
    /// Translate.
    /// </summary>
    private readonly TranslationService _translationService;

    /// <summary>
    /// Receives its dependencies through injection. The notification service is only forwarded to
    /// the base, which Notify relies on.
    /// </summary>
    public KnowledgeBasePostsController(ApiContext            apiContext,
                                        IStringLocalizer<KnowledgeBasePostsController> localizer,
                                        IStringLocalizer<SharedResource> sharedLocalizer,
                                        NotificationService     notifficationService,
                                        IMapper                 mapper,
                                        TranslationService      translationService
    )
        : base(apiContext, notifficationService, mapper)
    {
        _apiContext        = apiContext;
        _localizer         = localizer;
        _sharedLocalizer   = sharedLocalizer;
        _translationService = translationService;
    }

    /// <summary>
    /// Loads the knowledge base record itself and not its posts. The post grid is filled later by
    /// separate requests to All.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Index(Guid knowledgeBaseId)
    {
        var knowledgeBase = await _apiContext.KnowledgeBaseClient.GetAsync(knowledgeBaseId);
        var model = mapper.Map<KnowledgeBaseVM>(knowledgeBase);
        model.Filter = new KnowledgeBaseFilterVM(_localizer, _sharedLocalizer, true);
        // Initialize is awaited as its own step because it needs the API context and the mapper,
        // which the filter constructor does not take.
        await model.Filter.Initialize(_apiContext, mapper);

        // Checks write access with the knowledge base id under the KnowledgeBasePost object type.
        // The view reads this flag to decide whether adding a post is offered.
        ViewBag.CanAddKnowledgeBasePost =
            await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBasePost,
                                                                       knowledgeBaseId, AccessLevel.Write);

        return View(model);
    }

    /// <summary>
    /// Grid endpoint. The raw Request is forwarded to the API client together with the optional
    /// ids, so the grid's paging and sorting travel with it.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> All([DataSourceRequest]    DataSourceRequest request,
                                      Guid?                  knowledgeBaseId,
                                      Guid?                  knowledgeBaseCategoryId,
                                      Guid?                  knowledgeBasePostId,
                                      Guid?                  issueCategoryId,
                                      Guid?                  parentId,
                                      bool                   includeParent,
                                      string?                searchText)
    {
        // Assigned in exactly one of the two branches below.
        ApiResponse<List<KnowledgeBasePostSummaryDto>> response;

        // The filters value is read straight from the posted form instead of being bound as a
        // parameter. If the key is missing, null is forwarded. Request.Form requires a form
        // content type on the request.
        var filters = HttpContext.Request.Form.TryGetValue("filters", out var raw)
            ? raw.First()
            : null;

        // An issue category id takes precedence. When it is present, knowledgeBaseId,
        // knowledgeBaseCategoryId, knowledgeBasePostId and includeParent are all ignored, and only
        // parentId, searchText and filters go with the issue-category query.
        if (issueCategoryId.HasValue)
        {
            response =
                await _apiContext.KnowledgeBasePostClient.WithTags()
                                                         .GetAllForIssueCategoryAsync(Request,
                                                                                      issueCategoryId.Value,
                                                                                      parentId,
                                                                                      searchText,
                                                                                      filters);
        }
        else
        {
            response =
                await _apiContext.KnowledgeBasePostClient.WithTags()
                                                         .GetAllAsync(Request,
                                                                      knowledgeBaseId,
                                                                      knowledgeBaseCategoryId,
                                                                      knowledgeBasePostId,
                                                                      parentId,
                                                                      includeParent,
                                                                      searchText,
                                                                      filters);
        }

        // Each DTO is mapped to a summary view model and translated with the shared localizer
        // before the grid result is serialized. The same projection is used in AllFavourite.
        return Json(response.ToDataSourceResult<KnowledgeBasePostSummaryDto, KnowledgeBasePostSummaryVM>(x =>
                     {
                         var vm = mapper.Map<KnowledgeBasePostSummaryVM>(x);
                         vm.Translate(_sharedLocalizer);
                         return vm;
                     }));
    }
    
    
    /// <summary>
    /// Unlike All, this endpoint takes the whole list from the API and lets
    /// ToDataSourceResult(request) page, sort and filter it in memory.
    /// </summary>
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest      request,
                                             Guid?                 knowledgeBaseId,
                                             Guid?                 knowledgeBaseCategoryId
                                            )
    {
        // Both ids are optional and are passed through as they arrive, nulls included.
        var result   = await _apiContext.KnowledgeBasePostClient.GetAllForListAsync(knowledgeBaseId,knowledgeBaseCategoryId);
        var viewData = mapper.Map<List<KnowledgeBasePostListVM>>(result.Content);
    
        return Json(viewData.ToDataSourceResult(request));
    }

    /// <summary>
    /// Same projection as All, but the favourites query takes only the raw request and no filter
    /// arguments.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllFavourite([DataSourceRequestAttribute] DataSourceRequest request)
    {
        ApiResponse<List<KnowledgeBasePostSummaryDto>> response =
            await _apiContext.KnowledgeBasePostClient.WithTags().GetAllFavourite(Request);

        return Json(response
                   .ToDataSourceResult<KnowledgeBasePostSummaryDto, KnowledgeBasePostSummaryVM>(x =>
                    {
                        var vm = mapper.Map<KnowledgeBasePostSummaryVM>(x);
                        vm.Translate(_sharedLocalizer);
                        return vm;
                    }));
    }

    /// <summary>
    /// Renders an empty editor for a new post inside a given knowledge base and optional category.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
    public async Task<IActionResult> Create(Guid? knowledgeBaseId, Guid? knowledgeBaseCategoryId)
    {
        // Denies when no knowledge base id is given, when write access on the knowledge base
        // fails, or when a category id is given and write access on that category fails. Because
        // the operators short-circuit, a null knowledgeBaseId reaches Forbid without any API call,
        // and a missing category id skips the category check.
        if ((!knowledgeBaseId.HasValue ||
             !await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBasePost,
                                                                         knowledgeBaseId.Value, AccessLevel.Write))
         || (knowledgeBaseCategoryId.HasValue &&
             !await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBaseCategory,
                                                                         knowledgeBaseCategoryId.Value, AccessLevel.Write)))
        {
            // Notify is awaited before Forbid, so the error message is recorded even though the
            // response carries no view.
            await Notify(_sharedLocalizer["Insufficient data access level to perform the action"],
                         ResultMessageLevel.Error);
            return Forbid();
        }

        // Loaded first because the view model constructor takes the user's available languages.
        var localizationSettings = await _translationService.GetLocalizationSettings();
        
        // ReturnUrl records which action built the shared editable partial ("Create" here, "Edit"
        // in Edit). The attachment selector here uses SelectAttachmentsView2, while Edit uses
        // SelectAttachmentsView.
        var model = new KnowledgeBasePostVM(_sharedLocalizer,localizationSettings.UserAvalaibleLanguages)
                    {
                        KnowledgeBaseId         = knowledgeBaseId,
                        KnowledgeBaseCategoryId = knowledgeBaseCategoryId,
                        FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2",
                                                             "KnowledgeBasePosts",
                                                             User.GetDralaDexId().Value),
                        ReturnUrl = nameof(Create)
                    };

        return PartialView("~/Views/Partial/KnowledgeBasePosts/EditableKnowledgeBasePostView.cshtml", model);
    }

    /// <summary>
    /// Raises the multipart body and single form value limits to 20,000,000 bytes, about 19 MiB,
    /// because the body text can carry inline images that are extracted further down.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
    [DisableRequestSizeLimit]
    [RequestFormLimits(MultipartBodyLengthLimit = 20_000_000, ValueLengthLimit        = 20_000_000)]
    public async Task<IActionResult> Create(KnowledgeBasePostVM model)
    {
        // On a validation failure the model is prepared for redisplay: empty translations are
        // filled, the body is decoded for the editor, and the attachment view name and controller
        // name are set again for the re-rendered partial.
        if (!ModelState.IsValid)
        {
            model.TryFillEmptyTranslations();
            model.DecodeBody();
            model.FileUpload.ContentPartialViewName = "Others/SelectAttachmentsView2";
            model.FileUpload.ControllerName         = "KnowledgeBasePosts";
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            // The body is decoded first, then the status is derived from PublishDate compared with
            // the server's local time. A date at or before now selects Published, a later date
            // selects Scheduled, and a null date leaves StatusId as posted. For example, now minus
            // one minute gives Published and now plus one hour gives Scheduled. A null id from
            // GetIdByCode throws here and is turned into a model error by the catch.
            model.DecodeBody(); if (model.PublishDate is not null && model.PublishDate.Value <= DateTime.Now)
            {
                model.StatusId = (await _apiContext.KnowledgeBasePostStatuses.GetIdByCode(EKnowledgeBasePostStatus
                                                                                           .Published))!.Value;
            }
            else if (model.PublishDate is not null)
            {
                model.StatusId = (await _apiContext.KnowledgeBasePostStatuses.GetIdByCode(EKnowledgeBasePostStatus
                                                                                           .Scheduled))!.Value;
            }

            // Collects the images pulled out of the body. It is disposed whenever the try block is
            // left, whether by return or by exception, so the upload has to happen inside the
            // block.
            using var contentfilesToUpload = new FormFileBag();

            // Mapped after decoding, so the command's body entries hold decoded text for the image
            // replacement.
            var cmd           = mapper.Map<CreateKnowledgeBasePostCommand>(model);
            var imageReplacing = new InlineImageReplacingService(_apiContext, User.GetDralaDexId().Value, _sharedLocalizer);

            // Every language entry of the body is rewritten before the create call, so the API
            // stores the replaced text while the extracted files wait in the bag.
            foreach (var br in cmd.Body.Entries)
                br.Text = imageReplacing.ReplaceAllImages(br.Text, contentfilesToUpload);


            // A null FileUpload yields an empty id list rather than null.
            cmd.FileAttachmentIds = model.FileUpload?.FileResourceIds ?? [];
            // Set explicitly so the status derived above reaches the command whatever the mapping
            // did.
            cmd.PostStatusId      = model.StatusId;

            var apiResponse = await _apiContext.KnowledgeBasePostClient.CreateAsync(cmd);
            // Copies any API validation errors into ModelState. Success is then judged by the
            // status code, not by ModelState.
            ApplyModelErrors(apiResponse);

            // Only 201 Created counts as success, and inline images are uploaded only after the
            // post exists, so a rejected create uploads nothing. Any other status re-renders the
            // form with the errors just applied.
            if (apiResponse.StatusCode == System.Net.HttpStatusCode.Created)
            {
                // The new id comes from the API response and is used for the redirect below.
                model.Id = apiResponse.Content!.Id;
                
                await imageReplacing.UploadFiles(contentfilesToUpload);
            }
            else
            {
                model.FileUpload.ContentPartialViewName = "Others/SelectAttachmentsView2";
                model.FileUpload.ControllerName         = "KnowledgeBasePosts";
                return await JsonNotSucceedCreatePartial(model);
            }
        }
        catch (Exception ex)
        {
            // The exception text becomes a model-level error (empty key) shown with the
            // re-rendered form.
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedCreatePartial(model);
        }

        // Redirects with an empty action name, passing the knowledge base, category and new post
        // ids as route values.
        return RedirectToAction("", "KnowledgeBasePosts", new
                                                          {
                                                              knowledgeBaseId         = model.KnowledgeBaseId,
                                                              knowledgeBaseCategoryId = model.KnowledgeBaseCategoryId,
                                                              postId                  = model.Id
                                                          });
    }

    /// <summary>
    /// Returns the post DTO as JSON. Only a 403 from the API becomes Forbid; any other status falls
    /// through with whatever Content holds.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> GetArticleObject(Guid id)
    {
        var post = await _apiContext.KnowledgeBasePostClient.WithPostStatus().GetWithResponseAsync(id);

        if (post.StatusCode == System.Net.HttpStatusCode.Forbidden)
        {
            return Forbid();
        }

        return Json(post.Content);
    }

    /// <summary>
    /// Builds the read view of a post with tags, author, status, the rate from GetRate, the
    /// favourite flag, and a fresh view count.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Article(Guid id)
    {
        var post = await _apiContext.KnowledgeBasePostClient.WithTags().WithAuthor().WithPostStatus()
                                    .GetWithResponseAsync(id);

        // Fetched alongside the post and applied to the view model further down.
        var myRate           = await _apiContext.KnowledgeBasePostClient.GetRate(id);
        var isMyFavourite    = await _apiContext.KnowledgeBasePostClient.GetIsFavourite(id);
        // A 403 on the post read returns Forbid before anything is mapped.
        if (post.StatusCode == System.Net.HttpStatusCode.Forbidden)
        {
            return Forbid();
        }

        var postVM = mapper.Map<KnowledgeBasePostVM>(post.Content);
        try
        {
            // Opening the article increments its view count, and the count returned by the API
            // replaces the mapped one. Any failure here, including missing content, is swallowed,
            // so the article still renders with the mapped ViewsCount.
            var kbViewCountsResponse = await _apiContext.KnowledgeBasePostClient.IncrementKbPostViewsCount(id);
            postVM.ViewsCount = kbViewCountsResponse.Content!.Value;
        }
        catch
        {
            // ignore
        }

        // RateValue and IsLiked both come from the GetRate response.
        postVM.RateValue       = myRate.Content!.RateValue;
        postVM.IsLiked         = myRate.Content.IsLiked;
        // Flattens the mapped tags to the id list the view binds to.
        postVM.TagIds          = postVM.Tags.Select(x => x.TagId).ToList();
        postVM.StatusId        = post.Content!.PostStatus!.Id;
        postVM.IsFavourite     = isMyFavourite;
        // Decoding and translation come last, after every field is set, and use the current
        // language from the translation service.
        postVM.DecodeBody();
        postVM.Translate(_sharedLocalizer, _translationService.GetLanguage());
        return PartialView("~/Views/Partial/KnowledgeBasePosts/ArticleView.cshtml", postVM);
    }

    /// <summary>
    /// Read-only preview that also lists the post's attachments.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Preview(Guid id)
    {
        var post = await _apiContext.KnowledgeBasePostClient.WithTags().WithPostStatus().GetWithAuthorAsync(id);

        // Archived posts answer 204 No Content instead of a view.
        if (post.Status == EKnowledgeBasePostStatus.Archived)
            return NoContent();

        var postVM = mapper.Map<KnowledgeBasePostVM>(post);
        postVM.DecodeBody();
        postVM.Translate(_sharedLocalizer, _translationService.GetLanguage());
        postVM.TagIds   = postVM.Tags.Select(x => x.TagId).ToList();
        postVM.StatusId = post.PostStatus!.Id;
        // Attachments are loaded by post id through a separate call, not from the post response.
        postVM.FileResources =
            mapper.Map<List<FileResourceVM>>(await _apiContext.FileResources.GetAllForKnowledgeBasePostAsync(post.Id));
        return PartialView("~/Views/Partial/KnowledgeBasePosts/Preview.cshtml", postVM);
    }

    /// <summary>
    /// Same archived rule as Preview, but the body is neither decoded nor translated. Only the post
    /// and its attachments reach the gallery partial.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Gallery(Guid id)
    {
        var post = await _apiContext.KnowledgeBasePostClient.WithTags().WithPostStatus().GetWithAuthorAsync(id);

        if (post.Status == EKnowledgeBasePostStatus.Archived)
            return NoContent();

        var postVM = mapper.Map<KnowledgeBasePostVM>(post);
        postVM.FileResources =
            mapper.Map<List<FileResourceVM>>(await _apiContext.FileResources.GetAllForKnowledgeBasePostAsync(post.Id));
        return PartialView("~/Views/Partial/KnowledgeBasePosts/Gallery.cshtml", postVM);
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
    public async Task<IActionResult> Edit(Guid id)
    {
        // Loaded first, because it is used below to complete the translatable fields.
        var localizationSettings = await _translationService.GetLocalizationSettings();
        // Checks read access on the post itself, unlike Create, which checks write access on the
        // knowledge base and category.
        bool hasKbPostAccess = await _apiContext.UserConditionalGroupClient
                                            .UserHasAccess(BusinessObjectType.KnowledgeBasePost, id, AccessLevel.Read);
        if (!hasKbPostAccess)
        {
            await Notify(_sharedLocalizer["Insufficient data access level to perform the action"],
                         ResultMessageLevel.Error);
            return Forbid();
        }

        var post = await _apiContext.KnowledgeBasePostClient
                                    .WithEligibleUserConditionalGroups().WithTags()
                                    .WithPostStatus().GetAsync(id);

        var model = mapper.Map<KnowledgeBasePostVM>(post);
        // A missing translatable field is replaced by an empty one for the user's languages, and
        // AddMissingTranslations then adds the languages a stored field lacks. For example, a post
        // saved in two languages, opened by a user with three available languages, gains one blank
        // entry per field.
        model.Title   ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
        model.Summary ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
        model.Body    ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
        model.Title.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
        model.Summary.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
        model.Body.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

        // Flattens the related objects to the id lists the form binds to.
        model.EligibleUserConditionalGroupIds = post.EligibleUserConditionalGroups
                                                    .Select(x => x.UserConditionalGroupId)
                                                    .ToList();
        model.TagIds   = post.Tags.Select(x => x.TagId).ToList();
        model.StatusId = post.PostStatus!.Id;
        model.Translate(_sharedLocalizer, _translationService.GetLanguage());
        // The attachment selector is rebuilt on every load with the current user's DralaDex id.
        model.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView",
                                                   "KnowledgeBasePosts", User.GetDralaDexId().Value);
        model.ReturnUrl = nameof(Edit);
        return PartialView("~/Views/Partial/KnowledgeBasePosts/EditableKnowledgeBasePostView.cshtml", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
    [DisableRequestSizeLimit]
    [RequestFormLimits(MultipartBodyLengthLimit = 20_000_000, ValueLengthLimit        = 20_000_000)]
    public async Task<IActionResult> Edit(KnowledgeBasePostVM model)
    {
        // Runs before the validity check, so both the failure path and the success path carry
        // filled translations.
        model.TryFillEmptyTranslations();

        // On failure only the body is decoded. Unlike Create, the attachment view and controller
        // names are not set again here.
        if (!ModelState.IsValid)
        {
            model.DecodeBody();
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            // Disposed when the try block is left, so the upload below has to stay inside it.
            using var contentfilesToUpload = new FormFileBag();
            
            var imageReplacing = new InlineImageReplacingService(_apiContext, User.GetDralaDexId().Value, _sharedLocalizer);
            // Decoded before mapping, so ReplaceAllImages sees decoded text in each body entry.
            model.DecodeBody();
            var cmd           = mapper.Map<UpdateKnowledgeBasePostCommand>(model);
            
            foreach (var br in cmd.Body.Entries)
                br.Text = imageReplacing.ReplaceAllImages(br.Text, contentfilesToUpload);
            
            // The post id is passed next to the command rather than taken from it.
            var apiResponse = await _apiContext.KnowledgeBasePostClient.UpdateAsync(cmd, model.Id);

            ApplyModelErrors(apiResponse);

            // Success here is judged by ModelState after ApplyModelErrors, whereas Create checks
            // for a 201 status.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            
            // Extracted images are uploaded only after the API has accepted the update.
            await imageReplacing.UploadFiles(contentfilesToUpload);
            
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        return RedirectToAction("", "KnowledgeBasePosts", new
                                                          {
                                                              knowledgeBaseId         = model.KnowledgeBaseId,
                                                              knowledgeBaseCategoryId = model.KnowledgeBaseCategoryId,
                                                              postId                  = model.Id
                                                          });
    }

    /// <summary>
    /// Reads the stored post and either schedules or publishes it, returning success or failure
    /// JSON.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> Publish(Guid id)
    {
        try
        {
            var post = await _apiContext.KnowledgeBasePostClient.GetAsync(id);
            // A stored PublishDate later than the server's local time sends a schedule command. A
            // null or past date publishes right away. For example, a post dated tomorrow is
            // scheduled, and one without a date is published now.
            if (post.PublishDate is not null && post.PublishDate.Value > DateTime.Now)
            {
                var cmd = mapper.Map<ScheduleKnowledgeBasePostCommand>(post);
                var res = await _apiContext.KnowledgeBasePostClient.ScheduleAsync(cmd);
                ApplyModelErrors(res);
            }
            else
            {
                var cmd = mapper.Map<PublishKnowledgeBasePostCommand>(post);
                var res = await _apiContext.KnowledgeBasePostClient.PublishAsync(cmd);
                ApplyModelErrors(res);
            }

            // Only the API errors copied by ApplyModelErrors can make ModelState invalid here.
            if (!ModelState.IsValid)
            {
                return JsonNotSucced();
            }
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return JsonNotSucced();
        }

        return JsonSucced();
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> Archive(Guid id)
    {
        try
        {
            // The current post is fetched so that the archive command can be mapped from its
            // stored values.
            var post  = await _apiContext.KnowledgeBasePostClient.GetAsync(id);
            var cmd   = mapper.Map<ArchiveKnowledgeBasePostCommand>(post);
            var res   = await _apiContext.KnowledgeBasePostClient.ArchiveAsync(cmd);
            ApplyModelErrors(res);

            if (!ModelState.IsValid)
            {
                return JsonNotSucced();
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return JsonNotSucced();
        }

        return JsonSucced();
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> Delete(Guid id)
    {
        try
        {
            // Deletes by id. API errors decide the outcome through ModelState, and exceptions
            // become model errors.
            var apiResponse = await _apiContext.KnowledgeBasePostClient.RemoveAsync(id);
            ApplyModelErrors(apiResponse);
            if (!ModelState.IsValid)
            {
                return JsonNotSucced();
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return JsonNotSucced();
        }

        return JsonSucced();
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> AllRelatedFileAttachments([DataSourceRequest] DataSourceRequest request,
                                                            Guid                                   postId)
    {
        // The API returns every attachment, and the grid request is applied to them in memory.
        var viewData = mapper.Map<List<FileResourceVM>>(await _apiContext.FileResources
                                                                         .GetAllForKnowledgeBasePostAsync(postId));
        return Json(viewData.ToDataSourceResult(request));
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public IActionResult AssignAttachments(Guid knowledgeBasePostId)
    {
        // The view model is built with the current user's DralaDex id, and the post id is set on
        // it.
        return PartialView("AssignAttachments",
                           new SelectKnowledgeBasePostChildFileAttachmentsVM(User.GetDralaDexId().Value)
                           {
                               KnowledgeBasePostId = knowledgeBasePostId
                           });
    }

    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> AssignAttachments(SelectKnowledgeBasePostChildFileAttachmentsVM model)
    {
        if (!ModelState.IsValid)
        {
            // Failures answer JSON with success false and the partial re-rendered as HTML in
            // viewContent, so the form can show the errors.
            var rendered = await this.RenderViewAsync("AssignAttachments", model, true);
            return Json(new
                        {
                            success = false, viewContent = rendered
                        });
        }

        try
        {
            var cmd = new AssignAttachmentToKnowledgeBasePostCommand
                      {
                          KnowledgeBasePostId = model.KnowledgeBasePostId,
                          FileAttachmentIds   = model.FileResourceIds
                      };
            // The API result is not inspected, so only an exception counts as failure.
            await _apiContext.KnowledgeBasePostClient.AssignFileAttachments(cmd);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);

            var rendered = await this.RenderViewAsync("AssignAttachments", model, true);
            return Json(new
                        {
                            success = false, viewContent = rendered
                        });
        }

        return Json(new
                    {
                        success = true
                    });
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<ActionResult> DownloadFile(Guid id, string name)
    {
        // The name parameter from the request becomes the download file name. The stored resource
        // supplies only the content and the content type.
        var file        = await _apiContext.FileResources.GetAsync(id);
        var stream      = await file.GetContentStream();

        // An empty stream answers 204 No Content instead of an empty file.
        if (stream.Length == 0)
            return NoContent();

        return File(stream, file.GetContentType(), name);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> RemoveFileAttachmentAssignment(Guid parentPostId, Guid fileId)
    {
        // Only 204 from the API counts as success. Any other status becomes a 400 without detail.
        var sc = await _apiContext.KnowledgeBasePostClient.RemoveFileAttachmentAssignmentAsync(parentPostId, fileId);
        if (sc != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }

    /// <summary>
    /// When issueId is omitted it is Guid.Empty.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public IActionResult Select(Guid knowledgeBaseId, Guid issueId = default)
    {
        return PartialView("Select", new SelectKnowledgeBasePostVM(knowledgeBaseId, issueId));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePostTags)]
    public async Task<IActionResult> UpdateTags(Guid id, List<Guid> tagIds)
    {
        // The API outcome is not checked, so JsonSucced is returned unless UpdateTags throws.
        var cmd = new UpdateKnowledgeBasePostTagsCommand
                  {
                      Id = id, TagIds = tagIds
                  };
        await _apiContext.KnowledgeBasePostClient.UpdateTags(cmd);
        return JsonSucced();
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Select(SelectKnowledgeBasePostVM model)
    {
        // Only validates the selection. On success nothing is sent to the API.
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedPartial("Select", model);
        }

        return JsonSucced();
    }

    [HttpPost]
    public async Task<IActionResult> Rate(Guid id, string value)
    {
        // Permission is checked inline, so a missing permission yields a notification and failure
        // JSON rather than an attribute rejection.
        if (!User.HasPermission(PermissionCode.PossibilityToRateKnowledgeBasePost))
        {
            await Notify(_localizer["You don't have permission to rate knowledge base posts!"].Value,
                         ResultMessageLevel.Error);
            return JsonNotSucced();
        }

        // A null or empty value fails with no notification.
        if (string.IsNullOrEmpty(value))
        {
            return JsonNotSucced();
        }

        // Only the first character is parsed, so "4", "45" and "4.5" all give 4.0. A first
        // character that is not a digit makes double.Parse throw.
        var cmd = new RateKnowledgeBasePostCommand
                  {
                      PostId = id, Value = double.Parse(value.First().ToString())
                  };
        var res = await _apiContext.KnowledgeBasePostClient.Rate(cmd);

        // On success the API's result content is returned as JSON.
        if (res.IsSuccess)
        {
            await Notify(_localizer["Rated knowledge base post"].Value, ResultMessageLevel.Success);
            return Json(res.Content);
        }

        return JsonNotSucced();
    }

    [HttpPost]
    public async Task<IActionResult> Like(Guid id, bool? isLiked)
    {
        // Uses the same rating permission and notices as Rate.
        if (!User.HasPermission(PermissionCode.PossibilityToRateKnowledgeBasePost))
        {
            await Notify(_localizer["You don't have permission to rate knowledge base posts!"].Value,
                         ResultMessageLevel.Error);
            return JsonNotSucced();
        }

        // Sends the Rate command with only IsLiked set, and a null isLiked is passed through as
        // is. Value is left unset.
        var cmd = new RateKnowledgeBasePostCommand
                  {
                      PostId = id, IsLiked = isLiked
                  };
        var res = await _apiContext.KnowledgeBasePostClient.Rate(cmd);

        if (res.IsSuccess)
        {
            await Notify(_localizer["Rated knowledge base post"].Value, ResultMessageLevel.Success);
            return Json(res.Content);
        }

        return JsonNotSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToAssignPersonToKnowledgeBasePost)]
    public IActionResult AssignPersons(Guid postId, Guid? relationContextSystemCode = default)
    {
        // relationContextSystemCode is accepted, but only the post id goes into the view model.
        return PartialView("AssignPersons",
                           new SelectKnowledgeBasePostChildPersonsVM()
                           {
                               KnowledgeBasePostId = postId
                           });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAssignPersonToKnowledgeBasePost)]
    public async Task<IActionResult> AssignPersons(SelectKnowledgeBasePostChildPersonsVM model)
    {
        if (!ModelState.IsValid)
        {
            var rendered = await this.RenderViewAsync("AssignPersons", model, true);
            return Json(new
                        {
                            success = false,
                            viewContent = rendered
                        });
        }

        try
        {
            // A missing RelationContextId becomes the default value of its type.
            var cmd = new AssignPersonsToKnowledgeBasePostCommand
                      {
                          KnowledgeBasePostId = model.KnowledgeBasePostId,
                          RelationContextId   = model.RelationContextId ?? default,
                          PersonIds           = model.PersonIds
                      };
            var apiResult = await _apiContext.KnowledgeBasePostClient.AssignPersons(cmd);
            ApplyModelErrors(apiResult);

            // Fails when ModelState holds errors or when the API reports no success, and
            // re-renders the partial for either case.
            if (!ModelState.IsValid || !apiResult.IsSuccess)
            {
                var rendered = await this.RenderViewAsync("AssignPersons", model, true);
                return Json(new
                            {
                                success = false,
                                viewContent = rendered
                            });
            }

            // On a success that carries messages, the reply adds the first message's Field,
            // localized, and all message texts joined by ", ". For example, messages "A" and "B"
            // give Message "A, B".
            if (apiResult.IsSuccess && apiResult.Metadata?.Messages?.Any() == true)
            {
                return Json(new
                            {
                                success     = true,
                                Field       = _localizer[apiResult.Metadata.Messages.FirstOrDefault()?.Field].Value,
                                Message     = string.Join(", ", apiResult.Metadata.Messages.Select(x => x.Message))
                            });
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            var rendered = await this.RenderViewAsync("AssignPersons", model, true);
            return Json(new
                        {
                            success = false,
                            viewContent = rendered
                        });
        }

        // A plain success is returned when the API succeeded without messages.
        return Json(new
                    {
                        success = true
                    });
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemoveAssignmentPersonToKnowledgeBasePost)]
    public async Task<IActionResult> RemovePersonAssignment(Guid postId, Guid contextId, Guid personId)
    {
        // Same contract as RemoveFileAttachmentAssignment: only 204 from the API counts as
        // success, anything else becomes 400.
        var sc = await _apiContext.KnowledgeBasePostClient.RemovePersonAssignment(postId, contextId, personId);
        if (sc != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<IActionResult> Favourite(Guid postId)
    {
        // After the Favourite call succeeds, the flag is read back from the API, so the response
        // reports the stored state rather than an assumed one.
        var cmd = new FavouriteKnowledgeBasePostCommand { PostId = postId };
        var res = await _apiContext.KnowledgeBasePostClient.Favourite(cmd);
        if (res.IsSuccess)
        {
            var isFavourite = await _apiContext.KnowledgeBasePostClient.GetIsFavourite(postId);
            return Json(new
                        {
                            success = true, isFavourite = isFavourite
                        });
        }

        return JsonNotSucced();
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
    public async Task<JsonResult> AllRelatedPersons(Guid postId)
    {
        // Relation contexts are sorted by name, and then one request per context is made, so five
        // contexts cost six API calls in all.
        var contexts = (await _apiContext.KnowledgeBasePostRelationContextClient.GetAllAsync()).ToList()
                                                                                                .OrderBy(x => x.Name);

        var relatedPersons = new List<object>();

        foreach (var context in contexts)
        {
            var responseGet = await _apiContext.KnowledgeBasePostClient.GetAllRelatedPersonToPost(postId, context.SystemCode);
            var persons = responseGet.Content;
            // Contexts without persons are left out, and each entry kept carries the localized
            // context name, the context id and its persons.
            if (persons.Any())
            {
                relatedPersons
                   .Add(new
                        {
                            context = _localizer[context.Name].Value, context.Id, persons
                        });
            }
        }

        return Json(new
                    {
                        relatedPersons
                    });
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.", proposedPermissionStr: "PossibilityToCloneKnowledgeBasePost")]
    public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
    {
        // The permission is checked inline, and without it the action returns Forbid before
        // anything is cloned.
        if (!User.HasPermission(PermissionCode.PossibilityToEditKnowledgeBasePost) ||
            !User.HasPermission(PermissionCode.PossibilityToEditKnowledgeBasePost))
            return Forbid();

        // Delegates to the base ClonePostAction with the requested object type and id and the post
        // client that performs the clone.
        return await base.ClonePostAction(new CloneBusinessObjectFormVM
                                          {
                                              ClonedObjectId = id,
                                              ClonedObjectType = objectType
                                          },
                                          _apiContext.KnowledgeBasePostClient);
    }

}
