/*
 * Serves the organization pages of the web console: Kendo grid and list feeds, create and edit
 * forms built from configurable attributes, a details page with sub-grids, and actions that attach
 * or detach cost centers, SLA contracts and persons. Actions call the API through ApiContext or
 * OrganizationsClient, map DTOs to view models with the base controller's AutoMapper instance, and
 * answer with DataSourceResult JSON, a partial view, or JSON with a succeed flag and re-rendered
 * html. Forms go in steps: GET drops attributes the API reports as hidden, AttributesVisibility
 * re-renders them when the visible set changes, and POST sends a command, turning
 * UnprocessableEntity into attribute errors.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationRelation.Commands;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using FormDefinitionType = Pelbefen.Shared.FormDefinitionType;
using System.Net;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The framework's Authorize attribute makes every action here require an authenticated user;
    /// the per-action AuthorizePolice and MarkedAs attributes are applied in addition to it.
    /// </summary>
    [Authorize]
    public class OrganizationsController : FileUploadController
    {
        /// <summary>
        /// Typed organizations client used for single-organization reads in Edit, Details and
        /// Structures, for the grid and list feeds, and for RemoveAsync.
        /// </summary>
        private readonly OrganizationsClient organizationsClient;
        private readonly OrganizationTypesClient organizationTypesClient;
        /// <summary>
        /// Aggregate of API clients (organizations, cost centers, documents, form attributes,
        /// dictionaries and more) that most actions go through; the same instance is also handed to
        /// the base controller.
        /// </summary>
        private readonly ApiContext apiContext;
        /// <summary>
        /// Resolves the texts of this controller's user notifications, such as the removal and
        /// synchronization messages.
        /// </summary>
        private readonly IStringLocalizer<OrganizationsController> localizer;
        /// <summary>
        /// Shared resource localizer handed to the form view model when it turns attribute checks
        /// and API validation failures into ModelState errors.
        /// </summary>
        private readonly IHtmlLocalizer<SharedResource> _sharedLocalizer;
        /// <summary>
        /// Translates form attributes through model.Translate just before a form is rendered, and
        /// initializes the issue grid on the details page.
        /// </summary>
        private readonly TranslationService translationService;

        /// <summary>
        /// ApiContext, NotificationService and IMapper go to FileUploadController; the mapper used
        /// throughout this class is the inherited one, while the clients and localizers are kept in
        /// this class's own fields.
        /// </summary>
        public OrganizationsController(
            ApiContext _apiContext,
            OrganizationsClient organizationsClient,
            OrganizationTypesClient organizationTypesClient,
            IHtmlLocalizer<SharedResource> sharedLocalizer,
            IStringLocalizer<OrganizationsController> _localizer,
            NotificationService notificationService,
            TranslationService translationService,
            IMapper mapper) : base(_apiContext, notificationService, mapper)
        {
            _sharedLocalizer = sharedLocalizer;
            this.organizationsClient = organizationsClient;
            this.organizationTypesClient = organizationTypesClient;
            this.apiContext = _apiContext;
            this.localizer = _localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The grid view model is initialized against the API and the current user first, then
            // GridResult renders it with the requested view definition, which may be null.
            OrganizationGridVM organizationGridVM = new OrganizationGridVM();
            await organizationGridVM.Initialize(apiContext, User);
            return await GridResult(organizationGridVM, viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)]
        public async Task<JsonResult> SynchronizeUsers(Guid adSynchronizationConfigurationId, Guid organizationUnitId)
        {
            // "Started" is sent before the call, and "Ok" is sent only after the synchronization
            // returns. The action returns false when the synchronization throws.
            await NotifyUser(User.GetId().ToString(), "Started");
            try 
            {
                await apiContext.Organizations.SynchronizeWithActiveDirectory(adSynchronizationConfigurationId, organizationUnitId);
                await NotifyUser(User.GetId().ToString(), "Ok");
            }
            catch (Exception e)
            {
                // The notification joins the localized text and the exception message with one
                // space; the action still completes normally with a JSON false rather than an
                // error status.
                await Notify(localizer["Unable to synchronize users."].Value + " " + e.Message, ResultMessageLevel.Danger);
                return Json(false);
            }

            return Json(true);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationList)]
        public async Task<JsonResult> All([DataSourceRequestAttribute] DataSourceRequest request,
        bool includeCostCenters = false,
        bool includeContacts = false,
        bool includeSLAContracts = false,
        bool includeOrganizationContractBillingRates = false,
        Guid? costCenterId = null,
        bool includeDisabled = false)
        {
            // Attribute values are requested unconditionally; the row mapping below reads
            // dto.AttributeValues for every organization.
            var query = apiContext.Organizations.WithAttributeValues();

            // Each With call is made on query without keeping its return value, so the same query
            // object is the one fetched below.
            if (includeCostCenters)
            {
                query.WithCostCenters();
            }
            if (includeContacts)
            {
                query.WithContacts();
            }
            if (includeSLAContracts)
            {
                query.WithSLAContracts();
            }
            if (includeOrganizationContractBillingRates)
            {
                query.WithOrganizationContractBillingRates();
            }

            // When a cost center id is given, the query is narrowed to organizations for that cost
            // center.
            if(costCenterId != null && costCenterId.HasValue)
            {
                query.ForCostCenter(costCenterId.Value);
            }

            // The two branches fetch differently: with includeDisabled the grid endpoint receives
            // the Kendo request converted to query parameters, otherwise GetAllAsync gets only the
            // HTTP request. Both add the organization type to the query first.
            var organizations = includeDisabled
                ? await query
                    .WithOrganizationType()
                    .GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams())
                : await query
                    .WithOrganizationType()
                    .GetAllAsync(Request);
            
            // Attributes of the default organization form; they decide which keys every row's
            // Values dictionary gets.
            List<Pelbefen.Web.DTO.Core.FormAttribute.FormAttributeDto> visibleAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Organization);

            // One attribute per name is kept, the first in form order, so the dictionary keys
            // below are unique; ToDictionary would throw on a repeated name. Example: two form
            // entries both named City keep only the first, and a value whose AttributeId matches
            // the dropped one finds no attribute below.
            List<AttributeDefinitionDto> uniqueAttributes = visibleAttributes
            .Select(c => c.Attribute) 
            .GroupBy(c => c.Name)  
            .Select(g => g.First())  
            .ToList();

            // The selector runs once per organization: AutoMapper builds the row, then the
            // matching DTO is looked up again by Id in the response content to read its raw
            // attribute values.
            var dataSourceResult = organizations.ToDataSourceResult<OrganizationDto, OrganizationVM>(o =>
            {
                var model = mapper.Map<OrganizationVM>(o);
                // First throws when no content item has the mapped Id, so the mapping has to carry
                // Id over unchanged.
                var dto = organizations.Content.First(c => c.Id == model.Id);
                // Every unique attribute name starts with an empty value object, so each row
                // exposes the same keys even when the organization has no value for some of them.
                model.Values = uniqueAttributes.ToDictionary(
                    k => k.Name,
                    v => new OrganizationAttributeValueVM()
                );
                foreach (var val in dto.AttributeValues)
                {
                    // The resolved attribute is written back onto the DTO value; a value whose
                    // attribute is not among the unique form attributes gets null and is skipped.
                    val.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == val.AttributeId);
                    if (val.Attribute?.Name != null)
                    {
                        // Only names made solely of letters or digits get a filled value; a name
                        // such as "Tax ID" or "e-mail" keeps its empty placeholder.
                        if (val.Attribute.Name.All(char.IsLetterOrDigit))
                        {
                            model.Values[val.Attribute.Name] = new OrganizationAttributeValueVM(val);
                        }
                    }
                }
                return model;
            });

            return Json(dataSourceResult);
        }

        public async Task<JsonResult> AllForGrid([DataSourceRequestAttribute] DataSourceRequest request, Guid? costCenterId = null, bool includeDisabled = false, Guid? viewDefinitionId = null)
        {
            // Request is handed to the client together with the cost center, disabled flag and
            // view definition; each returned DTO becomes an OrganizationGridInlineVM.
            var organizations = await organizationsClient.GetAllForGridAsync(Request, costCenterId, includeDisabled, viewDefinitionId);
            var dataSourceResult = organizations.ToDataSourceResult(dto => new OrganizationGridInlineVM(dto));
            return Json(dataSourceResult);
        }

        public async Task<JsonResult> AllForList([DataSourceRequestAttribute] DataSourceRequest request, Guid? organizationTypeCode = null, Guid? costCenterId = null)
        {
            // The second client argument is passed as null; organizationTypeCode and costCenterId
            // are forwarded unchanged and each DTO becomes an OrganizationListVM.
            ApiResponse<List<OrganizationListDto>> organizations = await organizationsClient.GetAllForListAsync(Request, null, organizationTypeCode, costCenterId);
            var dataSourceResult = organizations.ToDataSourceResult(dto => new OrganizationListVM(dto));
            return Json(dataSourceResult);
        }

        public async Task<JsonResult> AllSubcontractorsForList([DataSourceRequestAttribute] DataSourceRequest request)
        {
            // The subcontractor type id is looked up by its system code and fed to AllForList as
            // organizationTypeCode; .Value throws InvalidOperationException if the lookup returns
            // no id.
            var organizationTypeId = await apiContext.OrganizationTypes.GetOrganizationTypeIdBySystemCode(OrganizationTypeCode.Subcontractor);

            return await AllForList(request, organizationTypeCode: organizationTypeId.Value);
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.AccessToPreviewOrganizationList)]
        public async Task<IActionResult> ValueMapper(Guid[] values)
        {
            // A null or empty id array answers with an empty JSON array without calling the API.
            if (values == null || !values.Any())
            {
                return Json(new List<object> { });
            }

            // Builds a Kendo filter that matches Id against any of the given values, in URL form,
            // and sends it as the filter query parameter.
            string filter = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues("Id", values));

            // Only Content is returned, so the response metadata is dropped and the client gets a
            // plain list.
            var organizations = (await apiContext.Organizations.GetAllForListAsync(Request, new Dictionary<string, string> { { "filter", filter } })).Content;
            return Json(organizations);
        }

        /// <summary>
        /// Performs the same lookup as ValueMapper, without the MarkedAsSecured attribute.
        /// </summary>
        public async Task<IActionResult> ValueMapperForList(Guid[] values)
        {
            if (values == null || !values.Any())
            {
                return Json(new List<object> { });
            }

            string filter = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues("Id", values));

            var organizations = (await apiContext.Organizations.GetAllForListAsync(Request, new Dictionary<string, string> { { "filter", filter } })).Content;
            return Json(organizations);
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None, "AccessToPreviewOrganizationRelatedCostCenterList")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationSLAContractList)]
        public async Task<JsonResult> AllRelatedCCs([DataSourceRequestAttribute] DataSourceRequest request, Guid organizationId)
        {
            var mapper = this.mapper;
            // Linked cost centers are fetched in full, mapped and sorted by Name here;
            // ToDataSourceResult then pages, sorts and filters them in memory with the grid's
            // request.
            var costCenters = await apiContext.CostCenters.GetAllRelatedToOrganization(organizationId);

            var resultList = mapper.Map<List<CostCenterVM>>(costCenters).OrderBy(x => x.Name).ToList();
            return Json(resultList.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, PermissionCode.None, "AccessToPreviewOrganizationRelatedDocumentList")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationSLAContractList)]
        public async Task<JsonResult> AllRelatedSLAContracts([DataSourceRequestAttribute] DataSourceRequest request, Guid organizationId)
        {
            var mapper = this.mapper;
            // Documents related to the organization are mapped to DocumentVM, ordered by Name,
            // then shaped in memory by the grid request in the same way.
            var documents = await apiContext.Documents.GetAllRelatedToOrganization(organizationId);

            var resultList = mapper.Map<List<DocumentVM>>(documents).OrderBy(x => x.Name).ToList();
            return Json(resultList.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, PermissionCode.AccessToPreviewOrganizationCostCenterList)]
        public async Task<List<CostCenterVM>> GetAllCCsAvailableToAssign(Guid organizationId)
        {
            // Returns every cost center except those already linked to the organization, sorted by
            // name. Example: all = {A, B, C} and linked = {B} leaves {A, C}.
            var result = await apiContext.CostCenters.GetAllAsync();

            var ccsToBeRemoved = await apiContext.CostCenters.GetAllRelatedToOrganization(organizationId);
            // Removal matches by Id, so linked entries are dropped even though they are separate
            // objects from those in the full list.
            ccsToBeRemoved.ForEach(x => result.RemoveAll(y => y.Id == x.Id));

            result = result.OrderBy(x => x.Name).ToList();
            return mapper.Map<List<CostCenterVM>>(result);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddOrganization)]
        public async Task<IActionResult> Create(Guid? organizationTypeCode)
        {
            // The form starts from the default organization form's attributes together with the
            // cached dictionary definitions mapped to view models.
            var organizationFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Organization);
            var GroupListDefinition = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            // ImageUpload targets the Organizations container at medium size;
            // GetDralaDexId().Value throws if the user has no such id.
            var model = new OrganizationFormVM(organizationFormAttributes, GroupListDefinition, mapper)
            {
                ImageUpload = new ImageUploadVM("Organizations", User.GetDralaDexId().Value, ImageContainerSize.Medium)
            };
            // The first organization form definition is used; FirstOrDefault().Id throws
            // NullReferenceException when none exists.
            var formDefinitionId = (await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Organization)).FirstOrDefault().Id;
            var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            // Visibility is evaluated with Guid.Empty as the organization type and the form's
            // initial attribute values.
            var visibleAttributesResult = await apiContext.FormAttributeClient.GetAllVisibleAttributeForOrganization(formDefinitionId, Guid.Empty, attributeDtos);
            List<FormAttributeDto> visibleAttributes = visibleAttributesResult.Content;
            // Attributes the API did not return as visible are removed, matched by attribute Id;
            // e.g. form attributes {Name, NIP, Notes} with visible {Name, NIP} leave Notes out.
            model.Attributes.RemoveAll(a => !visibleAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));


            if (organizationTypeCode != null)
            {
                // A system code is converted to the type's id, so the model carries that type's id
                // when the form opens.
                model.OrganizationTypeId = await apiContext.OrganizationTypes.GetOrganizationTypeIdBySystemCode(organizationTypeCode.Value);
            }
            // Attribute texts are translated after the visible set is final.
            await model.Translate(translationService);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddOrganization)]
        public async Task<ActionResult> Create(OrganizationFormVM model)
        {
            // Attribute-level checks are added to ModelState before IsValid is read, so they block
            // the create just as binding errors do.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // OrganizationTypeId!.Value throws when no type was posted; the command carries
                // the uploaded logo id and the attributes converted by MappAttributes.
                var organizationCreateCommand = new CreateOrganizationCommand
                {
                    OrganizationTypeId = model.OrganizationTypeId!.Value,
                    LogoFileResourceId = model.ImageUpload.ImageId,
                    Disabled = model.Disabled,
                    MemberEmailMask = model.MemberEmailMask,
                    AttributeValueList = model.MappAttributes(mapper)
                };

                var result = await apiContext.Organizations.CreateAsync(organizationCreateCommand);
                // Only UnprocessableEntity is treated as a business validation failure: its first
                // message, or an empty string, is applied to the attributes. Any other response
                // goes on to read result.Content.Id.
                if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Organization, ModelState, _sharedLocalizer,
                        result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedCreatePartial(model);
                }

                var guid = result.Content.Id;

                // The client receives succeed true and the new organization's id as localId.
                return Json(new { succeed = true, localId = guid });
            }
            catch (Exception e)
            {
                // Exceptions become a model-level error and the create partial is rendered again
                // with the submitted values.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        [AuthorizePolice(PermissionCode.FullAccessToOrganizationDetailsActions)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // The organization is loaded with attribute values, type, SLA contracts, contacts and
            // cost centers before the form view model is built from it.
            var organization = await organizationsClient.WithAttributeValues().WithOrganizationType().WithSLAContracts().WithContacts().WithCostCenters().GetAsync(id);

            var organizationFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Organization);
            var GroupListDefinition = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var model = new OrganizationFormVM(organizationFormAttributes, organization, GroupListDefinition, mapper)
            {
                ImageUpload = new ImageUploadVM(organization.LogoFileResourceId, "Organizations", User.GetDralaDexId().Value, ImageContainerSize.Medium, "")
            };
            var formDefinitionId = (await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Organization)).FirstOrDefault().Id;
            var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            // Here the visibility check gets the organization's own type id, whereas Create passes
            // Guid.Empty.
            var visibleAttributesResult = await apiContext.FormAttributeClient.GetAllVisibleAttributeForOrganization(formDefinitionId, organization.OrganizationType.Id, attributeDtos);
            List<FormAttributeDto> visibleAttributes = visibleAttributesResult.Content;
            model.Attributes.RemoveAll(a => !visibleAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

            await model.Translate(translationService);
            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToOrganizationDetailsActions)]
        public async Task<IActionResult> Edit(OrganizationFormVM model)
        {
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                UpdateOrganizationCommand organizationCommand = new UpdateOrganizationCommand
                {
                    LogoFileResourceId = model.ImageUpload.ImageId,
                    OrganizationTypeId = model.OrganizationTypeId.Value,
                    Disabled = model.Disabled,
                    MemberEmailMask = model.MemberEmailMask,
                    AttributeValueList = model.MappAttributes(mapper)
                };
                var result = await apiContext.Organizations.UpdateAsync(organizationCommand, model.OrganizationId.Value);

                // As in Create, only UnprocessableEntity is mapped to attribute errors; any other
                // status falls through to the success reply.
                if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.Organization, ModelState, _sharedLocalizer,
                        result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                // Exceptions re-render the Edit view directly with the error attached instead of
                // going through JsonNotSucceedEditPartial.
                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new { succeed = false, html });
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationSLAContractList)]
        public async Task<IActionResult> Details(Guid id, Guid? personViewDefinitionId = null, Guid? locationStructureViewDefinitionId = null, Guid? organizationalStructureViewDefinitionId = null, Guid? issueViewDefinitionId = null)
        {
            // Cost centers are not part of this read; they are fetched separately by relation and
            // mapped onto the view model.
            OrganizationDto organizationDto = await organizationsClient.WithAttributeValues().WithOrganizationType().WithSLAContracts().WithContacts().GetAsync(id);
            OrganizationVM organization = mapper.Map<OrganizationVM>(organizationDto);
            organization.CostCenters = mapper.Map<List<CostCenterVM>>(await apiContext.CostCenters.GetAllRelatedToOrganization(id));
            // The organization's directory synchronization configurations become the page's
            // DataSources.
            List<DirectoryServiceSynchronizationConfigurationDto> synchronizationConfigurationDtos = await apiContext.ActiveDirectorySynchronizationConfigurations.GetAllAsync(id);
            List<DirectoryServiceSynchronizationConfigurationVM> synchronizationConfigurations = mapper.Map<List<DirectoryServiceSynchronizationConfigurationVM>>(synchronizationConfigurationDtos);

            var locationStructureTypes = await apiContext.LocationStructures.GetLocationStructureTypeAsync();

            // The organizational structure tree loads from
            // OrganizationalStructuresController.GetNodeForTree; stripping the Controller suffix
            // yields the route name OrganizationalStructures, and the organization id goes along
            // as a route value.
            OrganizationDetailsVM model = new OrganizationDetailsVM
            {
                Organization = organization,
                DataSources = synchronizationConfigurations,

                PersonGrid = new OrganizationPersonGridVM(organization.Id)
                {
                },
                OrganizationContractBillingRateGrid = new OrganizationContractBillingRateGridVM(organization.Id)
                {
                },
                OrganizationalStructureGrid = new OrganizationalStructureGridVM(organization, User)
                {
                    Maximize = true,
                    DataSource = new AjaxGridDataSource(nameof(OrganizationalStructuresController.GetNodeForTree), nameof(OrganizationalStructuresController).Replace("Controller", string.Empty), new { organizationId = organization.Id })
                },
                LocationStructureGrid = new LocationStructureGridVM(organization, User, new SelectList(locationStructureTypes, "Id", "Name"))
                {
                    Maximize = true
                },
                IssueGrid = new OrganizationIssueGridVM(organization.Id)
                {

                }
            };

            // Three grids are first initialized with API data; then all five grids get their view
            // definition through InitializedGridReport, the billing-rate grid with none.
            await model.PersonGrid.Initialize(apiContext, User);
            await model.IssueGrid.Initialize(apiContext, translationService);
            await model.LocationStructureGrid.Initialize(apiContext);
            await InitializedGridReport(model.PersonGrid, personViewDefinitionId);
            await InitializedGridReport(model.OrganizationContractBillingRateGrid, null, null);
            await InitializedGridReport(model.IssueGrid, issueViewDefinitionId);
            await InitializedGridReport(model.LocationStructureGrid, locationStructureViewDefinitionId);
            await InitializedGridReport(model.OrganizationalStructureGrid, organizationalStructureViewDefinitionId);

            return View(model);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationLocationStructureList)]
        public async Task<IActionResult> Structures(Guid organizationId)
        {
            // The organization is loaded without extra includes; only the two structure grids are
            // built, and only the location grid is initialized.
            OrganizationDto organizationDto = await organizationsClient.GetAsync(organizationId);
            OrganizationVM organization = mapper.Map<OrganizationVM>(organizationDto);

            var locationStructureTypes = await apiContext.LocationStructures.GetLocationStructureTypeAsync();

            OrganizationStructuresVM model = new OrganizationStructuresVM
            {
                OrganizationalStructureGrid = new OrganizationalStructureGridVM(organization, User)
                {
                    DataSource = new AjaxGridDataSource(nameof(OrganizationalStructuresController.GetNodeForTree),
                        nameof(OrganizationalStructuresController).Replace("Controller", string.Empty),
                        new { organizationId = organization.Id })
                },
                LocationStructureGrid = new LocationStructureGridVM(organization, User, new SelectList(locationStructureTypes, "Id", "Name")),
            };

            await model.LocationStructureGrid.Initialize(apiContext);
            return View(model);
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganization)]
        public async Task<IActionResult> Remove(System.Guid id)
        {
            // Only NoContent counts as success; any other status gives a localized danger
            // notification and a 400 reply.
            var result = await organizationsClient.RemoveAsync(id);

            if (result != HttpStatusCode.NoContent)
            {
                await Notify(localizer["Unable to remove organization."].Value, ResultMessageLevel.Danger);
                return BadRequest();
            }

            await Notify(localizer["Successfully removed organization."].Value);
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationCostCenterList)]
        public async Task<IActionResult> AssignCostCenter(Guid organizationId)
        {
            SelectOrganizationChildCostCenterVM model = new SelectOrganizationChildCostCenterVM();
            model.OrganizationId = organizationId;
            // The offered choices are all cost centers not yet linked to this organization, sorted
            // by name.
            model.CostCenterList = mapper.Map<List<CostCenterVM>>(await GetAllCCsAvailableToAssign(organizationId));

            return PartialView("AssignCostCenter", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationCostCenterList)]
        public async Task<IActionResult> AssignCostCenter(SelectOrganizationChildCostCenterVM model)
        {
            if (ModelState.IsValid == false)
            {
                // The choice list is rebuilt before re-rendering so the partial shows the same
                // options alongside the errors.
                model.CostCenterList = mapper.Map<List<CostCenterVM>>(await GetAllCCsAvailableToAssign(model.OrganizationId));
                string html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { succeed = false, html });
            }

            try
            {
                // The single selected cost center is sent as a one-item list; CostCenterId!.Value
                // throws if none was selected, which the catch turns into a form error.
                var command = new AssignCostCentersToOrganizationCommand
                {
                    OrganizationId = model.OrganizationId,
                    CostCenterIds = new List<Guid> { model.CostCenterId!.Value }
                };

                await apiContext.Organizations.AssignCCs(command);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                string html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { succeed = false, html });
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganizationRelatedCostCenter)]
        public async Task<IActionResult> RemoveCostCenterAssignment(Guid parentDocumentId, Guid costCenterId)
        {
            // Only NoContent counts as success; unlike Remove, no notification is sent either way.
            var result = await apiContext.Organizations.RemoveCostCenterAssignmentAsync(parentDocumentId, costCenterId);

            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
        public async Task<IActionResult> AssignSLAContract(Guid organizationId)
        {
            var documentTypes = await apiContext.DocumentTypes.GetAllAsync();
            // SLAContractTypeId stays null when no document type has the SLAContract system code.
            var typeId = documentTypes.FirstOrDefault(x => x.SystemDocumentTypeCode == DocumentTypeCode.SLAContract)?.Id;
            return PartialView("AssignSLAContract", new SelectOrganizationChildSLAContractVM() { OrganizationId = organizationId, SLAContractTypeId = typeId });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
        public async Task<IActionResult> AssignSLAContract(SelectOrganizationChildSLAContractVM model)
        {
            if (ModelState.IsValid == false)
            {
                string html = await this.RenderViewAsync("AssignSLAContract", model, true);
                return Json(new { succeed = false, html });
            }

            try
            {
                // All selected document ids are sent in one command.
                var command = new AssignSLAContractsToOrganizationCommand
                {
                    OrganizationId = model.OrganizationId,
                    SLAContractIds = model.DocumentIds
                };

                await apiContext.Organizations.AssignSLAContracts(command);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                string html = await this.RenderViewAsync("AssignSLAContract", model, true);
                return Json(new { succeed = false, html });
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganizationRelatedDocument)]
        public async Task<IActionResult> RemoveSLAContractAssignment(Guid organizationId, Guid slaContractId)
        {
            // Uses the same status rule as the cost center removal: anything but NoContent yields
            // 400.
            var result = await apiContext.Organizations.RemoveSLAContractAssignmentAsync(organizationId, slaContractId);

            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.AccessToPreviewOrganizationList)]
        public async Task<IActionResult> Select(Guid? viewDefinitionId)
        {
            // The selection grid is named SelectionGrid, built with two false flags and
            // initialized for the current user.
            var grid = new OrganizationSelectGridVM("SelectionGrid", false, false);
            await grid.Initialize(apiContext, User);

            // When GetViewDefinition returns null, an empty UIViewDefinitionVM is used instead.
            grid.SelectedViewDefinition = (await GetViewDefinition(viewDefinitionId)) ?? new UIViewDefinitionVM();

            return PartialView(new SelectItemsFormVM() { Grid = grid, ViewDefinitionId = viewDefinitionId });
        }

        [HttpPost]
        [MarkedAsSecured("Secured by data access levels", PermissionCode.AccessToPreviewOrganizationList)]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            if (ModelState.IsValid == false)
            {
                // An invalid post rebuilds the same grid as the GET action before rendering the
                // Select partial with the errors.
                var grid = new OrganizationSelectGridVM("SelectionGrid", false, false);
                await grid.Initialize(apiContext, User);

                grid.SelectedViewDefinition = (await GetViewDefinition(model.ViewDefinitionId)) ?? new UIViewDefinitionVM();
                model.Grid = grid;

                return await JsonNotSucceedPartial("Select", model);
            }

            // Valid posts return the chosen items without calling the API.
            return Json(new { succeed = true, selectedItems = model.SelectedItems });
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, PermissionCode.PossibilityToAddOrganization)]
        [HttpPost]
        public async Task<IActionResult> Autocomplete(DocumentFormVM model)
        {
            // Autocomplete acts only when the form has a NIP attribute; its value is looked up
            // with an empty second argument and the country code PL.
            var nipAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationNIP);
            if (nipAttribute != null)
            {
                OrganizationInformationDto info = await apiContext.CRUContracts.GetPartyInformation(nipAttribute.StringValue, "", "PL");

                // When the lookup returns data, each of the nine target attributes (REGON, city,
                // street, zip code, name, province, county, property number, commune) is
                // overwritten only if present in the form; absent ones are skipped.
                if (info != null)
                {
                    var regonAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationREGON);
                    if (regonAttribute != null)
                    {
                        regonAttribute.StringValue = info.REGON;
                    }

                    var cityAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCity);
                    if (cityAttribute != null)
                    {
                        cityAttribute.StringValue = info.City;
                    }

                    var streetAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressStreet);
                    if (streetAttribute != null)
                    {
                        streetAttribute.StringValue = info.Address;
                    }

                    var zipCodeAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressZipCode);
                    if (zipCodeAttribute != null)
                    {
                        zipCodeAttribute.StringValue = info.ZipCode;
                    }

                    var nameAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationName);
                    if (nameAttribute != null)
                    {
                        nameAttribute.StringValue = info.Name;
                    }

                    var stateAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressProvince);
                    if (stateAttribute != null)
                    {
                        stateAttribute.StringValue = info.State;
                    }

                    var countyAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCounty);
                    if (countyAttribute != null)
                    {
                        countyAttribute.StringValue = info.County;
                    }

                    var propertyAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressPropertyNumber);
                    if (propertyAttribute != null)
                    {
                        propertyAttribute.StringValue = info.PropertyNumber;
                    }

                    var communeAttribute = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCommune);
                    if (communeAttribute != null)
                    {
                        communeAttribute.StringValue = info.Commune;
                    }
                }
            }

            // With no NIP attribute or no lookup result the attributes are still translated and
            // rendered back unchanged.
            await model.Translate(translationService);
            // Only the attribute block is rendered, through the shared FormView partial, and
            // returned as html.
            var html = await this.RenderViewAsync("../Partial/Forms/FormView", model.Attributes, true);
            return Json(new { html });
        }
        
        [Microsoft.AspNetCore.Mvc.HttpPost]
        [Microsoft.AspNetCore.Mvc.DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 20000000, ValueLengthLimit = 20000000)]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, PermissionCode.PossibilityToAddOrganization)]
        public async Task<IActionResult> AttributesVisibility(OrganizationFormVM model)
        {
            var organizationFormDefinition = await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Organization);
            // The first organization form definition is used; FirstOrDefault().Id throws
            // NullReferenceException when none exists.
            var formDefinitionId = organizationFormDefinition.FirstOrDefault().Id;

            var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            // GetValueOrDefault sends Guid.Empty when no type is chosen, matching what the Create
            // GET passes.
            var visibleAttributesResult = await apiContext.FormAttributeClient.GetAllVisibleAttributeForOrganization(formDefinitionId, model.OrganizationTypeId.GetValueOrDefault(), attributeDtos);

            List<FormAttributeDto> visibleAttributes = visibleAttributesResult.Content;

            // A change is any difference between the submitted and visible attribute id sets.
            // Example: submitted {A, B} and visible {A, C} have equal counts, but C is absent from
            // the submitted set, so changes is true; submitted {A, B} with visible {B, A} gives
            // false.
            bool changes = attributeDtos.Count != visibleAttributes.Count ||
               visibleAttributes.Any(va => !attributeDtos.Any(fa => fa.AttributeId == va.Attribute.Id)) ||
               attributeDtos.Any(a => !visibleAttributes.Any(va => va.Attribute.Id == a.AttributeId));

            if (changes)
            {
                // Only on a change are dictionary definitions loaded and the attribute list
                // rebuilt from the visible set, then translated and re-rendered.
                var groupListDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                model.UpdateAttributes(visibleAttributes, groupListDefinitions, mapper);

                await model.Translate(translationService);
                var html = await this.RenderViewAsync("../Partial/Forms/FormView", model.Attributes, true);
                return Json(new { visibilityChanged = true, html });
            }

            // No html is sent when the visible set is unchanged.
            return Json(new { visibilityChanged = false });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignPersonToOrganization)]
        public IActionResult AssignPersons(Guid organizationId)
        {
            // The dialog opens with only the organization id set; the person choices load from
            // GetAllPersonsAvailableToAssign.
            return PartialView("AssignPersons", new SelectOrganizationChildPersonsVM() { OrganizationId = organizationId });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignPersonToOrganization)]
        public async Task<IActionResult> AssignPersons(SelectOrganizationChildPersonsVM model)
        {
            if (ModelState.IsValid == false)
            {
                string html = await this.RenderViewAsync("AssignPersons", model, true);
                return Json(new { succeed = false, html });
            }

            try
            {
                // All selected persons go in one command; success is reported whenever the call
                // returns without throwing.
                var command = new AssignPersonsToOrganizationCommand
                {
                    OrganizationId = model.OrganizationId,
                    PersonIds = model.PersonIds
                };

                var result = await apiContext.Organizations.AssignPersons(command);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                string html = await this.RenderViewAsync("AssignPersons", model, true);
                return Json(new { succeed = false, html });
            }

            return Json(new { succeed = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAssignPersonToOrganization)]
        public async Task<JsonResult> GetAllPersonsAvailableToAssign(Guid organizationId)
        {
            // Candidates come from the persons API for this organization with the current request
            // passed along; each becomes a PersonListVM.
            var persons = await apiContext.Persons.GetAllAvaiableToAssignToOrganization(Request, organizationId);
            var dataSourceResult = persons.ToDataSourceResult(dto => new PersonListVM(dto));
            return Json(dataSourceResult);
        }
    }
}
