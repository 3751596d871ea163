/*
 * Serves the resume and confirm steps of an issue, each as a GET that builds a form partial view
 * and a POST that validates and submits it. Each GET loads the issue and takes the first form
 * definition matching its type, category, agent flag and form type. It builds an IssueFormVM from
 * that form's attributes, the cached dictionaries and the tabs, then asks the API which attributes
 * are visible. Each POST HTML-decodes the comment attribute, applies attribute validation, sends a
 * command and re-renders the same partial with errors on failure. Only the resume POST moves
 * inline comment images into uploaded files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController
    {
        [AuthorizePolice(PermissionCode.PossibilityToResumeIssue)]
        public async Task<IActionResult> ResumeIssueForm(Guid issueId)
        {
            var issue = await apiContext.Issues.GetAsync(issueId);
            // An issue without a type is queried as the Incident system type; that lookup runs
            // only when IssueTypeId is null, because ?? short-circuits.
            var formDefinitionResults = await apiContext.FormDefinition.GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IsAgent = User.IsAgent(),
                FormType = (int)FormDefinitionType.IssueResume
            });
            // If the API returns no content, or the first definition has no id, the action answers
            // with failure JSON instead of a view.
            var formDef = formDefinitionResults.Content?.FirstOrDefault();
            if (formDef?.Id == null)
            {
                return JsonNotSucced();
            }

            var resumeIssueFormAttributes = await apiContext.FormAttributeClient.GetAllForForm(formDef.Id);
            var allDictionaries = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            var formTabs = await apiContext.FormAttributeTabClient.GetAllForForm(formDef.Id);

            var model = new IssueFormVM(resumeIssueFormAttributes, allDictionaries, null, mapper, User.GetId()) { IssueId = issueId, IssueTypeId = issue.IssueTypeId, IssueCategoryId = issue.IssueCategoryId, FormType = (int)FormDefinitionType.IssueResume, Tabs = mapper.Map<List<FormAttributeTabVM>>(formTabs) };

            // The current attribute values go to the visibility query as DTOs, together with the
            // issue's category, status and id, so visibility can depend on them.
            var attributes = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var attributesVisibility = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(formDef.Id, FormDefinitionType.IssueResume, issue.IssueCategoryId, issue.IssueStatusId, issueId, attributes);

            // Resume applies visibility through UpdateAttributes, while confirm filters the list
            // directly with RemoveAll, so changing one GET does not change the other.
            model.UpdateAttributes(null, attributesVisibility.Content, allDictionaries, mapper);

            // Translation runs after the visibility step, on the attribute set the view will show.
            await model.Translate(translationService);

            return PartialView("ResumeIssueView", model);
        }

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToResumeIssue)]
        public async Task<JsonResult> ResumeIssueForm(IssueFormVM model)
        {
            // Only the first comment attribute is decoded, and a null value becomes an empty
            // string before validation sees it.
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var formattedAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                formattedAttribute.FormattedTextValue = System.Web.HttpUtility.HtmlDecode(formattedAttribute.FormattedTextValue ?? "");
            }

            // Attribute errors go into ModelState; when it is invalid, the partial is rendered
            // again with those errors and returned as failure JSON.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("ResumeIssueView", model);
            }

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                // The bag is disposed when this block ends, after the upload below has read it.
                using var formFileBag = new Utilities.Others.FormFileBag();
                var formattedAttribute = model.Attributes.Where(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment).First();

                // An empty comment skips image handling, so no upload call is made.
                if (!string.IsNullOrEmpty(formattedAttribute.FormattedTextValue))
                {
                    // GetDralaDexId().Value throws if the user has no value for it, so this
                    // path assumes every user who can resume has one.
                    var imageTransformer = new InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedStringLocalizer, null);
                    // ReplaceAllImages returns the rewritten text and fills the bag, so the upload
                    // has to follow it.
                    formattedAttribute.FormattedTextValue = imageTransformer.ReplaceAllImages(formattedAttribute.FormattedTextValue, formFileBag);

                    var guids = await imageTransformer.UploadFiles(formFileBag);
                    // The list is created only when null, so ids already posted with the form are
                    // kept and the uploaded ids are appended.
                    formattedAttribute.IdValueList ??= new();
                    formattedAttribute.IdValueList.AddRange(guids);

                }
            }

            // A missing IssueId is sent as Guid.Empty rather than rejected here; the API call
            // decides the outcome.
            var command = new Pelbefen.Web.DTO.HelpDesk.Issue.Commands.ResumeIssueCommand { Id = model.IssueId ?? Guid.Empty };
            // Mapping happens after image replacement, so the command carries the rewritten
            // comment text and the uploaded file ids.
            command.AttributeValueList = model.MappAttributes(mapper);

            var resumeStatus = await apiContext.Issues.Resume(command);

            // Errors returned by the API are copied into ModelState, so this second check catches
            // rejections that the local validation passed.
            ApplyModelErrors(resumeStatus);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("ResumeIssueView", model);
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToConfirmIssue)]
        public async Task<IActionResult> ConfirmIssueForm(Guid issueId)
        {
            var issue = await apiContext.Issues.GetAsync(issueId);
            var formDefinitionResults = await apiContext.FormDefinition.GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery()
            {
                IssueTypeId = issue.IssueTypeId ?? (await apiContext.IssueTypes.GetBySystemTypeCodeAsync(IssueTypeCode.Incident)).Id,
                IssueCategoryId = issue.IssueCategoryId,
                IsAgent = User.IsAgent(),
                FormType = (int)FormDefinitionType.IssueConfirm
            });
            var formDef = formDefinitionResults.Content?.FirstOrDefault();
            if (formDef?.Id == null)
            {
                return JsonNotSucced();
            }

            var confirmIssueFormAttributes = await apiContext.FormAttributeClient.GetAllForForm(formDef.Id);
            var allDictionaries = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            var formTabs = await apiContext.FormAttributeTabClient.GetAllForForm(formDef.Id);

            var model = new IssueFormVM(confirmIssueFormAttributes, allDictionaries, null, mapper, User.GetId()) { IssueId = issueId, IssueTypeId = issue.IssueTypeId, IssueCategoryId = issue.IssueCategoryId, FormType = (int)FormDefinitionType.IssueConfirm, Tabs = mapper.Map<List<FormAttributeTabVM>>(formTabs) };

            var attributes = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var attributesVisibility = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(formDef.Id, FormDefinitionType.IssueConfirm, issue.IssueCategoryId, issue.IssueStatusId, issueId, attributes);

            // Any attribute whose id is not in VisibleFormAttributes is dropped; for example, with
            // three attributes and two listed as visible, one is removed.
            model.Attributes.RemoveAll(a => !attributesVisibility.Content.VisibleFormAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

            await model.Translate(translationService);

            return PartialView("ConfirmIssueView", model);
        }

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToConfirmIssue)]
        public async Task<JsonResult> ConfirmIssueForm(IssueFormVM model)
        {
            // Confirm decodes the comment as resume does but does no image upload, so inline
            // images stay in the text sent to the API.
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var formattedAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                formattedAttribute.FormattedTextValue = System.Web.HttpUtility.HtmlDecode(formattedAttribute.FormattedTextValue ?? "");
            }

            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("ConfirmIssueView", model);
            }

            // As in resume, a missing IssueId becomes Guid.Empty.
            var command = new Pelbefen.Web.DTO.HelpDesk.Issue.Commands.ConfirmIssueCommand { Id = model.IssueId ?? Guid.Empty };
            command.AttributeValueList = model.MappAttributes(mapper);

            var confirmStatus = await apiContext.Issues.Confirm(command);

            // API errors go into ModelState so that the following check can return the form with
            // them.
            ApplyModelErrors(confirmStatus);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("ConfirmIssueView", model);
            }

            return JsonSucced();
        }
    }
}
