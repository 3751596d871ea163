/*
 * These actions let a user assign themselves to issues, check whether an issue form has anything
 * to show, and close issues one at a time or in bulk through the API client. Most actions first
 * call ShowNotifyIfIsIssueServiceByWorkflowStageActions. A true result blocks the action for that
 * issue, and a false result lets it proceed. Closing is a two-step exchange: the GET action builds
 * the close form for an issue and renders "CloseIssueView", and the POST action validates what
 * comes back, uploads inline comment images and sends a CloseIssueCommand. ModelState is shared
 * between validation and API errors, so a failure at either point re-renders the same partial
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FastReport.Web;
using DNTCaptcha.Core;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public async Task<IActionResult> AssignToMe(Guid issueId)
        {
            var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
            var response = await apiContext.Issues.AssignToMe(new Web.DTO.HelpDesk.Issue.Commands.AssignToMeIssueCommand { IssueId = issueId });
            // Success is reported as true whatever the API answered, so callers must read the
            // returned status code to learn whether the assignment actually happened.
            return Json(new { success = true, code = response.StatusCode });
        }

        [AuthorizePolice(PermissionCode.PossibilityToSelfAssignToIssue)]
        public async Task<IActionResult> AssignToMeCollectively([FromBody] IssueVM[] issues)
        {
            bool showSuccessNotify = false;
            // The assignee relation context is looked up once and reused for every issue in the
            // batch.
            var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
            foreach (var i in issues)
            {
                // Each incoming issue must carry an Id; a null Id throws at Value before any API
                // call is made.
                var serviceResponse = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(i.Id.Value, null);
                if (!serviceResponse)
                {
                    //Prevent to allow assigning more than one assignee, because of setup
                    string strAllowAssigningOnlyOneAssignee = await apiContext.Configuration.GetEntry(ConfigurationKey.AllowAssigningOnlyOneAssignee);
                    // The comparison is ordinal and case-sensitive against "True". An entry of
                    // "True" gives false, so the API is told not to add another assignee, while
                    // "true", "False" or null all give true.
                    bool addAnotherAssigneePerson = strAllowAssigningOnlyOneAssignee != bool.TrueString;

                    var response = await apiContext.Issues.AssignPersons(new DTO.HelpDesk.IssueRelation.Commands.AssignPersonsToIssueCommand
                    {
                        IssueId = i.Id.Value,
                        PersonIds = new List<Guid> { User.GetId() },
                        RelationContextId = relContext.Id,
                        AddAnotherAssigneePerson = addAnotherAssigneePerson
                    });

                    // The flag is set once the assign call has been made, without looking at its
                    // response, so one processed issue is enough to trigger the notice.
                    showSuccessNotify = true;
                }
            }

            if (showSuccessNotify){
                // Only one notification is shown for the whole batch, however many issues were
                // assigned.
                await Notify(_localizer["Added to assignees"].Value, ApiClient.Client.ResultMessageLevel.Success);
            }
            // The action always answers success, and issues blocked by the workflow check are
            // simply skipped.
            return JsonSucced();
        }

        [MarkedAsSecured("Too specific to secure")]
        public async Task<JsonResult> ExistsIssueForm(Guid issueId, int formType, Guid? issueStatusId, bool ignoreWorkflowStageActionsValidation = false)
        {
            if (!ignoreWorkflowStageActionsValidation) { 
                // Unlike the other checks in this controller, this call passes false as the third
                // argument.
                var serviceResponse = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(issueId, null, false);
                if (serviceResponse)
                {
                    return JsonNotSucced();
                }
            }

            // The integer is cast straight to the enum with no range check, so any value is
            // accepted here and sent on in the query.
            var formDefinitionType = (FormDefinitionType)formType;
            var issue = await apiContext.Issues.GetAsync(issueId);
            // When the issue has no type, the Incident type's Id is used to find form definitions.
            // Only the first definition returned is used afterwards.
            var resFormDefinitions = await apiContext.FormDefinition.GetAllIssueFormDefinition(new Web.DTO.Core.FormDefinition.Queries.GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IssueStatusId = issueStatusId,
                IsAgent = User.IsAgent(),
                FormType = formType
            });
            var formDefinitionDto = resFormDefinitions.Content;
            var formId = formDefinitionDto?.FirstOrDefault()?.Id;
            if (formId == null)
            {
                return JsonNotSucced();
            }
            var issueFormAttributes = await apiContext.FormAttributeClient.GetAllForForm(formId.Value);
            // The Id of the form attribute bound to the issue-status system attribute is null when
            // the form has no such attribute.
            var statusAttributeId = issueFormAttributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueStatus)?.Attribute.Id;


            var dictionaries = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId.Value);

            var formViewModel = new IssueFormVM(issueFormAttributes, dictionaries, null, mapper, User.GetId());
            formViewModel.IssueId = issueId;
            formViewModel.Tabs = mapper.Map<List<Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(tabs);
            formViewModel.IssueTypeId = issue.IssueTypeId;

            // The form's attributes are turned into value DTOs so the visibility rules can be
            // evaluated against the form's current values.
            var formValues = formViewModel.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();
            if (statusAttributeId != null)
            {
                // The status value is set to the issue's current status so that visibility rules
                // which depend on status see the real state.
                formValues.FirstOrDefault(x => x.AttributeId == statusAttributeId).IdValue = issue.IssueStatusId;
            }

            var visibilityResponse = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(formId.Value, formDefinitionType, issue.IssueCategoryId, issue.IssueStatusId, issueId, formValues);
            var attributesVisibility = visibilityResponse.Content;

            // Form attributes that the visibility result does not list are dropped, so the answer
            // reflects only what the user would see.
            issueFormAttributes.RemoveAll(a => !attributesVisibility.VisibleFormAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

            // For example, a form with three attributes of which none are visible for this issue
            // answers success false, which callers can use to skip opening an empty form.
            return Json(new { success = issueFormAttributes.Any() });
        }

        [AuthorizePolice(PermissionCode.PossibilityToCloseIssue)]
        public async Task<IActionResult> CloseIssueForm(Guid issueId, Guid? closingIssueStatusId, bool ignoreWorkflowStageActionsValidation = false)
        {
            if (!ignoreWorkflowStageActionsValidation) {
                var serviceResponse = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(issueId, null);
                if (serviceResponse)
                {
                    return JsonNotSucced();
                }
            }

            // The issue is loaded in its editable form, together with configuration items and
            // relation attribute values, so UpdateAttributes can prefill the close form from it.
            var issue = await apiContext.Issues.WithConfigurationItems().WithRelationAttributeValues().GetForEditAsync(issueId);
            var resFormDefinitions = await apiContext.FormDefinition.GetAllIssueFormDefinition(new Web.DTO.Core.FormDefinition.Queries.GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IsAgent = User.IsAgent(),
                FormType = (int)FormDefinitionType.IssueClose
            });
            var formDefinitionDto = resFormDefinitions.Content;
            var formId = formDefinitionDto?.FirstOrDefault()?.Id;
            if (formId == null)
            {
                return JsonNotSucced();
            }

            // Unlike ExistsIssueForm, this loads the form attributes together with their children.
            var closeIssueFormAttributes = await apiContext.FormAttributeClient.WithChildren().GetAllForForm(formId.Value);
            var dictionaries = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId.Value);
            var model = new IssueFormVM(closeIssueFormAttributes, dictionaries, null, mapper, User.GetId());
            model.IssueId = issueId;
            model.IssueTypeId = issue.IssueTypeId;
            model.IssueCategoryId = issue.IssueCategoryId;
            model.FormType = (int)FormDefinitionType.IssueClose;
            model.Tabs = mapper.Map<List<Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(tabs);
            if(closingIssueStatusId.HasValue)
            {
                // The model's status changes only when a closing status was passed in; otherwise
                // it keeps whatever the view model constructor set.
                model.IssueStatusId = closingIssueStatusId;
            }

            var attributes = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();
            // Visibility is evaluated with the issue's current status, not with
            // closingIssueStatusId.
            var visibilityResponse = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(formId.Value, FormDefinitionType.IssueClose, issue.IssueCategoryId, issue.IssueStatusId, issueId, attributes);
            var attributesVisibility = visibilityResponse.Content;

            // UpdateAttributes fills the model from the loaded issue and the visibility result
            // before the close-status default below is applied.
            model.UpdateAttributes(issue, attributesVisibility, dictionaries, mapper);

            var closeStatusAttribute = model.Attributes?.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus).FirstOrDefault();
            if(closeStatusAttribute != null)
            {
                // A close-status value already filled from the issue is kept; the closing status
                // passed in is used only when the value is empty.
                if (closeStatusAttribute.IdValue is null)
                {
                    closeStatusAttribute.IdValue = closingIssueStatusId;
                }
            }
            // Labels are translated last, after every attribute value has been settled.
            await model.Translate(translationService);

            return PartialView("CloseIssueView", model);
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        [AuthorizePolice(PermissionCode.PossibilityToCloseIssue)]
        public async Task<JsonResult> CloseIssueForm(Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueFormVM model, bool ignoreWorkflowStageActionsValidation = false)
        {
            if (!ignoreWorkflowStageActionsValidation) {
                var serviceResponse = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(model.IssueId.Value, null);
                if (serviceResponse)
                {
                    return JsonNotSucced();
                }
            }

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var commentAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                // The comment arrives HTML-encoded and is decoded before validation; a null
                // comment becomes an empty string.
                commentAttribute.FormattedTextValue = System.Web.HttpUtility.HtmlDecode(commentAttribute.FormattedTextValue ?? "");
            }
            // Attribute validation errors are written into ModelState, and any error sends the
            // partial view back with the user's input.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("CloseIssueView", model);
            }
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                // The file bag is disposed when this block ends, after the uploads have finished.
                using var Files = new FormFileBag();
                var commentAttribute = model.Attributes.Where(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment).First();
                if (!String.IsNullOrEmpty(commentAttribute.FormattedTextValue))
                {
                    var inlineImageService = new InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedStringLocalizer);
                    // Inline images are swapped out of the comment markup into the bag. Their
                    // uploaded attachment Ids are then appended to the comment's IdValueList,
                    // which is created first when it is null.
                    commentAttribute.FormattedTextValue = inlineImageService.ReplaceAllImages(commentAttribute.FormattedTextValue, Files);
                    var attachment_uploads = await inlineImageService.UploadFiles(Files);
                    commentAttribute.IdValueList ??= new List<Guid>();
                    commentAttribute.IdValueList.AddRange(attachment_uploads);
                }
            }

            var command = new Web.DTO.HelpDesk.Issue.Commands.CloseIssueCommand() { Id = model.IssueId.GetValueOrDefault() };
            // Attribute values are mapped after the image replacement, so the command carries the
            // rewritten comment and the attachment Ids.
            command.AttributeValueList = model.MappAttributes(mapper);

            // When the form has a close-status attribute, the status travels inside
            // AttributeValueList; otherwise the model's IssueStatusId is set on the command
            // directly.
            if (!model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus))
            {
                command.IssueStatusId = model.IssueStatusId;
            }
            var response = await apiContext.Issues.Close(command);
            // API errors are copied into ModelState, so this second validity check catches
            // failures reported by the server, not by the form.
            await ApplyModelErrorsAndNotiffyUserAsync(response);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("CloseIssueView", model);
            }
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToCloseIssue)]
        public async Task<IActionResult> CloseCollectively([FromBody] Web.DTO.HelpDesk.Issue.Commands.CloseIssueCommand[] commands, Guid? closingStatusId)
        {
            foreach (var c in commands)
            {
                // Issues blocked by the workflow check are skipped without closing them or adding
                // any notice in this loop.
                var serviceResponse = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(c.Id, null);
                if (!serviceResponse)
                {
                    var response = await apiContext.Issues.Close(c);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // The issue number is put in with Replace rather than string.Format, so a
                        // translation must keep the literal "{0}". For example, "Issue with a
                        // number '{0}' has been closed!" with number "INC-12" becomes "Issue with
                        // a number 'INC-12' has been closed!".
                        string msg = _localizer["Issue with a number '{0}' has been closed!"].Value.Replace("{0}", c.IssueNumber);
                        await Notify(msg, ApiClient.Client.ResultMessageLevel.Success);
                    }
                    else
                    {
                        // When Messages is null, the null-conditional Count yields null, the
                        // comparison is false, and no warning is shown.
                        if (response.Metadata.Messages?.Count > 0)
                        {
                            foreach (var message in response.Metadata.Messages)
                            {
                                await Notify(message.Message, ApiClient.Client.ResultMessageLevel.Warning);
                            }
                        }
                    }
                }
            }


            // The bulk close always answers success, and the result for each issue is reported
            // only through the notifications above.
            return JsonSucced();
        }
    }
}
