/*
 * Serves the console screens for notification templates: grid listings fed by the API client,
 * small pickers for a template or a notification type, and create, edit and remove actions for
 * Email, SMS, Portal and InfoPanel templates. Every read goes through
 * apiContext.NotificationTemplate, and AutoMapper turns API data into view models before they
 * reach Kendo grids or partial views. Create and Edit follow the same path. A GET builds a
 * type-specific params view model sized to the user's available languages. The POST maps that
 * model to a command, sends it, and uploads collected files only after the API reports success.
 * Failures come back as JSON carrying a re-rendered partial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Actions reach the API through apiContext, map data through mapper and report messages
    /// through Notify, all inherited from BaseHorizonController, which receives the first three
    /// constructor dependencies.
    /// </summary>
    public class NotificationTemplatesController : BaseHorizonController
    {
        /// <summary>
        /// Source of the success texts passed to Notify after a create or an edit.
        /// </summary>
        private IStringLocalizer<NotificationTemplatesController> localizer;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Passed to every Translate call on the template params view models before they are
        /// rendered.
        /// </summary>
        private IStringLocalizer<Models.HelpDesk.HelpDeskSharedResource> helpDeskSharedLocalizer;
        /// <summary>
        /// Handed to each InlineImageReplacingService instance together with apiContext and the
        /// current user's GetDralaDexId value.
        /// </summary>
        private readonly IStringLocalizer<Models.SharedResource> sharedLocalizer;
        /// <summary>
        /// Supplies the localization settings whose UserAvalaibleLanguages seed and pad the
        /// per-language fields of the params view models.
        /// </summary>
        private readonly Services.TranslationService translationService;
        public NotificationTemplatesController(
                ApiContext apiContext,
                IStringLocalizer<Models.HelpDesk.HelpDeskSharedResource> helpDeskSharedLocalizer,
                IStringLocalizer<Models.SharedResource> sharedLocalizer,
                IStringLocalizer<NotificationTemplatesController> localizer,
                IServiceProvider serviceProvider,
                NotificationService notificationService,
                IMapper mapper, Services.TranslationService translationService
            ) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.serviceProvider = serviceProvider;
            this.helpDeskSharedLocalizer = helpDeskSharedLocalizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }

        /// <summary>
        /// Renders the main grid page with an empty grid view model; viewDefinitionId is optional
        /// and is passed on unchanged.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToNotificationTemplates)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            return GridResult<Models.Core.NotificationTemplate.NotificationTemplateGridVM>(new Models.Core.NotificationTemplate.NotificationTemplateGridVM(), viewDefinitionId);
        }

        /// <summary>
        /// Returns every template, InfoPanel ones included, as a Kendo DataSourceResult; paging,
        /// sorting and filtering from request are applied in memory after the full list is fetched
        /// and mapped.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var list = await apiContext.NotificationTemplate.GetAllAsync();


            var m_data = mapper.Map<List<Models.Core.NotificationTemplate.NotificationTemplateVM>>(list);
            return Json(m_data.ToDataSourceResult(request));
        }
        /// <summary>
        /// Same as All but drops InfoPanel templates after mapping; the filter runs before
        /// ToDataSourceResult, so totals and paging count only the kept rows.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request)
        {
            var list = await apiContext.NotificationTemplate.GetAllAsync();

            var m_data = mapper.Map<List<Models.Core.NotificationTemplate.NotificationTemplateVM>>(list);
            m_data = m_data.Where(x => x.NotificationType != Shared.NotificationTemplateType.InfoPanel).ToList();

            return Json(m_data.ToDataSourceResult(request));
        }
        /// <summary>
        /// Used by AllInfoPanels; passes the three optional filters straight to the API and returns
        /// the mapped list itself rather than an action result.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]

        public async Task<List<Models.Core.NotificationTemplate.NotificationTemplateVM>> GetAll(
            int? notificationType,
            int? module,
            int? businessObject)
        {
            var list = await apiContext.NotificationTemplate.GetAllAsync(notificationType, module, businessObject);
            var m_list = mapper.Map<List<Models.Core.NotificationTemplate.NotificationTemplateVM>>(list);
            return m_list;
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> AllInfoPanels([DataSourceRequest] DataSourceRequest request)
        {
            // default for int? is null, so the notification type is the only non-null filter sent
            // to GetAll.
            var m_data = await GetAll((int)Shared.NotificationTemplateType.InfoPanel, default, default);
            return Json(m_data.ToDataSourceResult(request));
        }
        /// <summary>
        /// Opens the template picker and carries the three filter values into its view model so the
        /// partial has them.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public IActionResult SelectTemplate(int? notificationType, int? module, int? businessObject)
        {
            var vm = new Models.Core.NotificationTemplate.SelectNotificationTemplateVM();
            vm.NotificationType = notificationType;
            vm.Module = module;
            vm.BusinessObject = businessObject;

            return PartialView(vm);
        }
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> SelectTemplate(Models.Core.NotificationTemplate.SelectNotificationTemplateVM model)
        {

            // On invalid input the partial is re-rendered with a fresh, empty view model, so the
            // posted selection is not shown back.
            if (!ModelState.IsValid)
            {
                var vm = new Models.Core.NotificationTemplate.SelectNotificationTemplateVM();
                return await JsonNotSucceedPartial(nameof(SelectTemplate), vm);
            }
            else
            {
                // The client receives the chosen template id under SelectTemplateId alongside
                // Succeed.
                return Json(new { Succeed = true, SelectTemplateId = model.SelectedNotificationTemplateId });
            }
        }

        /// <summary>
        /// Opens the notification type picker with an empty view model.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult SelectNotificationType()
        {
            return PartialView(new Models.Core.NotificationTemplate.SelectNotificationTypeVM());
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectNotificationType(Models.Core.NotificationTemplate.SelectNotificationTypeVM model)
        {
            // As with SelectTemplate, a failed validation re-renders a new, empty view model
            // rather than the posted one.
            if (!ModelState.IsValid)
            {
                var vm = new Models.Core.NotificationTemplate.SelectNotificationTypeVM();
                return await JsonNotSucceedPartial(nameof(SelectNotificationType), vm);
            }
            else
            {
                // The selected type is returned to the client under the key NotificationType.
                return Json(new { Succeed = true, NotificationType = model.SelectedType });
            }
        }

        /// <summary>
        /// Picks the concrete params view model from the integer type; for example a value equal to
        /// (int)NotificationTemplateType.SMS yields an SMSTemplateParamsVM. Each is constructed
        /// with the user's available languages.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddNotificationTemplate)]
        public async Task<IActionResult> Create(int notificationType)
        {
            Models.Core.NotificationTemplate.BaseNotificationTemplateParamsVM? model = null;
            // Settings are fetched before the type check, so the call is made whatever
            // notificationType holds.
            var settings = await translationService.GetLocalizationSettings();
            if (notificationType == (int)Shared.NotificationTemplateType.Email)
            {
                model = new Models.Core.NotificationTemplate.EmailTemplateParamsVM(settings.UserAvalaibleLanguages);
            }
            else if (notificationType == (int)Shared.NotificationTemplateType.SMS)
            {
                model = new Models.Core.NotificationTemplate.SMSTemplateParamsVM(settings.UserAvalaibleLanguages);
            }
            else if (notificationType == (int)Shared.NotificationTemplateType.Portal)
            {
                model = new Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM(settings.UserAvalaibleLanguages);
            }
            else if (notificationType == (int)Shared.NotificationTemplateType.InfoPanel)
            {
                model = new Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM(settings.UserAvalaibleLanguages);
            }
            // Translate runs once the concrete type is chosen and before rendering, with the
            // help-desk localizer and apiContext.
            model.Translate(helpDeskSharedLocalizer, apiContext);
            return PartialView(model);
        }

        /// <summary>
        /// Handles the create post: validates, maps the bound params model to a create command
        /// according to NotificationType, sends it, and reports the result as JSON.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNotificationTemplate)]
        public async Task<IActionResult> Create(Models.Core.NotificationTemplate.BaseNotificationTemplateParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                // On this path only Email content goes through HtmlDecodeEntries before the form
                // is rendered again.
                if (model.NotificationType == Shared.NotificationTemplateType.Email)
                {
                    (model as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
                }
                model.Translate(helpDeskSharedLocalizer, apiContext);
                return await JsonNotSucceedCreatePartial(model);
            }
            else
            {
                try
                {
                    // Stays null if NotificationType matches none of the four branches below.
                    DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand? command = null;
                    // Disposed when the try block is left; whatever it holds is uploaded only
                    // after a 201 response.
                    using var contentfilesToUpload = new FormFileBag();
                    // Each branch casts model with as and !, so the bound object must be the
                    // subtype matching NotificationType.
                    if (model.NotificationType == Shared.NotificationTemplateType.Email)
                    {
                        var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId()!.Value, sharedLocalizer);
                        // The command is mapped first and HtmlDecodeEntries runs afterwards on the
                        // model, which is the object a later error path re-renders.
                        command = mapper.Map<DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.EmailTemplateParamsVM);
                        (model as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    }
                    else if (model.NotificationType == Shared.NotificationTemplateType.SMS)
                    {
                        command = mapper.Map<DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.SMSTemplateParamsVM);
                        (model as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    }
                    else if (model.NotificationType == Shared.NotificationTemplateType.Portal)
                    {
                        command = mapper.Map<DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM);
                        (model as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    }
                    else if (model.NotificationType == Shared.NotificationTemplateType.InfoPanel)
                    {
                        command = mapper.Map<DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM);
                        (model as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    }

                    // New templates are created with Module and BusinessObject set to 0, whatever
                    // the view model held.
                    command.Module = 0;
                    command.BusinessObject = 0;

                    var response = await apiContext.NotificationTemplate.CreateAsync(command);
                    // Only 201 Created counts as success here.
                    if (response.StatusCode != HttpStatusCode.Created)
                    {
                        // ApplyModelErrors moves the response's errors into ModelState; if that
                        // leaves ModelState valid, control falls through to the success
                        // notification and Succeed = true below.
                        ApplyModelErrors(response);
                        if (!ModelState.IsValid)
                        {
                            return await JsonNotSucceedCreatePartial(model);
                        }
                    }
                    else
                    {
                        // A fresh InlineImageReplacingService uploads the collected files only
                        // once the template has been created.
                        var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId()!.Value, sharedLocalizer);
                        await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from mapping, the API call or the upload becomes a model-level
                    // error under the empty key, and the form is re-rendered.
                    ModelState.AddModelError("", ex.Message);
                    model.Translate(helpDeskSharedLocalizer, apiContext);
                    return await JsonNotSucceedCreatePartial(model);
                }
            }

            // The localized text's "{0}" is filled with plain string Replace, not string.Format,
            // so braces in a name are inserted literally; a name "Welcome" gives "Added new
            // template named 'Welcome'..." under the neutral text.
            await Notify(localizer["Added new template named '{0}'..."].Value.Replace("{0}", model.Name));
            return Json(new { Succeed = true });
        }

        /// <summary>
        /// Loads one template and builds the matching params view model for the edit form, filling
        /// in absent per-language fields first.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditNotificationTemplate)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var data = await apiContext.NotificationTemplate.GetAsync(id);
            Models.Core.NotificationTemplate.BaseNotificationTemplateParamsVM vm = null;
            // The available languages read here are used both to create absent fields and to pad
            // existing ones.
            var settings = await translationService.GetLocalizationSettings();
            // data.NotificationType is an int and is compared with the cast enum, whereas the POST
            // compares enum values directly.
            if (data.NotificationType == (int)Shared.NotificationTemplateType.Email)
            {
                vm = mapper.Map<Models.Core.NotificationTemplate.EmailTemplateParamsVM>(data);
                // A template stored without a Subject gets a new inline translation built from the
                // available languages; an existing one is passed those languages through
                // AddMissingTranslations instead.
                if ((vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Subject == null)
                    (vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Subject = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);

                (vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Subject.AddMissingTranslations(settings.UserAvalaibleLanguages);
                if ((vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content == null)
                    (vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.AddMissingTranslations(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
            }
            else if (data.NotificationType == (int)Shared.NotificationTemplateType.SMS)
            {
                // SMS templates carry only Content, so there is no subject or title to fill in.
                vm = mapper.Map<Models.Core.NotificationTemplate.SMSTemplateParamsVM>(data);
                if ((vm as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content == null)
                    (vm as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content.AddMissingTranslations(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content.HtmlDecodeEntries();
            }
            else if (data.NotificationType == (int)Shared.NotificationTemplateType.Portal)
            {
                // Portal templates use Title where Email and InfoPanel use Subject; both fields
                // get the same null check and padding.
                vm = mapper.Map<Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM>(data);
                if ((vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Title == null)
                    (vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Title = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Title.AddMissingTranslations(settings.UserAvalaibleLanguages);
                if ((vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content == null)
                    (vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content.AddMissingTranslations(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content.HtmlDecodeEntries();
            }
            else if (data.NotificationType == (int)Shared.NotificationTemplateType.InfoPanel)
            {
                // InfoPanel follows the same steps as Email: Subject and Content are created if
                // absent, padded, and Content goes through HtmlDecodeEntries.
                vm = mapper.Map<Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM>(data);
                if ((vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Subject == null)
                    (vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Subject = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);

                (vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Subject.AddMissingTranslations(settings.UserAvalaibleLanguages);
                if ((vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content == null)
                    (vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content = new Models.Settings.Translation.TranslationInlineVM(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content.AddMissingTranslations(settings.UserAvalaibleLanguages);
                (vm as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content.HtmlDecodeEntries();
            }

            // Translate runs after the type-specific fields are in place, just before the partial
            // is rendered.
            vm.Translate(helpDeskSharedLocalizer, apiContext);
            return PartialView(vm);
        }

        /// <summary>
        /// Handles the edit post; the template id is read from the bound model, not from the route.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditNotificationTemplate)]
        public async Task<IActionResult> Edit(Models.Core.NotificationTemplate.BaseNotificationTemplateParamsVM model)
        {
            // Invalid input is handled as in create: Email content through HtmlDecodeEntries, then
            // Translate, then the edit partial as JSON.
            if (!ModelState.IsValid)
            {
                if (model.NotificationType == Shared.NotificationTemplateType.Email)
                {
                    (model as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
                }
                model.Translate(helpDeskSharedLocalizer, apiContext);
                return await JsonNotSucceedEditPartial(model);
            }
            // Id.Value throws if Id is null, and this line sits outside the try block, so such an
            // exception is not turned into a model error.
            Guid id = model.Id!.Value;
            // Stays null if NotificationType matches none of the four branches below.
            ApiResponse? response = null;

            try
            {
                // Files in this bag are uploaded only after a 200 OK response and the bag is
                // disposed when the try block ends.
                using var contentfilesToUpload = new FormFileBag();

                if (model.NotificationType == Shared.NotificationTemplateType.Email)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId()!.Value, sharedLocalizer);

                    var command = mapper.Map<DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.EmailTemplateParamsVM);
                    (model as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    // Every branch sends the same UpdateAsync call with the id; only the view
                    // model subtype handed to the mapper differs.
                    response = await apiContext.NotificationTemplate.UpdateAsync(command, id);

                }
                else if (model.NotificationType == Shared.NotificationTemplateType.SMS)
                {

                    var command = mapper.Map<DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.SMSTemplateParamsVM);
                    (model as Models.Core.NotificationTemplate.SMSTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    response = await apiContext.NotificationTemplate.UpdateAsync(command, id);
                }
                else if (model.NotificationType == Shared.NotificationTemplateType.Portal)
                {

                    var command = mapper.Map<DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM);
                    (model as Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    response = await apiContext.NotificationTemplate.UpdateAsync(command, id);
                }
                else if (model.NotificationType == Shared.NotificationTemplateType.InfoPanel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId()!.Value, sharedLocalizer);

                    var command = mapper.Map<DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>(model as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM);
                    (model as Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM)!.Content.HtmlDecodeEntries();
                    response = await apiContext.NotificationTemplate.UpdateAsync(command, id);

                }

                // Only 200 OK counts as success here, while create expects 201 Created.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // As in create, if ApplyModelErrors leaves ModelState valid, the method
                    // continues to the success notification.
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
                else
                {
                    // Files are uploaded with a new service instance only after the update has
                    // succeeded.
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId()!.Value, sharedLocalizer);
                    await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                }

            }
            catch (Exception ex)
            {
                // In the catch path Email content goes through HtmlDecodeEntries again before the
                // form is rendered; for an Email failure raised after the decode inside the try,
                // that makes a second call on the same content.
                if (model.NotificationType == Shared.NotificationTemplateType.Email)
                {
                    (model as Models.Core.NotificationTemplate.EmailTemplateParamsVM)!.Content.HtmlDecodeEntries();
                }
                model.Translate(helpDeskSharedLocalizer, apiContext);
                // The exception message is added under the empty key, so it appears as a
                // model-level error on the edit form.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // Same "{0}" replacement as in create, using the update text and the posted model's
            // Name.
            await Notify(localizer["Updated template named '{0}'..."].Value.Replace("{0}", model.Name));
            return Json(new
            {
                Succeed = true
            });

        }

        /// <summary>
        /// Returns a bare status: 204 when the API reports NoContent, 400 for any other status
        /// code.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveNotificationTemplate)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // RemoveAsync yields a status code directly rather than a response object, so it is
            // compared with HttpStatusCode.NoContent itself.
            var response = await apiContext.NotificationTemplate.RemoveAsync(id);
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
