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
        private IStringLocalizer<RuleActionDefinitionsController> localizer;
        private readonly IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer;
        private readonly Services.TranslationService translationService;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly IStringLocalizer<MailFiltersController> mailFilterLocalizer;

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

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, MHModule module, int? businessObject)
        {
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Management))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Management))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Management))))
            {
                return Forbid();
            }

            var vm = new RuleActionDefinitionGridVM(module, businessObject);
            {
                await vm.Initialize(APIContext, translationService);
            }
            return await GridResult(vm, viewDefinitionId);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, MHModule module, int? businessObject, int? actionCode = null)
        {
            var apiResult = await APIContext.RuleActionDefinitions.GetAll(Request, module, businessObject, actionCode);
            return Json(apiResult.ToDataSourceResult<RuleActionDefinitionVM>());
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, MHModule module, int? businessObject)
        {
            var apiResult = await APIContext.RuleActionDefinitions.GetAllForGrid(Request, module, businessObject);
            return Json(apiResult.ToDataSourceResult<RuleActionDefinitionInlineVM>());
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectAsync(MHModule module, int? businessObject)
        {
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Add))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Add))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Add))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            var apiResult = await APIContext.RuleActionTypes.GetAllForModule(module, businessObject);
            return PartialView(new SelectRuleActionTypeVM(apiResult, module, businessObject));
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(SelectRuleActionTypeVM model)
        {
            if (!((model.Module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Add))
                || (model.Module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (model.Module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (model.Module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (model.Module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Add))
                || (model.Module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Add))
                || (model.Module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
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

            var apiResult = await APIContext.RuleActionTypes.GetAllForModule(model.Module, model.BusinessObject);

            return await JsonNotSucceedPartial(nameof(Select), new SelectRuleActionTypeVM(apiResult, model.Module, model.BusinessObject));
        }

        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(int actionTypeId, Guid? ruleId, Guid? notificationTemplateId, Guid? conditionId, bool runOnTrue, MHModule module, int? businessObject, bool isIssueTemplate = false)
        {
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Add))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Add))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Add))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            BaseRuleActionParamsVM vm = null;
            NotificationTemplateVM templateVM = null;
            if (notificationTemplateId.HasValue)
            {
                NotificationTemplateDto notificationTemplate = await APIContext.NotificationTemplate.GetAsync(notificationTemplateId.Value);
                templateVM = mapper.Map<NotificationTemplateVM>(notificationTemplate);
            }
            switch ((QueriedActionType)actionTypeId)
            {
                case QueriedActionType.SendEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendEmailParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendEmailParamsVM)vm).To = templateVM?.Recipients;
                        ((SendEmailParamsVM)vm).SubjectTranslations = templateVM?.Subject ?? ((SendEmailParamsVM)vm).SubjectTranslations;
                        ((SendEmailParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendEmailParamsVM)vm).ContentsTranslations;
                        ((SendEmailParamsVM)vm).ContentsTranslations.HtmlDecodeEntries();
                        break;
                    }
                case QueriedActionType.HorizonSendGoogleChatMsg:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendGoogleChatMessageParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendGoogleChatMessageParamsVM)vm).To = templateVM?.Recipients;
                        ((SendGoogleChatMessageParamsVM)vm).SubjectTranslations = templateVM?.Subject ?? ((SendGoogleChatMessageParamsVM)vm).SubjectTranslations;
                        ((SendGoogleChatMessageParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendGoogleChatMessageParamsVM)vm).ContentsTranslations;
                        break;
                    }
                case QueriedActionType.HorizonSendMicrosoftTeamsMsg:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendMicrosoftTeamsMessageParamsVM(translationSettings.UserAvalaibleLanguages);
                        ((SendMicrosoftTeamsMessageParamsVM)vm).To = templateVM?.Recipients;
                        ((SendMicrosoftTeamsMessageParamsVM)vm).ContentsTranslations = templateVM?.Content ?? ((SendMicrosoftTeamsMessageParamsVM)vm).ContentsTranslations;
                        break;
                    }
                case QueriedActionType.SendSMS:
                    vm = new SendSMSParamsVM { PhoneNumbers = templateVM?.Recipients, Contents = HttpUtility.HtmlDecode(templateVM?.ContentTranslated) };
                    break;
                case QueriedActionType.SendPortalMessage:
                    vm = new SendPortalMessageParamsVM { To = templateVM?.Recipients, Title = templateVM?.SubjectTranslated, Contents = HttpUtility.HtmlDecode(templateVM?.ContentTranslated) };
                    break;
                case QueriedActionType.SetIssueStatus:
                    vm = new SetIssueStatusParamsVM();
                    break;
                case QueriedActionType.SetIssuePriority:
                    vm = new SetIssuePriorityParamsVM();
                    break;
                case QueriedActionType.AddTagsToIssue:
                    vm = new AddTagsToIssueParamsVM();
                    break;
                case QueriedActionType.AddIssueAuthorToMailFilter:
                    vm = new AddIssueAuthorToMailFilterParamsVM().Initialize(mailFilterLocalizer);
                    break;
                case QueriedActionType.SetIssueUrgency:
                    vm = new SetIssueUrgencyParamsVM();
                    break;
                case QueriedActionType.SetIssueImpact:
                    vm = new SetIssueImpactParamsVM();
                    break;
                case QueriedActionType.AssignPersonsToIssue:
                    vm = new AssignPersonsToIssueParamsVM();
                    var personRelationContext = (await APIContext.IssueRelationContexts.GetAllAsync()).Where(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
                    ((AssignPersonsToIssueParamsVM)vm).RelationContextId = personRelationContext.First().Id;
                    break;
                case QueriedActionType.RemoveAssigneePersonsFromIssue:
                    vm = new HelpDesk.RemoveAssigneePersonsFromIssueParamsVM();
                    break;
                case QueriedActionType.HorizonAssignAssigneeGroupToIssue:
                    vm = new AssignAssigneeGroupToIssueParamsVM();
                    break;
                case QueriedActionType.HorizonAssignAssigneeGroupAndPersonToIssue:
                    vm = new HelpDesk.AssignAssigneeGroupAndPersonToIssueParamsVM();
                    break;
                case QueriedActionType.AssignOrganizationsToIssue:
                    vm = new AssignOrganizationsToIssueParamsVM();
                    break;
                case QueriedActionType.AddCommentToIssue:
                    vm = new AddCommentToIssueParamsVM();
                    break;
                case QueriedActionType.AddIssue:
                    vm = new AddIssueParamsVM();
                    ((AddIssueParamsVM)vm).IsIssueTemplate = isIssueTemplate;
                    break;
                case QueriedActionType.CloseIssue:
                    vm = new CloseIssueParamsVM();
                    break;
                case QueriedActionType.HorizonCloseAllIssueSubIssues:
                    vm = new CloseAllIssueSubIssuesParams();
                    break;
                case QueriedActionType.ResumeIssue:
                    vm = new ResumeIssueParamsVM();
                    break;
                case QueriedActionType.SetIssueCategory:
                    vm = new SetIssueCategoryParamsVM();
                    break;
                case QueriedActionType.SetAssetState:
                    vm = new AssetManagement.SetAssetStateParamsVM();
                    break;
                case QueriedActionType.HorizonIssueConfirm:
                    vm = new ConfirmIssueParamsVM();
                    break;
                case QueriedActionType.AddRedmineIssue:
                    vm = new AddRedmineIssueParamsVM();
                    break;
                case QueriedActionType.AddRedmineTimeEntry:
                    vm = new AddRedmineTimeEntryParamsVM();
                    await ((AddRedmineTimeEntryParamsVM)vm).InitializeAsync(APIContext);
                    break;
                case QueriedActionType.RemotelyWipe:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RemotelyWipeParamsVM();
                    break;
                case QueriedActionType.TakeScreenshot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.TakeScreenshotParamsVM();
                    break;
                case QueriedActionType.GetAgentLogs:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.GetAgentLogsParamsVM();
                    break;
                case QueriedActionType.SendNotification:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM();
                    break;
                case QueriedActionType.ScanFiles:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.ScanFilesParamsVM();
                    break;
                case QueriedActionType.MakeBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.MakeBackupParamsVM();
                    break;
                case QueriedActionType.RestoreBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM(sharedLocalizer);
                    break;
                case QueriedActionType.AssignPolicy:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM();
                    break;
                case QueriedActionType.AssignProfile:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM();
                    break;
                case QueriedActionType.InstallApp:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.InstallAppParamsVM();
                    break;
                case QueriedActionType.Reboot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RebootParamsVM();
                    break;
                case QueriedActionType.CreateCIRelation:
                    vm = new CreateCIRelationParamsVM();
                    break;
                case QueriedActionType.AssignAssetsToIssue:
                    vm = new AssignAssetsToIssueParamsVM();
                    break;
                case QueriedActionType.AssignCIsToIssue:
                    vm = new AssignCIsToIssueParamsVM();
                    break;
                case QueriedActionType.HttpRequest:
                    vm = new IssueHttpRequestParamsVM();
                    break;
                case QueriedActionType.AssignIssueChecklistItemToIssue:
                    vm = new AssignIssueChecklistItemToIssueParamsVM();
                    break;
                case QueriedActionType.SendAssetEmail:
                    vm = new AssetManagement.SendAssetEmailParamsVM { To = templateVM?.Recipients, Subject = templateVM?.SubjectTranslated, Contents = templateVM?.ContentTranslated };
                    break;
                case QueriedActionType.SendDocumentEmail:
                    vm = new DocumentManagement.SendDocumentEmailParamsVM();
                    break;
                case QueriedActionType.SendDocumentSMS:
                    vm = new SendDocumentSMSParamsVM { PhoneNumbers = templateVM?.Recipients, Contents = templateVM?.ContentTranslated };
                    break;
                case QueriedActionType.SetDocumentColor:
                    vm = new DocumentManagement.SetDocumentColorParamsVM();
                    break;
                case QueriedActionType.SetAssetColor:
                    vm = new DocumentManagement.SetAssetColorParamsVM();
                    break;
                case QueriedActionType.UsedByAssignment:
                    vm = new AssetManagement.AssignUsedByToAssetParamsVM();
                    break;
                case QueriedActionType.ManagedByAssignment:
                    vm = new AssetManagement.AssignManagedByToAssetParamsVM();
                    break;
                case QueriedActionType.UsedByAndManagedByAssignment:
                    vm = new AssetManagement.AssignUsedByAndManagedByToAssetParamsVM();
                    break;
                case QueriedActionType.UpdateBaseVulnerabilities:
                    vm = new DocumentManagement.UpdateBaseVulnerabilitiesParamsVM();
                    break;
                case QueriedActionType.EvaluateSoftwareVulnerabilities:
                    vm = new DocumentManagement.EvaluateSoftwareVulnerabilitiesParamsVM();
                    break;
                case QueriedActionType.GenerateIssueProtocol:
                    vm = new HelpDesk.GenerateIssueProtocolParamsVM();
                    break;
                case QueriedActionType.AssignObserversToIssue:
                    vm = new HelpDesk.AssignObserversToIssueParamsVM();
                    var observerRelationContext = (await APIContext.IssueRelationContexts.GetAllAsync()).Where(x => x.SystemCode == IssuePersonRelationContextCode.Observer);
                    ((HelpDesk.AssignObserversToIssueParamsVM)vm).RelationContextId = observerRelationContext.First().Id;
                    break;
                case QueriedActionType.RemoveObserversFromIssue:
                    vm = new HelpDesk.RemoveObserversFromIssueParamsVM();
                    break;
                case QueriedActionType.CopyReporterAttributes:
                    vm = new HelpDesk.CopyReporterAttributesToIssueParamsVM();
                    ((HelpDesk.CopyReporterAttributesToIssueParamsVM)vm).AddNewPair();
                    break;
                case QueriedActionType.SetIssueMailboxConfiguration:
                    vm = new HelpDesk.SetIssueMailboxConfigurationParamsVM();
                    break;
                case QueriedActionType.AddUserToDomainGroup:
                    vm = new HelpDesk.AddUserToDomainGroupParamsVM();
                    break;
                case QueriedActionType.AddUserToDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM();
                    ((HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM)vm).ParentConfigurationItemTypeId = (await APIContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.UserGroup)).FirstOrDefault()?.Id;
                    break;
                case QueriedActionType.RemoveUserFromDomainGroup:
                    vm = new HelpDesk.RemoveUserFromDomainGroupParamsVM();
                    break;
                case QueriedActionType.RemoveUserFromDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM();
                    ((HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM)vm).ParentConfigurationItemTypeId = (await APIContext.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.UserGroup)).FirstOrDefault()?.Id;
                    break;
                case QueriedActionType.GrantMailboxPermissionsForUser:
                    vm = new HelpDesk.GrantMailboxPermissionsForUserParamsVM();
                    break;
                case QueriedActionType.AssignObserverGroupToIssue:
                    vm = new HelpDesk.AssignObserverGroupToIssueParamsVM();
                    break;
                case QueriedActionType.AddUserToDomain:
                    vm = new HelpDesk.AddUserToDomainParamsVM();
                    await ((HelpDesk.AddUserToDomainParamsVM)vm).Initialize(APIContext);
                    break;
                case QueriedActionType.AddPersonAbsenceBasedOnIssue:
                    vm = new HelpDesk.AddPersonAbsenceBasedOnIssueParamsVM();
                    break;
                case QueriedActionType.RemoveObserverGroupFromIssue:
                    vm = new HelpDesk.RemoveObserverGroupFromIssueParamsVM();
                    break;
                case QueriedActionType.SetIssueType:
                    vm = new HelpDesk.SetIssueTypeParamsVM();
                    break;
                case QueriedActionType.UpdateIssueSubject:
                    vm = new HelpDesk.UpdateIssueSubjectParamsVM();
                    break;
                case QueriedActionType.UpdateIssueDescription:
                    vm = new HelpDesk.UpdateIssueDescriptionParamsVM();
                    break;
                case QueriedActionType.AddIssueApproval:
                    vm = new HelpDesk.AddIssueApprovalParamsVM();
                    break;
                case QueriedActionType.RemoveCIRelation:
                    vm = new HelpDesk.RemoveCIRelationParamsVM();
                    break;
                case QueriedActionType.UpdateCIRelation:
                    vm = new HelpDesk.UpdateCIRelationParamsVM();
                    break;
                case QueriedActionType.ImportPersonAbsences:
                    vm = new UserManagement.ImportPersonAbsencesParamsVM();
                    break;
                case QueriedActionType.SetAssetOrganizationalStructure:
                    vm = new AssetManagement.SetAssetOrganizationalStructureParamsVM();
                    break;
                case QueriedActionType.SetAssetLocationStructure:
                    vm = new AssetManagement.SetAssetLocationStructureParamsVM();
                    break;
                case QueriedActionType.RemoveAssetOrganizationalStructure:
                    vm = new AssetManagement.RemoveAssetOrganizationalStructureParamsVM();
                    break;
                case QueriedActionType.RemoveAssetLocationStructure:
                    vm = new AssetManagement.RemoveAssetLocationStructureParamsVM();
                    break;
                case QueriedActionType.SetAssetDictionaryAttributeValue:
                    vm = new AssetManagement.SetAssetDictionaryAttributeValueActionParamsVM();
                    break;
                case QueriedActionType.SendPersonEmail:
                    vm = new UserManagement.SendPersonEmailParamsVM();
                    break;
                case QueriedActionType.SetIssueCommunicationChannel:
                    vm = new SetIssueCommunicationChannelParamsVM();
                    break;
                case QueriedActionType.InstallProducts:
                    vm = new HelpDesk.InstallProductsParamsVM(sharedLocalizer);
                    break;
                case QueriedActionType.DellWarrantyEndDateUpdate:
                    vm = new CMDB.DellWarrantyEndDateUpdateParamsVM();
                    break;
                case QueriedActionType.SendCIRelationEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendCIRelationEmailParams(translationSettings.UserAvalaibleLanguages);
                        ((SendCIRelationEmailParams)vm).To = templateVM?.Recipients;
                        ((SendCIRelationEmailParams)vm).SubjectTranslations = templateVM?.Subject ?? ((SendCIRelationEmailParams)vm).SubjectTranslations;
                        ((SendCIRelationEmailParams)vm).ContentsTranslations = templateVM?.Content ?? ((SendCIRelationEmailParams)vm).ContentsTranslations;
                        break;
                    }
                case QueriedActionType.SendCIEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendCIEmailParams(translationSettings.UserAvalaibleLanguages);
                        ((SendCIEmailParams)vm).To = templateVM?.Recipients;
                        ((SendCIEmailParams)vm).SubjectTranslations = templateVM?.Subject ?? ((SendCIEmailParams)vm).SubjectTranslations;
                        ((SendCIEmailParams)vm).ContentsTranslations = templateVM?.Content ?? ((SendCIEmailParams)vm).ContentsTranslations;
                        break;
                    }
                case QueriedActionType.AddPersonAccessPermissionListToIssue:
                    vm = new HelpDesk.AddPersonAccessPermissionListToIssueParamsVM();
                    break;
                case QueriedActionType.AddAccessPermissionListToIssueBasedOnPermissionGroup:
                    vm = new HelpDesk.AddAccessPermissionListToIssueBasedOnPermissionGroupVM();
                    break;
                case QueriedActionType.SynchronizeWithDomain:
                    vm = new HelpDesk.SynchronizeWithDomainParamsVM();
                    break;
                case QueriedActionType.AddJiraIssue:
                    vm = new AddJiraIssueParamsVM();
                    break;
                case QueriedActionType.AddJiraComment:
                    vm = new AddJiraCommentParamsVM();
                    break;
                case QueriedActionType.TransitionJiraIssueAction:
                    vm = new TransitionJiraIssueActionParamsVM();
                    break;
                case QueriedActionType.SetAssetBitAtributeValue:
                    vm = new AssetManagement.SetAssetBitAtributeValueParamsVM();
                    break;
                case QueriedActionType.AddPersonIssueAction:
                    vm = new UserManagement.AddPersonIssueActionParamsVM();
                    ((UserManagement.AddPersonIssueActionParamsVM)vm).IsIssueTemplate = isIssueTemplate;
                    break;
                case QueriedActionType.HorizonElrenoSendSecurityIncidentRegister:
                    vm = new HelpDesk.ELRENOSendSecurityIncidentRegisterParamsVM();
                    break;
                case QueriedActionType.HorizonElrenoSendEnovaReport:
                    vm = new HelpDesk.ELRENOSendEnovaReportParamsVM();
                    break;
                case QueriedActionType.HorizonTryAssignWorkflowToIssue:
                    vm = new HelpDesk.TryAssignWorkflowToIssueParamsVM();
                    break;
                case QueriedActionType.DispatchTicketToSubTicketsByConfigurationItems:
                    vm = new HelpDesk.DispatchTicketToSubTicketsByConfigurationItemsParamsVM();
                    break;
                case QueriedActionType.HorizonMiveLinImportUsersFromExternalDbAction:
                    vm = new UserManagement.MiveLinImportUsersFromExternalDbActionParamsVm();
                    break;
                case QueriedActionType.HANewCompImportUserAction:
                    vm = new UserManagement.ImportUsersFromDeveloperSystemActionParamsVM();
                    break;
                case QueriedActionType.HorizonEdenUsersSynchronizationAction:
                    vm = new UserManagement.EdenUsersSynchronizationActionParamsVM();
                    break;
                case QueriedActionType.SetIssueDictionaryAttributeValue:
                    vm = new HelpDesk.SetIssueDictionaryAttributeValueParamsVM();
                    break;
                case QueriedActionType.SetIssueRelatedAssetsStateParamsVM:
                    vm = new HelpDesk.SetIssueRelatedAssetsStateParamsVM();
                    break;
                case QueriedActionType.Liquidate:
                    vm = new AssetManagement.LiquidateAssetParamsVM();
                    break;
                case QueriedActionType.Archive:
                    vm = new AssetManagement.ArchiveAssetParamsVM();
                    break;
                case QueriedActionType.AssignPersonToAssetsBasedOnIssueParamsVM:
                    vm = new HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM();
                    var issueAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.AssetManagement, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateDestinationAttributes(assetAttributes);
                    break;
                case QueriedActionType.ReturnAssetsFromPersonBasedOnIssueParamsVM:
                    vm = new ReturnAssetsFromPersonBasedOnIssueParamsVM();
                    break;
                case QueriedActionType.PelbefenTransferIssueCommentParamsVM:
                    vm = new HelpDesk.PelbefenTransferIssueCommentParamsVM();
                    break;
                case QueriedActionType.PelbefenTransferIssueParamsVM:
                    vm = new HelpDesk.PelbefenTransferIssueParamsVM();
                    break;
                case QueriedActionType.GitlabGetProjectsParamsVM:
                    vm = new HelpDesk.GitLabGetProjectsParamsVM();
                    break;
                case QueriedActionType.ALNEBEXOracleAssetDataSynchronizationParamsVM:
                    vm = new AssetManagement.ALNEBEXOracleAssetDataSynchronizationParamsVM();
                    break;
                case QueriedActionType.HorizonSendKnowledgebasePostEmail:
                    vm = new HelpDesk.SendKnowledgebasePostEmailParamsVM();
                    break;
                case QueriedActionType.SetKnowledgeBasePostArticleStatus:
                    vm = new HelpDesk.SetKnowledgeBasePostArticleStatusParamsVM();
                    break;
                case QueriedActionType.PublishKnowledgeBasePostArticle:
                    vm = new HelpDesk.PublishKnowledgeBasePostArticleParamsVM();
                    break;
                case QueriedActionType.ArchiveKnowledgeBasePostArticle:
                    vm = new HelpDesk.ArchiveKnowledgeBasePostArticleParamsVM();
                    break;
                case QueriedActionType.RemoveKnowledgeBasePostArticle:
                    vm = new HelpDesk.RemoveKnowledgeBasePostArticleParamsVM();
                    break;
                case QueriedActionType.SynchronizeUsersWithGoogleWorkspaceAction:
                    vm = new SynchronizeUsersWithGoogleWorkspaceParamsVM();
                    break;
                case QueriedActionType.SynchronizeUsersWithMicrosoftGraphAction:
                    vm = new SynchronizeUsersWithMicrosoftGraphParamsVM();
                    ((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping = DirectoryServiceFieldMappingVM.CreateForMsGraph();
                    break;
                case QueriedActionType.SetIssueRelatedKnowledgeBasePostStatus:
                    vm = new HelpDesk.SetIssueRelatedKnowledgeBasePostStatusParamsVM();
                    break;
                case QueriedActionType.SetOrganizationToRelatedAssetsParamsVM:
                    vm = new HelpDesk.SetOrganizationToRelatedAssetsParamsVM();
                    break;
                case QueriedActionType.AddIssueWorkTimeParamsVM:
                    vm = new HelpDesk.AddIssueWorkTimeParamsVM();
                    break;
                case QueriedActionType.HanewSetJiraIssueLabelsParamsVM:
                    vm = new HelpDesk.SetJiraIssueLabelsParamsVM();
                    break;
                case QueriedActionType.HanewJiraIssueAssignPersonParamsVM:
                    vm = new HelpDesk.JiraIssueAssignPersonParamsVM();
                    break;
                case QueriedActionType.HANewJiraSynchronizeDataParamsVM:
                    vm = new HelpDesk.JiraSynchronizeDataParamsVM().Initialize();
                    break;
                case QueriedActionType.HorizonSetWorkflowStage:
                    vm = new HelpDesk.SetWorkflowStageVM();
                    break;
                case QueriedActionType.HanewSetIssueLocationParamsVM:
                    vm = new HelpDesk.VeltatiaSetIssueLocationParamsVM();
                    break;
                case QueriedActionType.HanewSetIssueInventoryNumberParamsVM:
                    vm = new HelpDesk.VeltatiaSetIssueInventoryNumberParamsVM();
                    break;
                case QueriedActionType.SetDocumentStatus:
                    vm = new DocumentManagement.SetDocumentStatusParamsVM();
                    break;
                case QueriedActionType.AddWorflowStageActionToIssue:
                    vm = new HelpDesk.AddWorflowStageActionToIssueParamsVM();
                    break;
                case QueriedActionType.HANewAISetCategory:
                    vm = new HelpDesk.AISetIssueCategoryParamsVM();
                    break;
                case QueriedActionType.AISetIssueSubject:
                    vm = new HelpDesk.AISetIssueSubjectParamsVM();
                    break;
                case QueriedActionType.AISetIssueRelatedPersonProtocol:
                    vm = new HelpDesk.GenerateIssueRelatedPersonProtocolParamsVM();
                    break;
                case QueriedActionType.JiraIssueTransferAttachments:
                    vm = new HelpDesk.JiraIssueTransferAttachmentsParamsVM();
                    break;
                case QueriedActionType.SetIssueChangeNumber:
                    vm = new HelpDesk.SetIssueChangeNumberParamsVM();
                    break;
                case QueriedActionType.SetIssueReporter:
                    vm = new SetIssueReporterParamsVM();
                    break;
                case QueriedActionType.InheritIssueAttributes:
                    vm = new HelpDesk.InheritIssueAttributesParamsVM();
                    break;
                case QueriedActionType.SetIssueReporterOrganization:
                    vm = new HelpDesk.SetIssueReporterOrganizationParamsVM();
                    break;
                case QueriedActionType.ArchiveIssue:
                    vm = new ArchiveIssueParamsVM();
                    break;
                case QueriedActionType.SetIssueAttributesFromIssueContent:
                    vm = new SetIssueAttributesFromIssueContentParamsVM();
                    ((SetIssueAttributesFromIssueContentParamsVM)vm).AddNewPair();
                    break;
                case QueriedActionType.PelbefenSynchronizeData:
                    vm = new PelbefenSynchronizeDataParamsVM();
                    break;
                case QueriedActionType.GalratorCIRelationSyncFromDb:
                    vm = new CMDB.GalratorCIRelationSyncFromDbParamsVM();
                    break;
                case QueriedActionType.BrivolorRunParamsVM:
                    vm = new HelpDesk.BrivolorRunParamsVM();
                    break;
                case QueriedActionType.ObviTecImportUsersFromMSSQLActionParamsVM:
                    vm = new UserManagement.ObviTecImportUsersFromMSSQLActionParamsVM();
                    break;
                case QueriedActionType.CancelIssue:
                    vm = new CancelIssueParamsVM();
                    break;
                case QueriedActionType.RestoreIssue:
                    vm = new RestoreIssueParamsVM();
                    break;
                case QueriedActionType.AddMantisIssueParamsVM:
                    vm = new HelpDesk.AddMantisIssueParamsVM();
                    break;
            }

            vm.Translate(helpDeskSharedLocalizer, APIContext);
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
            if (!((model.Module == (int)MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Add))
                || (model.Module == (int)MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (model.Module == (int)MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (model.Module == (int)MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (model.Module == (int)MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Add))
                || (model.Module == (int)MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Add))
                || (model.Module == (int)MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            if (model is AddRedmineTimeEntryParamsVM redmineTimeEntryParamsVM)
            {
                await redmineTimeEntryParamsVM.InitializeAsync(APIContext);
            }
            if (model is AddIssueAuthorToMailFilterParamsVM authorToMailFilterParamsVM)
            {
                authorToMailFilterParamsVM.Initialize(mailFilterLocalizer);
            }
            if (model is HelpDesk.AddUserToDomainParamsVM authorToDomainParamsVM)
            {
                await authorToDomainParamsVM.Initialize(APIContext);
            }
            if (model is IErrorModelApplicable applicable)
            {
                applicable.ApplyModelErrors(ModelState, localizer);
            }

            if (!ModelState.IsValid)
            {
                model.Translate(helpDeskSharedLocalizer, APIContext);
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
                if (model is HelpDesk.InstallProductsParamsVM installProductsParamsVM)
                {
                    installProductsParamsVM.FillInstallationTargetList(sharedLocalizer);
                }
                if (model is HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)
                {
                    var issueAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.AssetManagement, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateDestinationAttributes(assetAttributes);
                }

                return await JsonNotSucceedCreatePartial(model);
            }

            Guid? addedActionId = null;
            try
            {
                using var contentfilesToUpload = new FormFileBag();
                if (model is SendEmailParamsVM convertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendAssetEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendAssetEmailConvertedModel.Contents);
                    sendAssetEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendAssetEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is DocumentManagement.SendDocumentEmailParamsVM sendDocumentEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendDocumentEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendDocumentEmailConvertedModel.Contents);
                    sendDocumentEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendDocumentEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is UserManagement.SendPersonEmailParamsVM sendPersonEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendPersonEmailParams.Contents = HttpUtility.HtmlDecode(sendPersonEmailParams.Contents);
                    sendPersonEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendPersonEmailParams.Contents, contentfilesToUpload);
                }
                if (model is HelpDesk.SendKnowledgebasePostEmailParamsVM sendKnowledgebasePostEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendKnowledgebasePostEmailParams.Contents = HttpUtility.HtmlDecode(sendKnowledgebasePostEmailParams.Contents);
                    sendKnowledgebasePostEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendKnowledgebasePostEmailParams.Contents, contentfilesToUpload);
                }
                if (model is AddCommentToIssueParamsVM addCommentToIssueParamsVM)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    addCommentToIssueParamsVM.Contents = HttpUtility.HtmlDecode(addCommentToIssueParamsVM.Contents);
                    addCommentToIssueParamsVM.Contents = inlineImageReplacingService.ReplaceAllImages(addCommentToIssueParamsVM.Contents, contentfilesToUpload);
                }
                if (model is SendCIRelationEmailParams sendCIRelationEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    updateIssueDescriptionParams.Content = HttpUtility.HtmlDecode(updateIssueDescriptionParams.Content);
                    updateIssueDescriptionParams.Content = inlineImageReplacingService.ReplaceAllImages(updateIssueDescriptionParams.Content, contentfilesToUpload);
                }
                if (model is SendSMSParamsVM smsParams)
                {
                    smsParams.AuthorizationPassword = SecretCryptography.Encrypt(smsParams.AuthorizationPassword ?? string.Empty);
                }
                if (model is SendDocumentSMSParamsVM documentSMSParams)
                {
                    documentSMSParams.AuthorizationPassword = SecretCryptography.Encrypt(documentSMSParams.AuthorizationPassword ?? string.Empty);
                }

                CreateRuleActionDefinitionCommand action = mapper.Map<CreateRuleActionDefinitionCommand>(model);
                action.ActionCode = model.ActionType;
                if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM notificationParams)
                {
                    notificationParams.PostDate = DateTime.UtcNow;
                    action.Parameters = model.ToJson();
                } 
                else if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM policyParams)
                {
                    var requestedPolicy = await APIContext.MobileDevicePolicyClient.GetAsync(policyParams.PolicyId.Value);
                    action.Parameters = JsonConvert.SerializeObject(new { policyParams.PolicyId, requestedPolicy.Name });
                }
                else if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM profileParams)
                {
                    var requestedProfile = await APIContext.MobileDeviceProfileClient.GetAsync(profileParams.ProfileId.Value);
                    action.Parameters = JsonConvert.SerializeObject(new { profileParams.ProfileId, requestedProfile.ProfileType, requestedProfile.Name });
                }
                else if (model is HelpDesk.AddUserToDomainParamsVM addUserParams)
                {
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

                action.AssignedToRuleId = model.RuleId;
                action.ParenConditionId = model.ParenConditionId;
                action.RunOnTrue = model.RunOnTrue;
                action.Module = model.Module;
                action.BusinessObject = model.BusinessObject;

                var api = await APIContext.RuleActionDefinitions.CreateAsync(action);
                if (api.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(api);

                    if (!ModelState.IsValid)
                    {
                        model.Translate(helpDeskSharedLocalizer, APIContext);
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
                    addedActionId = api.Content?.Id;
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);
                    await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);

                return await JsonNotSucceedCreatePartial(model);
            }

            await Notify(localizer["Added new action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { Succeed = true, AddedActionId = addedActionId });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(Guid id, MHModule module, int? businessObject)
        {
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Edit))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Edit))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Edit))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            var action = await APIContext.RuleActionDefinitions.GetAsync(id);

            BaseRuleActionParamsVM vm = null;

            switch (action.ActionCode)
            {
                case (int)QueriedActionType.SendEmail:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendEmailParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)QueriedActionType.HorizonSendGoogleChatMsg:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendGoogleChatMessageParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)QueriedActionType.HorizonSendMicrosoftTeamsMsg:
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        vm = new SendMicrosoftTeamsMessageParamsVM().FromJson(action.Parameters, translationSettings.UserAvalaibleLanguages);
                        break;
                    }
                case (int)QueriedActionType.SendSMS:
                    vm = new SendSMSParamsVM().FromJson(action.Parameters);
                    ((SendSMSParamsVM)vm).IsEdit = true;
                    ((SendSMSParamsVM)vm).AuthorizationPassword = null;
                    break;
                case (int)QueriedActionType.SendPortalMessage:
                    vm = new SendPortalMessageParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueStatus:
                    vm = new SetIssueStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddIssueAuthorToMailFilter:
                    vm = new AddIssueAuthorToMailFilterParamsVM().FromJson(action.Parameters);
                    ((AddIssueAuthorToMailFilterParamsVM)vm).Initialize(mailFilterLocalizer);
                    break;
                case (int)QueriedActionType.AddTagsToIssue:
                    vm = new AddTagsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssuePriority:
                    vm = new SetIssuePriorityParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueUrgency:
                    vm = new SetIssueUrgencyParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueImpact:
                    vm = new SetIssueImpactParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignPersonsToIssue:
                    vm = new AssignPersonsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveAssigneePersonsFromIssue:
                    vm = new Models.HelpDesk.RuleActionDefinition.HelpDesk.RemoveAssigneePersonsFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonAssignAssigneeGroupToIssue:
                    vm = new AssignAssigneeGroupToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonAssignAssigneeGroupAndPersonToIssue:
                    vm = new HelpDesk.AssignAssigneeGroupAndPersonToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignOrganizationsToIssue:
                    vm = new AssignOrganizationsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddCommentToIssue:
                    vm = new AddCommentToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddIssue:
                    vm = new AddIssueParamsVM().FromJson(action.Parameters);
                    ((AddIssueParamsVM)vm).IsIssueTemplate = ((AddIssueParamsVM)vm).IssueTemplateId.HasValue;
                    break;
                case (int)QueriedActionType.CloseIssue:
                    vm = new CloseIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonCloseAllIssueSubIssues:
                    vm = new CloseAllIssueSubIssuesParams().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ResumeIssue:
                    vm = new ResumeIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueCategory:
                    vm = new SetIssueCategoryParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetState:
                    vm = new AssetManagement.SetAssetStateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonIssueConfirm:
                    vm = new ConfirmIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddRedmineIssue:
                    vm = new AddRedmineIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddRedmineTimeEntry:
                    vm = new AddRedmineTimeEntryParamsVM().FromJson(action.Parameters);
                    await ((AddRedmineTimeEntryParamsVM)vm).InitializeAsync(APIContext);
                    break;
                case (int)QueriedActionType.RemotelyWipe:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RemotelyWipeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.TakeScreenshot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.TakeScreenshotParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.GetAgentLogs:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.GetAgentLogsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SendNotification:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.SendNotificationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ScanFiles:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.ScanFilesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.MakeBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.MakeBackupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RestoreBackup:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM(sharedLocalizer).FromJson(action.Parameters);
                    ((Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM)vm).UpdateAvailableBackupTypes(sharedLocalizer);
                    break;
                case (int)QueriedActionType.AssignPolicy:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignPolicyParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignProfile:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.AssignProfileParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.InstallApp:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.InstallAppParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.Reboot:
                    vm = new Models.HelpDesk.RuleActionDefinition.MobileDevice.RebootParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.CreateCIRelation:
                    vm = new CreateCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((CreateCIRelationParamsVM)vm).Initialize(APIContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)QueriedActionType.AssignAssetsToIssue:
                    vm = new AssignAssetsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignCIsToIssue:
                    vm = new AssignCIsToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HttpRequest:
                    vm = new IssueHttpRequestParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignIssueChecklistItemToIssue:
                    vm = new AssignIssueChecklistItemToIssueParamsVM().FromJson(action.Parameters);
                    if (((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplateIds != null)
                    {
                        var templatesIDsList = await APIContext.IssueChecklistItemTemplateClient.GetAllAsync();
                        foreach (var ttId in ((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplateIds)
                        {
                            ((AssignIssueChecklistItemToIssueParamsVM)vm).TaskTemplates.Add(new IssueChecklistItemTemplateVM(templatesIDsList.FirstOrDefault(x => x.Id == ttId)));
                        }
                    }
                    break;
                case (int)QueriedActionType.SendAssetEmail:
                    vm = new AssetManagement.SendAssetEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SendDocumentEmail:
                    vm = new DocumentManagement.SendDocumentEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SendDocumentSMS:
                    vm = new SendDocumentSMSParamsVM().FromJson(action.Parameters);
                    ((SendDocumentSMSParamsVM)vm).IsEdit = true;
                    ((SendDocumentSMSParamsVM)vm).AuthorizationPassword = null;
                    break;
                case (int)QueriedActionType.SetDocumentColor:
                    vm = new DocumentManagement.SetDocumentColorParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetColor:
                    vm = new DocumentManagement.SetAssetColorParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.UsedByAssignment:
                    vm = new AssetManagement.AssignUsedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ManagedByAssignment:
                    vm = new AssetManagement.AssignManagedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.UsedByAndManagedByAssignment:
                    vm = new AssetManagement.AssignUsedByAndManagedByToAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.UpdateBaseVulnerabilities:
                    vm = new DocumentManagement.UpdateBaseVulnerabilitiesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.EvaluateSoftwareVulnerabilities:
                    vm = new DocumentManagement.EvaluateSoftwareVulnerabilitiesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.GenerateIssueProtocol:
                    vm = new HelpDesk.GenerateIssueProtocolParamsVM().FromJson(action.Parameters);
                break;
                case (int)QueriedActionType.AssignObserversToIssue:
                    vm = new HelpDesk.AssignObserversToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveObserversFromIssue:
                    vm = new HelpDesk.RemoveObserversFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.CopyReporterAttributes:
                    vm = new HelpDesk.CopyReporterAttributesToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueMailboxConfiguration:
                    vm = new HelpDesk.SetIssueMailboxConfigurationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddUserToDomainGroup:
                    vm = new HelpDesk.AddUserToDomainGroupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddUserToDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.AddUserToDomainGroupBasedOnCIRelationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveUserFromDomainGroup:
                    vm = new HelpDesk.RemoveUserFromDomainGroupParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveUserFromDomainGroupBasedOnCIRelation:
                    vm = new HelpDesk.RemoveUserFromDomainGroupBasedOnCIRelationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.GrantMailboxPermissionsForUser:
                    vm = new HelpDesk.GrantMailboxPermissionsForUserParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignObserverGroupToIssue:
                    vm = new HelpDesk.AssignObserverGroupToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddUserToDomain:
                    vm = new HelpDesk.AddUserToDomainParamsVM().FromJson(action.Parameters);
                    await ((HelpDesk.AddUserToDomainParamsVM)vm).Initialize(APIContext);
                    break;
                case (int)QueriedActionType.AddPersonAbsenceBasedOnIssue:
                    vm = new HelpDesk.AddPersonAbsenceBasedOnIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveObserverGroupFromIssue:
                    vm = new HelpDesk.RemoveObserverGroupFromIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueType:
                    vm = new HelpDesk.SetIssueTypeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.UpdateIssueSubject:
                    vm = new HelpDesk.UpdateIssueSubjectParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.UpdateIssueDescription:
                    vm = new HelpDesk.UpdateIssueDescriptionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddIssueApproval:
                    vm = new HelpDesk.AddIssueApprovalParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveCIRelation:
                    vm = new HelpDesk.RemoveCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((HelpDesk.RemoveCIRelationParamsVM)vm).Initialize(APIContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)QueriedActionType.UpdateCIRelation:
                    vm = new HelpDesk.UpdateCIRelationParamsVM().FromJson(action.Parameters);
                    {
                        var translationSettings = await translationService.GetLocalizationSettings();
                        await ((HelpDesk.UpdateCIRelationParamsVM)vm).Initialize(APIContext, mapper, translationSettings.UserAvalaibleLanguages);
                    }
                    break;
                case (int)QueriedActionType.ImportPersonAbsences:
                    vm = new UserManagement.ImportPersonAbsencesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetOrganizationalStructure:
                    vm = new AssetManagement.SetAssetOrganizationalStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetLocationStructure:
                    vm = new AssetManagement.SetAssetLocationStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveAssetOrganizationalStructure:
                    vm = new AssetManagement.RemoveAssetOrganizationalStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RemoveAssetLocationStructure:
                    vm = new AssetManagement.RemoveAssetLocationStructureParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetDictionaryAttributeValue:
                    vm = new AssetManagement.SetAssetDictionaryAttributeValueActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SendPersonEmail:
                    vm = new UserManagement.SendPersonEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueCommunicationChannel:
                    vm = new Models.HelpDesk.RuleActionDefinition.SetIssueCommunicationChannelParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.InstallProducts:
                    vm = new Models.HelpDesk.RuleActionDefinition.HelpDesk.InstallProductsParamsVM(sharedLocalizer).FromJson(action.Parameters);
                    ((HelpDesk.InstallProductsParamsVM)vm).FillInstallationTargetList(sharedLocalizer);
                    break;
                case (int)QueriedActionType.DellWarrantyEndDateUpdate:
                    vm = new CMDB.DellWarrantyEndDateUpdateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SendCIRelationEmail:
                    var translationSettingsCiRelation = await translationService.GetLocalizationSettings();
                    vm = new SendCIRelationEmailParams().FromJson(action.Parameters, translationSettingsCiRelation.UserAvalaibleLanguages);
                    break;
                case (int)QueriedActionType.SendCIEmail:
                    var translationSettingsCI = await translationService.GetLocalizationSettings();
                    vm = new SendCIEmailParams().FromJson(action.Parameters, translationSettingsCI.UserAvalaibleLanguages);
                    break;
                case (int)QueriedActionType.AddPersonAccessPermissionListToIssue:
                    vm = new HelpDesk.AddPersonAccessPermissionListToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddAccessPermissionListToIssueBasedOnPermissionGroup:
                    vm = new HelpDesk.AddAccessPermissionListToIssueBasedOnPermissionGroupVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SynchronizeWithDomain:
                    vm = new HelpDesk.SynchronizeWithDomainParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddJiraIssue:
                    vm = new AddJiraIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddJiraComment:
                    vm = new AddJiraCommentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.TransitionJiraIssueAction:
                    vm = new TransitionJiraIssueActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetAssetBitAtributeValue:
                    vm = new AssetManagement.SetAssetBitAtributeValueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddPersonIssueAction:
                    vm = new UserManagement.AddPersonIssueActionParamsVM().FromJson(action.Parameters);
                    ((UserManagement.AddPersonIssueActionParamsVM)vm).IsIssueTemplate = ((UserManagement.AddPersonIssueActionParamsVM)vm).IssueTemplateId.HasValue;
                    break;
                case (int)QueriedActionType.HorizonElrenoSendSecurityIncidentRegister:
                    vm = new HelpDesk.ELRENOSendSecurityIncidentRegisterParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonElrenoSendEnovaReport:
                    vm = new HelpDesk.ELRENOSendEnovaReportParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonTryAssignWorkflowToIssue:
                    vm = new HelpDesk.TryAssignWorkflowToIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.DispatchTicketToSubTicketsByConfigurationItems:
                    vm = new HelpDesk.DispatchTicketToSubTicketsByConfigurationItemsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonMiveLinImportUsersFromExternalDbAction:
                    vm = new UserManagement.MiveLinImportUsersFromExternalDbActionParamsVm().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HANewCompImportUserAction:
                    vm = new UserManagement.ImportUsersFromDeveloperSystemActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonEdenUsersSynchronizationAction:
                    vm = new UserManagement.EdenUsersSynchronizationActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueDictionaryAttributeValue:
                    vm = new HelpDesk.SetIssueDictionaryAttributeValueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueRelatedAssetsStateParamsVM:
                    vm = new HelpDesk.SetIssueRelatedAssetsStateParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.Liquidate:
                    vm = new AssetManagement.LiquidateAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.Archive:
                    vm = new AssetManagement.ArchiveAssetParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AssignPersonToAssetsBasedOnIssueParamsVM:
                    vm = new HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM().FromJson(action.Parameters);
                    var issueAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.AssetManagement, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)vm).UpdateDestinationAttributes(assetAttributes);
                    break;
                case (int)QueriedActionType.ReturnAssetsFromPersonBasedOnIssueParamsVM:
                    vm = new ReturnAssetsFromPersonBasedOnIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.PelbefenTransferIssueCommentParamsVM:
                    vm = new HelpDesk.PelbefenTransferIssueCommentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.PelbefenTransferIssueParamsVM:
                    vm = new HelpDesk.PelbefenTransferIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.GitlabGetProjectsParamsVM:
                    vm = new HelpDesk.GitLabGetProjectsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ALNEBEXOracleAssetDataSynchronizationParamsVM:
                    vm = new AssetManagement.ALNEBEXOracleAssetDataSynchronizationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonSendKnowledgebasePostEmail:
                    vm = new HelpDesk.SendKnowledgebasePostEmailParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetKnowledgeBasePostArticleStatus:
                    vm = new HelpDesk.SetKnowledgeBasePostArticleStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.PublishKnowledgeBasePostArticle:
                    vm = new HelpDesk.PublishKnowledgeBasePostArticleParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ArchiveKnowledgeBasePostArticle:
                    vm = new HelpDesk.ArchiveKnowledgeBasePostArticleParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueRelatedKnowledgeBasePostStatus:
                    vm = new HelpDesk.SetIssueRelatedKnowledgeBasePostStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SynchronizeUsersWithGoogleWorkspaceAction:
                    vm = new SynchronizeUsersWithGoogleWorkspaceParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SynchronizeUsersWithMicrosoftGraphAction:
                    vm = new SynchronizeUsersWithMicrosoftGraphParamsVM().FromJson(action.Parameters);
                    if (((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping == null)
                    {
                        ((SynchronizeUsersWithMicrosoftGraphParamsVM)vm).FieldMapping = DirectoryServiceFieldMappingVM.CreateForMsGraph();
                    }
                    break;
                case (int)QueriedActionType.SetOrganizationToRelatedAssetsParamsVM:
                    vm = new HelpDesk.SetOrganizationToRelatedAssetsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddIssueWorkTimeParamsVM:
                    vm = new HelpDesk.AddIssueWorkTimeParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HanewSetJiraIssueLabelsParamsVM:
                    vm = new HelpDesk.SetJiraIssueLabelsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HanewJiraIssueAssignPersonParamsVM:
                    vm = new HelpDesk.JiraIssueAssignPersonParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HANewJiraSynchronizeDataParamsVM:
                    vm = new HelpDesk.JiraSynchronizeDataParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HorizonSetWorkflowStage:
                    vm = new HelpDesk.SetWorkflowStageVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HanewSetIssueLocationParamsVM:
                    vm = new HelpDesk.VeltatiaSetIssueLocationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.HanewSetIssueInventoryNumberParamsVM:
                    vm = new HelpDesk.VeltatiaSetIssueInventoryNumberParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetDocumentStatus:
                    vm = new DocumentManagement.SetDocumentStatusParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddWorflowStageActionToIssue:
                    vm = new HelpDesk.AddWorflowStageActionToIssueParamsVM().FromJson(action.Parameters);
                    break; 
                case (int)QueriedActionType.HANewAISetCategory:
                    vm = new HelpDesk.AISetIssueCategoryParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AISetIssueSubject:
                    vm = new HelpDesk.AISetIssueSubjectParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AISetIssueRelatedPersonProtocol:
                    vm = new HelpDesk.GenerateIssueRelatedPersonProtocolParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.JiraIssueTransferAttachments:
                    vm = new HelpDesk.JiraIssueTransferAttachmentsParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueChangeNumber:
                    vm = new HelpDesk.SetIssueChangeNumberParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueReporter:
                    vm = new SetIssueReporterParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.InheritIssueAttributes:
                    vm = new HelpDesk.InheritIssueAttributesParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueReporterOrganization:
                    vm = new HelpDesk.SetIssueReporterOrganizationParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ArchiveIssue:
                    vm = new ArchiveIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ITMUpdatePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMUpdatePersonToWorkstationAssignmentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ITMRemovePersonToWorkstationAssignment:
                    vm = new AssetManagement.ITMRemovePersonToWorkstationAssignmentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.SetIssueAttributesFromIssueContent:
                    vm = new SetIssueAttributesFromIssueContentParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.PelbefenSynchronizeData:
                    vm = new PelbefenSynchronizeDataParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.GalratorCIRelationSyncFromDb:
                    vm = new CMDB.GalratorCIRelationSyncFromDbParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.BrivolorRunParamsVM:
                    vm = new HelpDesk.BrivolorRunParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.ObviTecImportUsersFromMSSQLActionParamsVM:
                    vm = new UserManagement.ObviTecImportUsersFromMSSQLActionParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.CancelIssue:
                    vm = new CancelIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.RestoreIssue:
                    vm = new RestoreIssueParamsVM().FromJson(action.Parameters);
                    break;
                case (int)QueriedActionType.AddMantisIssueParamsVM:
                    vm = new HelpDesk.AddMantisIssueParamsVM().FromJson(action.Parameters);
                    break;
            }

            vm.Translate(helpDeskSharedLocalizer, APIContext);
            vm.Id = id;
            vm.Name = action.Name;
            vm.BusinessObject = businessObject;

            ModelState.Clear();

            return PartialView(vm);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(BaseRuleActionParamsVM model)
        {
            if (!(User.HasPermission(PermissionCode.HelpDesk_RuleType_Edit)
                || User.HasPermission(PermissionCode.AsstM_RuleAction_Management)
                || User.HasPermission(PermissionCode.KntBa_RuleType_Management)
                || User.HasPermission(PermissionCode.DocM_RuleAction_Management)
                || User.HasPermission(PermissionCode.CMDB_RuleAction_Edit)
                || User.HasPermission(PermissionCode.UserM_RuleAction_Edit)
                || User.HasPermission(PermissionCode.WorkflowStage_Management)))
            {
                return Forbid();
            }

            if (model is AddRedmineTimeEntryParamsVM redmineTimeEntryParamsVM)
            {
                await redmineTimeEntryParamsVM.InitializeAsync(APIContext);
            }
            if (model is AddIssueAuthorToMailFilterParamsVM authorToMailFilterParamsVM)
            {
                authorToMailFilterParamsVM.Initialize(mailFilterLocalizer);
            }
            if (model is HelpDesk.AddUserToDomainParamsVM authorToDomainParamsVM)
            {
                await authorToDomainParamsVM.Initialize(APIContext);
            }
            if (model is IErrorModelApplicable applicable)
            {
                applicable.ApplyModelErrors(ModelState, localizer);
            }

            if (!ModelState.IsValid)
            {
                model.Translate(helpDeskSharedLocalizer, APIContext);
                if (model is Models.HelpDesk.RuleActionDefinition.MobileDevice.RestoreBackupParamsVM restoreBackupParamsVM)
                {
                    restoreBackupParamsVM.UpdateAvailableBackupTypes(sharedLocalizer);
                }
                if (model is Models.HelpDesk.RuleActionDefinition.AssignIssueChecklistItemToIssueParamsVM assignTasksToIssueModel)
                {
                    foreach (var id in assignTasksToIssueModel.TaskTemplateIds)
                    {
                        var template = await APIContext.IssueChecklistItemTemplateClient.GetAsync(id);
                        var templateItem = new IssueChecklistItemTemplateVM(template);
                        assignTasksToIssueModel.TaskTemplates.Add(templateItem);

                    }

                    model = assignTasksToIssueModel;
                }
                if (model is HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)
                {
                    var issueAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
                    var assetAttributes = await APIContext.CachedAttributeDefinitions.GetAllAsync(MHModule.AssetManagement, BusinessObjectType.Asset, false);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateSourceAttributes(issueAttributes);
                    ((HelpDesk.AssignPersonToAssetsBasedOnIssueParamsVM)model).UpdateDestinationAttributes(assetAttributes);
                }

                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                using var contentfilesToUpload = new FormFileBag();
                if (model is SendEmailParamsVM convertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendAssetEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendAssetEmailConvertedModel.Contents);
                    sendAssetEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendAssetEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is DocumentManagement.SendDocumentEmailParamsVM sendDocumentEmailConvertedModel)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendDocumentEmailConvertedModel.Contents = HttpUtility.HtmlDecode(sendDocumentEmailConvertedModel.Contents);
                    sendDocumentEmailConvertedModel.Contents = inlineImageReplacingService.ReplaceAllImages(sendDocumentEmailConvertedModel.Contents, contentfilesToUpload);
                }
                if (model is UserManagement.SendPersonEmailParamsVM sendPersonEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendPersonEmailParams.Contents = HttpUtility.HtmlDecode(sendPersonEmailParams.Contents);
                    sendPersonEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendPersonEmailParams.Contents, contentfilesToUpload);
                }
                if (model is HelpDesk.SendKnowledgebasePostEmailParamsVM sendKnowledgebasePostEmailParams)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    sendKnowledgebasePostEmailParams.Contents = HttpUtility.HtmlDecode(sendKnowledgebasePostEmailParams.Contents);
                    sendKnowledgebasePostEmailParams.Contents = inlineImageReplacingService.ReplaceAllImages(sendKnowledgebasePostEmailParams.Contents, contentfilesToUpload);
                }
                if (model is AddCommentToIssueParamsVM addCommentToIssueParamsVM)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    addCommentToIssueParamsVM.Contents = HttpUtility.HtmlDecode(addCommentToIssueParamsVM.Contents);
                    addCommentToIssueParamsVM.Contents = inlineImageReplacingService.ReplaceAllImages(addCommentToIssueParamsVM.Contents, contentfilesToUpload);
                }
                if (model is SendCIRelationEmailParams sendCIRelationEmail)
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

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
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);

                    updateIssueDescriptionParams.Content = HttpUtility.HtmlDecode(updateIssueDescriptionParams.Content);
                    updateIssueDescriptionParams.Content = inlineImageReplacingService.ReplaceAllImages(updateIssueDescriptionParams.Content, contentfilesToUpload);
                }
                if (model is SendSMSParamsVM smsParams)
                {
                    smsParams.IsEdit = true;
                    if (smsParams.AuthorizationPassword == null)
                    {
                        var existingAction = await APIContext.RuleActionDefinitions.GetAsync(model.Id.Value);
                        var pass = JsonConvert.DeserializeObject<SendSMSParamsVM>(existingAction.Parameters).AuthorizationPassword;
                        smsParams.AuthorizationPassword = string.IsNullOrEmpty(pass) ? pass : SecretCryptography.Reprotect(pass);
                    }
                    else
                    {
                        smsParams.AuthorizationPassword = SecretCryptography.Encrypt(smsParams.AuthorizationPassword);
                    }
                }
                if (model is SendDocumentSMSParamsVM documentSMSParams)
                {
                    documentSMSParams.IsEdit = true;
                    if (documentSMSParams.AuthorizationPassword == null)
                    {
                        var existingAction = await APIContext.RuleActionDefinitions.GetAsync(model.Id.Value);
                        var pass = JsonConvert.DeserializeObject<SendDocumentSMSParamsVM>(existingAction.Parameters).AuthorizationPassword;
                        documentSMSParams.AuthorizationPassword = string.IsNullOrEmpty(pass) ? pass : SecretCryptography.Reprotect(pass);
                    }
                    else
                    {
                        documentSMSParams.AuthorizationPassword = SecretCryptography.Encrypt(documentSMSParams.AuthorizationPassword);
                    }
                }

                UpdateRuleActionDefinitionCommand action = mapper.Map<UpdateRuleActionDefinitionCommand>(model);
                if (model is HelpDesk.AddUserToDomainParamsVM)
                {
                    string pass = ((HelpDesk.AddUserToDomainParamsVM)model).Password;
                    ((HelpDesk.AddUserToDomainParamsVM)model).Password = SecretCryptography.Encrypt(pass);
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

                var api = await APIContext.RuleActionDefinitions.UpdateAsync(action, model.Id.Value);
                if (api.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(api);

                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
                else
                {
                    var inlineImageReplacingService = new Services.InlineImageReplacingService(APIContext, User.GetDralaDexId().Value, sharedLocalizer);
                    await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                }

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);

                return await JsonNotSucceedEditPartial(model);
            }

            await Notify(localizer["Updated action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { Succeed = true });
        }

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
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Delete))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Delete))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Delete))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            var ruleNames = await APIContext.RuleDefinitions.GetExistingRuleNameForAction(id);
            var workflowNames = await APIContext.WorkflowClient.GetExistingWorkflowNameForAction(id);

            if (!string.IsNullOrEmpty(ruleNames)
                || !string.IsNullOrEmpty(workflowNames))
            {
                return Json(new
                {
                    Succeed = false,
                    RulesNames = ruleNames,
                    WorkflowNames = workflowNames
                });
            }
            var api = await APIContext.RuleActionDefinitions.RemoveAsync(id);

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
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_RemoveFromRule))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_RemoveFromRule))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_RemoveFromRule))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_RemoveFromRule))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_RemoveFromRule))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_RemoveFromRule))
                || (module == MHModule.WorkflowStages && User.HasPermission(PermissionCode.WorkflowStage_Management))))
            {
                return Forbid();
            }

            var api = await APIContext.RuleDefinitions.RemoveActionAssignment(ruleId, actionId, conditionId);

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
            return PartialView("~/Views/Partial/HelpdeskRuleActionDefinitions/CreateIssueView.cshtml");
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> CIRelationDetails(Guid id, CIRelationAction type)
        {
            var model = type != CIRelationAction.Remove
                      ? type == CIRelationAction.Create ? (HelpDesk.ICIRelationParamsVM)new CreateCIRelationParamsVM() { RelationTypeId = id }
                      : (HelpDesk.ICIRelationParamsVM)new HelpDesk.UpdateCIRelationParamsVM() { RelationTypeId = id }
                      : new HelpDesk.RemoveCIRelationParamsVM() { RelationTypeId = id };

            var translationSettings = await translationService.GetLocalizationSettings();
            await model.Initialize(APIContext, mapper, translationSettings.UserAvalaibleLanguages);

            if (type != CIRelationAction.Remove)
            {
                var formId = (await APIContext.FormDefinition.GetCIRelationFormDefinition(new GetCIRelationFormDefinitionListQuery { CIRelationTypeId = id })).Content?.FirstOrDefault()?.Id;

                var formAttributes = formId.HasValue ? await APIContext.FormAttributeClient.GetAllForForm(formId.Value) : [];

                model.Attributes = new();
                foreach (var formAttribute in formAttributes)
                {
                    model.Attributes.Add(new CIRelationAttributeParamsVM() { Attribute = mapper.Map<Models.CMDB.AttributeDefinition.FormAttributeValueVM>(formAttribute) });
                }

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
            return PartialView(new HelpDesk.SelectNextTaskTemplateVM());
        }

        /// <summary>
        /// Missing authorization - medium priority
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AddNextTaskTemplate(HelpDesk.SelectNextTaskTemplateVM model)
        {
            if (!ModelState.IsValid)
            {
                return Json(new { Succeed = false });
            }
            var nextTask = await APIContext.IssueChecklistItemTemplateClient.GetAsync(model.TaskTemplateId.GetValueOrDefault());
            var selectedTask = new IssueChecklistItemTemplateVM(nextTask);

            return Json(new { successed = true, nextTask = selectedTask });
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id, MHModule module)
        {
            if (!((module == MHModule.HelpDesk && User.HasPermission(PermissionCode.HelpDesk_RuleType_Management))
                || (module == MHModule.AssetManagement && User.HasPermission(PermissionCode.AsstM_RuleAction_Management))
                || (module == MHModule.KnowledgeBase && User.HasPermission(PermissionCode.KntBa_RuleType_Management))
                || (module == MHModule.DocumentManagement && User.HasPermission(PermissionCode.DocM_RuleAction_Management))
                || (module == MHModule.CMDB && User.HasPermission(PermissionCode.CMDB_RuleAction_Management))
                || (module == MHModule.UserManagement && User.HasPermission(PermissionCode.UserM_RuleAction_Management))))
            {
                return Forbid();
            }

            var result = await ClonePostAction(new CloneBusinessObjectFormVM()
            {
                ClonedObjectId = id,
                ClonedObjectType = objectType
            },
                APIContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");

            return result;
        }

        /// <summary>
        /// This action is secured internally.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetPlaceholderSelectionModal(HorizonPlaceholdersViewParams parameters)
        {
            return PartialView("~/Views/Partial/Issues/AdvancedPlaceholderModalView.cshtml", parameters);
        }

        /// <summary>
        /// This action is secured internally
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> GetAdvancedPlaceholders(HorizonPlaceholdersViewParams parameters)
        {
            var fields = await AdvancedPlaceholderFields.CreateAsync(helpDeskSharedLocalizer, APIContext);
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
