/*
 * Serves the person pages of the web console: grid, list and lookup data sources, the create and
 * edit forms, the details page, and dialogs that attach assets, documents, attachments and
 * structures to persons. Nearly every action follows the same path. It configures a client on the
 * inherited apiContext, often chaining With includes or an organization scope, awaits the DTOs,
 * turns them into view models with the inherited mapper or a view-model constructor, and returns
 * JSON, a Kendo DataSourceResult or a partial view. Form posts run in a fixed order: apply
 * attribute errors, check ModelState, build the command, append system attribute values, call the
 * API, then map a 422 response back into ModelState. The login and organization-person dialogs
 * return serialized JSON, and Create deserializes JSON of those DTO shapes from the matching
 * attributes' StringValue.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AssetManagement.Protocol;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.DeputyManager;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Extensions.Jira;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System.Net;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Controller of Persons
    /// </summary>
    public class PersonsController : FileUploadController
    {
        /// <summary>
        /// Controller-specific strings; used for the force-logout notice and for the type labels of
        /// the asset-assignment model.
        /// </summary>
        IStringLocalizer<PersonsController> _localizer;
        /// <summary>
        /// HTML localizer passed to the attribute error helpers of the person form and to the asset
        /// history grid in Details.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        /// <summary>
        /// String localizer used only when initializing the asset grid in Details.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Asset strings, used only by the asset grid in Details.
        /// </summary>
        private readonly IStringLocalizer<AssetVM> assetLocalizer;
        /// <summary>
        /// Used to translate form models before rendering and to initialize the issue and
        /// access-permission grids.
        /// </summary>
        TranslationService translationService;
        /// <summary>
        /// apiContext, notificationService and mapper go to the base controller, which exposes them
        /// to every action; the localizers and translation service are kept here.
        /// </summary>
        public PersonsController(ApiContext apiContext
            , IStringLocalizer<SharedResource> sharedLocalizer
            , IStringLocalizer<AssetVM> assetLocalizer
            , IHtmlLocalizer<SharedResource> _sharedLocalizer
            , NotificationService notificationService
            , IMapper mapper
            , TranslationService translationService
            , IStringLocalizer<PersonsController> localizer)
            : base(apiContext, notificationService, mapper)
        {
            // The constructor parameter is named localizer while the field is _localizer, so this
            // assignment is not shadowed.
            _localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.assetLocalizer = assetLocalizer;
            this._sharedLocalizer = _sharedLocalizer;
            this.translationService = translationService;
        }

        /// <summary>
        /// Either of the two list permissions is enough; a user with neither gets Forbid before any
        /// API call.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId = null)
        {
            if (!this.User.HasPermission(PermissionCode.AccessToPreviewCIList) && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationPersonList))
                return Forbid();

            var grid = new PersonGridVM();
            // The grid must be initialized for the current user before GridResult applies the
            // optional saved view definition.
            await grid.Initialize(this.apiContext, this.User);
            return await GridResult(grid, viewDefinitionId);
        }

        [HttpPost]
        [MarkedAsNotSecured(note: "Partially secured, user can access organization related persons", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool withUserLogin = false, Guid? reporterOrganizationId = null)
        {
            // Domain controller, attribute values and organization-person data are always
            // requested, because the row projection below reads AttributeValues.
            var client = this.apiContext.Persons.WithDomainController().WithAttributeValues().WithOrganizationPerson();

            // The login include is added only on request.
            if (withUserLogin)
            {
                client.WithUserLogin();
            }

            ApiResponse<List<PersonDto>>? personDtos;

            // A reporter organization switches to the organization-scoped call; otherwise all
            // persons come back, paged by the incoming request.
            if (reporterOrganizationId.HasValue)
            {
                personDtos = await client.GetAllForOrganization(Request, reporterOrganizationId.Value);
            }
            else
            {
                personDtos = await client.GetAllAsync(Request);
            }

            // The Structures-module definitions for Person set both the column keys of Values and
            // the lookup for each value's definition.
            var uniqueAttributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.Structures, Pelbefen.Shared.Common.BusinessObjectType.Person);
            // Each DTO is mapped to PersonVM, and its attribute values are then spread into a
            // name-keyed dictionary for the grid columns.
            var r = personDtos.ToDataSourceResult(o =>
            {
                var model = this.mapper.Map<PersonVM>(o); ;
                // The source DTO is found again by Id to read its AttributeValues; if two DTOs
                // share an Id, the first one is used.
                var item = personDtos.Content.First(c => c.Id == model.Id);
                // Every row starts with an empty value under every definition name, so all rows
                // expose the same keys even when a person has few attributes; ToDictionary
                // requires the names to be distinct.
                model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new PersonAttributeValueVM());

                foreach (var a in item.AttributeValues)
                {
                    // Attaches the matching definition to the value; it stays null when the
                    // AttributeId matches no cached definition, and the check below then skips the
                    // value.
                    a.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == a.AttributeId);

                    // Only names made entirely of letters and digits are filled, so a name like
                    // "Floor2" gets its value, while "Cost center" keeps the empty default because
                    // the space fails char.IsLetterOrDigit.
                    if (a.Attribute?.Name != null && a.Attribute.Name.All(char.IsLetterOrDigit))
                        model.Values[a.Attribute.Name] = new PersonAttributeValueVM(a);
                }

                return model;
            });
            return Json(r);
        }

        /// <summary>
        /// Source precedence is organization, then user group, then all persons with attribute
        /// values; if organizationId and userGroupId are both given, userGroupId is ignored.
        /// </summary>
        [MarkedAsNotSecured(note: "Partially secured, user can access organization related persons", SecurityRisk.Medium)]
        public async Task<List<PersonVM>> GetAll([DataSourceRequest] DataSourceRequest request, Guid? organizationId, Guid? userGroupId, bool jiraUser)
        {
            var personDtos = new List<PersonDto>();
            if (organizationId != null)
            {
                personDtos = await this.apiContext.Persons.GetAllForOrganization(organizationId.Value);
            }
            else if (userGroupId != null)
            {
                personDtos = await this.apiContext.Persons.GetAllUserGroupMembers(userGroupId.Value);
            }
            else
            {
                personDtos = await this.apiContext.Persons.WithAttributeValues().GetAllAsync();
            }
            // Applied after the source is chosen, so it narrows any of the three lists to persons
            // for which JiraUserId.HasValue() is true.
            if (jiraUser)
            {
                personDtos = personDtos.Where(x => x.JiraUserId.HasValue()).ToList();
            }
            return this.mapper.Map<List<PersonVM>>(personDtos);
        }

        [MarkedAsNotSecured(note: "Partially secured, user can access organization related persons", SecurityRisk.Medium)]
        public async Task<List<PersonVM>> GetAllAssignableForJiraProject([DataSourceRequest] DataSourceRequest request, string projectId, string search)
        {
            // projectId and search go straight to the API; the results are only mapped to
            // PersonVM.
            var personDtos = await this.apiContext.Persons.GetAllAssignableForJiraProject(projectId, search);
            var personVMs = this.mapper.Map<List<PersonVM>>(personDtos);

            return personVMs;
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? reporterOrganizationId = null, Guid? organizationId = null, bool withDomainController = false, bool withOrganizations = false, bool withJobTitles = false, bool withDepartments = false, bool withLocations = false, bool withCompanies = false, bool withOrgStructures = false, bool withLocStructures = false, bool withManagers = false, bool withCostCenters = false, bool withDeputyManagers = false, bool includeDisabled = false, bool withManagerGroups = false, Guid? viewDefinitionId = null)
        {
            // Each boolean flag below adds one named include to the request; deputy managers use a
            // dedicated method instead of AddWith.
            var client = this.apiContext.Persons;

            if (withDeputyManagers)
                client.WithDeputyManagers();
            if (withDomainController)
                client.AddWith("DomainController");
            if (withOrganizations)
                client.AddWith("Organizations");
            if (withJobTitles)
                client.AddWith("JobTitles");
            if (withDepartments)
                client.AddWith("Departments");
            if (withLocations)
                client.AddWith("Locations");
            if (withCompanies)
                client.AddWith("Companies");
            if (withOrgStructures)
                client.AddWith("OrgStructures");
            if (withLocStructures)
                client.AddWith("LocStructures");
            if (withManagers)
                client.AddWith("Managers");
            if (withCostCenters)
                client.AddWith("CostCenters");
            if (withManagerGroups)
                client.AddWith("ManagerGroups");

            // An organization id narrows the query to that organization's persons.
            if (organizationId.HasValue)
                client.ForOrganization(organizationId.Value);

            // The Kendo paging, sorting and filter state is read from the raw HTTP request and
            // forwarded as query parameters, so the API does the paging and this action does not
            // page again.
            var reqQueryParams = Pelbefen.Web.ApiClient.Extensions.HttpRequestExtensions.GetDataSourceRequestAsQueryParams(HttpContext.Request);
            // The reporter organization scope is applied through apiContext.Persons, which is also
            // the client that GetAllForGrid is called on below.
            if (reporterOrganizationId.HasValue)
                this.apiContext.Persons.ForReporterOrganization(reporterOrganizationId.Value);

            // includeDisabled and the optional view definition are passed through, so the API
            // decides which rows and columns come back.
            var personDtos = await this.apiContext.Persons.GetAllForGrid(Request, reqQueryParams, includeDisabled, viewDefinitionId);

            // Rows are wrapped as PersonGridInlineVM directly, without AutoMapper.
            var r = personDtos.ToDataSourceResult(dto => new PersonGridInlineVM(dto));
            return Json(r);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetAvalaibleDeputyManagers(Guid? personId = null)
        {
            // Candidate deputies are fetched first; personId is also passed to the API call.
            var response = await this.apiContext.Persons.GetAllForList(Request, personId);

            List<DeputyManagerDto> deputyManagers = new List<DeputyManagerDto>();

            // With no personId, there are no existing deputies to mark and nobody is excluded, so
            // every row gets IsTemporal false.
            if (personId != null)
            {
                deputyManagers = await this.apiContext.DeputyManagers.GetAllDeputiesForManagerAsync(personId.Value);
                // The manager cannot be their own deputy, so their row is removed from the
                // candidates in place.
                response.Content.RemoveAll(p => p.Id == personId.Value);
            }

            var r = response.ToDataSourceResult(dto =>
            {
                // IsTemporal comes from the existing deputy relation; candidates who are not yet
                // deputies default to false.
                var deputyManager = deputyManagers.FirstOrDefault(x => x.DeputyId == dto.Id);
                var model = new PersonListVM(dto);

                model.IsTemporal = deputyManager?.IsTemporal ?? false;
                return model;
            });
            // Total is recomputed from the list after removal, so if 12 rows came back including
            // the manager, the grid reports 11.
            r.Total = response.Content.Count();

            return Json(r);
        }

        /// <summary>
        /// Scoping to an organization happens before either call, and its returned client replaces
        /// the local one.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> AllForList(Guid? organizationId, Guid? personId = null, List<Guid> personIds = null, bool includeDisabled = false, bool appendPersonsByIds = false, Guid? excludedMembersOfUserGroupId = null)
        {
            var client = this.apiContext.Persons;
            if (organizationId.HasValue)
            {
                client = client.ForOrganization(organizationId.Value);
            }
            ApiResponse<List<PersonListDto>>? personDtos = null;
            // A single personId takes priority; when it is present, personIds is not sent. The
            // same flags go to both overloads.
            if (personId.HasValue)
            {
                personDtos = await client.GetAllForList(HttpContext.Request, personId, includeDisabled, appendPersonsByIds, excludedMembersOfUserGroupId);
            }
            else
            {
                personDtos = await client.GetAllForList(HttpContext.Request, personIds, includeDisabled, appendPersonsByIds, excludedMembersOfUserGroupId);
            }
            var r = personDtos.ToDataSourceResult(dto => new PersonListVM(dto));

            return Json(r);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ValueMapper(Guid[] values)
        {
            // Returns an empty list without calling the API when nothing is selected; null and
            // empty are treated the same.
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }

            var personDtos = await this.apiContext.Persons.GetAllForList(HttpContext.Request, values?.ToList());
            // Returned as a plain array rather than a DataSourceResult, matching what the value
            // mapper reads.
            return Json(personDtos.Content.ConvertAll(x => new PersonListVM(x)));
        }

        [MarkedAsNotSecured("All data exposed, access levels not applied", SecurityRisk.Medium)]
        public async Task<JsonResult> AllWithAbsences([DataSourceRequest] DataSourceRequest request, Guid? excludePersonId, DateTime absenceStart, DateTime? absenceEnd)
        {
            // No group filter and no permission filter are applied; only the absence window, from
            // absenceStart to the optional absenceEnd, and the excluded person narrow the result.
            var personDtos = await this.apiContext.Persons.GetAllWithAbsencesForList(Request, userGroupId: null, excludePersonId: excludePersonId, absenceStart: absenceStart, absenceEnd: absenceEnd, personPermissionCode: null);
            // The generic overload converts each row to PersonWithAbsenceInlineVM.
            var r = personDtos.ToDataSourceResult<PersonWithAbsenceInlineVM>();
            return Json(r);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<List<PersonVM>> GetAllWithPermissionCode(PermissionCode code, Guid? userGroupId = null)
        {
            // Login data is included, and the sort happens in memory; a null FullName counts as an
            // empty string and sorts first.
            var personDtos = await this.apiContext.Persons.WithUserLogin().GetAllWithPermissionCode(code, userGroupId);
            personDtos = personDtos.OrderBy(x => x.FullName ?? "").ToList();
            return this.mapper.Map<List<PersonVM>>(personDtos);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllIssueAssignable([DataSourceRequest] DataSourceRequest request, List<Guid> selectedPersonIds)
        {
            // Fetches every issue-assignable person, then filters and pages in memory.
            var personDtos = await this.apiContext.Persons.GetAllWithPermissionCode(PermissionCode.IssueAssignablePerson);

            // A null or empty selection keeps everyone; otherwise only the selected ids remain, so
            // selecting 2 of 40 assignable persons returns those 2.
            if (selectedPersonIds?.Any() == true)
            {
                personDtos = personDtos.Where(x => selectedPersonIds.Contains(x.Id)).ToList();
            }

            // Rows are sorted by FullName before mapping, so the grid receives them in name order
            // unless the request sorts them differently.
            var persons = this.mapper.Map<List<PersonVM>>(personDtos.OrderBy(x => x.FullName));
            // Kendo applies the request's filtering, sorting and paging to the in-memory list.
            var result = persons.ToDataSourceResult(request);
            return Json(result);

        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedDocuments([DataSourceRequest] DataSourceRequest request, Guid personId)
        {
            // Documents related to the person are loaded first and mapped to DocumentVM.
            var docs = await this.apiContext.Documents.GetAllRelatedToPerson(personId);

            var result = this.mapper.Map<List<DocumentVM>>(docs);

            // One file-resource request is awaited per document, one after another, so the
            // response time grows with the number of documents.
            foreach (var doc in result)
            {
                doc.FileAttachments = (await this.apiContext.FileResources.GetAllAsync(doc.Id))
                .Select(this.mapper.Map<FileResourceVM>)
                .ToList();
                doc.FileAttachments.ForEach(x =>
                {
                    // UrlEncode turns the file name into a form usable in a download link, for
                    // example a space becomes '+'.
                    x.EncodedName = System.Web.HttpUtility.UrlEncode(x.Name);
                });
            }

            return Json(result.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedDocumentMiniBlockDataList([DataSourceRequest] DataSourceRequest request, Guid personId)
        {
            // The API returns all mini-block data for the person; ordering and paging happen here.
            var result = await this.apiContext.Documents.GetDocumentMiniBlockDataListForPerson(personId);

            // Newest DateOfWriting first, so the first page shows the most recent documents.
            result = result.OrderByDescending(x => x.DateOfWriting).ToList();
            var documentDtos = result.Select(x => new DocumentMiniBlockVM(x)).ToList();
            return Json(documentDtos.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedAttachments([DataSourceRequest] DataSourceRequest request, Guid personId)
        {
            // Attachments linked directly to the person, mapped to FileResourceVM.
            var attachments = (await this.apiContext.FileResources.GetAllForPersonAsync(personId))
                .Select(this.mapper.Map<FileResourceVM>)
                .ToList();
            attachments.ForEach(x =>
            {
                // Same encoding as in AllRelatedDocuments, so links are built the same way in both
                // lists.
                x.EncodedName = System.Web.HttpUtility.UrlEncode(x.Name);
            });

            return Json(attachments.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<List<PersonVM>> GetAllIssueAssignable()
        {
            // Same source as AllIssueAssignable but unsorted and unpaged, returned as a plain
            // list.
            var personDtos = await this.apiContext.Persons.GetAllWithPermissionCode(PermissionCode.IssueAssignablePerson);
            return this.mapper.Map<List<PersonVM>>(personDtos);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<List<PersonVM>> GetAllAgents()
        {
            // Agents are mapped to PersonVM without any filtering.
            var personDtos = await this.apiContext.Persons.GetAllAgents();
            return this.mapper.Map<List<PersonVM>>(personDtos);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> Create(bool addNewConfigurationItemOfPersonType = false, Guid? organizationId = null)
        {
            // The form is built from the default Person form's attributes and all dictionary
            // definitions, the same inputs Edit uses.
            var personFormAttributes = await this.apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Person);
            var dictDefinitions = this.mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // organizationId is kept on the model as well as preselected below, so it survives the
            // post back.
            var model = new PersonFormVM(personFormAttributes, dictDefinitions, this.mapper, this.User.GetDralaDexId().Value)
            {
                AddNewConfigurationItemOfPersonType = addNewConfigurationItemOfPersonType,
                OrganizationId = organizationId,

            };

            // default organization
            var orgAttribute = model.Attributes.FirstOrDefault(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.PersonOrganizationPerson);

            // The organization is preselected only when an id is passed and the form contains the
            // organization-person attribute.
            if (organizationId != null && orgAttribute != null)
            {
                orgAttribute.DictionaryValueId = organizationId;
            }

            // default language
            var languageAttribute = model.Attributes.FirstOrDefault(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.PersonLanguage);
            // The localization section is read even when the form has no language attribute.
            var configuration = await apiContext.Configuration.GetSection<LocalizationConfigurationDto>("localization");
            if (languageAttribute != null)
            {
                // The language enum is stored as its integer in NumericValue, the field the
                // language attribute uses.
                languageAttribute.NumericValue = (int)configuration.AppDefaultLanguage;
            }

            // Labels are translated after all defaults are set and before rendering.
            await model.Translate(translationService);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> Create(PersonFormVM model)
        {
            //Fill possible attribute errors
            model.ApplyAttributeErrors(this.ModelState, this._sharedLocalizer);

            // Errors added by ApplyAttributeErrors make ModelState invalid, so the partial is
            // re-rendered without calling the API.
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {

                //Patch image upload
                var imageAttribute = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonPhoto);
                if (imageAttribute != null)
                {
                    // The uploaded image's id is copied into IdValue, so the photo attribute is
                    // sent by id with the other values.
                    imageAttribute.IdValue = imageAttribute?.ImageUpload.ImageId;
                }

                // The base command comes from the model; the attribute list is then replaced by
                // the mapped form values, and system attribute values are appended.
                var cmd = model.GetCreatePersonCommand();
                cmd.AttributeValueList = model.MappAttributes(this.mapper);
                // System values use definitions outside the person form, so they must be appended
                // after MappAttributes, which replaces the list.
                cmd.AttributeValueList.AddRange(model.GetSystemAttributeValues(await GetPersonSystemAttributeDefinitions()));
                var loginAttribute = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonUserLogin);

                if (loginAttribute != null && !string.IsNullOrEmpty(loginAttribute.StringValue))
                {
                    // The login dialog's JSON is turned into the command's UserLogin; an empty
                    // string leaves UserLogin unset.
                    cmd.UserLogin = JsonConvert.DeserializeObject<UserLoginForManipulationDto>(loginAttribute.StringValue);
                }
                var organizationAttribute = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonOrganizationPerson);

                if (organizationAttribute != null && !string.IsNullOrEmpty(organizationAttribute.StringValue))
                {
                    var organizationPersonDtoOfPerson = JsonConvert.DeserializeObject<OrganizationPersonDto>(organizationAttribute.StringValue);
                    // A serialized organization-person with the default OrganizationId counts as
                    // no selection and sets OrganizationPerson to null; otherwise it is mapped to
                    // the manipulation DTO.
                    cmd.OrganizationPerson = organizationPersonDtoOfPerson.OrganizationId != default ? this.mapper.Map<OrganizationPersonForManipulationDto>(organizationPersonDtoOfPerson) : null;
                }

                var response = await this.apiContext.Persons.CreateAsync(cmd);
                // A 422 carries business validation errors; its first message, or an empty string,
                // is spread over the attribute fields and the form is shown again.
                if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Person, this.ModelState, this._sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedCreatePartial(model);
                }
                // Any other status is treated as success, and the new person's id is returned for
                // the client to use.
                return Json(new { succeeded = true, id = response.Content.Id });
            }
            catch (Exception e)
            {
                // Any exception during building or sending becomes a model-level error shown on
                // the re-rendered form.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        // VIP is seeded under HelpDesk, employment start under PersonEmployment, both outside the person form's set.
        private async Task<List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto>> GetPersonSystemAttributeDefinitions()
        {
            // The spread operators join the HelpDesk Person definitions and then the Structures
            // PersonEmployment definitions into one list.
            return [.. await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, Pelbefen.Shared.Common.BusinessObjectType.Person), .. await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.Structures, Pelbefen.Shared.Common.BusinessObjectType.PersonEmployment)];
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Attribute values, deputies, contacts, login and organization-person data are loaded
            // so the form can show every section of the person.
            var person = await this.apiContext.Persons
                .WithAttributeValues()
                .WithDeputyManagers()
                .WithContacts()
                .WithUserLogin()
                .WithOrganizationPerson()
                .GetAsync(id);
            var personFormAttributes = await this.apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Person);
            var dictDefinitions = this.mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // This overload receives the loaded person, so its attribute values fill the form.
            var model = new PersonFormVM(personFormAttributes, person, dictDefinitions, mapper, this.User.GetDralaDexId().Value);

            var opAttribute = model.Attributes.FirstOrDefault(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.PersonOrganizationPerson);

            // The organization-person attribute holds the ids of all of the person's
            // organization-person records, loaded separately; a null result leaves the list null.
            if (opAttribute != null)
            {
                var ops = await this.apiContext.OrganizationPersons.GetAllForPersonAsync(id);
                opAttribute.IdValueList = ops?.Select(x => x.Id).ToList();
            }
            // Translated last, after every value is in place.
            await model.Translate(translationService);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
        public async Task<IActionResult> Edit(PersonFormVM model)
        {
            //Fill possible attribute errors
            model.ApplyAttributeErrors(this.ModelState, this._sharedLocalizer);

            // The same two validation stages as Create, but Edit uses its own partial renderer.
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                // Guarantees a list even when the form posted no deputies, so the update command
                // never gets null.
                model.DeputyManagerIds ??= new List<Guid>();

                //Patch image upload
                var imageAttribute = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonPhoto);
                if (imageAttribute != null)
                {
                    imageAttribute.IdValue = imageAttribute?.ImageUpload.ImageId;
                }

                // The same command assembly as Create, but without the login and
                // organization-person deserialization.
                var cmd = model.GetUpdatePersonCommand();
                cmd.AttributeValueList = model.MappAttributes(this.mapper);
                cmd.AttributeValueList.AddRange(model.GetSystemAttributeValues(await GetPersonSystemAttributeDefinitions()));


                // PersonId must be set on the posted model; the update targets that id.
                var response = await this.apiContext.Persons.UpdateAsync(cmd, model.PersonId.Value);
                if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Person, this.ModelState, this._sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedEditPartial(model);
                }

            }catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // Reached only when the try block returned nothing, meaning the update succeeded.
            return Json(new { succeeded = true });
        }

        [AuthorizePolice(PermissionCode.AccessToConfigurationItemDetails)]
        public async Task<IActionResult> Details(
            Guid id,
            Guid? contactId = null,
            Guid? assetViewDefinitionId = null,
            Guid? assetHistoricallyViewDefinitionId = null,
            Guid? accessPermissionsViewDefinitionId = null,
            Guid? protocolViewDefinitionId = null,
            Guid? issueViewDefinitionId = null
)
        {
            // When no id is given but a contact id is, the person is resolved from the contact
            // first.
            if (id == default && contactId != null)
            {
                id = (await this.apiContext.Persons.GetFirstPersonIdByContactId(contactId.Value)).Value;
            }
            // Identities, deputies and attribute values are loaded for the header, the deputy list
            // and the attribute panel.
            var personDto = await this.apiContext.Persons
                .WithUserIdentity()
                .WithDeputyManagers()
                .WithAttributeValues()
                .GetAsync(id);

            var person = this.mapper.Map<Pelbefen.Web.Console.Models.Core.Person.PersonVM>(personDto);

            var uniqueAttributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(Shared.Common.MHModule.Structures, Pelbefen.Shared.Common.BusinessObjectType.Person);
            // Unlike All, values are keyed by the definition's translated label; a null
            // AttributeValues leaves the dictionary empty.
            person.Values = new Dictionary<string, PersonAttributeValueVM>();
            foreach (var pair in personDto.AttributeValues?.Select(x => new KeyValuePair<string, PersonAttributeValueVM>(uniqueAttributes.FirstOrDefault(a => a.Id == x.AttributeId)?.LabelTranslated, new PersonAttributeValueVM(x))) ?? []) person.Values.Add(pair.Key, pair.Value);

            var contacts = this.mapper.Map<List<ContactVM>>(await this.apiContext.Contacts.GetAllForPersonAsync(id));
            // Logins come with their default identity and role ids; role names are filled in from
            // the full role list below.
            var logins = this.mapper.Map<List<UserLoginWithConditionalGroupsVM>>(await this.apiContext.UserLogins.WithDefaultUserIdentity().WithRoles().GetAllForPersonAsync(id));
            // All organization-person records, each with its organization, both structures,
            // manager, manager group and person.
            var organizations = this.mapper.Map<List<OrganizationPersonVM>>(await this.apiContext.OrganizationPersons.WithOrganization().WithOrganizationalStructure().WithManager().WithLocationStructure().WithPerson().WithManagerGroup().GetAllForPersonAsync(id));

            // The full role list is fetched once and reused for every login.
            var roles = await this.apiContext.Roles.GetAllAsync();
            logins.ForEach(x =>
            {
                // Role ids become names, so roles named R1 and R2 give "R1,R2"; a login without
                // roles gets an empty string.
                x.RolesFormatted = x.Roles?.Any() == true
                    ? String.Join(",", roles.Where(r => x.Roles.Contains(r.Id)).Select(a => a.Name))
                    : string.Empty;
                // The same matching, kept as objects for the view; a null Roles gives an empty
                // list.
                x.AssignedRoles = roles
                    .Where(r => x.Roles?.Contains(r.Id) ?? false)
                    .Select(r => new UserLoginRoleVM(r.Id, r.Name))
                    .ToList();
            });
            // Roles inherited through the person's user groups are computed once.
            var userGroups = this.mapper.Map<List<UserGroupVM>>(await this.apiContext.UserGroupClient.WithDefaultRole().GetAllForUserAsync(person.Id.Value));
            var groupRoles = UserLoginWithConditionalGroupsVM.BuildGroupRoles(userGroups);
            // Every login gets the same group roles list.
            logins.ForEach(x => x.GroupRoles = groupRoles);

            if (person.UserIdentity != null)
            {
                // One request per identity; discovered conditional groups go to the login whose
                // DefaultUserIdentityId matches. Groups for identities with no matching login are
                // not shown.
                foreach (var identity in person.UserIdentity)
                {
                    var discoveredConditionalGroups =
                        await this.apiContext.UserConditionalGroupClient.GetAllForUserIdentityAsync(identity.Id.Value);
                    var groupDtos = this.mapper.Map<List<UserConditionalGroupVM>>(discoveredConditionalGroups);
                    var log = logins.FirstOrDefault(x => x.DefaultUserIdentityId == identity.Id);
                    if (log != null)
                    {
                        log.ConditionalGroups = groupDtos;
                    }
                }
            }

            // The asset grid is scoped to this person; agent status comes from the current user.
            var assetGrid = new AssetGridVM(agent: User.IsAgent(), key: "GridPersonAsset", personId: id);
            var assetsHistoryGrid = new AssetFullHistoryGridVM(id);
            // The CMDB asset definitions are loaded once and shared by the asset grid and the
            // asset history grid.
            var attributes = await this.apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, Pelbefen.Shared.Common.BusinessObjectType.Asset);
            await assetGrid.Initialize(this.apiContext, attributes, this.mapper.Map<List<CIRelationTypeVM>>(await this.apiContext.CIRelationTypes.GetAllAsync()), reportId: null, localizer: this.sharedLocalizer, assetLocalizer: assetLocalizer, mapper: mapper, translationService: translationService);
            await assetsHistoryGrid.Initialize(this.apiContext, attributes, this._sharedLocalizer);
            // Deferred, so the grid loads its data later; edit, delete and disable are all gated
            // by the single full-access permission.
            var accessPermissionsGrid = new AccessPermissionsGridVM(id) { Deffered = true };
            accessPermissionsGrid.CrudEditEnabled = this.User.HasPermission(PermissionCode.FullAccessToAccessesAndPermissions);
            accessPermissionsGrid.CrudDeleteEnabled = this.User.HasPermission(PermissionCode.FullAccessToAccessesAndPermissions);
            accessPermissionsGrid.CrudDisableEnabled = this.User.HasPermission(PermissionCode.FullAccessToAccessesAndPermissions);
            await accessPermissionsGrid.Initialize(this.apiContext, translationService);
            // The Jira display name is looked up only for linked persons; a missing response
            // leaves it null.
            if (!string.IsNullOrEmpty(person.JiraUserId))
            {
                var jiraUser = await this.apiContext.Jira.GetUserAsync(person.JiraUserId);
                person.JiraUserFullName = jiraUser?.Content?.DisplayName;
            }

            var dirDetails = new PersonDetailsVM
            {
                Person = person,
                UserGroups = userGroups,
                Contacts = contacts,
                Logins = logins,
                Organizations = organizations,
                Deputies = this.mapper.Map<List<PersonVM>>(personDto.DeputyManagers?.Where(x => x.Deputy != null).Select(x => x.Deputy) ?? []),
                AssetGrid = assetGrid,
                AssetsHistoryGrid = assetsHistoryGrid,
                ProtocolsGrid = new PersonProtocolGridVM(id),
                AccessPermissionsGrid = accessPermissionsGrid,
                IssuesGrid = new PersonIssueGridVM(id)

            };

            // The issue grid must be initialized before its report is applied below.
            await dirDetails.IssuesGrid.Initialize(this.apiContext, this.translationService);
            // Each grid applies its own requested view definition; the protocol grid always gets
            // its default.
            await this.InitializedGridReport(dirDetails.AssetGrid, assetViewDefinitionId);
            await this.InitializedGridReport(dirDetails.AssetsHistoryGrid, assetHistoricallyViewDefinitionId);
            await this.InitializedGridReport(dirDetails.AccessPermissionsGrid, accessPermissionsViewDefinitionId);
            await this.InitializedGridReport(dirDetails.ProtocolsGrid);
            await this.InitializedGridReport(dirDetails.IssuesGrid, issueViewDefinitionId);
            return View(dirDetails);
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> GetUserIdentities(Guid id, [DataSourceRequest] DataSourceRequest request)
        {
            // Identities are loaded with their person and mapped; Kendo then pages them in memory.
            var identities = this.mapper.Map<List<UserIdentityVM>>(await this.apiContext.UserIdentities.WithPerson().GetAllForPersonAsync(id));

            return Json(identities.ToDataSourceResult(request));
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToAccessesAndPermissions)]
        public async Task<JsonResult> GetUserLogins(Guid id, [DataSourceRequest] DataSourceRequest request)
        {
            // Logins come with their default identity; Kendo pages them in memory.
            var logins = this.mapper.Map<List<UserLoginVM>>(await this.apiContext.UserLogins.WithDefaultUserIdentity().GetAllForPersonAsync(id));
            return Json(logins.ToDataSourceResult(request));
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToLogoutPerson)]
        public async Task<IActionResult> ForceLogout([FromBody] List<Guid> personIds)
        {
            // The posted ids go as one command, so all selected users are handled in a single
            // request.
            PersonForceLogoutCommand command = new()
            {
                PersonIds = personIds,
            };
            var isSuccess = await this.apiContext.Persons.ForceLogout(command);
            // A false result returns 400 without a notification; on success the notice is queued
            // and the response is 204 with no body.
            if (isSuccess is false)
            {
                return BadRequest();
            }

            await this.Notify(_localizer["Selected users will be logged out"], messageLevel: ResultMessageLevel.Success);
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveConfigurationItem)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Anything other than 204 from the API, including other success codes, becomes a 400.
            var response = await this.apiContext.Persons.RemoveAsync(id);
            if(response.StatusCode is not HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [MarkedAsSecured("Assets have data access levels applied")]
        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToPerson)]
        public IActionResult AssignAsset(Guid personId)
        {
            // The localizer is passed so the model can build its localized type options.
            var model = new SelectPersonChildAssetVM(this._localizer) { PersonId = personId };
            return PartialView("AssignAsset", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignAssetToPerson)]
        public async Task<IActionResult> AssignAsset(SelectPersonChildAssetVM model)
        {

            if (!ModelState.IsValid)
            {
                // Type options are rebuilt before rendering, because they are not posted back with
                // the form.
                model.UpdateTypes(_localizer);
                // The view is rendered to a string and returned in JSON, so the dialog can replace
                // its content.
                var resultState = await this.RenderViewAsync("AssignAsset", model, true);
                return Json(new { succeeded = false, resultState });
            }

            try
            {
                // Each asset is assigned with its own call; an exception partway through returns
                // the error while assets assigned before it stay assigned.
                foreach (var assetId in model.AssetIds)
                {
                    var newRelation = new AssignPersonToAssetCommand
                    {
                        Id = assetId,
                        PersonId = model.PersonId,
                        Type = model.Type
                    };
                    var response = await this.apiContext.Assets.AssignPerson(newRelation);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var resultState = await this.RenderViewAsync("AssignAsset", model, true);
                return Json(new { succeeded = false, resultState });
            }

            // The ids and the type as an int are echoed, so the client can update its lists
            // without reloading.
            return Json(new { succeeded = true, assetIds = model.AssetIds, type = (int)model.Type });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public IActionResult AssignDocuments(Guid personId)
        {
            // Only the person id is prefilled; the user picks the documents in the dialog.
            var model = new SelectPersonChildDocumentsVM
            {
                PersonId = personId
            };
            return PartialView("AssignDocuments", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> AssignDocuments(SelectPersonChildDocumentsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("AssignDocuments", model);
            try
            {
                // All selected documents go in one command; PersonId must be present.
                var cmd = new AssignDocumentsToPersonCommand
                {
                    DocumentIds = model.DocumentIds,
                    PersonId = model.PersonId.Value
                };
                var response = await this.apiContext.Persons.AssignDocuments(cmd);
                // Errors from the API response are put into ModelState, so the second validity
                // check catches failures reported by the API.
                this.ApplyModelErrors(response);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedPartial("AssignDocuments", model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("AssignDocuments", model);
            }

            return Json(new { succeeded = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public IActionResult AssignAttachments(Guid personId)
        {
            // The model gets the current user's GetDralaDexId value.
            var model = new SelectPersonChildFileAttachmentsVM(this.User.GetDralaDexId().Value)
            {
                PersonId = personId
            };
            return PartialView("AssignAttachments", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> AssignAttachments(SelectPersonChildFileAttachmentsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("AssignAttachments", model);
            try
            {
                // All selected file resources go in one command.
                var cmd = new Pelbefen.Web.DTO.Core.Person.Commands.AssignAttachmentsToPersonCommand
                {
                    PersonId = model.PersonId,
                    FileAttachmentIds = model.FileResourceIds
                };

                var response = await this.apiContext.Persons.AssignAttachments(cmd);
                // As in AssignDocuments, API-side errors reach the client through ModelState.
                this.ApplyModelErrors(response);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedPartial("AssignAttachments", model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("AssignAttachments", model);
            }

            return Json(new { succeeded = true });
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> Select(Guid? viewDefinitionId, Guid? reporterOrganizationId = null)
        {
            // The "SelectionGrid" key and the reporter organization scope are set up front; the
            // two false flags are passed as they are.
            var grid = new PersonSelectGridVM("SelectionGrid", false, false, reporterOrganizationId);
            await grid.Initialize(this.apiContext, this.User);
            // A missing view definition is replaced by an empty one, so the grid always has a
            // definition object.
            grid.SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new();
            // An explicit view id is kept as selected; without one, InitializedGridReport chooses
            // the grid's report.
            if (viewDefinitionId != null)
            {
                grid.SelectedViewDefinitionId = viewDefinitionId;
            }
            else
                await InitializedGridReport(grid, viewDefinitionId);

            // Column visibility is updated after the view definition is known.
            grid.UpdateColumnVisibility();
            // When no id was passed, the model uses whatever definition the grid ended up with.
            var model = new SelectItemsFormVM { Grid = grid, ViewDefinitionId = viewDefinitionId != null ? viewDefinitionId : grid?.SelectedViewDefinitionId };
            return base.PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            if (!ModelState.IsValid)
            {

                // The grid is rebuilt for re-rendering; the reporter organization scope from the
                // GET is not carried over.
                var grid = new PersonSelectGridVM("SelectionGrid"); await grid.Initialize(this.apiContext, this.User);
                grid.UpdateColumnVisibility();
                grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new();
                model.Grid = grid;

                return await JsonNotSucceedPartial("Select", model);
            }

            // Only the selected person ids are returned; the caller decides what to do with them.
            return Json(new { succeeded = true, personIds = model.SelectedItems });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditOrganizationalStructureItem)]
        public async Task<IActionResult> AssignOrganizationalStructure(List<Guid> persons, Guid organizationalStructureId)
        {
            // An empty structure id is rejected before any call is made.
            if (System.Guid.Empty.Equals(organizationalStructureId))
                return this.JsonNotSucced();

            // One API call per person, awaited in turn; an empty persons list makes no calls and
            // still reports success.
            foreach (var personId in persons)
            {
                var cmd = new AssignOrganizationalStructureToPersonCommand
                {
                    Id = personId,
                    OrganizationalStructureId = organizationalStructureId
                };
                var response = await this.apiContext.Persons.AssignOrganizationalStructure(cmd);
            }

            return this.JsonSucced();
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditLocationStructureItem)]
        public async Task<IActionResult> AssignLocationStructure(List<Guid> persons, Guid locationStructureId)
        {
            // Same rule as for organizational structures: Guid.Empty is rejected before any call.
            if (System.Guid.Empty.Equals(locationStructureId))
                return this.JsonNotSucced();

            // One call per person, in the same order as posted.
            foreach (var personId in persons)
            {
                var cmd = new AssignLocationStructureToPersonCommand
                {
                    Id = personId,
                    LocationStructureId = locationStructureId
                };
                var response = await this.apiContext.Persons.AssignLocationStructure(cmd);
            }

            return this.JsonSucced();
        }

        [HttpGet]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        public async Task<IActionResult> GetOrganizationalStructureId(Guid personId)
        {
            // Serialized as JSON, so a person without a structure gives null.
            Guid? response = await this.apiContext.Persons.GetOrganizationalStructureId(personId);

            return this.Json(response);
        }

        [HttpGet]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        public async Task<IActionResult> GetLocationStructureId(Guid personId)
        {
            // Same pattern as the organizational structure lookup; null when nothing is assigned.
            Guid? response = await this.apiContext.Persons.GetLocationStructureId(personId);

            return this.Json(response);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        [HttpGet]
        public async Task<IActionResult> GetLocation(Guid personId)
        {
            // Passed through from the API without mapping.
            var locations = await this.apiContext.Persons.GetLocation(personId);
            return Json(locations);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        [HttpGet]
        public async Task<IActionResult> GetCostCenter(Guid personId)
        {
            // Passed through from the API without mapping.
            var costCenter = await this.apiContext.Persons.GetCostCenter(personId);
            return Json(costCenter);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        [HttpGet]
        public async Task<IActionResult> GetEmail(Guid personId)
        {
            var contacts = await this.apiContext.Contacts.GetAllForPersonAsync(personId);
            // Only contacts with an email address are joined, so three contacts where one has no
            // address give the other two addresses separated by a comma; no emails give an empty
            // string.
            return Json(string.Join(",", contacts.Where(x => !String.IsNullOrEmpty(x.EmailAddress)).Select(x => x.EmailAddress)));
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveConfigurationItem)]
        public async Task<IActionResult> RemoveFileAttachmentAssignment(Guid personId, Guid fileId)
        {            
            // The call returns a status code; only 204 counts as success.
            var isSuccess = await this.apiContext.Persons.RemoveAttachmentAssignment(personId, fileId);
            if (isSuccess is not HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveConfigurationItem)]
        public async Task<IActionResult> RemoveProtocolAssignment(Guid protocolId)
        {
            // The protocol is removed by its own id; no person id is needed.
            var isSuccess = await this.apiContext.ProtocolClient.RemoveProtocol(protocolId);
            if (isSuccess.StatusCode is not HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [HttpGet]
        [AuthorizePolice(PermissionCode.PossibilityToDownloadIssueRelatedAttachment)]
        public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
        {
            // The file resource is loaded by id and streamed by the base class under the given
            // name.
            var file = await apiContext.FileResources.GetAsync(id);
            return await this.DownloadFile(file, name);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> CreateNewUserLogin(string? serializedLogin)
        {
            // Starts empty for a new login; a serialized login from the person form reopens it for
            // editing.
            var model = new UserLoginVM();
            if (!string.IsNullOrEmpty(serializedLogin))
            {
                // The same JSON this dialog's POST returns, so an edited login round-trips through
                // the client.
                model = JsonConvert.DeserializeObject<UserLoginVM>(serializedLogin);
            }
            // Set after deserialization so posted JSON cannot change which partial view is used.
            model.ContentPartialViewName = "UserLogins/UserLoginView";
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> CreateNewUserLogin(UserLoginVM model)
        {
            model.ContentPartialViewName = "UserLogins/UserLoginView";

            // The API checks the password against its rules, honouring the auto-generate flag,
            // before ModelState is read.
            var validation = await this.apiContext.UserLogins.CheckIsValidPassword(model.Password, model.IsPasswordAutomaticallyGenerated);

            if (validation != null && !validation.IsSuccess && validation.Metadata != null)
            {
                // Each API message is attached to its field, so errors appear next to the matching
                // input.
                foreach (var message in validation.Metadata?.Messages)
                {
                    this.ModelState.AddModelError(message.Field, message.Message);
                }
            }

            if (!ModelState.IsValid)
            {
                var resultState = await this.RenderViewAsync("CreateNewUserLogin", model, true);
                return Json(new { succeeded = false, resultState });
            }

            var roles = await this.apiContext.Roles.GetAllAsync();
            // Selected role ids become names, so ids for roles R1 and R2 give "R1,R2".
            model.RolesFormatted = string.Join(",", roles.Where(x => model.Roles.Contains(x.Id)).Select(x => x.Name).ToList());
            var viewAsString = await this.RenderViewAsync("CreateNewUserLogin", model, true);
            // The rendered view, the JSON string and the model are all returned; the client keeps
            // the JSON with the person form until the person is saved.
            return Json(new { succeeded = true, viewAsString, serializedLogin = JsonConvert.SerializeObject(model), dto = model });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> CreateNewOrganizationPerson(string? serializedOrganizationPerson)
        {

            var dto = new OrganizationPersonDto();
            if (!string.IsNullOrEmpty(serializedOrganizationPerson))
            {
                // Reopens an organization-person held by the client for editing; otherwise a blank
                // DTO is used.
                dto = JsonConvert.DeserializeObject<OrganizationPersonDto>(serializedOrganizationPerson);
            }
            var opFormAttributes = await this.apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.OrganizationPerson);
            var dictDefinitions = this.mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());
            // Built from the default OrganizationPerson form and the dictionary definitions, like
            // the person form.
            var model = new OrganizationPersonFormVM(opFormAttributes, dto, dictDefinitions, mapper);

            await model.Translate(translationService);
            model.ContentPartialViewName = "OrganizationPerson/EditableOrganizationPersonView";

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> CreateNewOrganizationPerson(OrganizationPersonFormVM model)
        {
            model.ContentPartialViewName = "OrganizationPerson/EditableOrganizationPersonView";
            if (!ModelState.IsValid)
            {
                var resultState = await this.RenderViewAsync("CreateNewOrganizationPerson", model, true);
                return Json(new { succeeded = false, resultState });
            }
            // Nothing is saved here; the DTO is completed only so the client can show and hold it.
            var dto = model.GetOrganizationPersonDto();
            // Only the organization's name is copied, giving the client display text without the
            // full object.
            var org = await this.apiContext.Organizations.GetAsync(dto.OrganizationId);
            dto.Organization = new OrganizationDto() { Name = org.Name };
            if (dto.LocationStructureId.HasValue)
            {
                // The location path is looked up only when a location structure was chosen.
                var ls = await this.apiContext.LocationStructures.GetAsync(dto.LocationStructureId.GetValueOrDefault());
                dto.LocationStructure = new LocationStructureDto() { FullPathName = ls.FullPathName };
            }
            if (dto.OrganizationalStructureId.HasValue)
            {
                // The organizational path is looked up only when a structure was chosen.
                var orgs = await this.apiContext.OrganizationalStructures.GetAsync(dto.OrganizationalStructureId.GetValueOrDefault());
                dto.OrganizationalStructure = new OrganizationalStructureDto() { FullPathName = orgs.FullPathName };
            }
            // Each submission gets a fresh Guid, so the client can tell new rows apart before any
            // is saved.
            dto.Id = Guid.NewGuid();
            return Json(new { succeeded = true, serializedOp = JsonConvert.SerializeObject(dto), dto });
        }

        /// <summary>
        /// Gets a view of the protocols of the current authenticated user. 
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToPersonProtocols)]
        public async Task<IActionResult> Protocols(Guid? viewDefinitionId = null)
        {
            // The grid is built without a person id and passed straight to GridResult with the
            // optional view definition.
            var grid = new UserPortalPersonProtocolGridVM();

            return await GridResult(grid, viewDefinitionId);
        }
    }
}
