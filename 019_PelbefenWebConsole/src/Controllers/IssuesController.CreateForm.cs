/*
 * Builds the partial view for a new issue form: it resolves the issue type (from the given code,
 * from the category's type, or falling back to Incident), picks the first matching form
 * definition, and loads its tabs, attributes and dictionary definitions into an IssueFormVM. It
 * then pre-fills attribute values from query parameters, the current person's profile and an
 * optional JSON payload in data. Values set before the visibility query are sent to the server,
 * which decides which attributes stay on the form. The remaining pre-fills are applied after that
 * filtering, so they cannot affect visibility and only reach attributes that are still shown.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers.Cache;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {

        [Microsoft.AspNetCore.Authorization.Authorize]
        // Url = https://localhost/Issues/CreateForm
        public async Task<IActionResult> CreateForm(Guid? issueTypeCode, Guid? issueCategoryId, Guid? incidentTypeId, Guid? informationTypeId, Guid? occurrenceTypeId, Guid? requestTypeId, Guid? changeRequestTypeId, Guid? repairTicketTypeId, Guid? reservationTypeId, string assetIds = "", Guid? parentIssueId = null, Guid? reporterId = null, Guid? integrationTypeId = null, Guid? registrationTypeId = null, Guid? conversationTypeId = null, Guid? onCallTypeId = null, Guid? outageTypeId = null, Guid? measurementTypeId = null, Guid? observationTypeId = null, Guid? alarmTypeId = null, Guid? informationTypeId1 = null, Guid? caseTypeId = null, Guid? problemTypeId = null, Guid? securityTypeId = null, Guid? cautionTypeId = null, Guid? earlyWarningTypeId = null, Guid? warningTypeId = null, Guid? loginTypeId = null, Guid? moveTypeId = null, Guid? addChangeTypeId = null, Guid? updateChangeTypeId = null, Guid? deleteChangeTypeId = null, string reporterEmail = "", bool addAsParent = false, string issueIds = "", string reporterPhoneNumber = "", string data = null)
        {
            // assetIds is a ";"-separated list, e.g. "id1;id2;" gives two entries because the
            // trailing separator yields an empty entry that is dropped; the trimmed strings are
            // appended to the asset attribute further down.
            var cis = assetIds.Split(";", StringSplitOptions.RemoveEmptyEntries);
            var _assetIds = cis.Select(s => s.Trim()).ToList();

            // An explicit type code wins over the category; only when the code is missing is the
            // category loaded with its issue type to derive one.
            if (issueCategoryId != null && issueTypeCode == null)
            {
                var category = await apiContext.IssueCategories.WithIssueTypes().GetAsync(issueCategoryId.Value);
                // If the category or its type is not found, the code stays null and the Incident
                // default below applies.
                issueTypeCode = category?.IssueType?.SystemTypeCode;
            }

            if (issueTypeCode == null)
                issueTypeCode = IssueTypeCode.Incident;

            // fetch Issue type from type code
            var issueType = await apiContext.IssueTypes.GetBySystemTypeCodeAsync(issueTypeCode.Value);

            // The category code is kept for the access-permission check near the end, which
            // compares codes rather than category ids.
            var issueCategoryCode = issueCategoryId.HasValue ? await apiContext.IssueCategories.GetIssueCategoryCodeByCategoryId(issueCategoryId.Value) : null;
          
            // Form definitions are filtered by issue type, category and whether the user is an
            // agent; only the first returned definition is used for id, name and alignment.
            var formListResponse = await apiContext.FormDefinition.GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery {
                IssueTypeId = issueType.Id,
                IssueCategoryId = issueCategoryId,
                IsAgent = User.IsAgent()
            });

            var formList = formListResponse.Content;
            var formId = formList?.FirstOrDefault()?.Id;
            var formName = formList?.FirstOrDefault()?.Name;

            // With no matching form definition there is nothing to render, so the request ends
            // with 400.
            if (formId is null)
                return BadRequest();

            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(formId.Value);
            var alignmentType = formList?.FirstOrDefault()?.AttributeAlignmentType;
            // This list of the form's attributes, children included, is kept unchanged; the
            // "FromDB" lookups below use it to tell "not on the form" from "hidden by visibility
            // rules".
            var attributes = await apiContext.FormAttributeClient.WithChildren().GetAllForForm(formId.Value);
            var directoryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
            var directoryDefinitionVMs = mapper.Map<List<DictionaryDefinitionVM>>(directoryDefinitions);

            if (reporterId == null || reporterId == Guid.Empty)
                reporterId = User.GetId();

            var reporterRes = await apiContext.Persons.WithAttributeValues().WithOrganizationPerson().WithContacts().GetCurrentPerson();
            var reporter = reporterRes.Content;

            // The reporter passed here is the person loaded by GetCurrentPerson, so profile-based
            // pre-fills come from the logged-in user.
            var vm = new IssueFormVM(attributes, directoryDefinitionVMs, reporter, mapper, User.GetId());
            vm.FormId = formId;
            vm.FormName = formName;
            vm.AttributeAlignmentType = alignmentType;
            vm.Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs);
            vm.IssueParentId = parentIssueId;
            vm.IssueTypeId = issueType.Id;
            vm.IssueTypeCode = issueType.SystemTypeCode;
            vm.IssueCategoryId = issueCategoryId;
            vm.IssueCategoryCode = issueCategoryCode;
            vm.AddAsParent = addAsParent;
            vm.IssueLoggedReporterId = reporter.Id;
            // The type and category attributes receive the resolved ids so the form opens with
            // them already selected.
            var issueTypeAttribute = vm.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueType);

            if (issueTypeAttribute != null)
                issueTypeAttribute.IdValue = issueType.Id;

            var issueCategoryAttribute = vm.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCategory);

            if (issueCategoryAttribute != null && issueCategoryId.HasValue)
                issueCategoryAttribute.IdValue = issueCategoryId;

            // A phone number in the request fills the reporter phone attribute and sets the
            // communication channel to the Phone channel, whose id is looked up by its system
            // code.
            if (!string.IsNullOrEmpty(reporterPhoneNumber))
            {
                var phoneNumAttr = vm.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber);

                if (phoneNumAttr != null)
                    phoneNumAttr.StringValue = reporterPhoneNumber;

                var callAttr = vm.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCommunicationChannel);

                if (callAttr != null)
                    callAttr.IdValue = await apiContext.CommunicationChannelClient.GetCommunicationChannelIdBySystemCode(CommunicationChannelCode.Phone);
            }

            var reporterEmailAttribute = vm.Attributes
                .FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail);

            // An explicit reporterEmail takes precedence; otherwise the first reporter contact
            // with a non-empty email address is used. If neither exists the attribute is left
            // untouched.
            if (reporterEmailAttribute != null && (reporterEmail != "" || (reporter?.Contacts?.Any(x => !(string.IsNullOrEmpty(x.EmailAddress))) == true)))

                reporterEmailAttribute.StringValue = reporterEmail != "" ? reporterEmail : reporter?.Contacts?.Where(x => !string.IsNullOrEmpty(x.EmailAddress))?.Select(x => x.EmailAddress)?.FirstOrDefault();

            var reporterCostCenterAttr = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterCostCenter);

            // The cost center comes from the reporter's first organization link; with no link it
            // is set to null.
            if (reporterCostCenterAttr != null)
                reporterCostCenterAttr.StringValue = reporter.OrganizationPerson?.FirstOrDefault()?.CostCenter;

            var issueAssets = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueIssue);

            // issueIds is split on ";" like assetIds.
            if (issueAssets != null)
                issueAssets.IdValueList = issueIds.Split(";", StringSplitOptions.RemoveEmptyEntries).Select(s => Guid.Parse(s.Trim())).ToList();

            // A snapshot of the values pre-filled so far; the visibility query evaluates its rules
            // against these, so pre-fills meant to influence visibility must happen above this
            // line.
            var attributeValues = vm.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            // Get Form Attribute visibility
            var attributesVisiblity = await apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(
                formId.Value,
                FormDefinitionType.Issue,
                issueCategoryId.GetValueOrDefault(),
                null,
                null,
                attributeValues
            );

            // Filter the attributes if there is mentioned in Form Attribute visibility.
            vm.Attributes.RemoveAll(attribute =>
                attributesVisiblity.Content.VisibleFormAttributes != null &&
                !attributesVisiblity.Content.VisibleFormAttributes.Any(visible =>
                    visible.Attribute?.Id == attribute.Attribute.Id
                )
            );



            // Looked up after filtering, so this is null when the asset attribute is hidden, even
            // if the form defines it.
            var assetAttribute = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets);
            var assetAttributeFromDB = attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets);

            // data is expected to be a JSON object; an "AssignAssets" array replaces the asset
            // list with its entries parsed as GUIDs.
            if (assetAttributeFromDB != null && data != null && assetAttribute != null)
            {
                var jsonData = (JObject)JsonConvert.DeserializeObject(data);
                var assetIDs = (JArray)jsonData.GetValue("AssignAssets");

                if (assetIDs != null)
                {
                    assetAttribute.IdValueList = new List<Guid>();

                    foreach (var item in assetIDs)
                    {
                        assetAttribute.IdValueList.Add(new Guid(item.ToString().ToUpper()));
                    }
                }
            }

            var workDateAttribute = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueWorkLogWorkDate);
            var worklogTypeAttribute = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueWorkLogType);
            var worklogAttribute = attributes.Where(
                        x =>
                        x.Attribute.SystemAttributeCode
                        ==
                        SystemAttributeCode.IssueWorkLogWorkDate
                        ||
                           x.Attribute.SystemAttributeCode
                        ==
                        SystemAttributeCode.IssueWorkLogType
                    );

            // "WorkDate" and "WorklogTypeId" from the payload are applied only when they parse;
            // unparseable values are skipped silently and leave the attribute as it was.
            if (!string.IsNullOrEmpty(data))
            {
                var jsonData = (JObject)JsonConvert.DeserializeObject(data);
                var workDate = jsonData.GetValue("WorkDate");
                var worlogTypeId = jsonData.GetValue("WorklogTypeId");

                if (workDateAttribute != null && workDate != null && DateTime.TryParse(workDate.ToString(), out var parseWorkDate))
                    workDateAttribute.DateTimeValue = parseWorkDate;

                if (worklogTypeAttribute != null && worlogTypeId != null && Guid.TryParse(worlogTypeId.ToString(), out var parseWorkLogTypeId))
                    worklogTypeAttribute.IdValue = parseWorkLogTypeId;
            }

            //Pre assigned asset
            foreach (var assetID in _assetIds)
            {
                assetAttribute.IdValueList.Add(new Guid(assetID.ToString().ToUpper()));
            }

            var knowledgeAttribute = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBasePost);
            var knowledgeAttributeFromDB = attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBasePost);

            // A non-empty "knowledgeBasePostId" replaces the knowledge-base attribute's list with
            // that single id.
            if (knowledgeAttributeFromDB != null && data != null && knowledgeAttribute != null)
            {
                var jsonData = (JObject)JsonConvert.DeserializeObject(data);
                var knowledgeBasePostId = (string)jsonData.GetValue("knowledgeBasePostId");

                if (!string.IsNullOrEmpty(knowledgeBasePostId))
                {
                    knowledgeAttribute.IdValueList = new List<Guid>();
                    knowledgeAttribute.IdValueList.Add(new Guid(knowledgeBasePostId));
                }
            }

            // Reservation forms take "startDate" and "endDate" from the payload; both keys must be
            // present, and each is applied only if its attribute is still on the form.
            if (issueTypeCode == IssueTypeCode.Reservation && data != null)
            {
               var jsonData = (JObject)JsonConvert.DeserializeObject(data);
               if (jsonData.ContainsKey("startDate") && jsonData.ContainsKey("endDate"))
                    {
                        var reservationFrom = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom);
                        if(reservationFrom != null){
                             reservationFrom.DateTimeValue = ((DateTime)jsonData["startDate"]);
                        }
                        var reservationTo= vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationTo);
                        if(reservationTo != null){
                             reservationTo.DateTimeValue = ((DateTime)jsonData["endDate"]);
                        }
                        // Equal start and end values become a one-hour slot on that day, e.g. 2
                        // and 2 at any time turn into 08:00 to 09:00 on that date.
                        if(reservationFrom?.DateTimeValue == reservationTo?.DateTimeValue && reservationFrom != null && reservationTo!=null){
                            reservationFrom.DateTimeValue = new DateTime(reservationFrom.DateTimeValue.Value.Date.Year,reservationFrom.DateTimeValue.Value.Date.Month,reservationFrom.DateTimeValue.Value.Date.Day,8,00,00);
                            reservationTo.DateTimeValue = new DateTime(reservationTo.DateTimeValue.Value.Date.Year,reservationTo.DateTimeValue.Value.Date.Month,reservationTo.DateTimeValue.Value.Date.Day,9,00,00);
                        }
                    }
            }

            // Auto Add ConfigurationItems when it is Access Grant/Access Revoke/Access Updated
            if (issueTypeCode == IssueTypeCode.Request && 
            (
                issueCategoryCode == SystemCategoryCode.GrantingAccessPermissions 
                || issueCategoryCode == SystemCategoryCode.UpdatingAccessPermissions 
                || issueCategoryCode == SystemCategoryCode.RevokingAccessPermissions)
            )
            {
                // For access grant, update and revoke requests the payload is read as
                // RevokePermissionsIssueData; its relation ids are resolved to CI relations and
                // each relation's child CI id is appended to the configuration-items attribute.
                // Null or empty RelationIds skip the API call and add nothing.
                if (data != null)
                {
                    var finalData = JsonConvert.DeserializeObject<RevokePermissionsIssueData>(data);

                    var ciRelations = new List<CIRelationDto>();
                    //Revoke Access 
                    if (finalData.RelationIds != null && finalData.RelationIds.Count > 0)
                    {
                        var relResult = await apiContext.CIRelations.GetAllByIds(finalData.RelationIds);
                        ciRelations = relResult.Content;
                    }

                    var ciAttribute = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);

                    foreach (var rel in ciRelations)
                    {
                        ciAttribute.IdValueList.Add(rel.ChildCIId);
                    }
                }
            }

            // The configuration-items attribute is flagged to reload the form on first render,
            // whether or not CIs were added above.
            foreach (var att in vm.Attributes)
            {
                if (att.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
                    att.ReloadFormOnFirstRender = true;
            }

            // Translation runs last so that the labels of every attribute left after filtering are
            // translated before the partial view is returned.
            await vm.Translate(translationService);

            return PartialView(vm);
        }
    }
}
