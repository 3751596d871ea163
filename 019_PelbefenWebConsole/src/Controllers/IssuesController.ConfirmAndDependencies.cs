/*
 * Confirms issues through the API and builds the view model for an issue-creation form. Confirm
 * forwards the command and, on failure, turns the error-level result messages into one HTML
 * message in a JSON reply. GetDependencies gathers category, type, asset, form attribute,
 * dictionary, caller and reporter data by starting API calls with Task.Run and blocking on Result,
 * then assembles an IssueFormVM and renders a view. Asset-specific data loads only when the first
 * id in assetIds is non-empty; otherwise those values keep their initial empty lists or nulls.
 */
using AutoMapper;
using FastReport.Web;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.Core.Person;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        public async Task<IActionResult> Confirm(ConfirmIssueCommand command)
        {
            var response = await this.apiContext.Issues.Confirm(command);

            if (response.IsSuccess)
            {
                return JsonSucced();
            }
            // Only Error-level messages are kept. When Metadata or Messages is null, errors is
            // null, so the join below falls back to an empty sequence and the reply carries an
            // empty message.
            var errors = response.Metadata?.Messages
                ?.Where(x => x.MessageLevel == Web.ApiClient.Client.ResultMessageLevel.Error)
                .Select(x => x.Message)
                .ToList();

            var errorString = string.Join("<br/>", errors ?? Enumerable.Empty<string>());
            // Messages are joined with <br/>, and CRLF inside each message is replaced too, so
            // "A\r\nB" and "C" become "A<br/>B<br/>C".
            return Json(new { success = false, message = errorString.Replace("\r\n","<br/>") });
        }


        public async Task<IActionResult> GetDependencies(
            string assetIds,
            Guid? issueTypeCode, Guid? issueCategoryId, Guid? reporterId,
            Guid? parentIssueId, bool? addAsParent,
            string reporterPhoneNumber, string reporterEmail,
            List<Guid> issueIds, string data)
        {
            try
            {
                // Both type code and category id must be supplied; calling .Value on a null one
                // throws InvalidOperationException, which the catch at the end handles.
                var issueTypeCodeNotNull = issueTypeCode.Value;
                var issueCategoryIdNotNull = issueCategoryId.Value;

                List<string> requestedAssets = new List<string>();
                IssueTypeDto issueType = default;
                Guid? formDefinitionParentAssetId = null;
                List<FormDefinitionDto> formDefs = null;
                Guid? formDefinitionAssetId = null;
                string customEditFormScript = null;
                List<FormAttributeTabDto> tabs = default;
                int? tabIndex = null;
                List<FormAttributeDto> attributes = new List<FormAttributeDto>();
                List<DictionaryDefinitionVM> requestedValues = new List<DictionaryDefinitionVM>();
                PersonDto callerPerson = null;
                IssueFormVM issueForm = null;
                // Each Task.Run(...).Result blocks the request thread until that API call
                // finishes, so category and type are fetched one after the other.
                var category = Task.Run(async () => await apiContext.IssueCategories.QueryById(new IssueCategoryQueryByIdQuery { Id = issueCategoryIdNotNull })).Result;
                var type = Task.Run(async () => await apiContext.IssueTypes.QueryById(new IssueTypeQueryByIdQuery { Code = issueTypeCodeNotNull })).Result;
                var assetFormDefinitionTask = Task.Run(async () => await apiContext.IssueCategories.FormDefinitionFindChildren(new Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries.IssueCategoryFormDefinitionsQuery { Id = issueCategoryIdNotNull }));
                if (assetIds is not null)

                {
                    // Only the first comma-separated id is used, so "a,b" loads asset a. An empty
                    // string or a leading comma gives an empty id and skips all asset loading,
                    // while a malformed id makes Guid.Parse throw.
                    var id = assetIds.Split(',').FirstOrDefault();
                    if (!string.IsNullOrEmpty(id))
                    {
                        var assetId = Guid.Parse(id);
                        var asset = Task.Run(async () => await apiContext.Assets.QueryById(assetId)).Result;
                        // These two ids are kept for the form-definition query further down, which
                        // runs only when the parent id is set and non-empty.
                        formDefinitionParentAssetId = asset.FormDefinitionParentAssetId;
                        formDefinitionAssetId = asset.FormDefinitionAssetAssetId;

                        var customEditFormScriptTask = Task.Run(async () => await apiContext.CustomNonDbValues.GetCustomEditformScript(asset.Id));
                        customEditFormScript = customEditFormScriptTask.Result.Data;

                        var tabsTask = Task.Run(async () => await apiContext.Assets.GetFormAttributeTabs(asset.Id));
                        tabs = tabsTask.Result;
                        // The tab index comes from the first tab and stays null when there are no
                        // tabs.
                        tabIndex = tabs?.FirstOrDefault()?.TabIndex;
                        // Attributes from all tabs are flattened and deduplicated by Id, keeping
                        // the first occurrence in tab order. An attribute shown on two tabs
                        // therefore appears once.
                        attributes = tabsTask.Result
                            .SelectMany(x => x.Attributes)
                            .GroupBy(x => x.Id)
                            .Select(g => g.First())
                            .ToList();

                        var dictionary = Task.Run(async () => await apiContext.Dictionary.GetDictionaryDefinitionByAssetId(asset.Id)).Result;



                        // Each dictionary definition for the asset becomes a
                        // DictionaryDefinitionVM with its key-value entries copied into
                        // BaseFormSelectVM items. The result is passed to the form as
                        // RequestedActionValues.
                        foreach (var relationDictionary in dictionary)
                        {
                            var KeyValue = new DictionaryDefinitionVM(relationDictionary.Name, relationDictionary.RequestedText)
                            {
                                Icon = relationDictionary.Icon,
                                KeyValueList = relationDictionary.KeyValueList
                                  .Select(kv => new BaseFormSelectVM
                                  {
                                      Id = kv.Id,
                                      Key = kv.Key,
                                      Value = kv.Value,
                                      Text = kv.Text,
                                      Description = kv.Description,
                                      Icon = kv.Icon
                                  }).ToList()
                            };
                            requestedValues.Add(KeyValue);
                        }

                        // The authenticated identity id is turned into a string and parsed back
                        // into a Guid. It is then used to look up the caller; callerPerson is the
                        // first match, or null if there is none.
                        var callerIdString = this.HttpContext.AuthenticatedIdentityId().ToString();
                        var callerId = Guid.Parse(callerIdString);
                        var callerTask = Task.Run(async () => await apiContext.Persons.FindByQuery(new GetPersonsQuery { Ids = new List<Guid> { callerId } }));
                        callerPerson = callerTask.Result.Data.FirstOrDefault();
                    }
                }
                var relationTypesTask = Task.Run(async () => await apiContext.CIRelations.QueryRelationTypes());
                var reporterTask = Task.Run(async () => await apiContext.Persons.FindAll());


                // This is true when one of the caller's email values equals the authenticated user
                // name. It is null when there is no caller person or no email list, and is later
                // coalesced to false.
                var mailExist = callerPerson?.Emails?.Select(x => x.Value)?.Contains(this.AuthenticatedUserName());
                var mailValues = callerPerson?.Emails;
                var phoneNrValues = callerPerson?.PhoneNumbers;
                var callerName = this.AuthenticatedUserName();

                // The name filter here is case-sensitive, while each exact-name match below
                // ignores case. An attribute named "callerName" would therefore be dropped here,
                // and any attribute not found leaves its code null.
                var callerAttributes = attributes.Where(x => x.Name.Contains("Caller")).ToList();

                string callerNameCode = callerAttributes.Where(x => x.Name.Equals("CallerName", StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.Code;

                string callerphoneNrCode = callerAttributes.Where(x => x.Name.Equals("CallerPhone", StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.Code;

                string calerEmailCode = callerAttributes.Where(x => x.Name.Equals("CallerEmail", StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.Code;


                // Form definitions are requested only when the asset supplied a non-empty parent
                // definition id. Otherwise formDefs stays null and Childs ends up null.
                if (formDefinitionParentAssetId != null && formDefinitionParentAssetId != Guid.Empty)
                {
                    var formDefsTask = Task.Run(async () => await apiContext.Assets.CreateForms(
                        new Pelbefen.Web.DTO.CMDB.TypeService.Queries.GetFormsQuery
                        {
                            CiTypeIds = new List<Guid> { (Guid)formDefinitionParentAssetId },
                            OnlyParentDefinition = false,
                            AssetId = formDefinitionAssetId
                        }));
                    formDefs = formDefsTask.Result.Data;
                }



                var relationTypes = relationTypesTask.Result.Data;
                List<CateogoryChildVM> childsOfCategory = new List<CateogoryChildVM>();

                // All persons are mapped, with their emails and phone numbers each joined by ";",
                // for example "a;b". Duplicates by Id keep their first entry.
                var reporters = reporterTask?.Result?.Select(x => new PersonVM(x)
                {
                    PersonFullName = $"{x.Firstname} {x.Lastname}",
                    Email = string.Join(";", x.Emails?.Select(x => x.Value) ?? Enumerable.Empty<string>()),
                    PhoneNumber = string.Join(";", x.PhoneNumbers?.Select(x => x.Value) ?? Enumerable.Empty<string>()),
                }).GroupBy(x => x.Id).Select(x => x.First())
                  .ToList();

                // OpenInNewCard is read from the first Dialog layout of each definition. It
                // defaults to true when there is no Dialog layout or its Properties are null.
                childsOfCategory = formDefs?.Select(x => new CateogoryChildVM
                {
                    Name = x.Name,
                    Description = x.Description,
                    CiTypeId = x.CiTypeId,
                    FormDefinitionId = x.Id,
                    OpenInNewCard = x.LayoutTypes?.FirstOrDefault(lt => lt.FormLayoutType == Pelbefen.Web.DTO.Core.FormDefinition.FormLayoutType.Dialog)?.Properties?.OpenInNewCard ?? true
                }).ToList();

                // CallerFirstLastName holds the authenticated user name, not the caller record's
                // names. The ReportTo values are looked up by reporterId, so a null reporterId or
                // one with no match leaves all three null.
                issueForm = new IssueFormVM
                {
                    Locatlization = new IssueFormVMLocalization()
                    {
                        RequestedActions = WebResources.RequestedActions,
                        RepoerterMustBeSupplied = WebResources.RepoerterMustBeSupplied,
                        IssueMustHaveAtLeastOneCi = WebResources.IssueMustHaveAtLeastOneCi,
                        IssueMustBeLinkedToWorkerGroup = WebResources.IssueMustBeLinkedToWorkerGroup,
                        IncorrectDateFromInput = WebResources.IncorrectDateFromInput,
                        IncorrectDateToInput = WebResources.IncorrectDateToInput,
                    },
                    FormAttributeValues = new AttributeValuesVM
                    {
                        CallerFirstLastNameAttrCode = callerNameCode,
                        CallerEmailAttrCode = calerEmailCode,
                        CallerPhoneAttrCode = callerphoneNrCode,
                        CallerFirstLastName =  callerName ,
                        CallerEmail = string.Join(";",mailValues?.Select(x => x.Value) ?? Enumerable.Empty<string>()),
                        CallerPhone = string.Join(";", phoneNrValues?.Select(x => x.Value) ?? Enumerable.Empty<string>()),
                    },
                    CallerInfoEmailNumberMayExist = mailExist ?? false,
                    IssueNumber = data,
                    ReportToValues = reporters,
                    ReportTo = reporters?.FirstOrDefault(x => x.Id == reporterId),
                    ReportToMail = reporters?.FirstOrDefault(x => x.Id == reporterId)?.Email,
                    ReportToPhone = reporters?.FirstOrDefault(x => x.Id == reporterId)?.PhoneNumber,
                    IssueTypeCode = type.Code,
                    IssueTypePrefix = type.Prefix,
                    IssueCategoryId = category.Id,
                    RequestedActionValues = requestedValues,
                    ParentIssueId = parentIssueId,
                    Tabs = tabs,
                    TabIndex = tabIndex,
                    Attributes = attributes,
                    AddAsParrent = addAsParent,
                    Childs = childsOfCategory,
                    CustomEditformScript = customEditFormScript
                };
                // Renders the default view for this action with the assembled model.
                return View(issueForm);
            }
            catch (Exception ex)
            {
                // Any exception from the gathering above ends here with a null result instead of a
                // view. This includes a missing type code or category id, an unparsable asset id,
                // and failed API calls.
                return null;
            }
        }
    }
}
