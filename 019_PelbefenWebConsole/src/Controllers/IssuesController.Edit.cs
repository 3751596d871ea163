/*
 * Handles two issue-editing requests from the web console and answers each with JSON carrying a
 * success flag. UpdateCategory sends a category change to the API and, on success, returns the
 * category's translated name. Edit checks permissions, decodes and validates the posted attribute
 * values, moves inline images from the description into uploaded content attachments, and sends
 * one update command. After a successful update it unassigns the content attachments the issue
 * held before. After a failed one it removes the files it just uploaded and returns a failure
 * response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None, null)]
        public async Task<IActionResult> UpdateCategory( Guid issueId, Guid? categoryId )
        {
            // A missing category fails at once, without any API call.
            if ( !categoryId.HasValue )
            {
                return Json( new { success = false } );
            }

            string categoryName = "";
            UpdateCategoryOfIssueCommand command = new UpdateCategoryOfIssueCommand
            {
                Id = issueId,
                IssueCategoryId = categoryId
            };
            ApiResponse response = await apiContext.Issues.UpdateCategory( command );
            // Only status 200 counts as success; any other code, including other 2xx codes, goes
            // to the error branch.
            if ( response.StatusCode == HttpStatusCode.OK )
            {
                // The category is read again after the update only to give the caller its
                // translated name.
                IssueCategoryDto category = await apiContext.IssueCategories.GetAsync( categoryId.Value );
                categoryName = category.NameTranslated;
            }
            else
            {
                // The failed response is handed to ApplyModelErrorsAndNotiffyUserAsync before the
                // plain failure flag is returned.
                await ApplyModelErrorsAndNotiffyUserAsync( response, null );
                return Json( new { success = false } );
            }
            return Json( new { success = true, name = categoryName } );
        }

        /// <summary>
        /// Edit's attribute passes PermissionCode.None, and access is decided in the body, where
        /// workflow-driven submissions skip the edit permissions. The form limits allow multipart
        /// bodies and single values up to 40000000 bytes and up to 10000 form values.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None, null)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000L, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Edit( IssueFormVM model )
        {
            // Loaded before validation because both the error path and the numeric copy further
            // down need the dictionary definitions.
            List<DictionaryDefinitionVM> dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>( await apiContext.CachedDictionaryDefinitions.GetAllAsync() );
            // A submission tied to a workflow form, an approval or a stage action counts as a
            // workflow action.
            bool isWorkflowAction = model.IssueWorkflowFormId.HasValue
                || model.IssueApprovalId.HasValue
                || model.IssueWorkflowStageActionId.HasValue;

            // Other edits need at least one of the listed edit permissions; otherwise the request
            // is forbidden before the model is touched.
            if ( !isWorkflowAction
                && !User.HasPermission( PermissionCode.PossibilityToEditIssue )
                && !User.HasPermission( PermissionCode.PossibilityToEditPersonAssignedOrganization )
                && !User.HasPermission( PermissionCode.PossibilityToEditIssue ) )
            {
                return Forbid();
            }

            // The description's StringValue is HTML-decoded, so "&lt;p&gt;" becomes "<p>", and a
            // null value becomes an empty string. Only the first matching attribute is decoded.
            if ( model.Attributes?.Any( x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription ) == true )
            {
                FormAttributeValueVM descriptionAttribute = model.Attributes.FirstOrDefault( x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription );
                descriptionAttribute.StringValue = HttpUtility.HtmlDecode( descriptionAttribute.StringValue ?? "" );
            }

            // The comment is decoded the same way, but in its FormattedTextValue.
            if ( model.Attributes?.Any( x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment ) == true )
            {
                FormAttributeValueVM commentAttribute = model.Attributes.FirstOrDefault( x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueComment );
                commentAttribute.FormattedTextValue = HttpUtility.HtmlDecode( commentAttribute.FormattedTextValue ?? "" );
            }

            // Attribute errors are added to ModelState before it is checked, so they count toward
            // the validity test.
            model.ApplyAttributeErrors( ModelState, _sharedLocalizer );
            if ( !ModelState.IsValid )
            {
                // A null list is replaced so the loop and the failure response have a list to work
                // with.
                model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
                foreach ( FormAttributeValueVM attributeValue in model.Attributes )
                {
                    // Dictionary definitions are reattached to each attribute so the model
                    // returned on failure carries them; an unknown id leaves null.
                    attributeValue.Attribute.DictionaryDefinition = dictionaryDefinitions.FirstOrDefault( d => d.Id == attributeValue.Attribute.DictionaryDefinitionId );
                }
                return await JsonNotSucceedEditPartial( model );
            }

            // The bag collects the files taken from the description and is disposed when the block
            // ends, on success or failure.
            using ( FormFileBag contentfilesToUpload = new FormFileBag() )
            {
                try
                {
                    InlineImageReplacingService imageReplacing = new InlineImageReplacingService( apiContext, User.GetDralaDexId().Value, sharedStringLocalizer, null );
                    // Dictionary values posted as strings are copied to numeric form before the
                    // attributes are mapped into the command.
                    model.CopyStringDictionaryValueToNumeric( dictionaryDefinitions );
                    UpdateIssueCommand command = new UpdateIssueCommand
                    {
                        AttributeValueList = model.MappAttributes( mapper ),
                        FormId = model.FormId,
                        IssueWorkflowFormId = model.IssueWorkflowFormId,
                        IssueApprovalId = model.IssueApprovalId,
                        IssueApprovalResult = model.IssueApprovalResult,
                        IssueWorkflowStageActionId = model.IssueWorkflowStageActionId
                    };

                    // The description attribute is found by system code. descriptionValue stays
                    // null when the form has no such attribute or the mapped list lacks its value,
                    // and then no image handling or attachment cleanup happens.
                    Guid? descriptionAttributeId = model.Attributes.FirstOrDefault( x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueDescription )?.Attribute?.Id;
                    AttributeValueForManipulationDto descriptionValue = command.AttributeValueList?.FirstOrDefault( x => x.AttributeId == descriptionAttributeId );
                    List<IssueRelationDto> contentRelations = new List<IssueRelationDto>();

                    if ( descriptionValue != null )
                    {
                        // The issue's current content attachments are captured before the update:
                        // relations that have a file attachment and belong to the
                        // content-attachment context.
                        IssueDto issue = await apiContext.Issues.WithRelatedIssues().GetAsync( model.IssueId.Value );
                        IssueRelationContextDto context = await apiContext.IssueRelationContexts.GetBySystemCodeAsync( IssueAttachmentRelationContextCode.ContentAttachment );
                        contentRelations = issue.IssueRelationIssue.Where( x => x.FileAttachmentId.HasValue && x.IssueRelationContextId == context.Id ).ToList();
                        // The description is rewritten by ReplaceAllImages, which is handed the
                        // bag; the bag is then uploaded and the resulting ids are sent with the
                        // command.
                        descriptionValue.StringValue = imageReplacing.ReplaceAllImages( descriptionValue.StringValue, contentfilesToUpload );
                        command.ContentAttachmentIds = await imageReplacing.UploadFiles( contentfilesToUpload );
                    }

                    ApiResponse response = await apiContext.Issues.UpdateAsync( command, model.IssueId.Value );
                    if ( response.StatusCode != HttpStatusCode.OK )
                    {
                        // The update was rejected, so the files uploaded for this attempt are
                        // removed again. The existing content attachments stay assigned.
                        await imageReplacing.RemoveFiles( command.ContentAttachmentIds );
                        // Status 422 maps to attribute validation errors using the first API
                        // message, or an empty string if there is none; any other failure maps the
                        // response's errors generally.
                        if ( response.StatusCode == HttpStatusCode.UnprocessableEntity )
                        {
                            model.ApplyAttributeValidationErrors( BusinessObjectType.Issue, ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "" );
                        }
                        else
                        {
                            ApplyModelErrors( response, null );
                        }
                        return await JsonNotSucceedEditPartial( model );
                    }
                    foreach ( IssueRelationDto relation in contentRelations )
                    {
                        // Every earlier content attachment is unassigned after a successful
                        // update, so the issue holds only the images still present in the edited
                        // description.
                        await apiContext.Issues.RemoveFileAttachmentAssignmentAsync( model.IssueId.Value, relation.FileAttachmentId.Value );
                    }
                }
                catch ( Exception ex )
                {
                    // Any exception in the block becomes a model-level error, and the Edit view is
                    // rendered to HTML and returned directly with success false.
                    ModelState.AddModelError( "", ex.Message );
                    string html = await this.RenderViewAsync( "Edit", model, true );
                    return Json( new { success = false, html } );
                }
            }

            // The issue number replaces "{0}" by plain string replacement, so a number "HD-12"
            // gives "Updated issue with number 'HD-12'..." for the untranslated text.
            await Notify( _localizer["Updated issue with number '{0}'..."].Value.Replace( "{0}", model.IssueNumber ), ResultMessageLevel.Success );
            return Json( new { success = true } );
        }
    }
}
