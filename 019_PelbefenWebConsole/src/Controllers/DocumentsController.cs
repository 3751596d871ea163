/*
 * Serves the document pages and the JSON data sources behind their Kendo grids and lists, reading
 * everything through the API client in apiContext and shaping it into view models. Index and
 * SLAContracts build a grid view model, initialize it from the API and hand it to GridResult. The
 * data actions pass Kendo paging, sorting and filtering to the API or apply it in memory, then
 * return a DataSourceResult. Each related-item action checks two permissions and returns an empty
 * JSON object when the user holds neither.
 */
using System.Net.Http.Headers;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Documents;
using System.Web;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        /// <summary>
        /// Localizers and the translation service are injected once per request-scoped controller;
        /// translationService is the one the grid actions hand to Initialize and Translate.
        /// </summary>
        IStringLocalizer<DocumentsController> _localizer;
        TranslationService translationService;
        private readonly IStringLocalizer<SharedResource> sharedStringLocalizer;
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;

        /// <summary>
        /// apiContext, notificationService and mapper go to the base constructor; the localizers
        /// and translation service are kept in this class's fields.
        /// </summary>
        public DocumentsController(IStringLocalizer<DocumentsController> localizer,
            ApiContext apiContext,
            IHtmlLocalizer<SharedResource> sharedLocalizer,
            NotificationService notificationService,
            TranslationService translationService,
            IStringLocalizer<SharedResource> sharedStringLocalizer,
            IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _sharedLocalizer = sharedLocalizer;
            _localizer = localizer;
            apiContext = apiContext;
            this.translationService = translationService;
            this.sharedStringLocalizer = sharedStringLocalizer;
        }

        /// <summary>
        /// In a form of grid.
        /// </summary>
        [AuthorizePolice(ModulePermission.DocumentManagement)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId, Guid? documentType = null, Guid? documentView = null)
        {
            // Check permissions for Document Management
            if (!User.HasPermission(PermissionCode.AccessToPreviewDocumentList) && !User.HasPermission(PermissionCode.FullAccessToDocumentProtocols))
            {
                // Either the list-preview permission or full access to document protocols is
                // enough; with neither the action returns a bare 401 and no view.
                return Unauthorized();
            }

            // Default grid setup: the grid is named "GridDocuments", filtered by the optional
            // document type and view, and initialized deferred; clicking a row does not open the
            // details page.
            var model = new DocumentsGridVM("GridDocuments")
            {
                DocumentTypeId = documentType,
                DocumentView = documentView,
                DetailsPageHref = "/Documents/Details",
                RowClickDetails = false,
                Deffered = true
            };
            // In report mode the model built above is discarded, so the document type, view,
            // details link and deferred setting do not carry over.
            if (reportId != null)
            {
                // A Guid in default format holds hex digits and hyphens, so "ab12cd34-…" becomes
                // "ReportGridDocumentab12cd34_…", a name of letters, digits and underscores that
                // is unique per report.
                model = new DocumentsGridVM($"ReportGridDocument{reportId.ToString().Replace("-", "_")}"); //"ReportGridDocument91fcae57_fef7_e9b6_77eb_7202b8b3e798"
            }

            await model.Initialize(apiContext, reportId, User, translationService);
            // GridResult receives the GridDocuments key only for report grids; ordinary document
            // grids pass null.
            return await GridResult(model, viewDefinitionId, reportId != null ? HorizonGridKey.GridDocuments : null);
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<IActionResult> SelectDocumentType()
        {
            // The GET shows the picker partial with an empty selection.
            return PartialView(new SelectDocumentTypeVM());
        }

        [HttpPost]
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<IActionResult> SelectDocumentType(SelectDocumentTypeVM model)
        {
            // On validation failure the partial is re-rendered with a fresh empty model, so the
            // posted choice is not sent back.
            if (ModelState.IsValid == false)
            {
                return await JsonNotSucceedPartial(nameof(SelectDocumentType), new SelectDocumentTypeVM());
            }

            // On success only the chosen type id is returned; the calling page decides what to
            // open next.
            return Json(new { Succeeded = true, model.DocumentTypeId });
        }

        [Route("SLAContracts")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationSLAContractList)]
        public async Task<IActionResult> SLAContracts(Guid? viewDefinitionId, Guid? reportId)
        {
            // All document types are loaded and the first whose system code marks it as an SLA
            // contract is chosen; if none matches, the model receives a null id.
            var categories = await apiContext.DocumentTypes.GetAllAsync();
            var documentType = categories.FirstOrDefault(x => x.SystemDocumentTypeCode == DocumentTypeCode.SLAContract);
            var model = new SLAContractGirdVM(documentType?.Id);
            await model.Initialize(apiContext, reportId, User, translationService);
            return await GridResult(model, viewDefinitionId);
        }

        /// <summary>
        /// List of all documents based on documentTypeId.
        /// </summary>
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, List<UIViewDataFilterVM>? customFilters = null, Guid? documentTypeId = null, bool includeDocuments = false, bool includeCostCenters = false, bool includeFileAttachments = false, bool includeAssets = false, bool includeSLADefinition = false, bool includePersons = false, bool includeContractingOrganization = false, bool includeContractorOrganization = false, bool includeCreatedByUser = false, bool includeContractorOrganizationContact = false, bool includeContractingOrganizationContact = false, bool includeLocationStructure = false, bool includeProcessingActivities = false)
        {
            // The include calls below are made for their effect on client and their results are
            // unused, while ForDocumentType's result replaces client, so the type filter must come
            // after the includes.
            DocumentClient client = apiContext.Documents.WithType();
            if (includeCostCenters) { client.WithCostCenters(); }
            if (includeFileAttachments) { client.WithFileAttachments(); }
            if (includeDocuments) { client.WithDocuments(); }
            if (includeAssets) { client.WithAssets(); }
            if (includeSLADefinition) { client.WithSLADefinition(); }
            if (includePersons) { client.WithPersons(); }
            if (includeContractingOrganization) { client.WithContractingOrganization(); }
            if (includeContractorOrganization) { client.WithContractorOrganization(); }
            if (includeContractorOrganizationContact) { client.WithContractorOrganizationContact(); }
            if (includeContractingOrganizationContact) { client.WithContractingOrganizationContact(); }
            if (includeLocationStructure) { client.WithLocationStructure(); }
            if (includeProcessingActivities) { client.WithProcessingActivities(); }
            if (includeCreatedByUser) { client.WithCreatedByUser(); }
            if (documentTypeId.HasValue)
            {
                client = client.ForDocumentType(documentTypeId.Value);
            }

            // The current Request is forwarded so the API receives the Kendo paging, sorting and
            // filter query string.
            ApiResponse<List<DocumentDto>> documents = await client.GetAllAsync(Request);
            // The attribute definitions for documents decide which dynamic columns every row will
            // have.
            var uniqueAttributes = (await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.DocumentManagement, BusinessObjectType.Document)).ToList();
            var result = documents.ToDataSourceResult(doc =>
            {
                var model = mapper.Map<DocumentVM>(doc);
                // The raw DTO with the same Id is looked up in the response content to read its
                // AttributeValues.
                var response = documents.Content.First(c => c.Id == model.Id);

                // Every row is seeded with one empty value per definition name, so all rows share
                // the same keys even when a document has no value; ToDictionary throws if two
                // definitions share a name.
                model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new DocumentAttributeValueVM());

                foreach (var val in response.AttributeValues)
                {
                    // A value whose AttributeId matches no definition gets a null Attribute and is
                    // skipped.
                    val.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == val.AttributeId);
                    if (val.Attribute?.Name == null) continue;
                    // Only names made entirely of letters or digits are filled: "SerialNo" gets
                    // its value, while "Serial No" keeps the empty entry seeded above.
                    if (val.Attribute.Name.All(char.IsLetterOrDigit))
                    {
                        model.Values[val.Attribute.Name] = new DocumentAttributeValueVM(val);
                    }
                }
                return model;
            });
            return Json(result);
        }

        /// <summary>
        /// Grid version of document.
        /// </summary>
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? documentTypeId = null, Guid? viewDefinitionId = null)
        {
            // The grid endpoint applies the document type and the saved view definition, and each
            // returned row is wrapped in the inline grid model.
            var result = (await apiContext.Documents.GetAllForGrid(Request, documentTypeId, viewDefinitionId))
                .ToDataSourceResult(dto =>
                {
                    return new DocumentGridInlineVM(dto);
                });

            // Translation runs on the finished result, after paging, just before it is serialized.
            await result.Translate(translationService);

            return Json(result);
        }

        /// <summary>
        /// ListInline version of document.
        /// </summary>
        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request, Guid? documentTypeId = null, List<UIViewDataFilterVM>? customFilters = null)
        {
            // With no type given, the list covers documents of every type.
            var client = apiContext.Documents;
            if (documentTypeId != null)
            {
                client = client.ForDocumentType(documentTypeId.Value);
            }

            var response = await client.GetAllForList(HttpContext.Request);
            var result = response.ToDataSourceResult(dto =>
            {
                return new DocumentListInlineVM(dto);
            });
            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllReportData([DataSourceRequest] DataSourceRequest request, bool includeCostCenters = false, string categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.None, string metricsItem = "Document", string condition = "", double? conditionValue = null)
        {
            // Cost centers are also included when the category field names them, e.g.
            // categoryField "CostCenters.Name" with includeCostCenters false still sets includeCC;
            // Contains is case-sensitive.
            bool includeCC = includeCostCenters || categoryField.Contains("CostCenters");
            var result = await apiContext.Documents.GetReportData(Request, categoryField, field, aggregateFunctionType, metricsItem, condition, conditionValue, includeCC);
            return Json(result.ToDataSourceResult());
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllBuiltInReportData([DataSourceRequest] DataSourceRequest request, Guid reportType, int? aggregateField, int? subAggregateField)
        {
            // The reportType Guid is resolved to a report definition type through its system code.
            var reportDefinitionType = await apiContext.ReportDefinitionTypesClient.GetBySystemCodeAsync(reportType);

            // This is for the case when built-in report is between standard reports, and the system is able to identify it by SystemReportDefinitionTypeCode.
            if (reportDefinitionType.SystemCode == SystemReportDefinitionTypeCode.DocumentLanveNoSummary)
            {
                // This summary report is fetched by posting its query object to the named
                // endpoint, with Request supplying the Kendo state.
                var result = await apiContext.Documents.GetReportDataForQuery<DocumentLanveNoSummaryDataDto, GetDocumentLanveNoSummaryReportDataListQuery>(new GetDocumentLanveNoSummaryReportDataListQuery(), Request, "GetDocumentLanveNoSummaryData");
                return Json(result.ToDataSourceResult());
            }

            // Any other report type gets a failure flag instead of grid data.
            return Json(new { Succeeded = false });
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> ValueMapper(Guid[] values)
        {
            // A null or empty list returns an empty JSON array and makes no API call.
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }
            
            // The filter matches documents whose Id equals any of the given values and is sent as
            // the "filter" query parameter alongside Request.
            string filter = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues(nameof(DocumentListInlineDto.Id), values));
            var result = await apiContext.Documents
                .WithType()
                .GetAllAsync(Request, 
                    new Dictionary<string, string> { ["filter"] = filter });
            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedDocuments([DataSourceRequest] DataSourceRequest request, Guid documentId)
        {
            // Holding either the SLA contract list permission or the related-document permission
            // allows the list.
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList) && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedDocumentList))
            {
                // Without permission an empty object is returned rather than a DataSourceResult,
                // so the grid shows no rows.
                return Json(new { });
            }
            var result = mapper.Map<List<DocumentVM>>(await apiContext.Documents.GetAllRelatedToDocument(documentId));
            // The API returns the whole related list; paging, sorting and filtering are applied
            // here in memory from request.
            return Json(result.AsQueryable().ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedCCs([DataSourceRequest] DataSourceRequest request, Guid documentId)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList) && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedDocumentList))
            {
                return Json(new { });
            }
            // Cost centers follow the same pattern: the full list is mapped, then paged in memory.
            var result = mapper.Map<List<CostCenterVM>>(await apiContext.CostCenters.GetAllRelatedToDocument(documentId));
            return Json(result.AsQueryable().ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedOrganizations([DataSourceRequest] DataSourceRequest request, Guid documentId)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList) && !User.HasPermission(PermissionCode.AccessToPreviewDocumentRelatedOrganizationList))
            {
                return Json(new { });
            }
            // Organizations use their own related-list permission, and paging is done here in
            // memory.
            var result = mapper.Map<List<OrganizationVM>>(await apiContext.Organizations.GetAllRelatedToDocument(documentId));
            return Json(result.AsQueryable().ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedPersons([DataSourceRequest] DataSourceRequest request, Guid documentId)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList) && !User.HasPermission(PermissionCode.AccessToPreviewPersonRelatedDocumentList))
            {
                return Json(new { });
            }
            // Unlike the other related lists, persons are paged by the API: Request is forwarded
            // and each DTO is wrapped directly without AutoMapper.
            var result = (await apiContext.Persons.GetAllRelatedToDocument(Request, documentId))
                .ToDataSourceResult(dto => new PersonVM(dto));
            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllRelatedFileAttachments([DataSourceRequest] DataSourceRequest request, Guid documentId)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList) && !User.HasPermission(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList))
            {
                return Json(new { });
            }
            // File resources are fetched by the document id and paged in memory below.
            var result = mapper.Map<List<FileResourceVM>>(await apiContext.FileResources.GetAllAsync(documentId));
            // EncodedName carries the URL-encoded name for links, e.g. "My file.pdf" becomes
            // "My+file.pdf"; Name stays unchanged.
            result.ForEach(x => { x.EncodedName = HttpUtility.UrlEncode(x.Name); });
            return Json(result.AsQueryable().ToDataSourceResult(request));
        }
    }
}
