/*
 * Takes a POST of the issue form after a field changes and tells the client whether to redraw the
 * form. An IssueFormPermissionDecoratorVM first fills or clears configuration-item permissions and
 * assets, depending on which field changed. The action then HTML-decodes two text values, picks
 * the form definition that applies, loads its tabs and builds default child values for newly
 * selected values. CheckIssueFormChanged is called again and again, reapplying visibility and
 * permission updates until it reports no change. The JSON reply carries either isChanged true with
 * newly rendered FormViewWithTabs HTML, or isChanged false so the client keeps its current form.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

using SharedModel = Pelbefen.Shared;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    /// <summary>
    /// These limits let a large form bind into the model, with up to 10000 posted values and
    /// 40,000,000 bytes for each value and for the multipart body.
    /// </summary>
    [HttpPost,
     DisableRequestSizeLimit,
     RequestFormLimits(
         MultipartBodyLengthLimit = 40000000,
         ValueLengthLimit = 40000000,
         ValueCountLimit = 10000 // we may need much in big dropdowns
     ), MarkedAsSecured("This function is very specific, no need to secure")]
    public async Task<IActionResult> AttributesVisibility(IssueFormVM model, string changedField, int? formType,
        Guid? issueId = null, int selectedTabNum = 0)
    {
        // The issue id goes to the rendered partial view through ViewBag and is null when no
        // issueId was posted.
        ViewBag.IssueId = issueId;
        // The decorator gets the changed field name and the current person id, and Init is awaited
        // before any of its flags or fill methods are used.
        var accessPermissionDecorator = new IssueFormPermissionDecoratorVM(model, apiContext, _localizer, mapper,
            changedField,
            this.User.GetPersonId());
        await accessPermissionDecorator.Init();
        // The blocker service is built from the same model and changed field. Later it writes
        // errors into ModelState and decides whether reporter changes block the form.
        var blockerService = new IssueFormCreatingBlockerServiceVM(model, apiContext, _localizer,
            changedField, this.User.GetPersonId());
        // A permission group change takes precedence over a person change, which takes precedence
        // over a reporter or access-type change, so only one branch runs.
        if (accessPermissionDecorator.PermissionGroupChanged)
        {
            await accessPermissionDecorator.FillVMWithCIPermissionsForPermissiongGroup();
        }
        else if (accessPermissionDecorator.PersonChanged)
        {
            await accessPermissionDecorator.FillVMWithCIPermissionsForPerson();
        }
        else
        {
            // Reporter permissions are refilled only when the reporter or access type changed, the
            // category or attributes revoke permissions, and the configuration bit is on (false
            // when unset). Clearing comes first so the refill starts from empty.
            if ((accessPermissionDecorator.IssueReporterChanged ||
                 accessPermissionDecorator.IssueAccessPermissionsTypeChanged)
                && (accessPermissionDecorator.IssueCategoryRevokingAccessPermissions ||
                    await accessPermissionDecorator.IssueAttributeAccessPermissionsRevokingAccessPermissions())
                && await apiContext
                    .Configuration
                    .GetConfigurationBitValue(SharedModel.ConfigurationKey.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled, false))
            {
                await accessPermissionDecorator.ClearCIPermissionsForReporter();
                await accessPermissionDecorator.FillVMWithCIPermissionsForReporter();
                await accessPermissionDecorator.FillVMWithAssetsForReporter();
            }
            else if ((accessPermissionDecorator.IssueReporterChanged ||
                      accessPermissionDecorator.IssueAccessPermissionsTypeChanged)
                     && (accessPermissionDecorator.IssueCategoryGrantingAccessPermissions ||
                         accessPermissionDecorator.IssueCategoryRevokingAccessPermissions ||
                         accessPermissionDecorator.IssueCategoryUpdatingAccessPermissions ||
                         await accessPermissionDecorator.IssueAttributeAccessPermissionsGrantingAccessPermissions() ||
                         await accessPermissionDecorator.IssueAttributeAccessPermissionsRevokingAccessPermissions() ||
                         await accessPermissionDecorator.IssueAttributeAccessPermissionsUpdatingAccessPermissions()))
            {
                // When none of the refill conditions above hold but permissions are granted,
                // revoked or updated, reporter permissions and assets are only cleared. A revoking
                // form with the configuration bit off therefore lands here.
                await accessPermissionDecorator.ClearCIPermissionsForReporter();
                await accessPermissionDecorator.ClearAssetsReporter();
            }
        }

        // Dictionary definitions come from the cached client. They feed default child values below
        // and UpdateAttributes in the loop.
        var dictionaries =
            mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

        // The reporter is the IssueReporter attribute's IdValue. When that attribute is missing or
        // empty, the current user's id is used instead.
        var issueReporterId = model.Attributes
            .FirstOrDefault(a => a.Attribute.SystemAttributeCode == SharedModel.SystemAttributeCode.IssueReporter)?
            .IdValue;
        if (issueReporterId == null)
        {
            issueReporterId = this.User.GetId();
        }

        // Guid.Empty is passed only if both the attribute value and the user id are null.
        var reporter = await apiContext.Persons.GetAsync(issueReporterId ?? Guid.Empty);

        // unencode description value from form 
        if (model.Attributes.Any(x =>
                x.Attribute.SystemAttributeCode == SharedModel.SystemAttributeCode.IssueDescription))
        {
            // Only the first description attribute is decoded, so "&lt;b&gt;" becomes "<b>" and a
            // null value becomes an empty string.
            var descriptionAttribute = model.Attributes.FirstOrDefault(x =>
                x.Attribute.SystemAttributeCode == SharedModel.SystemAttributeCode.IssueDescription);
            descriptionAttribute.StringValue =
                System.Web.HttpUtility.HtmlDecode(descriptionAttribute.StringValue ?? "");
        }

        if (model.Attributes.Any(x =>
                x.Attribute.SystemAttributeCode == SharedModel.SystemAttributeCode.IssueComment))
        {
            // The comment attribute is decoded the same way, but on FormattedTextValue instead of
            // StringValue.
            var descriptionAttribute = model.Attributes.FirstOrDefault(x =>
                x.Attribute.SystemAttributeCode == SharedModel.SystemAttributeCode.IssueComment);
            descriptionAttribute.FormattedTextValue =
                System.Web.HttpUtility.HtmlDecode(descriptionAttribute.FormattedTextValue ?? "");
        }

        // The incident type is the fallback issue type in the form query when issueType is null.
        var incidentType = await apiContext.IssueTypes.GetBySystemTypeCodeAsync(SharedModel.IssueTypeCode.Incident);
        IssueTypeDto issueType = await apiContext.IssueTypes.GetAsync(model.IssueTypeId.Value);

        // The form id is chosen in this order: workflow form, approval acceptance, approval
        // rejection, explicit FormId, then the first form definition matching type, category,
        // agent flag and form type.
        Guid? formId = null;
        if (model.IssueWorkflowFormId != null)
        {
            // This is a two-step lookup: the issue workflow form id maps to a workflow form id,
            // which maps to a form id.
            var workflowFormId =
                await (apiContext.WorkflowClient).GetWorkflowFormIdByIssueWorkflowFormId(
                    model.IssueWorkflowFormId.Value);
            formId = await apiContext.WorkflowClient.GetFormIdByWorkflowFormId(workflowFormId.Value);
        }
        else if ((model.IssueApprovalId != null) && model.IssueApprovalResult is true)
        {
            formId = await apiContext.WorkflowClient.GetIssueApprovalAcceptanceFormId(model.IssueApprovalId.Value);
        }
        else if ((model.IssueApprovalId != null) && model.IssueApprovalResult is false)
        {
            formId = await apiContext.WorkflowClient.GetIssueApprovalRejectionFormId(model.IssueApprovalId.Value);
        }
        else if (model.FormId != null)
        {
            formId = model.FormId;
        }
        else
        {
            var forms = await apiContext.FormDefinition.GetAllIssueFormDefinition(
                new GetIssueFormDefinitionListQuery()
                {
                    IssueTypeId = issueType?.Id ?? incidentType.Id,
                    IssueCategoryId = model.IssueCategoryId,
                    IsAgent = User.IsAgent(),
                    FormType = formType
                }
            );
            // If the query returns no forms, model.FormId is kept, and in this branch it is null.
            formId = forms.Content?.FirstOrDefault()?.Id ?? model.FormId;
        }

        // The model now carries the resolved id, which the child-default lookup below reads.
        model.FormId = formId.Value;
        
        // populate form
        var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId.Value);
        // The tabs are replaced with those of the resolved form, so the rendered view matches it.
        model.Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs);
        
        var attributeValueForManipulationDtoList = model.Attributes
            .Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

        // Each selected IdValue without an entry gets one filled with default child values. For
        // example, IdValueList {A, B} with an entry only for A adds an entry for B. Values whose
        // attribute is not on the form are skipped.
        foreach (var dto in attributeValueForManipulationDtoList.Where(x => x.IdValueWithAttributesList != null))
        {
            dto.IdValueWithAttributesList ??= new List<IdValueWithAttributesDto>();

            foreach (var val in dto.IdValueList)
            {
                if (!dto.IdValueWithAttributesList.Any(x => x.IdValue == val))
                {
                    var all = await apiContext.FormAttributeClient.WithChildren()
                        .GetAllForForm(model.FormId.Value);

                    var vm = all.FirstOrDefault(x => x.Attribute.Id == dto.AttributeId);
                    if (vm != null)
                    {
                        // Defaults come from the form attribute's Children, resolved with the
                        // dictionaries, the reporter and the current user id.
                        var act = IssueFormVM.GetDefaultAttributeValues(vm.Children, dictionaries, reporter,
                            mapper, this.User.GetId());

                        var add = new IdValueWithAttributesDto
                        {
                            IdValue = val,
                            Attributes = mapper.Map<List<AttributeValueForManipulationDto>>(act)
                        };

                        dto.IdValueWithAttributesList.Add(add);
                    }
                }
            }
        }

        // secondary logic
        IssueFormChangedResult formChanged = await CheckIssueFormChanged(model);
        // Blocker errors go into ModelState now. Each earlier JSON return clears ModelState, so
        // these errors only matter for the validity check near the end.
        await blockerService.ApplyModelStateWithOptionallyErrors(ModelState);
        if (formChanged.FormChanged || formChanged.SubFormChanged)
        {
            // Each pass updates visibility, translation and permission attributes on the model
            // that CheckIssueFormChanged inspects, and the loop ends only when it reports neither
            // a form nor a subform change.
            while (formChanged.FormChanged || formChanged.SubFormChanged)
            {
                // update the visibility of all attributes

                model.UpdateAttributes(null, formChanged.AttributesVisibility, dictionaries, mapper);
                // Translation runs on the model after each UpdateAttributes pass.
                await model.Translate(translationService);

                // logic for permissions after form change
                if (accessPermissionDecorator.PermissionGroupChanged)
                {
                    await accessPermissionDecorator.FillVMWithCIPermissionAttributesForPermissiongGroup();
                }
                else if (accessPermissionDecorator.PersonChanged)
                {
                    await accessPermissionDecorator.FillVMWithCIPermissionAttributesForPerson();
                }
                else
                {
                    // Inside the loop, updating is tested before revoking. Updating only refills
                    // permission attributes. Revoking clears and refills permissions and assets
                    // without the configuration bit that gated the first block.
                    if (accessPermissionDecorator.IssueCategoryUpdatingAccessPermissions ||
                        await accessPermissionDecorator.IssueAttributeAccessPermissionsUpdatingAccessPermissions())
                    {
                        await accessPermissionDecorator.FillVMWithCIPermissionAttributesForReporter();
                    }
                    else if (accessPermissionDecorator.IssueCategoryRevokingAccessPermissions ||
                             await accessPermissionDecorator
                                 .IssueAttributeAccessPermissionsRevokingAccessPermissions())
                    {
                        await accessPermissionDecorator.ClearCIPermissionsForReporter();
                        await accessPermissionDecorator.FillVMWithCIPermissionsForReporter();
                        await accessPermissionDecorator.FillVMWithAssetsForReporter();
                    }
                }

                formChanged = await CheckIssueFormChanged(model);
            }

            // select appropriate tab 
            model.SelectedTabNum = selectedTabNum;
            // Clearing ModelState makes the rendered form show the updated model values instead of
            // the posted ones, with no validation messages.
            this.ModelState.Clear();
            // The rendered HTML goes back to the client as newHtml, even though the variable is
            // named ids.
            string ids =  await this.RenderViewAsync("../Partial/Forms/FormViewWithTabs", model, true);
            return Json(new
            {
                isChanged = true,
                newHtml = ids,
            });
        }

        // Without a form change, the form is still re-rendered when any of the permission
        // conditions that changed the model above hold.
        if (accessPermissionDecorator.PermissionGroupChanged ||
            accessPermissionDecorator.PersonChanged ||
            ((accessPermissionDecorator.IssueReporterChanged ||
              accessPermissionDecorator.IssueAccessPermissionsTypeChanged) &&
             (accessPermissionDecorator.IssueCategoryGrantingAccessPermissions ||
              accessPermissionDecorator.IssueCategoryRevokingAccessPermissions ||
              accessPermissionDecorator.IssueCategoryUpdatingAccessPermissions ||
              await accessPermissionDecorator.IssueAttributeAccessPermissionsGrantingAccessPermissions() ||
              await accessPermissionDecorator.IssueAttributeAccessPermissionsRevokingAccessPermissions() ||
              await accessPermissionDecorator.IssueAttributeAccessPermissionsUpdatingAccessPermissions())))
        {
            this.ModelState.Clear();
            return Json(new
            {
                isChanged = true,
                newHtml = await this.RenderViewAsync("../Partial/Forms/FormViewWithTabs", model, true),
            });
        }

        // The form is also re-rendered when validation failed, or when blocking is enabled and the
        // reporter or access type changed.
        if ((!this.ModelState.IsValid) ||
            ((await blockerService.CheckBlockingEnabled()) &&
             (blockerService.IssueReporterChanged || blockerService.IssueAccessPermissionsTypeChanged)))
        {
            this.ModelState.Clear();
            return Json(new
            {
                isChanged = true,
                newHtml = await this.RenderViewAsync("../Partial/Forms/FormViewWithTabs", model, true),
            });
        }

        // isChanged false tells the client that nothing needs re-rendering.
        return Json(new
        {
            isChanged = false
        });
    }
}
