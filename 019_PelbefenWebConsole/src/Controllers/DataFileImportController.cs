/*
 * Runs the console's data file import workflow: it lists imports in a Kendo grid, picks an
 * uploaded file and a target business object type, builds a column mapping form, saves the import
 * definition, runs it, removes it and downloads its source file. The JSON results feed later
 * steps. SelectDataFile returns a FileId and SelectImportType a SelectedBusinessObject, which the
 * GET Create takes as dataFileId and businessObject. The POST Create returns a DataFileImportId of
 * the kind that DoImport, Remove and DownloadImported take. All back end calls go through the
 * inherited apiContext clients, and AutoMapper converts between DTOs and view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Pelbefen.Releases;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.DataFileImport;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.DataFileImport;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.UI;
using AutoMapper;
using DNTCaptcha.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.DataFileImport;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// MVC controller for data file imports. Gating is split in two: actions tied to a module check
    /// the permission for that module, while DoImport, Remove, DownloadImported and the first check
    /// of the POST Create accept either import permission.
    /// </summary>
    public class DataFileImportController : FileUploadController
    {
        /// <summary>
        /// Used only to localize the display labels of the import type choices and of the
        /// destination attributes built in this class.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// apiContext, notificationService and mapper are passed to FileUploadController; the
        /// apiContext and mapper members used throughout this class come from that base, not from
        /// fields declared here.
        /// </summary>
        public DataFileImportController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// Shows the grid page of imports for one module, filtered by a comma-separated list of
        /// business object type numbers that the grid carries as a string.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, MHModule module, string businessObjects)
        {
            // Only the CMDB and AssetManagement modules are gated here; any other module value
            // reaches the grid with no permission check.
            if (module == MHModule.CMDB && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport))
            {
                return Forbid();
            }

            if (module == MHModule.AssetManagement && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // The module enum is cast to its integer so the grid view model holds the same numeric
            // form that the All action later receives back as its int parameter.
            return await GridResult<DataFileImportGridVM>(new DataFileImportGridVM((int)module, businessObjects), viewDefinitionId);
        }

        /// <summary>
        /// Kendo data source endpoint behind the Index grid. It repeats the Index permission checks
        /// on the integer module, because it can be called directly without going through Index.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int module, string businessObjects)
        {
            // Same rule as Index, but comparing against the enum cast to int because the module
            // arrives here as a plain number.
            if (module == (int)MHModule.CMDB && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport))
            {
                return Forbid();
            }

            if (module == (int)MHModule.AssetManagement && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // Turns the filter string into type numbers, for example "3,,7" gives [3, 7] because
            // empty entries are dropped. A null string leaves the list null, so no type filter is
            // passed, and a non-numeric entry makes int.Parse throw a FormatException.
            List<int>? businessObjectTypes = businessObjects?.Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse)
                .ToList();

            // The incoming HTTP request is handed to the client, so the grid's own paging and
            // sorting values travel with the call instead of being read from the DataSourceRequest
            // binding.
            var response = await apiContext.DataFileImportClient.GetAllAsync(HttpContext.Request, module, businessObjectTypes);
            // Maps each returned DTO to the grid row view model; the mapped list holds only the
            // current page.
            var mapped = mapper.Map<List<DataFileImportVM>>(response.Content);
            // Total comes from the API paging metadata, not from mapped.Count, so the grid can
            // show page links for rows it has not loaded yet.
            var result = new Kendo.Mvc.UI.DataSourceResult
            {
                Data = mapped,
                Total = response.Metadata.Paging.Total
            };
            return Json(result);
        }

        /// <summary>
        /// Runs a saved import and reports progress only through notifications. The HTTP result is
        /// always Json(true), whether the import succeeds, fails or throws.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> DoImport(Guid importId, Guid modelId)
        {
            // A user holding either import permission passes; no module is known at this point, so
            // the module-specific checks used elsewhere cannot be applied.
            if (!this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport) && 
                !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // The start notice is sent before the back end call, so the user sees it even when the
            // import later fails.
            await Notify("Import started.");
            try
            {
                ApiResponse<bool> result;
                // Guid.Empty means no model was chosen and selects the single-argument overload;
                // any other value is forwarded as the model to import against.
                if (modelId == Guid.Empty)
                {
                    result = await apiContext.DataFileImportClient.DoImport(importId);
                }
                else
                {
                    result = await apiContext.DataFileImportClient.DoImport(importId, modelId);
                }
                // Content is the back end's success flag; false is reported the same way as a
                // thrown exception.
                if (result.Content)
                {
                    await Notify("Import completed");
                }
                else
                {
                    await Notify("Import failed");
                }
            }
            catch
            {
                // Any exception from either DoImport overload is swallowed here and turned into
                // the same failure notice, so the caller's JSON result never carries the error.
                await Notify("Import failed");
            }
            return Json(true);
        }

        /// <summary>
        /// Returns the file picker partial with an empty view model as the first step of the import
        /// wizard.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public IActionResult SelectDataFile()
        {
            var model = new SelectDataFileVM();

            return PartialView(model);
        }

        /// <summary>
        /// Accepts the picked file. On a validation error the partial is re-rendered inside a
        /// not-succeed JSON result; otherwise the FileId is handed back for the next step.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> SelectDataFile(SelectDataFileVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("SelectDataFile", model);
            }


            return Json(new {
                Succeed = true,
                FileId = model.FileId
            });
        }

        /// <summary>
        /// Builds the business object types a module can import. A null module, or any module other
        /// than HelpDesk, CMDB, Structures or AssetManagement, yields an empty list.
        /// </summary>
        private List<ImportTypeVM> PrepareImportTypeList(int? module)
        {
            List<ImportTypeVM> result = new List<ImportTypeVM>();

            // Comparison of a nullable int with the enum cast to int is false when module is null,
            // so null falls through every branch.
            if (module == (int)MHModule.HelpDesk)
            {
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Issue categories"].Value,
                    BusinessObject = BusinessObjectType.IssueCategory
                });
            }
            else if (module == (int)MHModule.CMDB)
            {
                // CMDB offers two types: configuration items and the relations between them.
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Configuration items"].Value,
                    BusinessObject = BusinessObjectType.ConfigurationItem
                });
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Configuration item relations"].Value,
                    BusinessObject = BusinessObjectType.CIRelation
                });
            }
            else if (module == (int)MHModule.Structures)
            {
                // Structures offers three types: organizational and location trees plus user
                // groups.
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Organizational structure"].Value,
                    BusinessObject = BusinessObjectType.OrganizationalStructure
                });
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Location structure"].Value,
                    BusinessObject = BusinessObjectType.LocationStructure
                });
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["User groups"].Value,
                    BusinessObject = BusinessObjectType.UserGroup
                });
            }
            else if (module == (int)MHModule.AssetManagement)
            {
                // AssetManagement offers assets and license inventory.
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["Assets"].Value,
                    BusinessObject = BusinessObjectType.Asset
                });
                result.Add(new ImportTypeVM()
                {
                    Name = sharedLocalizer["License inventory"].Value,
                    BusinessObject = BusinessObjectType.LicenseInventory
                });
            }

            return result;
        }

        /// <summary>
        /// Shows the type picker for a module; a missing module is stored as 0, which matches none
        /// of the branches above, so the list is empty.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> SelectImportType(int? module)
        {
            var importTypes = PrepareImportTypeList(module);

            var model = new SelectImportTypeVM
            {
                ImportTypes = importTypes,
                Module = module ?? 0
            };

            return PartialView(model);
        }

        /// <summary>
        /// Validates the chosen type and returns it as SelectedBusinessObject for the Create step.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> SelectImportType(SelectImportTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // The choice list is rebuilt from the posted Module instead of being taken from
                // the posted model, so the re-rendered partial still shows the options for that
                // module.
                SelectImportTypeVM selectModel = new SelectImportTypeVM()
                {
                    ImportTypes = PrepareImportTypeList(model.Module)
                };
                return await JsonNotSucceedPartial("SelectImportType", selectModel);
            }

            return Json(new
            {
                Succeed = true,
                SelectedBusinessObject = model.SelectedBusinessObject
            });
        }

        /// <summary>
        /// Builds the mapping form. It reads the header row of the chosen file as source columns
        /// and pairs them with destination attributes that depend on the business object type.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(Guid dataFileId, int module, int businessObject)
        {
            // As in Index, only CMDB and AssetManagement are gated; Structures, HelpDesk and other
            // module values pass without a check.
            if (module == (int)MHModule.CMDB && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport))
            {
                return Forbid();
            }

            if (module == (int)MHModule.AssetManagement && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // Fetches the stored file's metadata first, because the reader chosen below depends on
            // its extension.
            var dataFileResponse = await apiContext.FileResources.GetAsync(dataFileId);

            DataFileImportBase dfi;
            // The extension is upper-cased before the match, so ".csv" and ".CSV" both pick the
            // CSV reader. Every other extension, including ".xlsx" or an unknown one, falls to the
            // Excel reader.
            if (dataFileResponse._GetFileExtension().ToUpper().Contains(".CSV"))
            {
                dfi = new CSVDataFileImport(dataFileId, apiContext);
            }
            else
            {
                dfi = new ExcelDataFileImport(dataFileId, apiContext);
            }

            // Column headers from the file's first row become the source side of the mapping, in
            // file order.
            List<string> attr = await dfi.GetDataFileHeaders();



            var model = new DataFileImportFormVM();
            model.Import.ImportFileId = dataFileId;
            model.Import.Module = module;
            model.Import.BusinessObject = businessObject;
            // Each header is wrapped as an attribute with only LabelTranslated set, so source
            // entries keep default Id and Name values and are told apart by label alone.
            model.UpdateSourceAttributes(attr.Select(x => new AttributeDefinitionDto() { LabelTranslated = x }).ToList());


            // Each known type sets both the destination attributes and the partial that renders
            // its form. A businessObject matching none of these branches leaves both unset, and
            // the form is rendered with defaults.
            if (businessObject == (int)BusinessObjectType.Asset)
            {
                model.UpdateDestinationAttributes(await PrepareAssetAttributes());
                model.ContentPartialViewName = "DataFileImport/NewAssetCIImport";
            }
            else if (businessObject == (int)BusinessObjectType.ConfigurationItem)
            {
                model.UpdateDestinationAttributes(await PrepareCIAttributes());
                // Assets and configuration items share one partial and differ only in their
                // attribute lists.
                model.ContentPartialViewName = "DataFileImport/NewAssetCIImport";
            }
            else if (businessObject == (int)BusinessObjectType.Translation)
            {
                // Translation and CustomPDFTheme get an empty destination list; their partials do
                // not map against attribute definitions.
                model.UpdateDestinationAttributes(new List<AttributeDefinitionDto>());
                model.ContentPartialViewName = "DataFileImport/NewTranslationImport";
            }
            else if (businessObject == (int)BusinessObjectType.CustomPDFTheme)
            {
                model.UpdateDestinationAttributes(new List<AttributeDefinitionDto>());
                model.ContentPartialViewName = "DataFileImport/NewDictionaryFromXlsxOrCsvImport";
            }
            else if (businessObject == (int)BusinessObjectType.IssueCategory)
            {
                model.UpdateDestinationAttributes(await PrepareIssueCategoryAttributes());
                model.ContentPartialViewName = "DataFileImport/NewIssueCategoryImport";
            }
            else if (businessObject == (int)BusinessObjectType.OrganizationalStructure)
            {
                model.UpdateDestinationAttributes(await PrepareOrganizationalStructureAttributes());
                model.ContentPartialViewName = "DataFileImport/NewOrganizationalStructureImport";
            }
            else if (businessObject == (int)BusinessObjectType.LocationStructure)
            {
                model.UpdateDestinationAttributes(await PrepareLocationStructureAttributes());
                model.ContentPartialViewName = "DataFileImport/NewLocationStructureImport";
            }
            else if (businessObject == (int)BusinessObjectType.LicenseInventory)
            {
                model.UpdateDestinationAttributes(await PrepareLicenseInventoryAttributes());
                model.ContentPartialViewName = "DataFileImport/NewLicenseInvenotryImport";
            }
            else if (businessObject == (int)BusinessObjectType.UserGroup)
            {
                model.UpdateDestinationAttributes(await PrepareUserGroupAttributes());
                model.ContentPartialViewName = "DataFileImport/NewUserGroupImport";
            }
            else if (businessObject == (int)BusinessObjectType.CIRelation)
            {
                model.UpdateDestinationAttributes(await PrepareCIRelationAttributes());
                model.ContentPartialViewName = "DataFileImport/NewCIRelationImport";
            }


            // Called only after both the source and destination lists are set, so it works against
            // the headers and attributes filled in above.
            model.AutoCompleteFieldsMapping();

            return PartialView(model);
        }

        /// <summary>
        /// Starts from the cached asset attribute definitions (queried under the CMDB module) and
        /// appends five synthetic entries for the Id, the type path, the structure paths and the
        /// update date.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareAssetAttributes()
        {
            var assetDestinationAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);

            // The fixed Guid literals give these synthetic entries the same Id on every call.
            assetDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("815993a8-7ddb-4837-9e58-3305a3797cdd"),
                Name = "Id",
                LabelTranslated = "Id"
            });

            // Type, organizational and location entries take full-path labels: the file is
            // expected to name the node by its whole path rather than by Id.
            assetDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("2e576974-5105-4867-a27a-be682e1acb0c"),
                Name = "AssetType",
                LabelTranslated = sharedLocalizer["Asset type - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetType
            });

            assetDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("389664bd-4ae4-4a0d-87fa-6586e80da20f"),
                Name = "AssetOrganizationalStructure",
                LabelTranslated = sharedLocalizer["Organizational structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure
            });

            assetDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("aa6c411d-3ad5-41bb-b082-7e6574f2ada9"),
                Name = "AssetLocationStructure",
                LabelTranslated = sharedLocalizer["Location structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetLocationStructure
            });

            assetDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("06418873-81C3-4976-90F7-F46B91D7C348"),
                Name = "AssetUpdateDate",
                LabelTranslated = sharedLocalizer["Update date"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetUpdateDate
            });

            return assetDestinationAttributes;
        }

        /// <summary>
        /// Builds CI destination attributes. Only attributes available on the form are kept, and
        /// the type and structure entries are supplied as full-path columns.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareCIAttributes()
        {
            var ciDestinationAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem, false);

            // Filtering runs before the CIType lookup, so a CIType attribute hidden from the form
            // is not found and the synthetic entry below is added instead.
            ciDestinationAttributes = ciDestinationAttributes.Where(x => x.AvailableForForm).ToList();
            var attrCIType = ciDestinationAttributes.Where(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.CIType).FirstOrDefault();
            // When the definitions already hold a CIType attribute, it is renamed and relabelled
            // in place rather than duplicated, so the list never ends up with two CIType entries
            // from this step.
            if (attrCIType != null)
            {
                attrCIType.Name = "CIType";
                attrCIType.LabelTranslated = sharedLocalizer["Configuration item type - full path"].Value;
            }
            else 
            {
                // Uses the same Guid literal as the asset list's AssetType entry; the structure
                // entries below likewise reuse the asset list's literals.
                ciDestinationAttributes.Add(new AttributeDefinitionDto
                {
                    Id = new Guid("2e576974-5105-4867-a27a-be682e1acb0c"),
                    Name = "CIType",
                    LabelTranslated = sharedLocalizer["Configuration item type - full path"].Value,
                    SystemAttributeCode = SystemAttributeCode.CIType
                });
            }

            ciDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("389664bd-4ae4-4a0d-87fa-6586e80da20f"),
                Name = "CIOrganizationalStructure",
                LabelTranslated = sharedLocalizer["Organizational structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.CIOrganizationalStructure
            });

            ciDestinationAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("aa6c411d-3ad5-41bb-b082-7e6574f2ada9"),
                Name = "CILocationStructure",
                LabelTranslated = sharedLocalizer["Location structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.CILocationStructure
            });

            return ciDestinationAttributes;
        }

        /// <summary>
        /// Issue categories have no stored definitions, so all ten destination attributes are fixed
        /// here. Nine share the IssueCategory system code and one uses IssueType, so within this
        /// list Id and Name are what tell them apart.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareIssueCategoryAttributes()
        {
            List<AttributeDefinitionDto> issueCategoryAttributes = new List<AttributeDefinitionDto>();

            // Full path identifies the category node; the per-language names and descriptions that
            // follow fill in its content for EN, PL and DE.
            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("173522ec-fc56-4192-8227-5c6576db7423"),
                Name = "IssueCategoryFullPath",
                LabelTranslated = sharedLocalizer["Category name - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("634ac364-3efb-4598-91fd-60aa6b0dc959"),
                Name = "IssueCategoryNameEN",
                LabelTranslated = sharedLocalizer["[EN] Name"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("d66e0233-da13-4eab-8f1e-86b09a067583"),
                Name = "IssueCategoryNamePL",
                LabelTranslated = sharedLocalizer["[PL] Name"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("499d8eef-516f-46ba-ae98-fc1eb46a5e1d"),
                Name = "IssueCategoryNameDE",
                LabelTranslated = sharedLocalizer["[DE] Name"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("7a5ed4cb-9c1e-4fc7-8cb1-367102a37d23"),
                Name = "IssueType",
                LabelTranslated = sharedLocalizer["Issue type"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueType
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("1c78e1e5-43e4-4799-9904-f0c5946dd6c3"),
                Name = "Position",
                LabelTranslated = sharedLocalizer["Position"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("323a52ae-a767-4a1d-bf4a-5f9e022b4763"),
                Name = "DescriptionEN",
                LabelTranslated = sharedLocalizer["[EN] Description"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("711423fe-6c85-4b6f-9d0b-b236a2e4b97d"),
                Name = "DescriptionPL",
                LabelTranslated = sharedLocalizer["[PL] Description"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("6db46a24-67b3-4e38-b5df-ebf1dd0883f6"),
                Name = "DescriptionDE",
                LabelTranslated = sharedLocalizer["[DE] Description"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            issueCategoryAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("b71d0e36-f1ac-4ad5-b840-92ba494af3c8"),
                Name = "IssueCategoryIcon",
                LabelTranslated = sharedLocalizer["Icon"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            });

            return issueCategoryAttributes;
        }

        /// <summary>
        /// Three fixed attributes for organizational structure imports: the path, a name and a
        /// description. All three carry the AssetOrganizationalStructure code.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareOrganizationalStructureAttributes()
        {
            List<AttributeDefinitionDto> organizationalStructureAttributes = new List<AttributeDefinitionDto>();

            organizationalStructureAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("24E3C086-D39E-4C0F-A1A4-11D062CFE13E"),
                Name = "OrganizationalStructureFullPath",
                LabelTranslated = sharedLocalizer["Organizational structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure
            });

            organizationalStructureAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("23660233-515A-42A1-9D10-DF2D6EDEB845"),
                Name = "OrganizationalStructureName",
                LabelTranslated = sharedLocalizer["Name"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure
            });

            organizationalStructureAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("FCB7FD65-1339-4C8C-9FA3-C81AF5171A9D"),
                Name = "OrganizationalStructureDescription",
                LabelTranslated = sharedLocalizer["Description"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure
            });

            return organizationalStructureAttributes;
        }

        /// <summary>
        /// Combines one fixed full-path attribute with the attributes of the default
        /// LocationStructure form fetched from the back end.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareLocationStructureAttributes()
        {
            List<AttributeDefinitionDto> locationStructureAttributes = new List<AttributeDefinitionDto>();

            locationStructureAttributes.Add(new AttributeDefinitionDto
            {
                Id = new Guid("DED4E3F2-2AD7-422B-A2C8-1F388A0BE39E"),
                Name = "LocationStructureFullPath",
                LabelTranslated = sharedLocalizer["Location structure - full path"].Value,
                SystemAttributeCode = SystemAttributeCode.AssetLocationStructure
            });

            // Only attributes on the default form are offered, so the mapping follows whatever
            // that form currently contains.
            var defaultAttributesForForm = await this.apiContext.FormAttributeClient.GetAllForDefaultFormAsync(Pelbefen.Shared.FormDefinitionType.LocationStructure);

            foreach (var attributeForm in defaultAttributesForForm)
            {
                var attrDto = attributeForm.Attribute;
                // Skips a form attribute only when its system code is non-empty and already in the
                // list. For example, one coded AssetLocationStructure is dropped because the fixed
                // entry holds that code, while any number of attributes with a null or Guid.Empty
                // code are all added. A second form attribute repeating a code added earlier in
                // this loop is also dropped.
                if (locationStructureAttributes.Any(x => x.SystemAttributeCode == attrDto.SystemAttributeCode) && attrDto.SystemAttributeCode != null && attrDto.SystemAttributeCode != System.Guid.Empty)
                {
                    continue;
                }
                locationStructureAttributes.Add(attrDto);
            }

            return locationStructureAttributes;
        }

        /// <summary>
        /// License inventory destination attributes come straight from the back end with nothing
        /// added or filtered here.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareLicenseInventoryAttributes()
        {
            var licenseInventoryAttributes = await apiContext.LicenseInventoryAttribute.GetAllAsync();

            return licenseInventoryAttributes;
        }

        /// <summary>
        /// Three fixed attributes for user group imports: name, description and members. All three
        /// share the IssueReporterUserGroup code, so Name distinguishes them.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareUserGroupAttributes()
        {
            List<AttributeDefinitionDto> userGroupAttributes = new List<AttributeDefinitionDto>();

            userGroupAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("B1F71B48-9C73-45E7-AE4A-961437728035"),
                Name = "Name",
                LabelTranslated = sharedLocalizer["Name"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup
            });

            userGroupAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("8166B5A3-F9D7-4E2E-8488-DC163DE04DBE"),
                Name = "UserGroupDescription",
                LabelTranslated = sharedLocalizer["Description"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup
            });

            userGroupAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("3D3C1E04-FF5C-455C-99A4-275726A26C61"),
                Name = "UserGroupMembers",
                LabelTranslated = sharedLocalizer["Members"].Value,
                SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup
            });

            return userGroupAttributes;
        }

        /// <summary>
        /// Builds the 25 fixed CI relation columns: twelve ways to identify the parent item, the
        /// same twelve for the child item, and the relation type. Name repeats the localizer key,
        /// while LabelTranslated holds the localized text.
        /// </summary>
        private async Task<List<AttributeDefinitionDto>> PrepareCIRelationAttributes()
        {
            List<AttributeDefinitionDto> ciRelationAttributes = new List<AttributeDefinitionDto>();

            // Parent entries all carry CIRelationParent; they differ in which property of a
            // person, asset, document or organization identifies the parent.
            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("A00D3C89-D821-4F4A-B637-7020E74E0F2B"),
                Name = "Parent item - Name",
                LabelTranslated = sharedLocalizer["Parent item - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("087C150F-6AD8-436F-A287-CFD2536D1948"),
                Name = "Parent item - Person - Name and Surname",
                LabelTranslated = sharedLocalizer["Parent item - Person - Name and Surname"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("CA0A1488-F46C-4095-B7D4-5CBB3C4E0023"),
                Name = "Parent item - Person - EMail",
                LabelTranslated = sharedLocalizer["Parent item - Person - EMail"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("9352F3FD-D93C-479B-A8DF-8AFB19FADEFE"),
                Name = "Parent item - Person - Mobile phone number",
                LabelTranslated = sharedLocalizer["Parent item - Person - Mobile phone number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("FCD6F833-7B92-4701-991F-6B19C27D50C4"),
                Name = "Parent item - Asset - Name",
                LabelTranslated = sharedLocalizer["Parent item - Asset - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("E57169A1-01DC-47CD-913F-237BD79C6507"),
                Name = "Parent item - Asset - S/N",
                LabelTranslated = sharedLocalizer["Parent item - Asset - S/N"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("5C98A8E6-9DD7-4CE3-87BB-62BD0191A8D5"),
                Name = "Parent item - Asset - Inventory number",
                LabelTranslated = sharedLocalizer["Parent item - Asset - Inventory number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("75EEEC09-E47F-4D26-BAE6-794E982AB88F"),
                Name = "Parent item - Document - Number",
                LabelTranslated = sharedLocalizer["Parent item - Document - Number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("961ECF0C-C98C-4D6F-8DF3-B2EDDC55F790"),
                Name = "Parent item - Document - Barcode",
                LabelTranslated = sharedLocalizer["Parent item - Document - Barcode"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("0BCF8CA9-F50B-4338-A323-6779A0521971"),
                Name = "Parent item - Document - Reference number",
                LabelTranslated = sharedLocalizer["Parent item - Document - Reference number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("ECE03411-DB5C-42FC-9871-2E90F6F4BA9D"),
                Name = "Parent item - Organization - Name",
                LabelTranslated = sharedLocalizer["Parent item - Organization - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("13F85DD9-30AC-4884-BDC0-4F60924D3A99"),
                Name = "Parent item - Organization - Tax Identification Number",
                LabelTranslated = sharedLocalizer["Parent item - Organization - Tax Identification Number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            });

            // Child entries mirror the parent entries one for one and carry CIRelationChild.
            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("4177EEF9-F102-4C9F-823A-6EEBA5335147"),
                Name = "Child item - Name",
                LabelTranslated = sharedLocalizer["Child item - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("138A705A-7143-4D17-B1B6-EF330A8FD2B6"),
                Name = "Child item - Person - Name and Surname",
                LabelTranslated = sharedLocalizer["Child item - Person - Name and Surname"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("3AAD82A5-C2D8-48EC-A0EB-24C8D8ACC5AD"),
                Name = "Child item - Person - EMail",
                LabelTranslated = sharedLocalizer["Child item - Person - EMail"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("9129F949-B184-42E8-A025-33ACD2C3F2CA"),
                Name = "Child item - Person - Mobile phone number",
                LabelTranslated = sharedLocalizer["Child item - Person - Mobile phone number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("C7EE8AFE-1665-4152-B352-49D1B8CE3A28"),
                Name = "Child item - Asset - Name",
                LabelTranslated = sharedLocalizer["Child item - Asset - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("DBE0F973-E1F4-4FD6-91A8-D42635D05BF7"),
                Name = "Child item - Asset - S/N",
                LabelTranslated = sharedLocalizer["Child item - Asset - S/N"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("27535E9A-3982-472C-B673-82A26F0991FF"),
                Name = "Child item - Asset - Inventory number",
                LabelTranslated = sharedLocalizer["Child item - Asset - Inventory number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("38E2560E-1DCA-437A-A772-056FBC3976A9"),
                Name = "Child item - Document - Number",
                LabelTranslated = sharedLocalizer["Child item - Document - Number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("AED52FB8-E18C-40A5-A334-2514808E6016"),
                Name = "Child item - Document - Barcode",
                LabelTranslated = sharedLocalizer["Child item - Document - Barcode"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("EF8F0947-4E65-4064-BD9C-A6AEF6049B56"),
                Name = "Child item - Document - Reference number",
                LabelTranslated = sharedLocalizer["Child item - Document - Reference number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("8884DC4F-10A7-4985-9636-66253D052E96"),
                Name = "Child item - Organization - Name",
                LabelTranslated = sharedLocalizer["Child item - Organization - Name"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("AB90D830-F5CA-4FEB-9C56-1B32F80292A1"),
                Name = "Child item - Organization - Tax Identification Number",
                LabelTranslated = sharedLocalizer["Child item - Organization - Tax Identification Number"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            });

            // The only entry with the CIRelationType code.
            ciRelationAttributes.Add(new AttributeDefinitionDto()
            {
                Id = new Guid("DE0B4605-22C5-4900-8B10-3F8FFD04C466"),
                Name = "Relation type",
                LabelTranslated = sharedLocalizer["Relation type"].Value,
                SystemAttributeCode = SystemAttributeCode.CIRelationType
            });

            return ciRelationAttributes;
        }

        /// <summary>
        /// Saves the mapping as a new import definition and returns its Id. Permission and
        /// validation failures return early, so nothing is sent to the back end in those cases.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(DataFileImportFormVM model)
        {
            // First gate: at least one import permission is required whatever the module.
            if (!this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport) && 
                !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // Second gate narrows by module. For example, a user holding only the asset permission
            // passes the first check but is forbidden when Module is CMDB.
            if (model.Import.Module == (int)MHModule.CMDB && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport))
            {
                return Forbid();
            }

            if (model.Import.Module == (int)MHModule.AssetManagement && !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            // Local validation runs after the permission checks, so an unauthorized user gets
            // Forbid rather than validation errors.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var command = mapper.Map<CreateDataFileImportCommand>(model.Import);
                // ImportFileId is assigned explicitly after mapping, so the command always carries
                // the form's file Id whatever the mapper configuration produces.
                command.ImportFileId = model.Import.ImportFileId;
                var response = await apiContext.DataFileImportClient.CreateAsync(command);

                // Errors applied from the response land in ModelState, so the second IsValid check
                // below is what turns a back end rejection into the not-succeed partial.
                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
                else
                    return Json(new
                    {
                        Succeed = true,
                        DataFileImportId = response.Content?.Id
                    });
            }
            catch (Exception ex)
            {
                // The empty key attaches the exception message as a model-level error, so it
                // appears in the form's summary rather than next to one field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        /// <summary>
        /// Deletes an import definition; organizationId is accepted but not used by this action.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Remove(Guid id, Guid organizationId)
        {
            if (!this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport) && 
                !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            var response = await apiContext.DataFileImportClient.RemoveAsync(id);
            // The response is cast to a status code, and only 204 counts as success; any other
            // status, including 200, is reported as BadRequest.
            if ((HttpStatusCode)response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        /// <summary>
        /// Streams the source file of an import back to the browser with the stored content type.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<ActionResult> DownloadImported(Guid id)
        {
            if (!this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCMDBDataFileImport) && 
                !this.User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToAssetDataFileImports))
            {
                return Forbid();
            }

            DataFileImportDto dataFileImport = await apiContext.DataFileImportClient.GetAsync(id);

            // An import with no file Id recorded returns 204 instead of attempting a download.
            if (!dataFileImport.ImportFileId.HasValue)
            {
                return NoContent();
            }

            var file = apiContext.FileResources.GetAsync(dataFileImport.ImportFileId.GetValueOrDefault()).Result;
            // The stream is passed to File, which writes it to the response.
            var fileContent = await file.GetContentStream();
            return File(fileContent, file.GetContentType());
        }
    }
}
