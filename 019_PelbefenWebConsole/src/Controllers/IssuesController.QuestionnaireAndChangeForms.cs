/*
 * Serves the issue questionnaire and change forms as partial views and accepts their posted
 * values. The GET actions load the issue, take or look up a form definition, build an IssueFormVM
 * from that form's attributes, dictionaries and tabs, then ask the API which attributes are
 * visible for the current values and drop the rest before translating the model. The POST actions
 * HTML-decode the comment attribute, validate, turn inline images in the comment into uploaded
 * files whose ids join the attribute, and send a questionnaire or change command. Small JSON
 * actions return form ids for change forms and workflow stage actions, and two more render the
 * attachment widget and an anonymous attribute widget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Utilities.Others;
using System.Web;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Dashboards.Widgets;
using IssueQuery = Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.ApiClient;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using QGM = Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {

           /// <summary>
           /// Renders the questionnaire for one issue. The form definition is chosen by the issue's
           /// type and category, whether the user is an agent, and the questionnaire form type, and
           /// only the first definition returned is used.
           /// </summary>
           [AuthorizePolice(PermissionCode.PossibilityToFillQuestionnaire)]
        public async Task<IActionResult> QuestionnaireForm(Guid issueId)
        {
            var issue = await apiContext.Issues.GetAsync(issueId);

            // When the issue has no type, the id of the Incident system type takes its place, so
            // the definition lookup always has a type to filter on; this costs one extra API call.
            var response = await apiContext.FormDefinition.GetAllIssueFormDefinition(new QGM.GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(typeCode: IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IsAgent = User.IsAgent(),
                FormType = (int)FormDefinitionType.IssueQuestionnaire

            });
            var definition = response.Content;

            // The null-conditional chain gives null both for a null content and for an empty list,
            // and either case ends in JsonNotSucced below.
            var formId = definition?.FirstOrDefault()?.Id;

            if (formId == null)
                return JsonNotSucced();

            var questionnaireIssueFormAttributes = await apiContext.FormAttributeClient.GetAllForForm(formId.Value);
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId.Value);

            var model = new IssueFormVM(questionnaireIssueFormAttributes, dictionaries, reporter: null, mapper: mapper, loggedUserId: this.User.GetId())
            {
                IssueId = issueId,
                IssueTypeId = issue.IssueTypeId,
                FormType = (int)FormDefinitionType.IssueQuestionnaire,
                FormId = formId,
                Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs),
            };

            // The model's current attribute values go with the visibility query, so rules that
            // depend on other answers are judged against the values the form opens with.
            var attributeValues = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var response3 = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(
                formId.Value, FormDefinitionType.IssueQuestionnaire, issue.IssueCategoryId, issue.IssueStatusId, issueId, attributeValues);

            var attributesVisibility = response3.Content;

            // An attribute stays only if its attribute id appears in VisibleFormAttributes;
            // anything the API doesn't return is removed from the model, not just hidden. A null
            // Content would throw here.
            model.Attributes.RemoveAll(a => !attributesVisibility.VisibleFormAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

            await model.Translate(translationService);

            return PartialView("QuestionnaireFormView", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToFillQuestionnaire)]
        public async Task<JsonResult> QuestionnaireForm(IssueFormVM model)
        {
            // The comment is HTML-decoded before validation, so the checks and the inline image
            // scan below work on decoded markup; a null value becomes an empty string.
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var comment = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                comment.FormattedTextValue = HttpUtility.HtmlDecode(comment.FormattedTextValue ?? "");
            }

            // Per-attribute errors are written into ModelState here, which is why this call must
            // come before the IsValid check; without it those errors would not stop the post.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            // On failure the same form view is rendered again with its errors and returned inside
            // a JSON result.
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("QuestionnaireFormView", model);

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                // Process inline images in the Issue comment
                using (var formFileBag = new FormFileBag())
                {
                    var attribute = model.Attributes.Where(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment).First();

                    // An empty comment skips image handling, so no service is created and
                    // IdValueList is left untouched.
                    if (!string.IsNullOrEmpty(attribute.FormattedTextValue))
                    {
                        // Create service instance
                        var semanticService = new InlineImageReplacingService(
                            apiContext,
                            User.GetDralaDexId().Value,
                            sharedStringLocalizer
                        );

                        // Replace all image elements
                        attribute.FormattedTextValue = semanticService.ReplaceAllImages(attribute.FormattedTextValue, formFileBag);

                        // ReplaceAllImages has already rewritten the markup and put the images
                        // into formFileBag; UploadFiles uploads what the bag holds, so the two
                        // calls must keep this order and stay inside the using block that disposes
                        // the bag. The returned ids are appended, keeping any ids already in the
                        // list.
                        var uploadedFiles = await semanticService.UploadFiles(formFileBag);
                        attribute.IdValueList ??= new List<Guid>();

                        attribute.IdValueList.AddRange(uploadedFiles);
                    }

                }
            }

            // A missing IssueId becomes Guid.Empty rather than an early error, leaving the outcome
            // to the API.
            var command = new DTO.HelpDesk.Issue.Commands.IssueQuestionnaireCommand() { Id = model.IssueId ?? Guid.Empty };

            command.AttributeValueList = model.MappAttributes(mapper: mapper);

            var response = await apiContext.Issues.Questionnaire(command);

            // API errors reach the user only through this call; JsonSucced is returned whatever
            // the response held.
            await ApplyModelErrorsAndNotiffyUserAsync(response);
            return JsonSucced();
        }





        /// <summary>
        /// Unlike the questionnaire, the form id comes from the caller instead of a lookup;
        /// GetChangeFormId below returns such an id. The target status, priority and action
        /// settings are carried on the model so they come back with the POST.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> ChangeForm(Guid formId, Guid issueId, Guid? issueStatusId, Guid? issuePriorityId, int? actionType = null, string? actionParameters = null)
        {
            var issue = await apiContext.Issues.GetAsync(issueId);

            var changeIssueFormAttributes = await apiContext.FormAttributeClient.GetAllForForm(formId);
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId);

            var model = new IssueFormVM(changeIssueFormAttributes, dictionaries, reporter: null, mapper: mapper, loggedUserId: this.User.GetId())
            {
                IssueId = issueId,
                IssueTypeId = issue.IssueTypeId,
                IssueStatusId = issueStatusId,
                IssuePriorityId = issuePriorityId,
                FormType = (int)FormDefinitionType.IssueChange,
                Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs),
                ActionType = actionType,
                ActionParameters = actionParameters
            };

            // Values from ActionParameters are filled in before the visibility query, so preset
            // values count when deciding which attributes show; swapping these steps would judge
            // visibility on empty values.
            model.FillAttributesFromActionParameters();
            var attributeValues = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var response = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(
                formId, FormDefinitionType.IssueChange, issue.IssueCategoryId, issue.IssueStatusId, issueId, attributeValues);

            var attributesVisibility = response.Content;

            model.Attributes.RemoveAll(a => !attributesVisibility.VisibleFormAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

            await model.Translate(translationService);

            return PartialView("ChangeIssueFormView", model);
        }


        /// <summary>
        /// Follows the same decode, validate and inline-image steps as the questionnaire post; the
        /// change command additionally carries the action type, its parameters and the priority
        /// from the form.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> ChangeForm(IssueFormVM model)
        {
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var comment = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                comment.FormattedTextValue = HttpUtility.HtmlDecode(comment.FormattedTextValue ?? "");
            }

            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("ChangeIssueFormView", model);

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                // Process inline images in the Issue comment
                using (var formFileBag = new FormFileBag())
                {
                    var attribute = model.Attributes.Where(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment).First();

                    if (!string.IsNullOrEmpty(attribute.FormattedTextValue))
                    {
                        // Create service instance
                        var semanticService = new InlineImageReplacingService(
                            apiContext,
                            User.GetDralaDexId().Value,
                            sharedStringLocalizer
                        );

                        // Replace all image elements
                        attribute.FormattedTextValue = semanticService.ReplaceAllImages(attribute.FormattedTextValue, formFileBag);

                        var uploadedFiles = await semanticService.UploadFiles(formFileBag);
                        attribute.IdValueList ??= new List<Guid>();

                        attribute.IdValueList.AddRange(uploadedFiles);
                    }

                }
            }

            var command = new DTO.HelpDesk.Issue.Commands.ChangeIssueCommand() { Id = model.IssueId ?? Guid.Empty };

            command.ActionType = model.ActionType;
            command.ActionParameters = model.ActionParameters;
            command.IssuePriorityId = model.IssuePriorityId;
            command.AttributeValueList = model.MappAttributes(mapper: mapper);

            var response = await apiContext.Issues.Change(command);

            await ApplyModelErrorsAndNotiffyUserAsync(response);
            return JsonSucced();
        }

        /// <summary>
        /// Finds the change form the same way as the questionnaire lookup, but also filters on the
        /// target status. The JSON holds the first matching form id, or null when none match, and
        /// whether the issue has a closed date.
        /// </summary>
        [HttpGet]
        [MarkedAsSecured("Too specific to secure")]
        public async Task<IActionResult> GetChangeFormId(Guid issueId, Guid? issueStatusId, Guid? issuePriorityId)
        {
            var issue = await apiContext.Issues.GetAsync(issueId);
            var response = await apiContext.FormDefinition.GetAllIssueFormDefinition(new QGM.GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(typeCode: IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IssueStatusId = issueStatusId,
                IsAgent = User.IsAgent(),
                FormType = (int)FormDefinitionType.IssueChange

            });
            var definition = response.Content;

            return Json(new { FormId = definition?.FirstOrDefault()?.Id, StatusClosed = issue.ClosedDate != null });
        }


        /// <summary>
        /// Passes the workflow API's result straight through under FormId.
        /// </summary>
        public async Task<JsonResult> GetWorkflowStageActionFormId(Guid actionId)
        {
            var response = await apiContext.WorkflowClient.GetWorkflowStageActionFormId(actionId);
            return Json(new { FormId = response });
        }

        /// <summary>
        /// Passes the workflow API's result straight through under IssueAction.
        /// </summary>
        public async Task<JsonResult> GetWorkflowStageActionIssueAction(Guid actionId)
        {
            var response = await apiContext.WorkflowClient.GetWorkflowStageActionIssueAction(actionId);
            return Json(new { IssueAction = response });
        }




        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList)]
        public async Task<JsonResult> FileAttachmentsPartial(Guid issueId, bool isActive)
        {
            // Only renders the partial with the issue id and active flag; no API call is made
            // here.
            return await JsonSucceedPartial("../Partial/Issues/FileAttachmentMiniBlocksListView", new IssueWidgetVM(issueId, isActive));
        }

        [AllowAnonymous]
        public async Task<JsonResult> AttributesBlockAnonymous(string accessKey, Guid tenantId)
        {
            // The access key arrives Base64Url-encoded and is decoded before any use. The issue
            // fetched with it and the tenant id acts as the check: a null issue ends in the
            // failure JSON with a fixed message.
            accessKey = Base64UrlEncoder.Decode(accessKey);
            var issue = await apiContext.Issues.WithAttributeValues().WithRelationAttributeValues().GetAnonymousAsync(accessKey, tenantId);
            if (issue != null)
            {
                var response = await apiContext.Issues.GetIssueAttributeWidgetAnonymously
                     (accessKey, tenantId);

                var attributeDto = response.Content;

                var widget = new IssueWidgetAttributeVM(attributeDto);

                // The tenant id is passed explicitly to translation because this action allows
                // anonymous callers.
                await widget.Translate(translationService, tenantId);

                return await JsonSucceedPartial($"../Partial/Issues/{IssuePanelType.AllFilters}", widget);
            }
            return Json(new { Success = false, Message = "<i>Failed to load</i>" });
        }
    }
}
