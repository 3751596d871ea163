/*
 * Serves the console pages for protocol definitions. It lists definitions in Kendo grids, creates
 * and edits their metadata, and manages the languages each definition is translated into. It also
 * lets users edit or upload the FastReport template for each language, and generates and shows
 * finished protocols. All data goes through the apiContext clients, and the controller keeps no
 * state beyond its injected services. Access depends on the protocol data type and is checked by
 * HasFullAccessToProtocols; actions given only an id first load the definition to learn that type.
 * The designer (Details) and the viewer (FileAdvancedView) both load a template string and
 * register named data sources: example objects in the designer, stored protocol data in the
 * viewer.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AssetManagement.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using System.Net;
using System.Xml;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Warehouse.Protocol;
using FastReport;

namespace Pelbefen.Web.Console.Controllers
{
    public class ProtocolDefinitionsController : BaseHorizonController
    {
        private IStringLocalizer<ProtocolDefinitionsController> localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;

        /// <summary>Maximum size of a protocol template upload (10 MB).</summary>
        private const int MaxProtocolTemplateSize = 10 * 1024 * 1024;

        /// <summary>
        /// apiContext, the notification service and the mapper go to the base controller; every API
        /// call below uses the apiContext held there.
        /// </summary>
        public ProtocolDefinitionsController(ApiContext apiContext, IStringLocalizer<ProtocolDefinitionsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, TranslationService translationService, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }

        /// <summary>
        /// Permission is checked on the requested data type before any grid is built, so an
        /// unauthorised user gets 403 and no grid setup.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId, ProtocolDataType protocolDataType)
        {
            if (!HasFullAccessToProtocols(protocolDataType))
            {
                return Forbid();
            }

            return await GridResult<ProtocolDefinitionGridVM>(new ProtocolDefinitionGridVM(protocolDataType), viewDefinitionId);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, ProtocolDataType protocolDataType)
        {
            // The asset grid also lists Warehouse definitions, which matches
            // HasFullAccessToProtocols granting both types under the same asset permission.
            var dataTypes = new List<ProtocolDataType> { protocolDataType };
            if (protocolDataType == ProtocolDataType.Asset)
            {
                dataTypes.Add(ProtocolDataType.Warehouse);
            }

            // The whole Request is passed to the client, so paging, sorting and filtering from the
            // Kendo grid reach the API. ToDataSourceResult then wraps each DTO in a view model for
            // the grid.
            var result = await apiContext.ProtocolClient.GetAllForDataType(Request, dataTypes);
            return Json(result.ToDataSourceResult(x => new ProtocolDefinitionVM(x)));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllProtocols([DataSourceRequest] DataSourceRequest request, Guid? personId, Guid? assetId)
        {
            // Both filters are optional and are passed through unchanged, so either, both or
            // neither may narrow the list.
            var result = await apiContext.ProtocolClient.GetAllProtocols(Request, personId, assetId);
            return Json(result.ToDataSourceResult(x => new ProtocolVM(x)));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllUserPortalProtocols([DataSourceRequest] DataSourceRequest request)
        {
            var result = await apiContext.ProtocolClient.GetAllUserPortalProtocols(Request);
            return Json(result.ToDataSourceResult(x => new ProtocolVM(x)));
        }

        [MarkedAsSecured("This action is secured internally.")]
        public JsonResult AllPrtocolTypes([DataSourceRequest] DataSourceRequest request, ProtocolDataType protocolDataType)
        {
            // A data type with no case below leaves this list empty, and the client receives an
            // empty JSON array.
            List<ProtocolTypeVM> protocolTypes = new List<ProtocolTypeVM>();
            switch (protocolDataType)
            {
                case ProtocolDataType.Asset:
                    protocolTypes = new List<ProtocolTypeVM>()
                    {
                        new ProtocolTypeVM(ProtocolType.Asset, localizer),
                        new ProtocolTypeVM(ProtocolType.AssetLinking, localizer),
                        new ProtocolTypeVM(ProtocolType.AssetDelinking, localizer),
                        new ProtocolTypeVM(ProtocolType.AssetTransfer, localizer),
                        new ProtocolTypeVM(ProtocolType.AssetSetValidityDates, localizer),
                        new ProtocolTypeVM(ProtocolType.ProductLinking, localizer)
                    };
                    break;
                case ProtocolDataType.Issue:
                    protocolTypes = new List<ProtocolTypeVM>()
                    {
                        new ProtocolTypeVM(ProtocolType.Issue, localizer)
                    };
                    break;
                case ProtocolDataType.Person:
                    protocolTypes = new List<ProtocolTypeVM>()
                    {
                        new ProtocolTypeVM(ProtocolType.Person, localizer)
                    };
                    break;
                case ProtocolDataType.Document:
                    protocolTypes = new List<ProtocolTypeVM>()
                    {
                        new ProtocolTypeVM(ProtocolType.Document, localizer)
                    };
                    break;
                case ProtocolDataType.Warehouse:
                    protocolTypes = new List<ProtocolTypeVM>()
                    {
                        new ProtocolTypeVM(ProtocolType.WarehouseDocument, localizer),
                        new ProtocolTypeVM(ProtocolType.WarehouseProductMovement, localizer),
                        new ProtocolTypeVM(ProtocolType.WarehouseProductIssuance, localizer),
                        new ProtocolTypeVM(ProtocolType.WarehouseProductReception, localizer),
                        new ProtocolTypeVM(ProtocolType.WarehouseProductReceptionPO, localizer)
                    };
                    break;
            }
            return Json(protocolTypes);
        }

        public IActionResult Create(ProtocolDataType protocolDataType)
        {
            if (!HasFullAccessToProtocols(protocolDataType))
            {
                return Forbid();
            }

            return PartialView(new ProtocolDefinitionVM(protocolDataType));
        }

        [HttpPost]
        public async Task<IActionResult> Create(ProtocolDefinitionVM model)
        {
            // The access check runs before model validation, so an unauthorised post is refused
            // without reporting field errors.
            if (!HasFullAccessToProtocols(model.DataType))
            {
                return Forbid();
            }

            CreateProtocolDefinitionCommand command;

            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {
                command = model.GetCreateProtocolCommand();
                var createResult = await apiContext.ProtocolClient.CreateAsync(command);

                // Only 201 Created counts as success. Any other status has its errors copied into
                // ModelState, and the form is returned only if that actually added an error;
                // otherwise execution falls through to the success response.
                if (createResult.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(createResult);

                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes a model-level error (empty key), so it appears in
                // the form's summary rather than against a field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The client reads the flag named suc here, while Edit answers through JsonSucced.
            return Json(new { suc = true });
        }

        public async Task<IActionResult> Edit(Guid id)
        {
            // The definition is loaded first because access depends on its stored data type and
            // the GET request carries no type.
            var protocol = await apiContext.ProtocolClient.GetAsync(id);

            if (!HasFullAccessToProtocols(protocol.DataType))
            {
                return Forbid();
            }

            return PartialView(new ProtocolDefinitionVM(protocol));
        }

        [HttpPost]
        public async Task<IActionResult> Edit(ProtocolDefinitionVM model)
        {
            // Access is checked twice: against the posted DataType and against the stored
            // definition's type. A posted type alone therefore cannot unlock an edit. A missing Id
            // becomes Guid.Empty, and the lookup on that id decides the second check.
            if (!HasFullAccessToProtocols(model.DataType) || !await CanEditProtocolTemplateAsync(model.Id.GetValueOrDefault()))
            {
                return Forbid();
            }

            UpdateProtocolDefinitionCommand command;

            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                command = model.GetUpdateProtocolCommand();
                var editResult = await apiContext.ProtocolClient.UpdateAsync(command, model.Id.Value);

                // Errors are applied whatever the status code, and success depends only on
                // ModelState afterwards.
                ApplyModelErrors(editResult);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            return JsonSucced();
        }

        public async Task<IActionResult> Remove(Guid id)
        {
            // The definition is fetched only to learn its data type for the permission check
            // before deleting.
            var protocol = await apiContext.ProtocolClient.GetAsync(id);

            if (!HasFullAccessToProtocols(protocol.DataType))
            {
                return Forbid();
            }

            var result = await apiContext.ProtocolClient.RemoveAsync(id);

            // Only 204 No Content counts as a successful removal; any other status becomes a bare
            // 400.
            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        public async Task<IActionResult> Details(Guid id, LanguageCode languageCode)
        {
            var protocol = await apiContext.ProtocolClient.GetAsync(id);

            if (!HasFullAccessToProtocols(protocol.DataType))
            {
                return Forbid();
            }

            // Custom definitions have no FastReport template to design, so the user is sent back
            // to the list for that data type.
            if (protocol.Custom)
            {
                return RedirectToAction("Index", new { protocolDataType = protocol.DataType.ToString() });
            }

            // Templates that ask for Arial get Liberation Sans on hosts where Arial isn't
            // installed.
            FastReport.FontManager.AddSubstituteFont("Arial", ["Liberation Sans"]);
            var _WebReport = new FastReport.Web.WebReport();
            _WebReport.Width = "1000";
            _WebReport.Height = "1000";
            _WebReport.Mode = FastReport.Web.WebReportMode.Designer;
            _WebReport.Designer.Path = "/WebReportDesigner/index.html";
            // The save callback ignores the designer's own report id and file name. It passes this
            // definition's id as the file name, which SaveReport parses back into a Guid, and the
            // captured languageCode, so a save writes the template for exactly this definition and
            // language.
            _WebReport.Designer.SaveMethod = (reportId, fileName, content) => SaveReport(reportId, id.ToString(), content, languageCode);
            _WebReport.Designer.ScriptCode = true;

            // Only the first template returned is used. If none comes back, LoadFromString
            // receives null.
            var reportTemplates = await apiContext.ProtocolClient.GetReportForDesigner(id, languageCode);
            var reportTemplate = reportTemplates.FirstOrDefault();

            _WebReport.Report = new FastReport.Report();
            _WebReport.Report.LoadFromString(reportTemplate!);
            _WebReport.Report.FileName = id.ToString();
            // The designer title combines the definition name with the short culture string of the
            // language being edited.
            _WebReport.Report.SetName(protocol.Name + " - " + languageCode.GetCultureStringShort());

            // Example objects are registered so the designer's data tree shows the fields a real
            // protocol of this type will carry.
            PrepareExampleDesignerData(_WebReport.Report, protocol.DataType);

            return View(_WebReport);
        }

        public async Task<IActionResult> SelectLanguage(Guid id)
        {
            // The full list of languages users may pick comes from localization settings, while
            // the definition's existing translations come from the protocol API. The view shows
            // both so the user can add or remove languages.
            LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();

            var protocolLanguagesResult = await apiContext.ProtocolClient.GetAllProtocolLanguages(id);
            var protocolLanguages = protocolLanguagesResult.Content as List<ProtocolTranslationDto>;

            return PartialView(new SelectLanguageVM()
            {
                ProtocolDefinitionId = id,
                LanguageCode = protocolLanguages?.FirstOrDefault()?.LanguageCode ?? LanguageCode.EN_US, // First language is default selected
                AvailableLanguages = localizationSettings.UserAvalaibleLanguages,
                ProtocolLanguages = protocolLanguages.Select(x => x.LanguageCode).ToList()
            });
        }

        [HttpPost]
        public async Task<IActionResult> SelectLanguage(SelectLanguageVM model)
        {
            if (!await CanEditProtocolTemplateAsync(model.ProtocolDefinitionId.GetValueOrDefault()))
            {
                return Forbid();
            }

            // All new languages go to the API in a single command. The results of the add and
            // remove calls are not inspected.
            if (model.ProtocolLanguagesToAdd?.Any() == true)
            {
                var createProtocolTranslationCommand = new CreateProtocolTranslationCommand()
                {
                    ProtocolDefinitionId = model.ProtocolDefinitionId,
                    Languages = model.ProtocolLanguagesToAdd
                };

                var createProtocolTranslationResult = await apiContext.ProtocolClient.CreateProtocolTranslation(createProtocolTranslationCommand);
            }

            if (model.ProtocolLanguagesToRemove?.Any() == true)
            {
                foreach (var language in model.ProtocolLanguagesToRemove)
                {
                    var removeProtocolTranslationCommand = new RemoveProtocolTranslationCommand()
                    {
                        ProtocolDefinitionId = model.ProtocolDefinitionId.GetValueOrDefault(),
                        Languages = model.ProtocolLanguagesToRemove
                    };

                    var removeProtocolTranslationResult = await apiContext.ProtocolClient.RemoveProtocolTranslation(removeProtocolTranslationCommand);
                }
            }

            // The chosen LanguageCode is echoed back so the client can continue with that
            // language, for example opening the designer or upload dialog.
            return Json(new { success = true, language = model.LanguageCode });
        }

        public async Task<IActionResult> GetProtocolLanguages(Guid id)
        {
            var protocolLanguagesResult = await apiContext.ProtocolClient.GetAllProtocolLanguages(id);
            var protocolLanguages = protocolLanguagesResult.Content as List<ProtocolTranslationDto>;

            // Returns only the language codes for which this definition has a template
            // translation.
            return Json(new { languages = protocolLanguages!.Select(x => x.LanguageCode).ToList() });
        }

        public async Task<IActionResult> SelectProtocolLanguage(Guid protocolId)
        {
            var protocolLanguagesResult = await apiContext.ProtocolClient.GetAllProtocolLanguages(protocolId);
            var protocolLanguages = protocolLanguagesResult.Content as List<ProtocolTranslationDto>;

            var model = new SelectLanguageVM()
            {
                ProtocolLanguages = protocolLanguages!.Select(x => x.LanguageCode).ToList(),
            };

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> SelectProtocolLanguage(SelectLanguageVM model)
        {
            // Echoes the user's language choice; nothing is stored on the server.
            return Json(new { success = true, language = model.LanguageCode });
        }

        /// <summary>
        /// Each data type gets its own set of example data sources. A type with no case here
        /// registers nothing, and the designer opens with an empty data tree.
        /// </summary>
        private void PrepareExampleDesignerData(Report report, ProtocolDataType dataType)
        {
            switch (dataType)
            {
                case ProtocolDataType.Asset:
                    PrepareAssetProtocolDesignerData(report);
                    break;
                case ProtocolDataType.Issue:
                    PrepareIssueProtocolDesignerData(report);
                    break;
                case ProtocolDataType.Person:
                    PreparePersonProtocolDesignerData(report);
                    break;
                case ProtocolDataType.Document:
                    PrepareDocumentProtocolDesignerData(report);
                    break;
                case ProtocolDataType.Warehouse:
                    PrepareWarehouseDocumentsProtocolDesignerData(report);
                    break;
            }
        }

        /// <summary>
        /// maxNestingLevel limits how deep FastReport walks nested object properties when building
        /// the data tree. The person-style sources use 2, so only their first levels are exposed.
        /// Enabling the source makes it appear and be usable in the designer.
        /// </summary>
        private void RegisterData(Report report, IEnumerable<BaseProtocolObjectDto> dataSource, string dataSourceName, int maxNestingLevel = 4)
        {
            report.Report.RegisterData(dataSource, dataSourceName, maxNestingLevel);
            report.Report.GetDataSource(dataSourceName).Enabled = true;
        }

        private void PrepareAssetProtocolDesignerData(Report report)
        {
            List<AssetProtocolDto> assets = new List<AssetProtocolDto>() { AssetProtocolDto.GetExample() };
            List<BasePersonProtocolDto> persons = new List<BasePersonProtocolDto>() { BasePersonProtocolDto.GetExample() };
            List<ProductProtocolDto> products = new List<ProductProtocolDto>() { ProductProtocolDto.GetExaple() };
            List<BasePersonProtocolDto> logged = new List<BasePersonProtocolDto>() { BasePersonProtocolDto.GetExample() };

            // These source names are the ones report templates bind to. FileAdvancedView registers
            // asset data under the same names Assets, Products, Persons and Logged.
            RegisterData(report, assets, "Assets");
            RegisterData(report, products, "Products");
            RegisterData(report, persons, "Persons", 2);
            RegisterData(report, logged, "Logged", 2);
        }

        private void PreparePersonProtocolDesignerData(Report report)
        {
            List<PersonProtocolDto> persons = new List<PersonProtocolDto>() { PersonProtocolDto.GetExample() };
            // The example source is registered under the singular name Person.
            RegisterData(report, persons, "Person");
        }

        private void PrepareIssueProtocolDesignerData(Report report)
        {
            List<IssueProtocolDto> issues = new List<IssueProtocolDto>() { IssueProtocolDto.GetExample() };
            RegisterData(report, issues, "Issues");
        }

        private void PrepareDocumentProtocolDesignerData(Report report)
        {
            List<DocumentProtocolDto> documents = new List<DocumentProtocolDto>() { DocumentProtocolDto.GetExample() };
            RegisterData(report, documents, "Document");
        }

        private void PrepareWarehouseDocumentsProtocolDesignerData(Report report)
        {
            List<WarehouseDocumentProtocolDto> warehouseDocuments = new List<WarehouseDocumentProtocolDto>() { WarehouseDocumentProtocolDto.GetExample() };
            List<BasePersonProtocolDto> logged = new List<BasePersonProtocolDto>() { BasePersonProtocolDto.GetExample() };

            // Warehouse templates share the Document source name with document templates, matching
            // the name FileAdvancedView uses for warehouse data.
            RegisterData(report, warehouseDocuments, "Document");
            RegisterData(report, logged, "Logged", 2);
        }

        private bool HasFullAccessToProtocols(ProtocolDataType? dataType)
        {
            // Issue templates are governed by the edit-issue-template permission, Asset and
            // Warehouse share the asset permission, and null or any other value yields false.
            return dataType switch
            {
                ProtocolDataType.Issue => User.HasPermission(PermissionCode.PossibilityToEditIssueTemplate),
                ProtocolDataType.Person => User.HasPermission(PermissionCode.FullAccessToPersonProtocols),
                ProtocolDataType.Asset or ProtocolDataType.Warehouse => User.HasPermission(PermissionCode.FullAccessToAssetProtocols),
                ProtocolDataType.Document => User.HasPermission(PermissionCode.FullAccessToDocumentProtocols),
                _ => false,
            };
        }

        private async Task<bool> CanEditProtocolTemplateAsync(Guid protocolId)
        {
            // A missing definition gives a null DataType, which HasFullAccessToProtocols maps to
            // false.
            var protocol = await apiContext.ProtocolClient.GetAsync(protocolId);
            return HasFullAccessToProtocols(protocol?.DataType);
        }

        private static bool IsReportTemplate(byte[] content)
        {
            try
            {
                // MoveToContent skips the XML declaration, whitespace and comments and stops on
                // the root element. Only that root is read: the upload is accepted when its local
                // name is exactly Report, whatever its namespace, and the rest of the document is
                // not parsed here.
                using var ms = new MemoryStream(content);
                // With DTD processing prohibited, any document carrying a DOCTYPE makes the reader
                // throw XmlException, which the catch turns into false. A null resolver means no
                // external resources are fetched.
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Prohibit,
                    XmlResolver = null
                };
                using var reader = XmlReader.Create(ms, settings);
                return reader.MoveToContent() == XmlNodeType.Element
                    && reader.LocalName == "Report";
            }
            catch (XmlException)
            {
                // Bytes that are not well-formed XML up to the root element end up here and are
                // rejected.
                return false;
            }
        }

        private string SaveReport(string reportID, string fileName, string content, LanguageCode languageCode)
        {
            // Everything before the first dot is taken as the definition id. Details always passes
            // the bare id string, so split[0] is the whole Guid. A value that isn't a Guid makes
            // the Guid constructor throw.
            string[] split = fileName.Split('.');
            Guid fileId = new Guid(split[0]);
            UpdateProtocolDefinitionFileCommand command = new UpdateProtocolDefinitionFileCommand
            {
                Id = fileId,
                Content = content,
                LanguageCode = languageCode
            };
            // The designer's save callback is synchronous, so the update is awaited by blocking.
            // The template travels as a string in Content, while the upload path sends raw bytes.
            apiContext.ProtocolClient.UpdateProtocolFileAsync(command, fileId).Wait();
            // An empty string is returned to the designer; the API response isn't passed on.
            return "";
        }

        /// <summary>
        /// Shows upload dialog for protocol template file (PartialView).
        /// </summary>
        [MarkedAsSecured("Requires full access to protocols of the protocol's data type.")]
        public async Task<IActionResult> UploadProtocolFile(Guid protocolId, LanguageCode languageCode)
        {
            // The dialog is shown only to users allowed to edit this definition's template, using
            // the same check as the POST below.
            var canEdit = await CanEditProtocolTemplateAsync(protocolId);
            if (!canEdit)
            {
                return Forbid();
            }

            return PartialView("UploadProtocolFile", new UploadProtocolFileVM
            {
                ProtocolId = protocolId,
                LanguageCode = languageCode
            });
        }

        /// <summary>
        /// Receives uploaded .frx protocol template file (JS file upload).
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("Requires full access to protocols of the protocol's data type.")]
        [RequestSizeLimit(MaxProtocolTemplateSize)]
        public async Task<ActionResult> UploadProtocolFile(Guid protocolId, LanguageCode languageCode, IEnumerable<Microsoft.AspNetCore.Http.IFormFile> fileList)
        {
            var canEdit = await CanEditProtocolTemplateAsync(protocolId);
            if (!canEdit)
            {
                return Forbid();
            }

            // A missing or empty file list is rejected before anything is read.
            if (fileList == null || fileList.Count() <= 0)
            {
                return BadRequest();
            }

            // Only the first uploaded file is used; any further files are ignored.
            var file = fileList.FirstOrDefault();
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole file is buffered in memory so it can be validated and then sent as a
                // byte array. RequestSizeLimit caps how large that buffer can get.
                await file!.CopyToAsync(ms);
                var bytes = ms.ToArray();

                // Restrict content: only accept valid FastReport .frx (XML "Report" root)
                if (!IsReportTemplate(bytes))
                {
                    return BadRequest();
                }

                UpdateProtocolDefinitionFileCommand command = new UpdateProtocolDefinitionFileCommand
                {
                    Id = protocolId,
                    ContetnByte = bytes,
                    LanguageCode = languageCode
                };

                var result = await apiContext.ProtocolClient.UpdateProtocolFileAsync(command, protocolId);

                // Only 200 OK counts as a stored upload; any other status becomes a bare 400.
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    return Ok();
                }

                return BadRequest();
            }
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<ActionResult> DownloadFile(Guid id, string name, LanguageCode languageCode, bool inline = true)
        {
            var translationsResult = await apiContext.ProtocolClient.GetAllProtocolLanguages(id);
            var translations = translationsResult.Content as List<ProtocolTranslationDto>;

            // The file resource belongs to the translation whose language matches. If the
            // definition has no template in that language, the response is 204 No Content.
            var fileId = translations?.FirstOrDefault(x => x.LanguageCode == languageCode)?.FileResourceId;
            if (!fileId.HasValue)
                return NoContent();

            var file = apiContext.FileResources.GetAsync(fileId.Value).Result;

            // The download name is the given name, a dash, the language's short culture string and
            // the .frx extension.
            return await base.DownloadFile(file, name + "-" + languageCode.GetCultureStringShort() + ".frx");
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<ActionResult> DownloadProtocol(Guid id, string name, bool inline = true)
        {
            // Here id is a file resource id itself, not a definition id, and the name is used
            // unchanged.
            var file = apiContext.FileResources.GetAsync(id).Result;
            return await base.DownloadFile(file, name);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> Protocols(ProtocolType protocolType)
        {
            // All definitions are fetched and then filtered by type in memory. The response gives
            // the match count and only the first match's id, or null when there are none.
            var protocols = (await apiContext.ProtocolClient.GetAllAsync(Request)).Content.Where(x => x.Type == protocolType).ToList();

            return Json(new { Count = protocols.Count, ProtocolId = protocols.FirstOrDefault()?.Id });
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> SelectProtocol(ProtocolType protocolType)
        {
            var allProtocols = (await apiContext.ProtocolClient.GetAllAsync(Request)).Content.Where(x => x.Type == protocolType).ToList();

            return PartialView(new SelectProtocolVM()
            {
                Protocols = allProtocols.Select(x => new ProtocolDefinitionVM(x)).ToList()
            });
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public JsonResult SelectProtocol(Guid protocolId)
        {
            // Echoes the chosen definition id; nothing is stored on the server.
            return Json(new { success = true, protocolId });
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> RemoveProtocolAssignment(Guid protocolId)
        {
            // This calls RemoveProtocol rather than the definition delete used by Remove. Only 204
            // counts as success.
            var removeResult = await apiContext.ProtocolClient.RemoveProtocol(protocolId);

            if (removeResult != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> Generate(Guid protocolId, LanguageCode languageCode, string objectIds, Guid? personId)
        {
            // objectIds holds up to two comma-separated Guid lists separated by a semicolon, e.g.
            // "g1,g2;g3". That traces to base ids [g1, g2] and additional ids [g3]. "g1,g2;" or
            // "g1" leave the additional list empty, and an empty or malformed segment makes
            // Guid.Parse throw.
            string[] ids = objectIds.Split(";");

            if (ids != null && ids.Any())
            {
                var baseObjectIds = ids[0].Split(",").Select(Guid.Parse).ToList();
                var additionalObjectIds = ids.Length > 1 ? (string.IsNullOrEmpty(ids[1]) ? new List<Guid>() : ids[1].Split(",").Select(Guid.Parse).ToList()) : new List<Guid>();

                var protocol = await apiContext.ProtocolClient.GetAsync(protocolId);

                // Custom definitions bypass the API generator and build a PDF here, using only the
                // base ids.
                if (protocol.Custom)
                {
                    return await GenerateCustomReport(protocol, baseObjectIds);
                }

                var generateResult = await apiContext.ProtocolClient.Generate(protocolId, languageCode, baseObjectIds, additionalObjectIds, personId);

                if (generateResult.StatusCode == HttpStatusCode.OK)
                {
                    // The first info entry holds comma-separated ids of the generated PDFs. With
                    // no info entries an empty list is returned.
                    var pdf = generateResult.GetInfoList();
                    List<Guid> guidPdf = new List<Guid>();
                    if (pdf.Count > 0)
                    {
                        guidPdf = pdf[0].Split(",").Select(Guid.Parse).ToList();
                    }

                    return Json(new { guidPdf });
                }

                // On any non-OK status the API's error list is returned under info instead of
                // guidPdf.
                return Json(new { info = generateResult.GetErrorList() });
            }

            return JsonNotSucced();
        }

        private async Task<IActionResult> GenerateCustomReport(ProtocolDefinitionDto protocol, List<Guid> objectIds)
        {
            List<Guid> baseObjectIds = new List<Guid>();
            // Only the first object id is used, so a custom protocol always covers a single issue.
            // First throws if the list or the issue result is empty.
            baseObjectIds.Add(objectIds.First());

            var issues = await apiContext.Issues.GetIssueProtocol(baseObjectIds);
            var issue = issues.First();

            var comments = await apiContext.IssueComments.GetCommentProtocolList(baseObjectIds);
            // Comments are put newest first before being attached to the issue passed to the
            // protocol service.
            comments = comments.OrderByDescending(x => x.CreatedDate).ToList();
            issue.Comments = comments;
            
            var attachments = await apiContext.Issues.GetIssueAttachmentProtocolList(baseObjectIds);
            issue.Attachments = attachments;

            CustomProtocolService service = new CustomProtocolService();
            var result = await service.GenerateIssueProtocol(issue, apiContext, protocol.Id!.Value);

            // The file name is the current local date as yyyy_MM_dd, the issue number with slashes
            // replaced, and the definition name. Issue number 12/3 therefore becomes 12_3, because
            // a slash can't appear in a file name.
            string fileName = $"{DateTime.Now.ToString("yyyy_MM_dd")}_{issue.Number.Replace("/", "_")}_{protocol.Name}.pdf";

            // This call, like the two-argument one in the File action, binds to the ControllerBase
            // helper because its arguments don't match the action's single Guid parameter.
            return File(result, "application/pdf", fileName);
        }

        [HttpGet]
        public async Task<ActionResult> File(Guid id)
        {
            // A configuration value of "0" sends the user to the FastReport viewer instead of
            // streaming the stored file.
            var showProtocolAsPDF = await apiContext.Configuration.GetEntry(ConfigurationKey.ShowProtocolAsPDF);
            if (showProtocolAsPDF == "0")
            {
                return RedirectToAction("FileAdvancedView", new { id = id });
            }

            var file = await apiContext.FileResources.GetAsync(id);

            var fileName = file.GetFileName();
            // An inline disposition lets the browser show the file in place while still offering
            // the stored file name on save.
            var contentDisposition = new Microsoft.Net.Http.Headers.ContentDispositionHeaderValue("inline");
            contentDisposition.SetHttpFileName(fileName);
            Response.Headers["Content-Disposition"] = contentDisposition.ToString();

            var stream = await file.GetContentStream();

            return File(stream, file.GetContentType());
        }

        public async Task<IActionResult> FileAdvancedView(Guid id)
        {
            var protocolsResult = await apiContext.ProtocolClient.GetProtocolByFileId(id);
            // id here is a generated file's resource id, looked up to find the protocol it came
            // from. A null result fails at Any, and an empty one gives 404.
            var protocols = protocolsResult.Content as List<ProtocolForAdvancedViewDto>;

            if (!protocols!.Any())
            {
                return NotFound();
            }

            ProtocolForAdvancedViewDto protocolDetails = protocols.First();

            var _WebReport = new FastReport.Web.WebReport();
            _WebReport.Report = new FastReport.Report();

            // Only the exports not switched off here remain on the viewer toolbar.
            _WebReport.Toolbar.Exports.ShowExcel2007Export = false;
            _WebReport.Toolbar.Exports.ShowWord2007Export = false;
            _WebReport.Toolbar.Exports.ShowPowerPoint2007Export = false;
            _WebReport.Toolbar.Exports.ShowTextExport = false;
            _WebReport.Toolbar.Exports.ShowRtfExport = false;
            _WebReport.Toolbar.Exports.ShowXpsExport = false;
            _WebReport.Toolbar.Exports.ShowOdsExport = false;
            _WebReport.Toolbar.Exports.ShowOdtExport = false;
            _WebReport.Toolbar.Exports.ShowXmlExcelExport = false;
            _WebReport.Toolbar.Exports.ShowDbfExport = false;
            _WebReport.Toolbar.Exports.ShowCsvExport = false;
            _WebReport.Toolbar.Exports.ShowMhtExport = false;

            // The template is loaded for the definition and language the protocol was generated
            // with, not the definition's current default.
            var reportTemplates = await apiContext.ProtocolClient.GetReportForDesigner(protocolDetails.ProtocolDefinitionId, protocolDetails.LanguageCode);
            var reportTemplate = reportTemplates.FirstOrDefault();

            _WebReport.Report = new FastReport.Report();
            _WebReport.Report.LoadFromString(reportTemplate!);
            _WebReport.Report.FileName = protocolDetails.FileName;
            _WebReport.Report.SetName(protocolDetails.FileName);

            // Register data
            _WebReport.Report.RegisterData(protocolDetails.Details, "Details");
            // Details is always registered, Logged only when it has entries, and the rest depend
            // on the definition's data type, stored here as an int and compared against the enum.
            _WebReport.Report.GetDataSource("Details").Enabled = true;
            if (protocolDetails.Logged?.Any() == true)
            {
                _WebReport.Report.RegisterData(protocolDetails.Logged, "Logged");
                _WebReport.Report.GetDataSource("Logged").Enabled = true;
            }

            if (protocolDetails.ProtocolDefinitionDataType == (int)ProtocolDataType.Asset)
            {
                // The asset source names match those registered for the designer, so templates
                // bind to the same data here as while being designed.
                _WebReport.Report.RegisterData(protocolDetails.Assets, "Assets");
                _WebReport.Report.GetDataSource("Assets").Enabled = true;
                _WebReport.Report.RegisterData(protocolDetails.Products, "Products");
                _WebReport.Report.GetDataSource("Products").Enabled = true;
                _WebReport.Report.RegisterData(protocolDetails.AssetPersons, "Persons");
                _WebReport.Report.GetDataSource("Persons").Enabled = true;
            }
            else if (protocolDetails.ProtocolDefinitionDataType == (int)ProtocolDataType.Issue)
            {
                _WebReport.Report.RegisterData(protocolDetails.Issues, "Issues");
                _WebReport.Report.GetDataSource("Issues").Enabled = true;
            }
            else if (protocolDetails.ProtocolDefinitionDataType == (int)ProtocolDataType.Person)
            {
                _WebReport.Report.RegisterData(protocolDetails.Persons, "Persons");
                _WebReport.Report.GetDataSource("Persons").Enabled = true;
            }
            else if (protocolDetails.ProtocolDefinitionDataType == (int)ProtocolDataType.Document)
            {
                // Document and Warehouse both register under Document, matching the names the
                // designer uses for those types.
                _WebReport.Report.RegisterData(protocolDetails.Documents, "Document");
                _WebReport.Report.GetDataSource("Document").Enabled = true;
            }
            else if (protocolDetails.ProtocolDefinitionDataType == (int)ProtocolDataType.Warehouse)
            {
                _WebReport.Report.RegisterData(protocolDetails.WarehouseDocuments, "Document");
                _WebReport.Report.GetDataSource("Document").Enabled = true;
            }

            return View(_WebReport);
        }
    }
}
