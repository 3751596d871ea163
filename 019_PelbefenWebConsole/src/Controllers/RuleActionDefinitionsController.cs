/*
 * Serves the console screens and JSON endpoints used to list, create, edit, clone and delete rule
 * action definitions. Each definition is an action type code plus a JSON Parameters string, stored
 * by the backend API reached through apiContext. The view, create, edit, delete and clone actions
 * first map the requested module to one permission and return Forbid when it is missing. Edit and
 * delete also check that the id belongs to that module. Creation takes three requests: SelectAsync
 * and Select choose a type id, the GET Create builds an empty parameter model for it, and the POST
 * Create encrypts secrets, rewrites inline images, serializes the model and sends a create
 * command. Edit loads saved Parameters into the same models and posts through the same
 * preparation; there, a blank secret means keep the stored value.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Net;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonPlaceholders;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.Console.Models.CMDB.RuleActionDefinitions;
using Pelbefen.Web.Console.Models.DocumentManagement.RuleActionDefinition;
using HelpDesk = Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;
using AssetManagement = Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement;
using DocumentManagement = Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement;
using UserManagement = Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement;
using CMDB = Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.CMDB;

namespace Pelbefen.Web.Console.Controllers
{
    public class RuleActionDefinitionsController : BaseHorizonController
    {
        /// <summary>
        /// Localizes this controller's own texts. These are the type-specific validation messages
        /// that IErrorModelApplicable models write into ModelState, and the "added" and "updated"
        /// notifications sent after a successful save.
        /// </summary>
        private IStringLocalizer<RuleActionDefinitionsController> localizer;
        /// <summary>
        /// Passed to the Translate call of every parameter view model and to
        /// AdvancedPlaceholderFields, so those two places get their display text from this one
        /// shared resource.
        /// </summary>
        private readonly IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer;
        /// <summary>
        /// Supplies the localization settings whose UserAvalaibleLanguages list is handed to the
        /// multi-language message models and the CI relation models. It also translates CI relation
        /// detail models directly.
        /// </summary>
        private readonly Services.TranslationService translationService;
        /// <summary>
        /// Passed to the inline image replacer and to the models that build localized option lists:
        /// the backup-type list of the restore model and the installation-target list of the
        /// product install model.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Comes from the mail filter controller's resources and is used only by
        /// AddIssueAuthorToMailFilterParamsVM.Initialize, on create, edit and re-render alike.
        /// </summary>
        private readonly IStringLocalizer<MailFiltersController> mailFilterLocalizer;

        /// <summary>
        /// All collaborators are injected. apiContext, notificationService and mapper go to the
        /// base controller, and the apiContext and mapper used throughout the actions below come
        /// from there; the localizers and the translation service are kept in this class.
        /// </summary>
        public RuleActionDefinitionsController(
            ApiContext apiContext,
            IStringLocalizer<RuleActionDefinitionsController> localizer,
            IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer,
            Services.TranslationService translationService,
            Services.NotificationService notificationService,
            IStringLocalizer<SharedResource> sharedLocalizer,
            IStringLocalizer<MailFiltersController> mailFilterLocalizer,
            IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.helpDeskSharedLocalizer = helpDeskSharedLocalizer;
            this.translationService = translationService;
            this.sharedLocalizer = sharedLocalizer;
            this.mailFilterLocalizer = mailFilterLocalizer;
        }

        #region Views

        /// <summary>
        /// Opens the grid page for one module's definitions, optionally with a saved view
        /// definition and narrowed to a business object type code.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, MHModule module, int? businessObject)
        {
            // Each module is tied to its own permission, and the user needs the one for the
            // requested module. Only the six modules listed can pass; any other module value,
            // WorkflowStages included, falls through to Forbid.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.AccessToPreviewManagementRuleActionDefinitionList))))
            {
                return Forbid();
            }

            // The grid view model is built for the module and business object, and its Initialize
            // call is awaited so it has loaded its API and translation data before GridResult
            // receives it.
            var vm = new RuleActionDefinitionGridVM(module, businessObject);
            {
                await vm.Initialize(apiContext, translationService);
            }
            return await GridResult(vm, viewDefinitionId);
        }

        /// <summary>
        /// Data source for a grid of definitions in one module, optionally filtered by business
        /// object and action code. The API client is given the current HTTP request, and
        /// ToDataSourceResult turns the reply into RuleActionDefinitionVM rows in the grid's result
        /// format.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, MHModule module, int? businessObject, int? actionCode = null)
        {
            var apiResult = await apiContext.RuleActionDefinitions.GetAll(Request, module, businessObject, actionCode);
            return Json(apiResult.ToDataSourceResult<RuleActionDefinitionVM>());
        }

        /// <summary>
        /// Same pattern as All, but the client's GetAllForGrid is used and the rows are shaped as
        /// RuleActionDefinitionInlineVM. It takes no action code filter.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, MHModule module, int? businessObject)
        {
            var apiResult = await apiContext.RuleActionDefinitions.GetAllForGrid(Request, module, businessObject);
            return Json(apiResult.ToDataSourceResult<RuleActionDefinitionInlineVM>());
        }

        /// <summary>
        /// First step of adding an action: lists the action types the API offers for this module
        /// and business object in a picker partial view. Like Select and both Create actions, it
        /// checks the add permissions, and unlike Index it also admits WorkflowStages.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectAsync(MHModule module, int? businessObject)
        {
            // HelpDesk and UserManagement need their specific add permissions here; the other
            // modules reuse their full-access permissions, and WorkflowStages needs workflow
            // access.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleActionDefinition))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToAddManagementRuleActionDefinition))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            var apiResult = await apiContext.RuleActionTypes.GetAllForModule(module, businessObject);
            return PartialView(new SelectRuleActionTypeVM(apiResult, module, businessObject));
        }

        /// <summary>
        /// Receives the picked action type. When the model is valid, nothing is rendered: the reply
        /// is JSON with Succeed, the chosen type id and the business object. That type id is the
        /// kind of value the GET Create takes as actionTypeId.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(SelectRuleActionTypeVM model)
        {
            // Same module-to-permission mapping as SelectAsync, read from the posted model's
            // Module.
            if (!((model.Module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleActionDefinition))
                || (model.Module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (model.Module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (model.Module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (model.Module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (model.Module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToAddManagementRuleActionDefinition))
                || (model.Module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            if (ModelState.IsValid)
            {
                return Json(new
                {
                    Succeed = true,
                    SelectedActionTypeId = model.SelectedActionTypeId,
                    BusinessObject = model.BusinessObject
                });
            }

            // On invalid input the posted model is not re-rendered as posted. A new picker model
            // is built from a freshly fetched type list plus the posted module and business
            // object, and JsonNotSucceedPartial renders it under the Select view name while
            // ModelState still holds the errors.
            var apiResult = await apiContext.RuleActionTypes.GetAllForModule(model.Module, model.BusinessObject);

            return await JsonNotSucceedPartial(nameof(Select), new SelectRuleActionTypeVM(apiResult, model.Module, model.BusinessObject));
        }

        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(int actionTypeId, Guid? ruleId, Guid? notificationTemplateId, Guid? conditionId, bool runOnTrue, MHModule module, int? businessObject, bool isIssueTemplate = false)
        {
            // Builds the empty form for one action type and binds it to the rule, parent condition
            // and branch it will be attached to. A notification template id, when given, prefills
            // the message fields. The check uses the same add permissions as SelectAsync,
            // including WorkflowStages.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleActionDefinition))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToAddManagementRuleActionDefinition))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            // vm receives the type-specific model chosen by the switch. templateVM stays null
            // unless a notification template id is passed, so every read through templateVM?.
            // below yields null when no template is given.
            BaseRuleActionParamsVM vm = null;
            NotificationTemplateVM templateVM = null;
            if (notificationTemplateId.HasValue)
            {
                // The template is fetched once and mapped before the switch, so each message case
                // can read recipients, per-language subject and content, or their single-language
                // translated forms from the same view model.
                NotificationTemplateDto notificationTemplate = await apiContext.NotificationTemplate.GetAsync(notificationTemplateId.Value);
                templateVM = mapper.Map<NotificationTemplateVM>(notificationTemplate);
            }
            // The request integer is cast to the enum and matched against the cases. A value with
            // no case leaves vm null, and the shared assignments after the switch dereference it.
            // A new action type therefore needs a case here, a case in the GET Edit switch, and
            // POST handling when it carries secrets or rich text.
            switch ((RuleActionTypeEnum)actionTypeId)
            {
                case RuleActionTypeEnum.SendEmail:
                    {
                        // The model is built with the user's available languages. Recipients are
                        // always copied, possibly as null. The ?? keeps the subject and content
                        // collections the constructor built when no template supplies them. Only
                        // this email case then HTML-decodes each content entry, so entities from
                        // the template show as characters in the editor.
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendEmailParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendEmailParamsVM)vm).To = templateVM?.Recipients;
                        ((SendEmailParamsVM)vm).SubjectTranslations = templateVM?.Subject ?? ((SendEmailParamsVM)vm).SubjectTranslations;
                        ((SendEmailParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendEmailParamsVM)vm).ContentsTranslations;
                        ((SendEmailParamsVM)vm).ContentsTranslations.HtmlDecodeEntries();
                        break;
                    }
                case RuleActionTypeEnum.SendGoogleChatMessage:
                    {
                        // Same prefill as the email case, built with the same language list, but
                        // the content entries are left as they come from the template, without
                        // decoding.
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendGoogleChatMessageParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendGoogleChatMessageParamsVM)vm).To = templateVM?.Recipients;
                        ((SendGoogleChatMessageParamsVM)vm).SubjectTranslations = templateVM?.Subject ?? ((SendGoogleChatMessageParamsVM)vm).SubjectTranslations;
                        ((SendGoogleChatMessageParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendGoogleChatMessageParamsVM)vm).ContentsTranslations;
                        break;
                    }
                case RuleActionTypeEnum.SendMicrosoftTeamsMessage:
                    {
                        // Only recipients and per-language content are prefilled; this model gets
                        // no subject translations from the template.
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendMicrosoftTeamsMessageParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendMicrosoftTeamsMessageParamsVM)vm).To = templateVM?.Recipients;
                        ((SendMicrosoftTeamsMessageParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendMicrosoftTeamsMessageParamsVM)vm).ContentsTranslations;
                        break;
                    }
                case RuleActionTypeEnum.SendSMS:
                    // The SMS model takes a single content string, so the template's translated
                    // content is used rather than the per-language entries, and it is HTML-decoded
                    // first. HttpUtility.HtmlDecode returns null for null input, so with no
                    // template Contents stays null.
                    vm = new SendSMSParamsVM { PhoneNumbers = templateVM?.Recipients, Contents = HttpUtility.HtmlDecode(templateVM?.ContentTranslated) };
                    break;
                case RuleActionTypeEnum.SendPortalMessage:
                    // Portal messages take the translated subject as Title and the translated
                    // content as Contents. Only the content is HTML-decoded.
                    vm = new SendPortalMessageParamsVM { To = templateVM?.Recipients, Title = templateVM?.SubjectTranslated, Contents = HttpUtility.HtmlDecode(templateVM?.ContentTranslated) };
                    break;
                case RuleActionTypeEnum.SetTicketStatus:
                    vm = new SetIssueStatusParamsVM();
                    break;
                case RuleActionTypeEnum.SetTicketPriority:
                    vm = new SetIssuePriorityParamsVM();
                    break;
                case RuleActionTypeEnum.AddTagsToTicket:
                    vm = new AddTagsToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddTicketAuthorToMailFilter:
                    // Initialize receives the mail filter localizer and returns the model, so
                    // construction and setup fit in one assignment. The POST actions and the GET
                    // Edit call Initialize again on their models.
                    vm = new AddIssueAuthorToMailFilterParamsVM().Initialize(mailFilterLocalizer);
                    break;
                case RuleActionTypeEnum.SetTicketUrgency:
                    vm = new SetIssueUrgencyParamsVM();
                    break;
                case RuleActionTypeEnum.SetTicketImpact:
                    vm = new SetIssueImpactParamsVM();
                    break;
                case RuleActionTypeEnum.AssignPersonsToTicket:
                    vm = new AssignPersonsToIssueParamsVM();
                    // Fetches all issue relation contexts and keeps those whose system code marks
                    // assignees. First takes the first match and throws when there is none, so
                    // this form cannot open unless the API returns such a context. Its id is then
                    // preset on the model.
                    var personRelationContext = (await apiContext.IssueRelationContexts.GetAllAsync()).Where(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
                    ((AssignPersonsToIssueParamsVM)vm).RelationContextId = personRelationContext.First().Id;
                    break;
                case RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
                    vm = new HelpDesk.RemoveAssigneePersonsFromIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssigneeGroupToTicket:
                    vm = new AssignAssigneeGroupToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
                    vm = new HelpDesk.AssignAssigneeGroupAndPersonToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AssignOrganizationsToTicket:
                    vm = new AssignOrganizationsToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddCommentToTicket:
                    vm = new AddCommentToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddTicket:
                    // The isIssueTemplate flag from the query is copied onto the model. On edit
                    // the same flag is not read from JSON but derived from whether a template id
                    // was saved.
                    vm = new AddIssueParamsVM();
                    ((AddIssueParamsVM)vm).IsIssueTemplate = isIssueTemplate;
                    break;
                case RuleActionTypeEnum.CloseTicket:
                    vm = new CloseIssueParamsVM();
                    break;
                case RuleActionTypeEnum.CloseAllTicketSubIssues:
                    vm = new CloseAllIssueSubIssuesParams();
                    break;
                case RuleActionTypeEnum.ResumeTicket:
                    vm = new ResumeIssueParamsVM();
                    break;
                case RuleActionTypeEnum.SetTicketCategory:
                    vm = new SetIssueCategoryParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetState:
                    vm = new AssetManagement.SetAssetStateParamsVM();
                    break;
                case RuleActionTypeEnum.ConfirmTicket:
                    vm = new ConfirmIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddRedmineTicket:
                    vm = new AddRedmineIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddRedmineTimeEntry:
                    vm = new AddRedmineTimeEntryParamsVM();
                    // InitializeAsync loads data the form needs from the API. The POST Create and
                    // Edit call it again on the bound model before validation, and the GET Edit
                    // calls it after deserializing.
                    await ((AddRedmineTimeEntryParamsVM)vm).InitializeAsync(apiContext);
                    break;
                case RuleActionTypeEnum.MDRemotelyWipe:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RemotelyWipeParamsVM();
                    break;
                case RuleActionTypeEnum.MDTakeScreenshot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.TakeScreenshotParamsVM();
                    break;
                case RuleActionTypeEnum.MDGetAgentLogs:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.GetAgentLogsParamsVM();
                    break;
                case RuleActionTypeEnum.MDSendNotification:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM();
                    break;
                case RuleActionTypeEnum.MDScanFiles:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.ScanFilesParamsVM();
                    break;
                case RuleActionTypeEnum.MDMakeBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.MakeBackupParamsVM();
                    break;
                case RuleActionTypeEnum.MDRestoreBackup:
                    // This model takes the shared localizer in its constructor. After binding or
                    // deserializing, the option list is rebuilt through
                    // UpdateAvailableBackupTypes, which the edit load and the error re-renders
                    // call.
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM(sharedLocalizer);
                    break;
                case RuleActionTypeEnum.MDAssignPolicy:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM();
                    break;
                case RuleActionTypeEnum.MDAssignProfile:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM();
                    break;
                case RuleActionTypeEnum.MDInstallAppAction:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.InstallAppParamsVM();
                    break;
                case RuleActionTypeEnum.Reboot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RebootParamsVM();
                    break;
                case RuleActionTypeEnum.CreateCIRelation:
                    vm = new CreateCIRelationParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssetsToTicket:
                    vm = new AssignAssetsToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AssignCIsToTicket:
                    vm = new AssignCIsToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.TicketHttpRequest:
                    vm = new IssueHttpRequestParamsVM();
                    break;
                case RuleActionTypeEnum.AssignTasksToTicket:
                    vm = new AssignIssueChecklistItemToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.SendAssetEmail:
                    // The asset email takes the single-language translated subject and content,
                    // copied as they are without HTML decoding; recipients come from the template
                    // too.
                    vm = new AssetManagement.SendAssetEmailParamsVM { To = templateVM?.Recipients, Subject = templateVM?.SubjectTranslated, Contents = templateVM?.ContentTranslated };
                    break;
                case RuleActionTypeEnum.SendDocumentEmail:
                    vm = new DocumentManagement.SendDocumentEmailParamsVM();
                    break;
                case RuleActionTypeEnum.SendDocumentSMS:
                    // Unlike SendSMS, the document SMS copies the translated template content
                    // without HTML decoding.
                    vm = new SendDocumentSMSParamsVM { PhoneNumbers = templateVM?.Recipients, Contents = templateVM?.ContentTranslated };
                    break;
                case RuleActionTypeEnum.SetDocumentColor:
                    vm = new DocumentManagement.SetDocumentColorParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetColor:
                    vm = new DocumentManagement.SetAssetColorParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssetUser:
                    vm = new AssetManagement.AssignUsedByToAssetParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssetManager:
                    vm = new AssetManagement.AssignManagedByToAssetParamsVM();
                    break;
                case RuleActionTypeEnum.AssignAssetUserAndManager:
                    vm = new AssetManagement.AssignUsedByAndManagedByToAssetParamsVM();
                    break;
                case RuleActionTypeEnum.UpdateBaseVulnerabilities:
                    vm = new DocumentManagement.UpdateBaseVulnerabilitiesParamsVM();
                    break;
                case RuleActionTypeEnum.EvaluateSoftwareVulnerabilities:
                    vm = new DocumentManagement.EvaluateSoftwareVulnerabilitiesParamsVM();
                    break;
                case RuleActionTypeEnum.GenerateTicketProtocol:
                    vm = new HelpDesk.GenerateIssueProtocolParamsVM();
                    break;
                case RuleActionTypeEnum.AssignObserversToTicket:
                    vm = new HelpDesk.AssignObserversToIssueParamsVM();
                    // Same lookup as the assignee case but for the observer system code. First
                    // again throws when the API returns no matching relation context.
                    var observerRelationContext = (await apiContext.IssueRelationContexts.GetAllAsync()).Where(x => x.SystemCode == IssuePersonRelationContextCode.Observer);
                    ((HelpDesk.AssignObserversToIssueParamsVM)vm).RelationContextId = observerRelationContext.First().Id;
                    break;
                case RuleActionTypeEnum.RemoveObserversFromTicket:
                    vm = new HelpDesk.RemoveObserversFromIssueParamsVM();
                    break;
                case RuleActionTypeEnum.CopyReporterAttributesToTicket:
                    // AddNewPair is called once on the fresh model. The same method backs
                    // AddNewPersonIssueAttribute, which adds further pairs while the form is open.
                    vm = new HelpDesk.CopyReporterAttributesToIssueParamsVM();
                    ((HelpDesk.CopyReporterAttributesToIssueParamsVM)vm).AddNewPair();
                    break;
                case RuleActionTypeEnum.SetTicketMailboxConfiguration:
                    vm = new HelpDesk.SetIssueMailboxConfigurationParamsVM();
                    break;
                case RuleActionTypeEnum.AddUserToDomainGroup:
                    vm = new HelpDesk.AddUserToDomainGroupParamsVM();
                    break;
                case RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
                    // Presets the parent CI type to the first type carrying the user-group system
                    // code. FirstOrDefault followed by ?. leaves the id null when no such type
                    // exists, so the form still opens, just without a default.
                    vm = new HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM();
                    ((HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM)vm).ParentConfigurationItemTypeId = (await apiContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.UserGroup)).FirstOrDefault()?.Id;
                    break;
                case RuleActionTypeEnum.RemoveUserFromDomainGroup:
                    vm = new HelpDesk.RemoveUserFromDomainGroupParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
                    // Same default parent CI type lookup as the add-to-group case, using the
                    // user-group system code.
                    vm = new HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM();
                    ((HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM)vm).ParentConfigurationItemTypeId = (await apiContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.UserGroup)).FirstOrDefault()?.Id;
                    break;
                case RuleActionTypeEnum.GrantMailboxPermissionsForUser:
                    vm = new HelpDesk.GrantMailboxPermissionsForUserParamsVM();
                    break;
                case RuleActionTypeEnum.AssignObserverGroupToTicket:
                    vm = new HelpDesk.AssignObserverGroupToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddUserToDomain:
                    vm = new HelpDesk.AddUserToDomainParamsVM();
                    // Initialize is awaited so the API data it loads is in place before the view
                    // renders; the POST actions and the GET Edit repeat it.
                    await ((HelpDesk.AddUserToDomainParamsVM)vm).Initialize(apiContext);
                    break;
                case RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
                    vm = new HelpDesk.AddPersonAbsenceBasedOnIssueParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveObserverGroupFromTicket:
                    vm = new HelpDesk.RemoveObserverGroupFromIssueParamsVM();
                    break;
                case RuleActionTypeEnum.SetTicketType:
                    vm = new HelpDesk.SetIssueTypeParamsVM();
                    break;
                case RuleActionTypeEnum.UpdateTicketSubject:
                    vm = new HelpDesk.UpdateIssueSubjectParamsVM();
                    break;
                case RuleActionTypeEnum.UpdateTicketDescription:
                    vm = new HelpDesk.UpdateIssueDescriptionParamsVM();
                    break;
                case RuleActionTypeEnum.AddTicketApproval:
                    vm = new HelpDesk.AddIssueApprovalParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveCIRelation:
                    vm = new HelpDesk.RemoveCIRelationParamsVM();
                    break;
                case RuleActionTypeEnum.UpdateCIRelation:
                    vm = new HelpDesk.UpdateCIRelationParamsVM();
                    break;
                case RuleActionTypeEnum.ImportPersonAbsences:
                    vm = new UserManagement.ImportPersonAbsencesParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetOrganizationalStructure:
                    vm = new AssetManagement.SetAssetOrganizationalStructureParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetLocationStructure:
                    vm = new AssetManagement.SetAssetLocationStructureParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveAssetOrganizationalStructure:
                    vm = new AssetManagement.RemoveAssetOrganizationalStructureParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveAssetLocationStructure:
                    vm = new AssetManagement.RemoveAssetLocationStructureParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetDictionaryAttributeValue:
                    vm = new AssetManagement.SetAssetDictionaryAttributeValueActionParamsVM();
                    break;
                case RuleActionTypeEnum.SendPersonEmail:
                    vm = new UserManagement.SendPersonEmailParamsVM();
                    break;
                case RuleActionTypeEnum.SetTicketCommunicationChannel:
                    vm = new SetIssueCommunicationChannelParamsVM();
                    break;
                case RuleActionTypeEnum.InstallProducts:
                    // The install model takes the shared localizer in its constructor. Its target
                    // list is refilled through FillInstallationTargetList after binding and after
                    // loading for edit.
                    vm = new HelpDesk.InstallProductsParamsVM(sharedLocalizer);
                    break;
                case RuleActionTypeEnum.DellWarrantyEndDateUpdate:
                    vm = new CMDB.DellWarrantyEndDateUpdateParamsVM();
                    break;
                case RuleActionTypeEnum.SendCIRelationEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        // Built like the email case with the user's languages and template
                        // prefill, but without decoding the content entries.
                        vm = new SendCIRelationEmailParams(translationSettings.UserAvalaibleLanguages);
                        ((SendCIRelationEmailParams)vm).To = templateVM?.Recipients;
                        ((SendCIRelationEmailParams)vm).SubjectTranslations = templateVM?.Subject ?? ((SendCIRelationEmailParams)vm).SubjectTranslations;
                        ((SendCIRelationEmailParams)vm).ContentsTranslations = templateVM?.Content ?? ((SendCIRelationEmailParams)vm).ContentsTranslations;
                        break;
                    }
                case RuleActionTypeEnum.SendEmailCI:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        // Same template prefill as the CI relation email: recipients, subject and
                        // content translations, with the constructor's collections kept when no
                        // template is given.
                        vm = new SendCIEmailParams(translationSettings.UserAvalaibleLanguages);
                        ((SendCIEmailParams)vm).To = templateVM?.Recipients;
                        ((SendCIEmailParams)vm).SubjectTranslations = templateVM?.Subject ?? ((SendCIEmailParams)vm).SubjectTranslations;
                        ((SendCIEmailParams)vm).ContentsTranslations = templateVM?.Content ?? ((SendCIEmailParams)vm).ContentsTranslations;
                        break;
                    }
                case RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
                    vm = new HelpDesk.AddPersonAccessPermissionListToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
                    vm = new HelpDesk.AddAccessPermissionListToIssueBasedOnPermissionGroupVM();
                    break;
                case RuleActionTypeEnum.SynchronizeWithDomain:
                    vm = new HelpDesk.SynchronizeWithDomainParamsVM();
                    break;
                case RuleActionTypeEnum.AddJiraTicket:
                    vm = new AddJiraIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AddJiraComment:
                    vm = new AddJiraCommentParamsVM();
                    break;
                case RuleActionTypeEnum.TransitionJiraTicket:
                    vm = new TransitionJiraIssueActionParamsVM();
                    break;
                case RuleActionTypeEnum.SetAssetBitAttributeValue:
                    vm = new AssetManagement.SetAssetBitAtributeValueParamsVM();
                    break;
                case RuleActionTypeEnum.AddPersonTicket:
                    // Like AddTicket, the template-mode flag comes from the query here and is
                    // derived from the saved template id on edit.
                    vm = new UserManagement.AddPersonIssueActionParamsVM();
                    ((UserManagement.AddPersonIssueActionParamsVM)vm).IsIssueTemplate = isIssueTemplate;
                    break;
                case RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    vm = new HelpDesk.ELRENOSendSecurityIncidentRegisterParamsVM();
                    break;
                case RuleActionTypeEnum.ELRENOSendEnovaReport:
                    vm = new HelpDesk.ELRENOSendEnovaReportParamsVM();
                    break;
                case RuleActionTypeEnum.TryAssignWorkflowToTicket:
                    vm = new HelpDesk.TryAssignWorkflowToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
                    vm = new HelpDesk.DispatchTicketToSubTicketsByConfigurationItemsParamsVM();
                    break;
                case RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
                    vm = new UserManagement.MiveLinImportUsersFromExternalDbActionParamsVm();
                    break;
                case RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
                    vm = new UserManagement.ImportUsersFromDeveloperSystemActionParamsVM();
                    break;
                case RuleActionTypeEnum.EdenUsersSynchronization:
                    vm = new UserManagement.EdenUsersSynchronizationActionParamsVM();
                    break;
                case RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
                    vm = new HelpDesk.SetIssueDictionaryAttributeValueParamsVM();
                    break;
                case RuleActionTypeEnum.SetIssueRelatedAssetsState:
                    vm = new HelpDesk.SetIssueRelatedAssetsStateParamsVM();
                    break;
                case RuleActionTypeEnum.LiquidateAsset:
                    vm = new AssetManagement.LiquidateAssetParamsVM();
                    break;
                case RuleActionTypeEnum.ArchiveAsset:
                    vm = new AssetManagement.ArchiveAssetParamsVM();
                    break;
                case RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
                    vm = new HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM();
                    // Loads attribute definitions for issues in the HelpDesk module and for assets
                    // in the CMDB module, passing false as the third argument. They become the
                    // source and destination lists of the model. The same two loads are repeated
                    // on every path that renders this model: the error re-renders of both POST
                    // actions and the GET Edit.
                    var issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateDestinationAttributes(assetAttributes);
                    break;
                case RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
                    vm = new ReturnAssetsFromPersonBasedOnIssueParamsVM();
                    break;
                case RuleActionTypeEnum.PelbefenTransferIssueComment:
                    vm = new HelpDesk.PelbefenTransferIssueCommentParamsVM();
                    break;
                case RuleActionTypeEnum.PelbefenTransferIssue:
                    vm = new HelpDesk.PelbefenTransferIssueParamsVM();
                    break;
                case RuleActionTypeEnum.GitLabGetProjects:
                    vm = new HelpDesk.GitLabGetProjectsParamsVM();
                    break;
                case RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
                    vm = new AssetManagement.ALNEBEXOracleAssetDataSynchronizationParamsVM();
                    break;
                case RuleActionTypeEnum.SendKnowledgeBasePostEmail:
                    vm = new HelpDesk.SendKnowledgebasePostEmailParamsVM();
                    break;
                case RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus:
                    vm = new HelpDesk.SetKnowledgeBasePostArticleStatusParamsVM();
                    break;
                case RuleActionTypeEnum.PublishKbPost:
                    vm = new HelpDesk.PublishKnowledgeBasePostArticleParamsVM();
                    break;
                case RuleActionTypeEnum.ArchiveKbPost:
                    vm = new HelpDesk.ArchiveKnowledgeBasePostArticleParamsVM();
                    break;
                case RuleActionTypeEnum.RemoveKnowledgeBasePostArticle:
                    vm = new HelpDesk.RemoveKnowledgeBasePostArticleParamsVM();
                    break;
                case RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace:
                    vm = new SynchronizeUsersWithGoogleWorkspaceParamsVM();
                    break;
                case RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph:
                    vm = new SynchronizeUsersWithMicrosoftGraphParamsVM();
                    ((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping = DirectoryServiceFieldMappingVM.CreateForMsGraph();
                    break;
                case RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
                    vm = new HelpDesk.SetIssueRelatedKnowledgeBasePostStatusParamsVM();
                    break;
                case RuleActionTypeEnum.SetOrganizationToRelatedAssets:
                    vm = new HelpDesk.SetOrganizationToRelatedAssetsParamsVM();
                    break;
                case RuleActionTypeEnum.AddIssueWorkTime:
                    vm = new HelpDesk.AddIssueWorkTimeParamsVM();
                    break;
                case RuleActionTypeEnum.SetJiraIssueLabels:
                    vm = new HelpDesk.SetJiraIssueLabelsParamsVM();
                    break;
                case RuleActionTypeEnum.JiraIssueAssignPerson:
                    vm = new HelpDesk.JiraIssueAssignPersonParamsVM();
                    break;
                case RuleActionTypeEnum.JiraSynchronizeData:
                    // Initialize runs only on creation; the GET Edit deserializes this model
                    // without calling it.
                    vm = new HelpDesk.JiraSynchronizeDataParamsVM().Initialize();
                    break;
                case RuleActionTypeEnum.SetWorkflowStage:
                    vm = new HelpDesk.SetWorkflowStageVM();
                    break;
                case RuleActionTypeEnum.VeltatiaSetIssueLocation:
                    vm = new HelpDesk.VeltatiaSetIssueLocationParamsVM();
                    break;
                case RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber:
                    vm = new HelpDesk.VeltatiaSetIssueInventoryNumberParamsVM();
                    break;
                case RuleActionTypeEnum.SetDocumentStatus:
                    vm = new DocumentManagement.SetDocumentStatusParamsVM();
                    break;
                case RuleActionTypeEnum.AddWorflowStageActionToIssue:
                    vm = new HelpDesk.AddWorflowStageActionToIssueParamsVM();
                    break;
                case RuleActionTypeEnum.AISetIssueCategory:
                    vm = new HelpDesk.AISetIssueCategoryParamsVM();
                    break;
                case RuleActionTypeEnum.AISetIssueSubject:
                    vm = new HelpDesk.AISetIssueSubjectParamsVM();
                    break;
                case RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
                    vm = new HelpDesk.GenerateIssueRelatedPersonProtocolParamsVM();
                    break;
                case RuleActionTypeEnum.JiraIssueTransferAttachments:
                    vm = new HelpDesk.JiraIssueTransferAttachmentsParamsVM();
                    break;
                case RuleActionTypeEnum.SetIssueChangeNumber:
                    vm = new HelpDesk.SetIssueChangeNumberParamsVM();
                    break;
                case RuleActionTypeEnum.SetIssueReporter:
                    vm = new SetIssueReporterParamsVM();
                    break;
                case RuleActionTypeEnum.InheritIssueAttributes:
                    vm = new HelpDesk.InheritIssueAttributesParamsVM();
                    break;
                case RuleActionTypeEnum.SetIssueReporterOrganization:
                    vm = new HelpDesk.SetIssueReporterOrganizationParamsVM();
                    break;
                case RuleActionTypeEnum.ArchiveIssue:
                    vm = new ArchiveIssueParamsVM();
                    break;
                case RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMUpdatePersonToWorkstationAssignmentParamsVM();
                    break;
                case RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMRemovePersonToWorkstationAssignmentParamsVM();
                    break;
                case RuleActionTypeEnum.SetAttributesFromIssueContent:
                    vm = new SetIssueAttributesFromIssueContentParamsVM();
                    ((SetIssueAttributesFromIssueContentParamsVM)vm).AddNewPair();
                    break;
                case RuleActionTypeEnum.PelbefenSynchronizeData:
                    vm = new PelbefenSynchronizeDataParamsVM();
                    break;
                case RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
                    vm = new CMDB.GalratorCIRelationSyncFromDbParamsVM();
                    break;
                case RuleActionTypeEnum.BrivolorRun:
                    vm = new HelpDesk.BrivolorRunParamsVM();
                    break;
                case RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
                    vm = new UserManagement.ObviTecImportUsersFromMSSQLActionParamsVM();
                    break;
                case RuleActionTypeEnum.CancelIssue:
                    vm = new CancelIssueParamsVM();
                    break;
                case RuleActionTypeEnum.RestoreIssue:
                    vm = new RestoreIssueParamsVM();
                    break;
                case RuleActionTypeEnum.MantisAddIssue:
                    vm = new HelpDesk.AddMantisIssueParamsVM();
                    break;
            }

            // The shared fields are set after the switch so every type carries them into the form:
            // the rule and parent condition it will attach to, the run-on-true flag, the module
            // and the business object. Module is stored as an int, which is why the POST checks
            // compare it against enum values cast to int.
            vm.Translate(helpDeskSharedLocalizer, apiContext);
            vm.RuleId = ruleId;
            vm.ParenConditionId = conditionId;
            vm.RunOnTrue = runOnTrue;
            vm.Module = (int)module;
            vm.BusinessObject = businessObject;

            return PartialView(vm);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(BaseRuleActionParamsVM model)
        {
            // Saves a new definition from the posted form. Every type test below relies on model
            // arriving as its concrete parameter subclass. The permission check repeats the GET's
            // add permissions, using the posted Module as an int.
            if (!((model.Module == (int)MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleActionDefinition))
                || (model.Module == (int)MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (model.Module == (int)MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (model.Module == (int)MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (model.Module == (int)MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (model.Module == (int)MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToAddManagementRuleActionDefinition))
                || (model.Module == (int)MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            // Three types reload lookup data from the API or the mail filter localizer on the
            // bound model, before validation, so an error re-render and the serialized parameters
            // both include it.
            if (model is AddRedmineTimeEntryParamsVM redmineTimeEntryParamsVM)
            {
                await redmineTimeEntryParamsVM.InitializeAsync(apiContext);
            }
            if (model is AddIssueAuthorToMailFilterParamsVM authorToMailFilterParamsVM)
            {
                authorToMailFilterParamsVM.Initialize(mailFilterLocalizer);
            }
            if (model is HelpDesk.AddUserToDomainParamsVM authorToDomainParamsVM)
            {
                await authorToDomainParamsVM.Initialize(apiContext);
            }
            // Models implementing IErrorModelApplicable add their own checks to ModelState, with
            // messages from this controller's localizer. This has to run before IsValid is read,
            // or those errors would not stop the save.
            if (model is IErrorModelApplicable applicable)
            {
                applicable.ApplyModelErrors(ModelState, localizer);
            }

            // On invalid input nothing is sent to the API. The model is translated again and its
            // option lists are restored so the re-rendered form is complete.
            if (!ModelState.IsValid)
            {
                model.Translate(helpDeskSharedLocalizer, apiContext);
                if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM restoreBackupParamsVM)
                {
                    restoreBackupParamsVM.UpdateAvailableBackupTypes(sharedLocalizer);
                }
                // The content entries of the email and the two chat-message types are HTML-decoded
                // before the re-render, so the editors show characters rather than entities.
                if (model is SendEmailParamsVM paramsVM)
                {
                    foreach (var entry in paramsVM.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                    }
                }
                if (model is SendGoogleChatMessageParamsVM gChatParamsVM)
                {
                    foreach (var entry in gChatParamsVM.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                    }
                }
                if (model is SendMicrosoftTeamsMessageParamsVM msTeamsParamsVM)
                {
                    foreach (var entry in msTeamsParamsVM.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                    }
                }
                // The installation target list is rebuilt with the shared localizer, just as the
                // edit load does.
                if (model is HelpDesk.InstallProductsParamsVM installProductsParamsVM)
                {
                    installProductsParamsVM.FillInstallationTargetList(sharedLocalizer);
                }
                // A type test without a pattern variable; the casts below reach the same object.
                if (model is HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)
                {
                    var issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateDestinationAttributes(assetAttributes);
                }

                return await JsonNotSucceedCreatePartial(model);
            }

            // Stays null unless the API returns content for the created definition. It is echoed
            // to the client as AddedActionId.
            Guid? addedActionId = null;
            // Any exception inside is turned into a form-level error and a re-render. This covers
            // mapping, encryption, image rewriting and API calls, including a missing user id or
            // missing policy or profile id.
            try
            {
                // Collects the image files pulled out of rich-text content. It is declared with
                // using var, so it is disposed when the try block ends, whether after the upload
                // or on an early return.
                using var contentfilesToUpload = new FormFileBag();
                // Each rich-text type gets its own replacer built for the current user;
                // GetDralaDexId().Value throws when the user has no such id. The content is
                // HTML-decoded first, so that an escaped tag such as &lt;img&gt; reads as <img>
                // when ReplaceAllImages sees it. ReplaceAllImages returns the rewritten HTML and
                // adds the images it extracts to the bag.
                if (model is SendEmailParamsVM convertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    // The single Contents field is processed only when present. The per-language
                    // entries are decoded and rewritten either way, through the same replacer and
                    // the same bag.
                    if (convertedModel.Contents != null)
                    {
                        convertedModel.Contents = HttpUtility.HtmlDecode(convertedModel.Contents);
                        convertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(convertedModel.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in convertedModel.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                // The single-content email types (asset, document, person and knowledge-base post)
                // and the comment type are decoded and rewritten the same way, without a null
                // check on Contents.
                if (model is AssetManagement.SendAssetEmailParamsVM sendAssetEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendAssetEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendAssetEmailConvertedModel.Contents);
                    sendAssetEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendAssetEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is DocumentManagement.SendDocumentEmailParamsVM sendDocumentEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendDocumentEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendDocumentEmailConvertedModel.Contents);
                    sendDocumentEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendDocumentEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is UserManagement.SendPersonEmailParamsVM sendPersonEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendPersonEmailParams.Contents = HttpUtility.HtmlDecode(sendPersonEmailParams.Contents);
                    sendPersonEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendPersonEmailParams.Contents, contentfilesToUpload);
                }
                if (model is HelpDesk.SendKnowledgebasePostEmailParamsVM sendKnowledgebasePostEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendKnowledgebasePostEmailParams.Contents = HttpUtility.HtmlDecode(sendKnowledgebasePostEmailParams.Contents);
                    sendKnowledgebasePostEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendKnowledgebasePostEmailParams.Contents, contentfilesToUpload);
                }
                if (model is AddCommentToIssueParamsVM addCommentToIssueParamsVM)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    addCommentToIssueParamsVM.Contents = HttpUtility.HtmlDecode(addCommentToIssueParamsVM.Contents);
                    addCommentToIssueParamsVM.Contents = inlineImageReplacingService.ReplaceAllImages(addCommentToIssueParamsVM.Contents, contentfilesToUpload);
                }
                if (model is SendCIRelationEmailParams sendCIRelationEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    // As in the plain email case, a null Contents is skipped and every
                    // per-language entry is still processed.
                    if (sendCIRelationEmail.Contents != null)
                    {
                        sendCIRelationEmail.Contents = HttpUtility.HtmlDecode(sendCIRelationEmail.Contents);
                        sendCIRelationEmail.Contents = inlineImageReplacingService.ReplaceAllImages(sendCIRelationEmail.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in sendCIRelationEmail.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                if (model is SendCIEmailParams sendCIEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    if (sendCIEmail.Contents != null)
                    {
                        sendCIEmail.Contents = HttpUtility.HtmlDecode(sendCIEmail.Contents);
                        sendCIEmail.Contents = inlineImageReplacingService.ReplaceAllImages(sendCIEmail.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in sendCIEmail.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                // The issue-description model keeps its rich text in Content rather than Contents,
                // but it goes through the same decode-then-replace steps.
                if (model is HelpDesk.UpdateIssueDescriptionParamsVM updateIssueDescriptionParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    updateIssueDescriptionParams.Content = HttpUtility.HtmlDecode(updateIssueDescriptionParams.Content);
                    updateIssueDescriptionParams.Content = inlineImageReplacingService.ReplaceAllImages(updateIssueDescriptionParams.Content, contentfilesToUpload);
                }
                // The SMS password is encrypted on the model before serialization. A missing
                // password is replaced by an empty string first, so Encrypt always receives a
                // string.
                if (model is SendSMSParamsVM smsParams)
                {
                    smsParams.AuthorizationPassword = SecretCryptography.Encrypt(smsParams.AuthorizationPassword ?? string.Empty);
                }
                if (model is SendDocumentSMSParamsVM documentSMSParams)
                {
                    documentSMSParams.AuthorizationPassword = SecretCryptography.Encrypt(documentSMSParams.AuthorizationPassword ?? string.Empty);
                }

                // AutoMapper fills the command's common fields from the model. The action code is
                // then set from the model's ActionType.
                CreateRuleActionDefinitionCommand action = mapper.Map<CreateRuleActionDefinitionCommand>(model);
                action.ActionCode = model.ActionType;
                // Only the first matching branch of this chain runs, so a type that needs both a
                // special Parameters shape and secret encryption must get both in one branch. Each
                // branch changes the model before ToJson, so the stored Parameters hold the
                // changed values.
                if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM notificationParams)
                {
                    // PostDate is stamped with the current UTC time just before serializing, so it
                    // records when the definition was saved.
                    notificationParams.PostDate = DateTime.UtcNow;
                    action.Parameters = model.ToJson();
                } 
                else if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM policyParams)
                {
                    // The chosen policy is read from the API, and only its id and name are stored,
                    // as a two-property JSON object rather than the whole model. PolicyId.Value
                    // throws when no policy was chosen, and the catch turns that into a form
                    // error.
                    var requestedPolicy = await apiContext.MobileDevicePolicyClient.GetAsync(policyParams.PolicyId.Value);
                    action.Parameters = JsonConvert.SerializeObject(new { policyParams.PolicyId, requestedPolicy.Name });
                }
                else if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM profileParams)
                {
                    // Only the profile id and the profile type and name read from the API are
                    // stored, three properties in all.
                    var requestedProfile = await apiContext.MobileDeviceProfileClient.GetAsync(profileParams.ProfileId.Value);
                    action.Parameters = JsonConvert.SerializeObject(new { profileParams.ProfileId, requestedProfile.ProfileType, requestedProfile.Name });
                }
                else if (model is HelpDesk.AddUserToDomainParamsVM addUserParams)
                {
                    // The posted password is replaced by its encrypted form on the model itself,
                    // so ToJson writes ciphertext.
                    string pass = addUserParams.Password;
                    addUserParams.Password = SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is HelpDesk.GrantMailboxPermissionsForUserParamsVM grantMailboxPermissionsVM)
                {
                    string pass = grantMailboxPermissionsVM.UserCredentialPassword;
                    grantMailboxPermissionsVM.UserCredentialPassword = SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)
                {
                    var pass = ((UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)model).APIPassword;
                    ((UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)model).APIPassword = SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is UserManagement.EdenUsersSynchronizationActionParamsVM edenAccountingImportUserActionParamsVM)
                {
                    // Both the API password and the initial account password are encrypted before
                    // this model serializes itself.
                    edenAccountingImportUserActionParamsVM.APIPassword = SecretCryptography.Encrypt(edenAccountingImportUserActionParamsVM.APIPassword);
                    edenAccountingImportUserActionParamsVM.InitialAccountPassword = SecretCryptography.Encrypt(edenAccountingImportUserActionParamsVM.InitialAccountPassword);
                    action.Parameters = edenAccountingImportUserActionParamsVM.ToJson();
                }
                else if (model is HelpDesk.AddMantisIssueParamsVM mantisActionParams)
                {
                    // The API token is encrypted on the model before serialization, like the
                    // passwords above.
                    mantisActionParams.ApiToken = SecretCryptography.Encrypt(mantisActionParams.ApiToken);
                    action.Parameters = mantisActionParams.ToJson();
                }
                else if (model is AssignPersonsToIssueParamsVM assignPersonsToIssueParamsVM)
                {
                    // ResetFieldsForAssignmentType is called before ToJson, so whatever it changes
                    // for the chosen assignment type is what gets stored.
                    assignPersonsToIssueParamsVM.ResetFieldsForAssignmentType();
                    action.Parameters = model.ToJson();
                }
                else if (model is AssignAssigneeGroupToIssueParamsVM assignAssigneeGroupToIssueParamsVM)
                {
                    assignAssigneeGroupToIssueParamsVM.ResetFieldsForAssignmentType();
                    action.Parameters = model.ToJson();
                }
                else
                {
                    action.Parameters = model.ToJson();
                }

                // These values were set by the GET Create and posted back with the form. They
                // attach the new action to its rule and condition and record the branch, module
                // and business object.
                action.AssignedToRuleId = model.RuleId;
                action.ParenConditionId = model.ParenConditionId;
                action.RunOnTrue = model.RunOnTrue;
                action.Module = model.Module;
                action.BusinessObject = model.BusinessObject;

                // Creation counts as successful only on HTTP 201 Created. Any other status is
                // passed to ApplyModelErrors, and the form is re-rendered when that leaves
                // ModelState invalid.
                var api = await apiContext.RuleActionDefinitions.CreateAsync(action);
                if (api.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(api);

                    if (!ModelState.IsValid)
                    {
                        // The error re-render repeats the restore steps of the validation branch
                        // for translation, backup types and decoded message entries.
                        model.Translate(helpDeskSharedLocalizer, apiContext);
                        if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM restoreBackupParamsVM)
                        {
                            restoreBackupParamsVM.UpdateAvailableBackupTypes(sharedLocalizer);
                        }
                        if (model is SendEmailParamsVM paramsVM)
                        {
                            foreach (var entry in paramsVM.ContentsTranslations.Entries)
                            {
                                entry.Text = HttpUtility.HtmlDecode(entry.Text);
                            }
                        }
                        if (model is SendGoogleChatMessageParamsVM gChatParamsVM)
                        {
                            foreach (var entry in gChatParamsVM.ContentsTranslations.Entries)
                            {
                                entry.Text = HttpUtility.HtmlDecode(entry.Text);
                            }
                        }
                        if (model is SendMicrosoftTeamsMessageParamsVM msTeamsParamsVM)
                        {
                            foreach (var entry in msTeamsParamsVM.ContentsTranslations.Entries)
                            {
                                entry.Text = HttpUtility.HtmlDecode(entry.Text);
                            }
                        }

                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
                else
                {
                    // Images are uploaded only after the API has confirmed the definition exists,
                    // using a new replacer and the files collected in the bag during rewriting.
                    addedActionId = api.Content?.Id;
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);
                    await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                }
            }
            catch (Exception ex)
            {
                // The exception message is stored under the empty key, which makes it a form-level
                // error rather than one tied to a field.
                ModelState.AddModelError("", ex.Message);

                return await JsonNotSucceedCreatePartial(model);
            }

            // The localized text contains a %name% token, which is replaced with the posted action
            // name.
            await Notify(localizer["Added new action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { Succeed = true, AddedActionId = addedActionId });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(Guid id, MHModule module, int? businessObject)
        {
            // Opens a saved definition in the form of its type. HelpDesk and UserManagement need
            // their edit permissions; the other modules reuse their full-access permissions, and
            // WorkflowStages needs workflow access.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleActionDefinition))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToEditManagementRuleActionDefinition))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            // The stored record supplies the integer ActionCode that picks the model type and the
            // Parameters JSON that fills it.
            var action = await apiContext.RuleActionDefinitions.GetAsync(id);

            BaseRuleActionParamsVM vm = null;

            // The switch compares the stored code with enum members cast to int. Each case fills a
            // new model with FromJson and then, for some types, reloads lookup data. A code with
            // no case leaves vm null before the shared assignments below.
            switch (action.ActionCode)
            {
                case (int)RuleActionTypeEnum.SendEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        // For the multi-language message types FromJson also receives the user's
                        // available languages along with the JSON.
                        vm = new SendEmailParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)RuleActionTypeEnum.SendGoogleChatMessage:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendGoogleChatMessageParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)RuleActionTypeEnum.SendMicrosoftTeamsMessage:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendMicrosoftTeamsMessageParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)RuleActionTypeEnum.SendSMS:
                    // The form opens in edit mode with the password cleared, so the stored
                    // encrypted value is not placed in the view model. The POST Edit then reads a
                    // null password as "keep the stored one".
                    vm = new SendSMSParamsVM().FromJson(action.Parameters);
                    ((SendSMSParamsVM)vm).IsEdit = true;
                    ((SendSMSParamsVM)vm).AuthorizationPassword = null;
                    break;
                case (int)RuleActionTypeEnum.SendPortalMessage:
                    vm = new SendPortalMessageParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketStatus:
                    vm = new SetIssueStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter:
                    // The mail filter model is initialized after loading, as on create.
                    vm = new AddIssueAuthorToMailFilterParamsVM().FromJson(action.Parameters);
                    ((AddIssueAuthorToMailFilterParamsVM)vm).Initialize(mailFilterLocalizer);
                    break;
                case (int)RuleActionTypeEnum.AddTagsToTicket:
                    vm = new AddTagsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketPriority:
                    vm = new SetIssuePriorityParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketUrgency:
                    vm = new SetIssueUrgencyParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketImpact:
                    vm = new SetIssueImpactParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonsToTicket:
                    vm = new AssignPersonsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
                    vm = new Models.HelpDesk.RuleActionDefinition.HelpDesk.RemoveAssigneePersonsFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket:
                    vm = new AssignAssigneeGroupToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
                    vm = new HelpDesk.AssignAssigneeGroupAndPersonToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignOrganizationsToTicket:
                    vm = new AssignOrganizationsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddCommentToTicket:
                    vm = new AddCommentToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddTicket:
                    // The template flag is not taken from JSON but derived: parameters that
                    // include an IssueTemplateId open in template mode, and those without one open
                    // in plain mode.
                    vm = new AddIssueParamsVM().FromJson(action.Parameters);
                    ((AddIssueParamsVM)vm).IsIssueTemplate = ((AddIssueParamsVM)vm).IssueTemplateId.HasValue;
                    break;
                case (int)RuleActionTypeEnum.CloseTicket:
                    vm = new CloseIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.CloseAllTicketSubIssues:
                    vm = new CloseAllIssueSubIssuesParams().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ResumeTicket:
                    vm = new ResumeIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCategory:
                    vm = new SetIssueCategoryParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetState:
                    vm = new AssetManagement.SetAssetStateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ConfirmTicket:
                    vm = new ConfirmIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddRedmineTicket:
                    vm = new AddRedmineIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddRedmineTimeEntry:
                    // Loaded from JSON and then initialized against the API, as on create.
                    vm = new AddRedmineTimeEntryParamsVM().FromJson(action.Parameters);
                    await ((AddRedmineTimeEntryParamsVM)vm).InitializeAsync(apiContext);
                    break;
                case (int)RuleActionTypeEnum.MDRemotelyWipe:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RemotelyWipeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDTakeScreenshot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.TakeScreenshotParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDGetAgentLogs:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.GetAgentLogsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDSendNotification:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDScanFiles:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.ScanFilesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDMakeBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.MakeBackupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDRestoreBackup:
                    // After loading, the backup-type options are rebuilt with the shared
                    // localizer.
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM(sharedLocalizer).FromJson(action.Parameters);
                    ((Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM)vm).UpdateAvailableBackupTypes(sharedLocalizer);
                    break;
                case (int)RuleActionTypeEnum.MDAssignPolicy:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDAssignProfile:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MDInstallAppAction:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.InstallAppParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.Reboot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RebootParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.CreateCIRelation:
                    // The CI relation model loads its relation data through Initialize, which
                    // takes the API, the mapper and the user's languages. The separate block
                    // scopes the translationSettings name to this case.
                    vm = new CreateCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((CreateCIRelationParamsVM)vm).Initialize(apiContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)RuleActionTypeEnum.AssignAssetsToTicket:
                    vm = new AssignAssetsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignCIsToTicket:
                    vm = new AssignCIsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.TicketHttpRequest:
                    vm = new IssueHttpRequestParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignTasksToTicket:
                    // The JSON stores only template ids. When ids exist, all templates are fetched
                    // once and each id is looked up in that list, in stored order, to fill
                    // TaskTemplates for display. FirstOrDefault yields null for an id the API no
                    // longer returns.
                    vm = new AssignIssueChecklistItemToIssueParamsVM().FromJson(action.Parameters);
                    if (((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplateIds != null)
                    {
                        var templatesIDsList = await apiContext.IssueChecklistItemTemplateClient.GetAllAsync();
                        foreach (var ttId in ((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplateIds)
                        {
                            ((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplates.Add(new IssueChecklistItemTemplateVM(templatesIDsList.FirstOrDefault(x => x.Id == ttId)));
                        }
                    }
                    break;
                case (int)RuleActionTypeEnum.SendAssetEmail:
                    vm = new AssetManagement.SendAssetEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentEmail:
                    vm = new DocumentManagement.SendDocumentEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentSMS:
                    // Same edit treatment as SendSMS: edit mode is set and the stored password is
                    // cleared.
                    vm = new SendDocumentSMSParamsVM().FromJson(action.Parameters);
                    ((SendDocumentSMSParamsVM)vm).IsEdit = true;
                    ((SendDocumentSMSParamsVM)vm).AuthorizationPassword = null;
                    break;
                case (int)RuleActionTypeEnum.SetDocumentColor:
                    vm = new DocumentManagement.SetDocumentColorParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetColor:
                    vm = new DocumentManagement.SetAssetColorParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUser:
                    vm = new AssetManagement.AssignUsedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetManager:
                    vm = new AssetManagement.AssignManagedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUserAndManager:
                    vm = new AssetManagement.AssignUsedByAndManagedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.UpdateBaseVulnerabilities:
                    vm = new DocumentManagement.UpdateBaseVulnerabilitiesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.EvaluateSoftwareVulnerabilities:
                    vm = new DocumentManagement.EvaluateSoftwareVulnerabilitiesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.GenerateTicketProtocol:
                    vm = new HelpDesk.GenerateIssueProtocolParamsVM().FromJson(action.Parameters);
                break;
                case (int)RuleActionTypeEnum.AssignObserversToTicket:
                    // Unlike create, no relation context lookup runs here; the saved context id
                    // comes from the JSON.
                    vm = new HelpDesk.AssignObserversToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserversFromTicket:
                    vm = new HelpDesk.RemoveObserversFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.CopyReporterAttributesToTicket:
                    vm = new HelpDesk.CopyReporterAttributesToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketMailboxConfiguration:
                    vm = new HelpDesk.SetIssueMailboxConfigurationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroup:
                    vm = new HelpDesk.AddUserToDomainGroupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroup:
                    vm = new HelpDesk.RemoveUserFromDomainGroupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser:
                    vm = new HelpDesk.GrantMailboxPermissionsForUserParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignObserverGroupToTicket:
                    vm = new HelpDesk.AssignObserverGroupToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomain:
                    // Loaded from JSON and then initialized against the API, as on create.
                    vm = new HelpDesk.AddUserToDomainParamsVM().FromJson(action.Parameters);
                    await ((HelpDesk.AddUserToDomainParamsVM)vm).Initialize(apiContext);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
                    vm = new HelpDesk.AddPersonAbsenceBasedOnIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket:
                    vm = new HelpDesk.RemoveObserverGroupFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketType:
                    vm = new HelpDesk.SetIssueTypeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketSubject:
                    vm = new HelpDesk.UpdateIssueSubjectParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketDescription:
                    vm = new HelpDesk.UpdateIssueDescriptionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddTicketApproval:
                    vm = new HelpDesk.AddIssueApprovalParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveCIRelation:
                    // Same initialization as the create-relation case, with the API, the mapper
                    // and the user's languages.
                    vm = new HelpDesk.RemoveCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((HelpDesk.RemoveCIRelationParamsVM)vm).Initialize(apiContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)RuleActionTypeEnum.UpdateCIRelation:
                    // Same initialization as the create-relation case, with the API, the mapper
                    // and the user's languages.
                    vm = new HelpDesk.UpdateCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((HelpDesk.UpdateCIRelationParamsVM)vm).Initialize(apiContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)RuleActionTypeEnum.ImportPersonAbsences:
                    vm = new UserManagement.ImportPersonAbsencesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetOrganizationalStructure:
                    vm = new AssetManagement.SetAssetOrganizationalStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetLocationStructure:
                    vm = new AssetManagement.SetAssetLocationStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetOrganizationalStructure:
                    vm = new AssetManagement.RemoveAssetOrganizationalStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetLocationStructure:
                    vm = new AssetManagement.RemoveAssetLocationStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetDictionaryAttributeValue:
                    vm = new AssetManagement.SetAssetDictionaryAttributeValueActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SendPersonEmail:
                    vm = new UserManagement.SendPersonEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCommunicationChannel:
                    vm = new Models.HelpDesk.RuleActionDefinition.SetIssueCommunicationChannelParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.InstallProducts:
                    // After loading, the installation target list is filled with the shared
                    // localizer.
                    vm = new Models.HelpDesk.RuleActionDefinition.HelpDesk.InstallProductsParamsVM(sharedLocalizer).FromJson(action.Parameters);
                    ((HelpDesk.InstallProductsParamsVM)vm).FillInstallationTargetList(sharedLocalizer);
                    break;
                case (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate:
                    vm = new CMDB.DellWarrantyEndDateUpdateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SendCIRelationEmail:
                    // This case has no block of its own, and case sections share the switch's
                    // scope, so its variable needs a name not used by any other case.
                    var translationSettingsCiRelation = await translationService.GetLocalizationSettings();
                    vm = new SendCIRelationEmailParams().FromJson(action.Parameters, translationSettingsCiRelation.UserAvalaibleLanguages);
                    break;
                case (int)RuleActionTypeEnum.SendEmailCI:
                    // Same reason for a distinct variable name as the CI relation email case just
                    // above.
                    var translationSettingsCI = await translationService.GetLocalizationSettings();
                    vm = new SendCIEmailParams().FromJson(action.Parameters, translationSettingsCI.UserAvalaibleLanguages);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
                    vm = new HelpDesk.AddPersonAccessPermissionListToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
                    vm = new HelpDesk.AddAccessPermissionListToIssueBasedOnPermissionGroupVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeWithDomain:
                    vm = new HelpDesk.SynchronizeWithDomainParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddJiraTicket:
                    vm = new AddJiraIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddJiraComment:
                    vm = new AddJiraCommentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.TransitionJiraTicket:
                    vm = new TransitionJiraIssueActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAssetBitAttributeValue:
                    vm = new AssetManagement.SetAssetBitAtributeValueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddPersonTicket:
                    // The template flag is derived from the saved template id, as for AddTicket.
                    vm = new UserManagement.AddPersonIssueActionParamsVM().FromJson(action.Parameters);
                    ((UserManagement.AddPersonIssueActionParamsVM)vm).IsIssueTemplate = ((UserManagement.AddPersonIssueActionParamsVM)vm).IssueTemplateId.HasValue;
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    vm = new HelpDesk.ELRENOSendSecurityIncidentRegisterParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
                    vm = new HelpDesk.ELRENOSendEnovaReportParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.TryAssignWorkflowToTicket:
                    vm = new HelpDesk.TryAssignWorkflowToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
                    vm = new HelpDesk.DispatchTicketToSubTicketsByConfigurationItemsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
                    vm = new UserManagement.MiveLinImportUsersFromExternalDbActionParamsVm().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
                    vm = new UserManagement.ImportUsersFromDeveloperSystemActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.EdenUsersSynchronization:
                    vm = new UserManagement.EdenUsersSynchronizationActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
                    vm = new HelpDesk.SetIssueDictionaryAttributeValueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedAssetsState:
                    vm = new HelpDesk.SetIssueRelatedAssetsStateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.LiquidateAsset:
                    vm = new AssetManagement.LiquidateAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ArchiveAsset:
                    vm = new AssetManagement.ArchiveAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
                    // Reloads the issue and asset attribute definitions, as on create, so the
                    // source and destination lists match the current definitions.
                    vm = new HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM().FromJson(action.Parameters);
                    var issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateDestinationAttributes(assetAttributes);
                    break;
                case (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
                    vm = new ReturnAssetsFromPersonBasedOnIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssueComment:
                    vm = new HelpDesk.PelbefenTransferIssueCommentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssue:
                    vm = new HelpDesk.PelbefenTransferIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.GitLabGetProjects:
                    vm = new HelpDesk.GitLabGetProjectsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
                    vm = new AssetManagement.ALNEBEXOracleAssetDataSynchronizationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SendKnowledgeBasePostEmail:
                    vm = new HelpDesk.SendKnowledgebasePostEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus:
                    vm = new HelpDesk.SetKnowledgeBasePostArticleStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.PublishKbPost:
                    vm = new HelpDesk.PublishKnowledgeBasePostArticleParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ArchiveKbPost:
                    vm = new HelpDesk.ArchiveKnowledgeBasePostArticleParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RemoveKnowledgeBasePostArticle:
                    vm = new HelpDesk.RemoveKnowledgeBasePostArticleParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
                    vm = new HelpDesk.SetIssueRelatedKnowledgeBasePostStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace:
                    vm = new SynchronizeUsersWithGoogleWorkspaceParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph:
                    vm = new SynchronizeUsersWithMicrosoftGraphParamsVM().FromJson(action.Parameters);
                    // Parameters saved without a field mapping get the same default a new action
                    // gets, so the form always has a mapping to show.
                    if (((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping == null)
                    {
                        ((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping = DirectoryServiceFieldMappingVM.CreateForMsGraph();
                    }
                    break;
                case (int)RuleActionTypeEnum.SetOrganizationToRelatedAssets:
                    vm = new HelpDesk.SetOrganizationToRelatedAssetsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddIssueWorkTime:
                    vm = new HelpDesk.AddIssueWorkTimeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetJiraIssueLabels:
                    vm = new HelpDesk.SetJiraIssueLabelsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.JiraIssueAssignPerson:
                    vm = new HelpDesk.JiraIssueAssignPersonParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.JiraSynchronizeData:
                    vm = new HelpDesk.JiraSynchronizeDataParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetWorkflowStage:
                    vm = new HelpDesk.SetWorkflowStageVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueLocation:
                    vm = new HelpDesk.VeltatiaSetIssueLocationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber:
                    vm = new HelpDesk.VeltatiaSetIssueInventoryNumberParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetDocumentStatus:
                    vm = new DocumentManagement.SetDocumentStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AddWorflowStageActionToIssue:
                    vm = new HelpDesk.AddWorflowStageActionToIssueParamsVM().FromJson(action.Parameters);
                    break; 
                case (int)RuleActionTypeEnum.AISetIssueCategory:
                    vm = new HelpDesk.AISetIssueCategoryParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.AISetIssueSubject:
                    vm = new HelpDesk.AISetIssueSubjectParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
                    vm = new HelpDesk.GenerateIssueRelatedPersonProtocolParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.JiraIssueTransferAttachments:
                    vm = new HelpDesk.JiraIssueTransferAttachmentsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueChangeNumber:
                    vm = new HelpDesk.SetIssueChangeNumberParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueReporter:
                    vm = new SetIssueReporterParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.InheritIssueAttributes:
                    vm = new HelpDesk.InheritIssueAttributesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetIssueReporterOrganization:
                    vm = new HelpDesk.SetIssueReporterOrganizationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ArchiveIssue:
                    vm = new ArchiveIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMUpdatePersonToWorkstationAssignmentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMRemovePersonToWorkstationAssignmentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.SetAttributesFromIssueContent:
                    vm = new SetIssueAttributesFromIssueContentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.PelbefenSynchronizeData:
                    vm = new PelbefenSynchronizeDataParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
                    vm = new CMDB.GalratorCIRelationSyncFromDbParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.BrivolorRun:
                    vm = new HelpDesk.BrivolorRunParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
                    vm = new UserManagement.ObviTecImportUsersFromMSSQLActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.CancelIssue:
                    vm = new CancelIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.RestoreIssue:
                    vm = new RestoreIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)RuleActionTypeEnum.MantisAddIssue:
                    vm = new HelpDesk.AddMantisIssueParamsVM().FromJson(action.Parameters);
                    break;
            }

            // After loading, the shared fields are set. Id and Name come from the stored record,
            // while module and business object come from this request rather than from the saved
            // definition. Rule and condition are not set here.
            vm.Translate(helpDeskSharedLocalizer, apiContext);
            vm.Id = id;
            vm.Name = action.Name;
            vm.Module = (int)module;
            vm.BusinessObject = businessObject;

            // Clears whatever binding the request arguments put into ModelState. Form helpers
            // prefer ModelState values to model values, so without this the form could show bound
            // values instead of the loaded ones.
            ModelState.Clear();

            return PartialView(vm);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(BaseRuleActionParamsVM model)
        {
            // Saves changes to an existing definition. It uses the same edit permissions as the
            // GET Edit, read from the posted Module.
            if (!((model.Module == (int)MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleActionDefinition))
                || (model.Module == (int)MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (model.Module == (int)MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (model.Module == (int)MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (model.Module == (int)MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (model.Module == (int)MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToEditManagementRuleActionDefinition))
                || (model.Module == (int)MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            // Fetches every definition of the posted module, with no business object filter, and
            // looks for the posted Id. A missing or foreign Id gets Forbid, which ties the Id to
            // the module the permission was checked for.
            var moduleActions = await apiContext.RuleActionDefinitions.GetAllForModule((MHModule)model.Module, null);
            if (!moduleActions.Any(x => x.Id == model.Id))
            {
                return Forbid();
            }

            // The same three types as in the POST Create reload their lookup data before
            // validation.
            if (model is AddRedmineTimeEntryParamsVM redmineTimeEntryParamsVM)
            {
                await redmineTimeEntryParamsVM.InitializeAsync(apiContext);
            }
            if (model is AddIssueAuthorToMailFilterParamsVM authorToMailFilterParamsVM)
            {
                authorToMailFilterParamsVM.Initialize(mailFilterLocalizer);
            }
            if (model is HelpDesk.AddUserToDomainParamsVM authorToDomainParamsVM)
            {
                await authorToDomainParamsVM.Initialize(apiContext);
            }
            if (model is IErrorModelApplicable applicable)
            {
                applicable.ApplyModelErrors(ModelState, localizer);
            }
            // A null credential password means keep the stored one, so any error recorded under
            // that property's bare name is removed before IsValid is read.
            if (model is HelpDesk.GrantMailboxPermissionsForUserParamsVM { UserCredentialPassword: null })
            {
                ModelState.Remove(nameof(HelpDesk.GrantMailboxPermissionsForUserParamsVM.UserCredentialPassword));
            }

            // The invalid path restores translation, backup types, task templates and attribute
            // lists. It does not decode message entries as the create path does.
            if (!ModelState.IsValid)
            {
                model.Translate(helpDeskSharedLocalizer, apiContext);
                if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM restoreBackupParamsVM)
                {
                    restoreBackupParamsVM.UpdateAvailableBackupTypes(sharedLocalizer);
                }
                if (model is Models.HelpDesk.RuleActionDefinition.AssignIssueChecklistItemToIssueParamsVM assignTasksToIssueModel)
                {
                    // The task template list is rebuilt from the posted ids, one API call per id,
                    // and the results are appended to TaskTemplates for the re-render.
                    foreach (var id in assignTasksToIssueModel.TaskTemplateIds)
                    {
                        var template = await apiContext.IssueChecklistItemTemplateClient.GetAsync(id);
                        var templateItem = new IssueChecklistItemTemplateVM(template);
                        assignTasksToIssueModel.TaskTemplates.Add(templateItem);

                    }

                    // This reassigns the same object, since model already refers to it.
                    model = assignTasksToIssueModel;
                }
                if (model is HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)
                {
                    // The attribute definitions are reloaded for the re-render, exactly as in the
                    // create path.
                    var issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateDestinationAttributes(assetAttributes);
                }

                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // Same image collection as in create: the bag is filled while content is
                // rewritten, uploaded only after a successful update, and disposed when the try
                // block ends.
                using var contentfilesToUpload = new FormFileBag();
                // Same decode-then-replace handling as in create for every rich-text type. The
                // email and both CI email types skip a null single Contents but still process
                // every per-language entry.
                if (model is SendEmailParamsVM convertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    if (convertedModel.Contents != null)
                    {
                        convertedModel.Contents = HttpUtility.HtmlDecode(convertedModel.Contents);
                        convertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(convertedModel.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in convertedModel.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                if (model is AssetManagement.SendAssetEmailParamsVM sendAssetEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendAssetEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendAssetEmailConvertedModel.Contents);
                    sendAssetEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendAssetEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is DocumentManagement.SendDocumentEmailParamsVM sendDocumentEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendDocumentEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendDocumentEmailConvertedModel.Contents);
                    sendDocumentEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendDocumentEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is UserManagement.SendPersonEmailParamsVM sendPersonEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendPersonEmailParams.Contents = HttpUtility.HtmlDecode(sendPersonEmailParams.Contents);
                    sendPersonEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendPersonEmailParams.Contents, contentfilesToUpload);
                }
                if (model is HelpDesk.SendKnowledgebasePostEmailParamsVM sendKnowledgebasePostEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendKnowledgebasePostEmailParams.Contents = HttpUtility.HtmlDecode(sendKnowledgebasePostEmailParams.Contents);
                    sendKnowledgebasePostEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendKnowledgebasePostEmailParams.Contents, contentfilesToUpload);
                }
                if (model is AddCommentToIssueParamsVM addCommentToIssueParamsVM)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    addCommentToIssueParamsVM.Contents = HttpUtility.HtmlDecode(addCommentToIssueParamsVM.Contents);
                    addCommentToIssueParamsVM.Contents = inlineImageReplacingService.ReplaceAllImages(addCommentToIssueParamsVM.Contents, contentfilesToUpload);
                }
                if (model is SendCIRelationEmailParams sendCIRelationEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    if (sendCIRelationEmail.Contents != null)
                    {
                        sendCIRelationEmail.Contents = HttpUtility.HtmlDecode(sendCIRelationEmail.Contents);
                        sendCIRelationEmail.Contents = inlineImageReplacingService.ReplaceAllImages(sendCIRelationEmail.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in sendCIRelationEmail.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                if (model is SendCIEmailParams sendCIEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    if (sendCIEmail.Contents != null)
                    {
                        sendCIEmail.Contents = HttpUtility.HtmlDecode(sendCIEmail.Contents);
                        sendCIEmail.Contents = inlineImageReplacingService.ReplaceAllImages(sendCIEmail.Contents, contentfilesToUpload);
                    }

                    foreach (var entry in sendCIEmail.ContentsTranslations.Entries)
                    {
                        entry.Text = HttpUtility.HtmlDecode(entry.Text);
                        entry.Text = inlineImageReplacingService.ReplaceAllImages(entry.Text, contentfilesToUpload);
                    }
                }
                if (model is HelpDesk.UpdateIssueDescriptionParamsVM updateIssueDescriptionParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);

                    updateIssueDescriptionParams.Content = HttpUtility.HtmlDecode(updateIssueDescriptionParams.Content);
                    updateIssueDescriptionParams.Content = inlineImageReplacingService.ReplaceAllImages(updateIssueDescriptionParams.Content, contentfilesToUpload);
                }
                // A null password means keep the stored one. The current record is reloaded, its
                // Parameters are deserialized as this type, and a non-empty stored value is passed
                // through SecretCryptography.Reprotect, while a null or empty one is kept as it
                // is. A newly typed password is encrypted instead. Example: blank field with
                // stored ciphertext present, so the reprotected ciphertext is saved.
                if (model is SendSMSParamsVM smsParams)
                {
                    smsParams.IsEdit = true;
                    if (smsParams.AuthorizationPassword == null)
                    {
                        var existingAction = await apiContext.RuleActionDefinitions.GetAsync(model.Id.Value);
                        var pass = JsonConvert.DeserializeObject<SendSMSParamsVM>(existingAction.Parameters).AuthorizationPassword;
                        smsParams.AuthorizationPassword = string.IsNullOrEmpty(pass) ? pass : SecretCryptography.Reprotect(pass);
                    }
                    else
                    {
                        smsParams.AuthorizationPassword = SecretCryptography.Encrypt(smsParams.AuthorizationPassword);
                    }
                }
                // Same keep-or-encrypt rule as the SMS branch, reading the stored value as the
                // document SMS type.
                if (model is SendDocumentSMSParamsVM documentSMSParams)
                {
                    documentSMSParams.IsEdit = true;
                    if (documentSMSParams.AuthorizationPassword == null)
                    {
                        var existingAction = await apiContext.RuleActionDefinitions.GetAsync(model.Id.Value);
                        var pass = JsonConvert.DeserializeObject<SendDocumentSMSParamsVM>(existingAction.Parameters).AuthorizationPassword;
                        documentSMSParams.AuthorizationPassword = string.IsNullOrEmpty(pass) ? pass : SecretCryptography.Reprotect(pass);
                    }
                    else
                    {
                        documentSMSParams.AuthorizationPassword = SecretCryptography.Encrypt(documentSMSParams.AuthorizationPassword);
                    }
                }

                // The update command is mapped from the model, then Parameters is chosen by the
                // chain below. The notification, policy and profile branches of create have no
                // counterpart here, so those types are serialized whole by the final branch.
                UpdateRuleActionDefinitionCommand action = mapper.Map<UpdateRuleActionDefinitionCommand>(model);
                // The domain password is encrypted as posted; this branch has no keep-stored rule
                // for a null value.
                if (model is HelpDesk.AddUserToDomainParamsVM)
                {
                    string pass = ((HelpDesk.AddUserToDomainParamsVM)model).Password;
                    ((HelpDesk.AddUserToDomainParamsVM)model).Password = SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is HelpDesk.GrantMailboxPermissionsForUserParamsVM grantMailboxPermissionsVM)
                {
                    // A null password reloads the record and copies its stored ciphertext
                    // unchanged; unlike the SMS branches, no Reprotect step is applied. A new
                    // password is encrypted before serializing.
                    string pass = grantMailboxPermissionsVM.UserCredentialPassword;
                    grantMailboxPermissionsVM.UserCredentialPassword = pass == null
                        ? JsonConvert.DeserializeObject<HelpDesk.GrantMailboxPermissionsForUserParamsVM>((await apiContext.RuleActionDefinitions.GetAsync(model.Id.Value)).Parameters).UserCredentialPassword
                        : SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)
                {
                    var pass = ((UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)model).APIPassword;
                    ((UserManagement.ImportUsersFromDeveloperSystemActionParamsVM)model).APIPassword = SecretCryptography.Encrypt(pass);
                    action.Parameters = model.ToJson();
                }
                else if (model is UserManagement.EdenUsersSynchronizationActionParamsVM edenAccountingImportUserActionParamsVM)
                {
                    // As in create, both secrets of this synchronization model are encrypted
                    // before it serializes itself.
                    edenAccountingImportUserActionParamsVM.APIPassword = SecretCryptography.Encrypt(edenAccountingImportUserActionParamsVM.APIPassword);
                    edenAccountingImportUserActionParamsVM.InitialAccountPassword = SecretCryptography.Encrypt(edenAccountingImportUserActionParamsVM.InitialAccountPassword);
                    action.Parameters = edenAccountingImportUserActionParamsVM.ToJson();
                }
                else if (model is HelpDesk.AddMantisIssueParamsVM mantisActionParams)
                {
                    mantisActionParams.ApiToken = SecretCryptography.Encrypt(mantisActionParams.ApiToken);
                    action.Parameters = mantisActionParams.ToJson();
                }
                else if (model is AssignPersonsToIssueParamsVM assignPersonsToIssueParamsVM)
                {
                    // As in create, the assignment models adjust their fields through
                    // ResetFieldsForAssignmentType before ToJson.
                    assignPersonsToIssueParamsVM.ResetFieldsForAssignmentType();
                    action.Parameters = model.ToJson();
                }
                else if (model is AssignAssigneeGroupToIssueParamsVM assignAssigneeGroupToIssueParamsVM)
                {
                    assignAssigneeGroupToIssueParamsVM.ResetFieldsForAssignmentType();
                    action.Parameters = model.ToJson();
                }
                else
                {
                    action.Parameters = model.ToJson();
                }

                // The update is addressed by the posted Id. Success here is HTTP 200 OK, where
                // create expects 201 Created.
                var api = await apiContext.RuleActionDefinitions.UpdateAsync(action, model.Id.Value);
                if (api.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // A non-OK reply goes through ApplyModelErrors, and the form is re-rendered
                    // only when that leaves ModelState invalid.
                    ApplyModelErrors(api);

                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
                else
                {
                    // Images are uploaded only once the update has been accepted, using a new
                    // replacer and the files collected during rewriting.
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedLocalizer);
                    await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                }

            }
            catch (Exception ex)
            {
                // As in create, the exception message becomes a form-level error and the edit form
                // is re-rendered.
                ModelState.AddModelError("", ex.Message);

                return await JsonNotSucceedEditPartial(model);
            }

            // The %name% token in the localized text is replaced with the posted name.
            await Notify(localizer["Updated action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { Succeed = true });
        }

        /// <summary>
        /// Returns the fixed partial view for assigning actions; no data is loaded and no
        /// permission is checked.
        /// </summary>
        [HttpGet]
        [MarkedAsSecured("No sensitive data exposed")]
        public IActionResult Assign()
        {
            return PartialView("~/Views/Partial/RuleActionDefinitions/AssigningActionView.cshtml");
        }

        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Remove(Guid id, MHModule module)
        {
            // Deletes a definition only when no rule or workflow still uses it. HelpDesk and
            // UserManagement need their remove permissions; the other modules reuse their
            // full-access permissions.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleActionDefinition))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToRemoveManagementRuleActionDefinition))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            // Same ownership check as the POST Edit: an id outside the module's definitions gets
            // Forbid.
            var moduleActions = await apiContext.RuleActionDefinitions.GetAllForModule(module, null);
            if (!moduleActions.Any(x => x.Id == id))
            {
                return Forbid();
            }

            // Each lookup returns the names of rules or workflows that use this action as a single
            // string. Either one being non-empty blocks the deletion.
            var ruleNames = await apiContext.RuleDefinitions.GetExistingRuleNameForAction(id);
            var workflowNames = await apiContext.WorkflowClient.GetExistingWorkflowNameForAction(id);

            if (!string.IsNullOrEmpty(ruleNames)
                || !string.IsNullOrEmpty(workflowNames))
            {
                // The names are returned so the caller can show where the action is in use. No
                // delete request is sent in this case.
                return Json(new
                {
                    Succeed = false,
                    RulesNames = ruleNames,
                    WorkflowNames = workflowNames
                });
            }
            var api = await apiContext.RuleActionDefinitions.RemoveAsync(id);

            // RemoveAsync's result is cast to a status code. Anything other than 204 NoContent
            // becomes 400 BadRequest, and success is passed on as NoContent.
            if ((System.Net.HttpStatusCode)api != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> RemoveActionAssignment(Guid ruleId, Guid actionId, MHModule module, Guid? conditionId = null)
        {
            // Removes the link between a rule and an action, with the optional condition id passed
            // through; the definition itself is not deleted. This check uses rule permissions
            // rather than action-definition permissions, which differ from Remove for most
            // modules.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleActionAssignment))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRules))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRuleActionAssignment))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.PossibilityToRemoveManagementRuleActionAssignment))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.FullAccessToWorkflows))))
            {
                return Forbid();
            }

            var api = await apiContext.RuleDefinitions.RemoveActionAssignment(ruleId, actionId, conditionId);

            // The client returns a status code directly. Only 204 NoContent counts as success, and
            // anything else becomes BadRequest.
            if (api != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        /// <summary>
        /// No sensitive data exposed
        /// </summary>
        [HttpGet]
        [MarkedAsSecured("No sensitive data exposed")]
        public IActionResult CreateIssue()
        {
            // Returns the fixed partial view used when creating an issue; no data is loaded.
            return PartialView("~/Views/Partial/HelpdeskRuleActionDefinitions/CreateIssueView.cshtml");
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> CIRelationDetails(Guid id, CIRelationAction type)
        {
            // The nested conditional picks the model: Remove gives the remove model, Create gives
            // the create model, and any other value gives the update model. Example: type Update
            // gives an UpdateCIRelationParamsVM with RelationTypeId set to id. All three are
            // handled through ICIRelationParamsVM from here on.
            var model = type != CIRelationAction.Remove
                      ? type == CIRelationAction.Create ? (HelpDesk.ICIRelationParamsVM)new CreateCIRelationParamsVM() { RelationTypeId = id }
                      : (HelpDesk.ICIRelationParamsVM)new HelpDesk.UpdateCIRelationParamsVM() { RelationTypeId = id }
                      : new HelpDesk.RemoveCIRelationParamsVM() { RelationTypeId = id };

            var translationSettings = await translationService.GetLocalizationSettings();
            // Every model, including the remove one, is initialized with the API, the mapper and
            // the user's languages before it is rendered.
            await model.Initialize(apiContext, mapper, translationSettings.UserAvalaibleLanguages);

            // Remove models get no attribute list. Create and update models load the attributes of
            // the form defined for this relation type.
            if (type != CIRelationAction.Remove)
            {
                // Takes the first CI relation form for this relation type. Content?. and
                // FirstOrDefault()?. give a null id when the reply has no content or no form.
                var formId = (await apiContext.FormDefinition.GetCIRelationFormDefinition(new GetCIRelationFormDefinitionListQuery { CIRelationTypeId = id })).Content?.FirstOrDefault()?.Id;

                // With no form, the collection expression supplies an empty list, so the loop adds
                // nothing and Attributes ends up empty.
                var formAttributes = formId.HasValue ? await apiContext.FormAttributeClient.GetAllForForm(formId.Value) : [];

                // Attributes is replaced rather than appended to, so it holds exactly this form's
                // attributes, each mapped to a form attribute value model.
                model.Attributes = new();
                foreach (var formAttribute in formAttributes)
                {
                    model.Attributes.Add(new CIRelationAttributeParamsVM() { Attribute = mapper.Map<Models.CMDB.AttributeDefinition.FormAttributeValueVM>(formAttribute) });
                }

                // Translation through the translation service runs after the attribute list is
                // built.
                await model.Translate(translationService);
            }

            return PartialView("~/Views/Partial/HelpdeskRuleActionDefinitions/CIRelationDetails.cshtml", model);
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AddNewPersonIssueAttribute(BaseRuleActionParamsVM model)
        {
            // The posted form arrives as the base type and is cast to the reporter-attribute
            // model; a model of any other type throws InvalidCastException. One pair is added, and
            // the whole attribute list is rendered to a string with the list partial and returned
            // as JSON under view.
            var convertedModel = (HelpDesk.CopyReporterAttributesToIssueParamsVM)model;
            convertedModel.AddNewPair();
            var rendered = await this.RenderViewAsync("../Partial/HelpdeskRuleActionDefinitions/PersonIssueAttributesListView", convertedModel.Attributes, true);

            return Json(new { view = rendered });
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> RemovePersonIssueAttribute(BaseRuleActionParamsVM model, int index)
        {
            // The row at the posted index is removed from the posted list, and the remaining rows
            // are rendered again. An index outside the list throws ArgumentOutOfRangeException
            // from RemoveAt.
            var convertedModel = (HelpDesk.CopyReporterAttributesToIssueParamsVM)model;
            convertedModel.Attributes.RemoveAt(index);
            var rendered = await this.RenderViewAsync("../Partial/HelpdeskRuleActionDefinitions/PersonIssueAttributesListView", convertedModel.Attributes, true);

            return Json(new { view = rendered });
        }
        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AddNewIssueAttribute(BaseRuleActionParamsVM model)
        {
            // Same add-and-render round trip as the reporter-attribute action, but for the model
            // that sets issue attributes from issue content, with its own list partial.
            var convertedModel = (SetIssueAttributesFromIssueContentParamsVM)model;
            convertedModel.AddNewPair();
            var rendered = await this.RenderViewAsync("../Partial/HelpdeskRuleActionDefinitions/SetIssueAttributesFromIssueContentListView", convertedModel.Attributes, true);

            return Json(new { view = rendered });
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> RemoveIssueAttribute(BaseRuleActionParamsVM model, int index)
        {
            // Removes the row at the posted index and re-renders the rest; an out-of-range index
            // throws as in the reporter-attribute remove.
            var convertedModel = (SetIssueAttributesFromIssueContentParamsVM)model;
            convertedModel.Attributes.RemoveAt(index);
            var rendered = await this.RenderViewAsync("../Partial/HelpdeskRuleActionDefinitions/SetIssueAttributesFromIssueContentListView", convertedModel.Attributes, true);

            return Json(new { view = rendered });
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AddNextTaskTemplate()
        {
            // Returns the picker for choosing a follow-up task template, with an empty model.
            return PartialView(new HelpDesk.SelectNextTaskTemplateVM());
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AddNextTaskTemplate(HelpDesk.SelectNextTaskTemplateVM model)
        {
            // An invalid selection returns only Succeed false.
            if (!ModelState.IsValid)
            {
                return Json(new { Succeed = false });
            }
            // GetValueOrDefault turns a missing template id into its type's default before the
            // lookup. The fetched template is wrapped in its view model and returned as nextTask.
            // The success flag is named successed, not Succeed as in the failure reply.
            var nextTask = await apiContext.IssueChecklistItemTemplateClient.GetAsync(model.TaskTemplateId.GetValueOrDefault());
            var selectedTask = new IssueChecklistItemTemplateVM(nextTask);

            return Json(new { successed = true, nextTask = selectedTask });
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id, MHModule module)
        {
            // Clones a form definition through the base ClonePostAction, using the form definition
            // client and its clone view. The permission list matches Index, so only those six
            // modules can pass and WorkflowStages gets Forbid.
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.FullAccessToAssetRuleActions))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.FullAccessToKnowledgeBases))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.FullAccessToDocumentRuleActionDefinitions))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.FullAccessToCMDBRuleActionDefinitions))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.AccessToPreviewManagementRuleActionDefinitionList))))
            {
                return Forbid();
            }

            var result = await ClonePostAction(new CloneBusinessObjectFormVM()
            {
                ClonedObjectId = id,
                ClonedObjectType = objectType
            },
                apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");

            return result;
        }

        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetPlaceholderSelectionModal(HorizonPlaceholdersViewParams parameters)
        {
            // Renders the placeholder picker with the posted parameters passed straight to the
            // view.
            return PartialView("~/Views/Partial/Issues/AdvancedPlaceholderModalView.cshtml", parameters);
        }

        /// <summary>
        /// This action is secured internally
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetAdvancedPlaceholders(HorizonPlaceholdersViewParams parameters)
        {
            // The field source is built once with the shared localizer and the API. The switch
            // then picks the field set for the object type: issue fields also depend on the
            // template type, some sets are awaited and others are built synchronously. An object
            // type not listed yields an empty collection, which serializes to an empty JSON array.
            var fields = await AdvancedPlaceholderFields.CreateAsync(helpDeskSharedLocalizer, apiContext);
            var result = parameters.ObjectType switch
            {
                BusinessObjectType.Issue => await fields.GetIssueFields(parameters.TemplateType),
                BusinessObjectType.Asset => fields.GetAssetFields(),
                BusinessObjectType.KnowledgeBasePost => fields.GetKnowledgeBaseFields(),
                BusinessObjectType.Document => await fields.GetDocumentManagementFields(),
                BusinessObjectType.User => await fields.GetUserManagementFields(),
                BusinessObjectType.ConfigurationItem => await fields.GetCIFields(),
                BusinessObjectType.CIRelation => await fields.GetCIRelationFields(),
                _ => []
            };
            return Json(result);
        }
        #endregion
    }
}
