using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// controller to manage issues
    /// </summary>
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// starts the creation workflow for an issue
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddIssue)]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        [DisableRequestSizeLimit]
        public async Task<IActionResult> Create(IssueFormVM model)
        {
            //load dictionaries
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

            //Decode HTML of the description field, so that it can be mapped
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription))
            {
                // FirstOrDefault cannot return null here because the Any check above matched the
                // same predicate.
                var description = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription);
                // A null value becomes an empty string before decoding, so the mapper always
                // receives a non-null string.
                description.StringValue = HttpUtility.HtmlDecode(description.StringValue ?? "");
            }
            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment))
            {
                var comment = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment);
                // Unlike the description, the comment keeps its text in FormattedTextValue, so
                // that field is the one decoded.
                comment.FormattedTextValue = HttpUtility.HtmlDecode(comment.FormattedTextValue ?? "");
            }



            //processing issue blocker
            var blockerProcessing = new Models.HelpDesk.Issue.IssueFormCreatingBlockerServiceVM(
              model, // The form model being processed
              apiContext,  // Used to make API calls
              _localizer, // Localization service for internationalized messages
              "",
              User.GetPersonId());



            // -> copy back compatible attributes
            model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer ?? this._sharedLocalizer);

            //start blocker processing
            await blockerProcessing.ApplyModelStateWithOptionallyErrors(this.ModelState);

            //validation errors ?
            if (!this.ModelState.IsValid)
            {
                // Attributes was already dereferenced above, so this fallback only matters if the
                // blocker processing replaced it with null.
                model.Attributes ??= new List<FormAttributeValueVM>();
                foreach (var attribute in model.Attributes)
                {
                    //pass on the dictionary entries for that attribute to set the chosen value in the control
                    attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
                }
                // Dictionary definitions are attached before the form is sent back so that the
                // controls can show the value that was chosen.
                return await JsonNotSucceedCreatePartial(model);
            }

            // Guid.Empty, not null, is what the client receives when the single-reporter path
            // neither succeeds nor adds an error. One such case is a non-Created response for
            // which ApplyModelErrors adds nothing.
            Guid? issueId = Guid.Empty;

            using FormFileBag contentfilesToUpload = new();
            // A failure from any reporter in the loop lands in ModelState without stopping the
            // loop; ModelState is checked once the loop ends, and issueId holds whatever the
            // last iteration returned.
            try
            {
                // Check how many reporters are selected
                //IMPORTANT: when creating a issue for every selected reporter a database entry (issue) must be created
                var reporterAttribute = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter);

                // One issue is created per selected reporter. With three reporters,
                // CreateListOfIssue runs three times and produces three separate issues. The
                // returned id belongs only to the last one, or is null if that one failed.
                if (reporterAttribute != null && reporterAttribute.IdValueList.Count() > 1)
                {
                    // When there are more then one person selected as reporter, a loop is started instead of using the primary reporter
                    model.CopyStringDictionaryValueToNumeric(dictionaries);

                    foreach (var id in reporterAttribute.IdValueList)
                    {
                        // Loop id is placed in primary reporter to use internal create function
                        reporterAttribute.IdValue = id;
                        // This overwrites issueId on every pass, so an earlier success can be
                        // replaced by null when a later reporter fails.
                        issueId = await CreateListOfIssue(model);
                    }
                    if (!this.ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }

                }
                else // Only one person is selected as reporter -> primary reporter is handled normally
                {
                    // Set the primary reporter from the selected reporter
                    if (reporterAttribute != null)
                    {
                        // A reporter attribute with an empty list yields Guid.Empty here, and the
                        // existing IdValue is left untouched.
                        var primeryReporterId = reporterAttribute.IdValueList.FirstOrDefault();
                        if (primeryReporterId != Guid.Empty)
                        {
                            reporterAttribute.IdValue = primeryReporterId;
                        }
                    }
                    // This must run before MappAttributes so that the numeric dictionary values
                    // are included in the command.
                    model.CopyStringDictionaryValueToNumeric(dictionaries);

                    var command = new CreateIssueCommand()
                    {
                        IssueTypeId = model.IssueTypeId,
                        IssueCategoryId = model.IssueCategoryId,
                        AuthorAgentId = User.GetAgentId(),
                        AuthorIPAddress = this.Request.HttpContext.Connection.RemoteIpAddress?.MapToIPv4()?.ToString()
                    };

                    command.AttributeValueList = model.MappAttributes(mapper);



                    //content images processing


                    var descriptionAttributeId = model.Attributes
                         .FirstOrDefault(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueDescription)?
                         .Attribute?.Id;
                    // If the description attribute is missing, descriptionAttributeId is null. In
                    // that case this match depends on how AttributeId compares to null.
                    var actRule = command.AttributeValueList?.FirstOrDefault(x => x.AttributeId == descriptionAttributeId);



                    // GetDralaDexId().Value throws when the user has no horizon. The catch
                    // below turns that into a model error.
                    var imageReplacing = new InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedStringLocalizer);
                    if (actRule is not null)
                    {
                        // Inline images are pulled out of the description into
                        // contentfilesToUpload, and the text is rewritten before anything is
                        // uploaded.
                        actRule.StringValue = imageReplacing.ReplaceAllImages(actRule.StringValue, contentfilesToUpload);
                    }
                    // Uploading happens before the issue is created, so every failure branch below
                    // must remove these attachments again.
                    command.ContentAttachmentIds = await imageReplacing.UploadFiles(contentfilesToUpload);

                    var response = await apiContext.Issues.CreateAsync(command);

                    if (response.StatusCode == HttpStatusCode.Created)
                    {
                        issueId = response.Content.Id;
                        // A parent link is made only when AddAsParent is also supplied. The
                        // multi-reporter path links whenever a parent id exists and passes
                        // AddAsParent when it is supplied.
                        if (model.IssueParentId.HasValue && model.AddAsParent.HasValue)
                        {
                            // The result of the link call is not checked; a failed assignment
                            // still ends in the success response.
                            await apiContext.Issues.AssignIssues(new()
                            {
                                IssueId = model.IssueParentId.Value,
                                ChildIsssueIds = new List<Guid>() { issueId.Value },
                                RelationContextId = null,
                                AddAsParent = model.AddAsParent.Value
                            });
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                    {
                        // The orphaned attachments are removed before the validation messages are
                        // shown. Only the first message from the API is passed on.
                        await imageReplacing.RemoveFiles(command.ContentAttachmentIds);
                        // Apply specific errors to the validation summary
                        model.ApplyAttributeValidationErrors(BusinessObjectType.Issue, this.ModelState, _sharedLocalizer ?? this._sharedLocalizer,
                            response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                        return await JsonNotSucceedCreatePartial(model);
                    }
                    else
                    {
                        await imageReplacing.RemoveFiles(command.ContentAttachmentIds);
                        // Only errors that ApplyModelErrors actually adds will stop the flow.
                        // Otherwise execution falls through to the success response.
                        ApplyModelErrors(response);
                        if (!this.ModelState.IsValid)
                        {
                            return await JsonNotSucceedCreatePartial(model);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged, so the stack trace is lost, and the same text is
                // shown to the user.
                logger.LogError(e.Message);
                this.ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedCreatePartial(model);
            }


            // This notification runs once even when several issues were created, and it uses the
            // form's IssueNumber rather than any number returned by the API.
            await Notify(_localizer["Added new issue with number '{0}'..."].Value.Replace("{0}", model.IssueNumber));
            return Json(new { success = true, id = issueId });
        }

        /*
         * Creates a list of issue when issue is to be created for every selected reporter
         * receives the reporters and issue details and creates a issue for every selected reporter
         */
        private async Task<Guid?> CreateListOfIssue(IssueFormVM model)
        {
            // Null is returned when creation fails or throws, so the caller cannot tell these
            // cases apart.
            Guid? issueId = null;
            using FormFileBag contentfilesToUpload = new();
            try
            {


                // model is shared across loop iterations and only reporterAttribute.IdValue
                // differs between calls. CopyStringDictionaryValueToNumeric is called by Create
                // before the loop.
                var command = new CreateIssueCommand()
                {
                    IssueTypeId = model.IssueTypeId,
                    IssueCategoryId = model.IssueCategoryId,
                    AuthorAgentId = User.GetAgentId(),
                    AuthorIPAddress = this.Request.HttpContext.Connection.RemoteIpAddress?.MapToIPv4()?.ToString()
                };

                command.AttributeValueList = model.MappAttributes(mapper);

                //content images processing
                var descriptionAttributeId = model.Attributes
                     .FirstOrDefault(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueDescription)?
                     .Attribute?.Id;
                var actRule = command.AttributeValueList?.FirstOrDefault(x => x.AttributeId == descriptionAttributeId);



                // Each reporter's issue gets its own upload of the same inline images, so each one
                // has its own attachment ids.
                var imageReplacing = new InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedStringLocalizer);
                if (actRule is not null)
                {
                    actRule.StringValue = imageReplacing.ReplaceAllImages(actRule.StringValue, contentfilesToUpload);
                }
                command.ContentAttachmentIds = await imageReplacing.UploadFiles(contentfilesToUpload);

                var response = await apiContext.Issues.CreateAsync(command);

                if (response.StatusCode == HttpStatusCode.Created)
                {
                    issueId = response.Content.Id;
                    if (model.IssueParentId.HasValue)
                    {
                        await apiContext.Issues.AssignIssues(new()
                        {
                            IssueId = model.IssueParentId.Value,
                            ChildIsssueIds = new List<Guid>() { issueId.Value },
                            RelationContextId = null,
                            AddAsParent = model.AddAsParent ?? false
                        });
                    }

                }
                else
                {
                    // Any response other than Created is cleaned up here and its errors are
                    // added to ModelState.
                    await imageReplacing.RemoveFiles(command.ContentAttachmentIds);
                    ApplyModelErrors(response);
                }
            }
            catch (Exception e)
            {
                logger.LogError(e.Message);
                // The exception is recorded in ModelState, which Create checks after the loop.
                this.ModelState.AddModelError("", e.Message);
            }

            return issueId;
        }

        // <summary>
        // updates JiraStatus of an issue
        // </summary >
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> UpdateJiraStatus(Guid issueId, Guid? jiraStatusId)
        {
            // This always reports success without calling the API; issueId and jiraStatusId are
            // not used.
            return Json(new { success = true });
        }



        /// <summary>
        /// updates Urgency of an issue
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> UpdateUrgency(Guid issueId, Guid? urgencyId)
        {
            // A missing urgency is rejected locally, so the API is never asked to clear it.
            if (!urgencyId.HasValue)
            {
                return Json(new { success = false });
            }
            var response = await apiContext.Issues.UpdateUrgency(new UpdateUrgencyOfIssueCommand()
            {
                Id = issueId,
                IssueUrgencyId = urgencyId
            });
            // Only 200 counts as success here; any other 2xx code is treated as a failure.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {

                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }

            return Json(new { success = true });
        }
        /// <summary>
        /// updates priority
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> UpdatePriority(Guid issueId, Guid? priorityId)
        {
            if (!priorityId.HasValue)
            {
                return Json(new { success = false });
            }
            var response = await apiContext.Issues.UpdatePriority(new UpdatePriorityOfIssueCommand()
            {
                Id = issueId,
                IssuePriorityId = priorityId
            });
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {

                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }

            return Json(new { success = true });
        }


        /// <summary>
        /// updates tags
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        [HttpPost]
        public async Task<IActionResult> UpdateTags(Guid issueId, [FromBody] List<Guid> tags)
        {
            // An empty list is still sent and may clear all tags, while a missing or unparsable
            // body arrives as null and is rejected here.
            if (tags == null)
            {
                return Json(new { success = false });
            }
            var response = await apiContext.Issues.UpdateTags(new UpdateTagsOfIssueCommand()
            {
                Id = issueId,
                TagIds = tags
            });
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {

                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }

            // The response carries whatever tags the API returns, so the client can redraw from
            // the stored state.
            return Json(new { success = true, tags = response.Content });
        }

        /// <summary>
        /// updates DueDate
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> UpdateDueDate(Guid issueId, DateTime? dueDate)
        {
            // Unlike the other updates, a null value is not rejected, so a null dueDate is passed
            // to the API and may clear the due date.
            var response = await apiContext.Issues.UpdateDueDate(new UpdateDueDateOfIssueCommand()
            {
                Id = issueId,
                DueDate = dueDate
            });
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {

                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }

            // The date is echoed in a fixed format, for example 2024.03.05 14:30, and an empty
            // string is returned when it is cleared.
            return Json(new { success = true, dueDate = dueDate?.ToString("yyyy.MM.dd HH:mm") ?? "" });
        }

        /// <summary>
        /// updates impact
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> UpdateImpact(Guid issueId, Guid? impactId)
        {
            // A missing impact is rejected before any API call is made.
            if (!impactId.HasValue)
            {
                return Json(new { success = false });
            }
            var response = await apiContext.Issues.UpdateImpact(new UpdateImpactOfIssueCommand()
            {
                Id = issueId,
                IssueImpactId = impactId
            });
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {

                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }

            return Json(new { success = true });
        }
    }
}
