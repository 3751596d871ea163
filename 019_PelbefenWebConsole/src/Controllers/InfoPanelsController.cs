/*
 * Decides whether an info panel should appear after an issue is created or after an issue approval
 * is accepted or rejected, and renders that panel. Each situation has a configuration key that
 * holds a notification template id; agents and non-agents use separate keys for issue creation.
 * The Show actions only check whether the configured value is blank and answer JSON { value }. The
 * Get actions parse the value as a Guid, ask the API for that template with its placeholders
 * filled in for the given issue, and render the shared "Information" partial. Any missing setting,
 * empty issue id or failure in the Get actions ends in an empty 204 response.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Flurl;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.HelpDesk.InfoPanel;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Settings.Configuration;
using System;
using System.Threading.Tasks;
using System.Web;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The primary constructor's parameters are kept in the fields below, and apiContext,
    /// notificationService and mapper are also passed on to FileUploadController.
    /// </summary>
    public class InfoPanelsController(
            Web.ApiClient.ApiContext apiContext,
            IStringLocalizer<Controllers.IssuesController> localizer,
            IStringLocalizer<IssueVM> issueLocalizer,
            IHtmlLocalizer<Console.Models.SharedResource> sharedLocalizer,
            IStringLocalizer<Console.Models.SharedResource> sharedStringLocalizer,
            NotificationService notificationService,
            TranslationService translationService,
            ILogger<Controllers.IssuesController> logger,
            IMapper mapper,
            IDNTCaptchaValidatorService validatorService,
            IOptions<DNTCaptchaOptions> captchaOptions) : FileUploadController(apiContext, notificationService, mapper)
    {
        private IStringLocalizer<Controllers.IssuesController> _localizer = localizer;
        private readonly IStringLocalizer<Console.Models.HelpDesk.Issue.IssueVM> issueLocalizer = issueLocalizer;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;
        private readonly IStringLocalizer<Console.Models.SharedResource> sharedStringLocalizer = sharedStringLocalizer;
        private readonly TranslationService translationService = translationService;
        private ILogger<Controllers.IssuesController> logger = logger;
        private readonly IDNTCaptchaValidatorService _validatorService = validatorService;
        /// <summary>
        /// The captcha options are read from IOptions once, when the controller is constructed, and
        /// kept as a snapshot.
        /// </summary>
        private readonly DNTCaptchaOptions _captchaOptions = captchaOptions.Value;

        /// <summary>
        /// The panel is wanted whenever the template setting for the caller's role has any text in
        /// it.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ShowInfoPanelAfterIssueCreate()
        {
            // Visibility of info panel for agent or non agent
            if (User.IsAgent())
            {
                // Agents read the agent-specific key, so agents and non-agents can be switched on
                // or off independently.
                string templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId);
                // Null, empty or whitespace-only values such as " " answer false; any other text,
                // even one that is not a Guid, answers true.
                if (string.IsNullOrWhiteSpace(templateIdStr))
                {
                    return Json(new
                    {
                        value = false
                    });
                }

                return Json(new
                {
                    value = true
                });
            }
            else
            {
                string templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId);
                if (string.IsNullOrWhiteSpace(templateIdStr))
                {
                    return Json(new
                    {
                        value = false
                    });
                }

                return Json(new
                {
                    value = true
                });
            }
        }

        /// <summary>
        /// Same check as above, but one key covers every caller, with no agent split.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ShowInfoPanelAfterAcceptIssueApproval()
        {
            string? templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId);
            if (string.IsNullOrWhiteSpace(templateIdStr))
            {
                return Json(new
                {
                    value = false
                });
            }

            return Json(new
            {
                value = true
            });
        }

        /// <summary>
        /// Mirrors the accept variant, using the rejection key.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ShowInfoPanelAfterRejectIssueApproval()
        {
            string? templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId);
            if (string.IsNullOrWhiteSpace(templateIdStr))
            {
                return Json(new
                {
                    value = false
                });
            }

            return Json(new
            {
                value = true
            });
        }


        /// <summary>
        /// Renders the panel that ShowInfoPanelAfterIssueCreate reported as available, choosing the
        /// template key by the same agent test.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetInfoPanelAfterIssueCreate(Guid issueId)
        {
            // Visibility of info panel for agent or non agent
            string? templateIdStr;

            if (User.IsAgent())
            {
                templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId);
            }
            else
            {
                templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId);
            }

            // A null or non-Guid value such as "abc" makes TryParse fail, so templateId becomes
            // null instead of throwing.
            Guid? templateId = Guid.TryParse(templateIdStr, out Guid templateIdGuid) ? templateIdGuid : null;

            // A missing or unparsable issueId binds to Guid.Empty, so it is treated the same as a
            // missing template and no panel is produced.
            if (templateId is null || issueId == Guid.Empty)
            {
                return NoContent();
            }


            // Any exception from the API call, the mapping or the decoding is caught and becomes
            // the same 204 response as "no panel," so the client cannot tell a failure from a
            // disabled panel.
            try
            {
                LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
                // Placeholder replacement for this issue is done by the API, so the controller
                // receives final subject and content text.
                NotificationTemplateDto notificationTemplateDto = await apiContext.NotificationTemplate.GetNotificationTemplateWithReplacedPlaceholdersQuery(templateId.Value, issueId);
                // AutoMapper turns the DTO into the view model whose Subject and Content fields
                // feed the panel below.
                NotificationTemplateVM notificationTemplateVM = mapper.Map<NotificationTemplateVM>(notificationTemplateDto);
                // The untranslated content is run through the HtmlDecodeEntries helper, while the
                // translated content is decoded separately with HttpUtility.HtmlDecode in the
                // initializer below.
                notificationTemplateVM.Content.HtmlDecodeEntries();

                // The template's subject becomes the panel title, and its ids and translated forms
                // are carried along for the view.
                InformationsVM informationsVM = new()
                {
                    Title = notificationTemplateVM.Subject,
                    TitleId = notificationTemplateVM.SubjectId,
                    TitleTranslated = notificationTemplateVM.SubjectTranslated,
                    Content = notificationTemplateVM.Content,
                    ContentId = notificationTemplateVM.ContentId,
                    ContentTranslated = HttpUtility.HtmlDecode(notificationTemplateVM.ContentTranslated)
                };

                // The same "Information" partial is shared by all three Get actions, so any change
                // to it affects every panel.
                return PartialView("Information", informationsVM);
            }
            catch (Exception)
            {
                return NoContent();
            }
        }


        /// <summary>
        /// Same pipeline as the issue-creation panel, but with the accept-approval key and no
        /// role-dependent choice.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetInfoPanelAfterAcceptIssueApproval(Guid issueId)
        {
            string? templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId);

            Guid? templateId = Guid.TryParse(templateIdStr, out Guid templateIdGuid) ? templateIdGuid : null;

            if (templateId is null || issueId == Guid.Empty)
            {
                return NoContent();
            }


            try
            {
                LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
                NotificationTemplateDto notificationTemplateDto = await apiContext.NotificationTemplate.GetNotificationTemplateWithReplacedPlaceholdersQuery(templateId.Value, issueId);
                NotificationTemplateVM notificationTemplateVM = mapper.Map<NotificationTemplateVM>(notificationTemplateDto);
                notificationTemplateVM.Content.HtmlDecodeEntries();

                InformationsVM informationsVM = new()
                {
                    Title = notificationTemplateVM.Subject,
                    TitleId = notificationTemplateVM.SubjectId,
                    TitleTranslated = notificationTemplateVM.SubjectTranslated,
                    Content = notificationTemplateVM.Content,
                    ContentId = notificationTemplateVM.ContentId,
                    ContentTranslated = HttpUtility.HtmlDecode(notificationTemplateVM.ContentTranslated)
                };

                return PartialView("Information", informationsVM);
            }
            catch (Exception)
            {
                return NoContent();
            }
        }


        /// <summary>
        /// Same pipeline again, using the reject-approval key.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetInfoPanelAfterRejectIssueApproval(Guid issueId)
        {
            string? templateIdStr = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId);

            Guid? templateId = Guid.TryParse(templateIdStr, out Guid templateIdGuid) ? templateIdGuid : null;

            if (templateId is null || issueId == Guid.Empty)
            {
                return NoContent();
            }


            try
            {
                LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
                NotificationTemplateDto notificationTemplateDto = await apiContext.NotificationTemplate.GetNotificationTemplateWithReplacedPlaceholdersQuery(templateId.Value, issueId);
                NotificationTemplateVM notificationTemplateVM = mapper.Map<NotificationTemplateVM>(notificationTemplateDto);
                notificationTemplateVM.Content.HtmlDecodeEntries();

                InformationsVM informationsVM = new()
                {
                    Title = notificationTemplateVM.Subject,
                    TitleId = notificationTemplateVM.SubjectId,
                    TitleTranslated = notificationTemplateVM.SubjectTranslated,
                    Content = notificationTemplateVM.Content,
                    ContentId = notificationTemplateVM.ContentId,
                    ContentTranslated = HttpUtility.HtmlDecode(notificationTemplateVM.ContentTranslated)
                };

                return PartialView("Information", informationsVM);
            }
            catch (Exception)
            {
                return NoContent();
            }
        }


        /// <summary>
        /// Returns a fixed partial by relative path and passes no model, so the view must load its
        /// own data.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public IActionResult GetInfoPanelsListView()
        {
            return PartialView("../Partial/HelpdeskConfiguration/InfoPanelsListView");
        }
    }
}
