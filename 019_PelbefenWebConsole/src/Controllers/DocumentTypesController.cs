/*
 * Serves the document-type admin screens: a grid page, JSON lists for grids and dropdowns, modal
 * create and edit forms, removal and a system-code lookup. Each action forwards to
 * apiContext.DocumentTypes and maps DTOs to view models with AutoMapper. Form posts answer with
 * isValid true, or with isValid false plus the re-rendered form HTML carrying the model errors. A
 * successful create also adds two predefined grid views filtered on the new type's id, one for
 * agents and one for clients.
 */
using Kendo.Mvc.UI;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.DocumentType;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Kendo.Mvc.Extensions;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Controllers
{
    public class DocumentTypesController : FileUploadController
    {
        /// <summary>
        /// Dependencies go to the base controller, which exposes the apiContext and mapper used by
        /// the actions below.
        /// </summary>
        public DocumentTypesController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper
            )
            : base(apiContext, notifficationService, mapper)
        {
        }


        [AuthorizePolice(PermissionCode.AccessToPreviewDocumentTypeList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // An empty grid model is handed to GridResult together with the optional view
            // definition id; a null id is passed on unchanged.
            return GridResult(new DocumentTypesGridVM(), viewDefinitionId);
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool withouthSystem = false)
        {
            var documentTypesVM = mapper.Map<List<DocumentTypeVM>>(await apiContext.DocumentTypes.GetAllAsync());

            if (withouthSystem)
            {
                // Drops every type that has a SystemDocumentTypeCode; for example, of three types
                // where one has the code set, two remain.
                documentTypesVM = documentTypesVM.Where(x => !x.SystemDocumentTypeCode.HasValue).ToList();
            }

            // Kendo's ToDataSourceResult applies the request's paging, sorting and filtering in
            // memory, after the full list has been fetched from the API.
            return Json(documentTypesVM.ToDataSourceResult(request));
        }

        [MarkedAsSecured("Secured by data access levels", PermissionCode.None)]
        public async Task<JsonResult> GetAll()
        {
            // Unlike All, this returns the whole unfiltered list as a plain JSON array, with no
            // Kendo envelope and no system-type filtering.
            var documentTypesVM = mapper.Map<List<DocumentTypeVM>>(await apiContext.DocumentTypes.GetAllAsync());

            return Json(documentTypesVM);
        }


        [AuthorizePolice(PermissionCode.PossibilityToAddDocumentType)]
        public ActionResult Create()
        {
            // GetDralaDexId() is dereferenced with .Value, so a user without a draladex
            // id throws here.
            var formVM = new DocumentTypeFormVM()
            {
                DocumentType = new DocumentTypeVM(),
                ImageUpload = new ImageUploadVM("DocumentTypes", User.GetDralaDexId().Value, ImageContainerSize.Small),
            };

            // The form is returned as a partial, so it is rendered without a layout.
            return PartialView("Create", formVM);
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddDocumentType)]
        public async Task<IActionResult> Create(DocumentTypeFormVM model)
        {
            // An invalid form is rendered to a string and returned inside JSON, so the client can
            // swap in the form with its errors; no API call is made.
            if (!ModelState.IsValid)
            {
                var viewHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }

            try
            {
                var documentTypeInput = new CreateDocumentTypeCommand()
                {
                    DocumentType = mapper.Map<DocumentTypeForCreationDto>(model.DocumentType),
                };

                // The icon id lives on the sibling ImageUpload model, not on DocumentType, so it
                // is copied onto the mapped DTO after mapping.
                documentTypeInput.DocumentType.IconFileResourceId = model.ImageUpload.ImageId;

                var response = await apiContext.DocumentTypes.CreateAsync(documentTypeInput);
                // Views are created only when the API answers 201 Created; any other status is
                // shown as a form-level error and no views are created.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    // The new id comes from the API response, and the form's name becomes the name
                    // of the views.
                    await CreateViewForDocumentType(HorizonGridKey.GridDocuments, response.Content.Id, model.DocumentType.Name);
                    
                }
                else
                {
                    // Throwing sends the failure into the catch below, so the user sees, for
                    // example, "Document type could not be created (BadRequest)."
                    throw new Exception($"Document type could not be created ({response.StatusCode}).");
                }
            }
            catch (Exception ex)
            {
                // The empty key makes this a model-level error rather than a field error.
                // Exceptions from view creation also land here, after the API has already answered
                // 201 Created.
                ModelState.AddModelError("", ex.Message);
                var viewHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            return Json(new
            {
                isValid = true
            });
        }

        /// <summary>
        /// Builds the default filter set for the view key and puts the new type's id into each
        /// document-type filter. It then creates two predefined view definitions with identical
        /// filters and DefaultCode set to that id: one with IsAgent true, named after the type, and
        /// one with IsAgent false, with " Client" appended. For example, "Invoice" yields "Invoice"
        /// and "Invoice Client".
        /// </summary>
        private async Task CreateViewForDocumentType(string key, Guid documentTypeId, string name)
        {
            var config = UIViewDataFilterVMFactory.CreateFiltersForViewCode(key);
            config.ForEach(x =>
            {
                if (x is UIDocumentTypeViewDataFilterVM uiDocumentTypeViewDataFilterVM)
                {
                    // Only document-type filters receive the id; any other filters from the
                    // factory keep their defaults.
                    uiDocumentTypeViewDataFilterVM.DocumentTypeIds.Add(documentTypeId);
                }
            });

            // Create a for all as the agent
            var createdAgentFilterResponse = await apiContext
                .UserUIViewDefinitions
                .CreateAsync(new CreateUIViewDefinitionCommand
                {
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    Name = name,
                    IsUser = false,
                    IsAgent = true,
                    DefaultCode = documentTypeId,
                    ViewCode = key,
                    UIViewDataFilters = config.Select(c => new UIViewDataFilterDto
                    {
                        Id = c.Id,
                        Key = c.Key,
                        Value = c.GetFilterString()
                    })
                    .ToList(),
                    UIConfigurations = new List<UIConfigurationDto>() { }
                });

            // Create a for all as the user
            var createdUserFilterClientResponse = await apiContext
                .UserUIViewDefinitions
                .CreateAsync(new CreateUIViewDefinitionCommand
                {
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    Name = name + " Client",
                    IsUser = false,
                    IsAgent = false,
                    DefaultCode = documentTypeId,
                    ViewCode = key,
                    UIViewDataFilters = config.Select(c => new UIViewDataFilterDto
                    {
                        Id = c.Id,
                        Key = c.Key,
                        Value = c.GetFilterString()
                    })
                        .ToList(),
                    UIConfigurations = new List<UIConfigurationDto>() { }
                });
        }


        [AuthorizePolice(PermissionCode.PossibilityToEditDocumentType)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // The fetched DTO is used twice: it is mapped into the form's view model, and its
            // IconFileResourceId seeds the image upload so the current icon is shown.
            var responseDto = await apiContext.DocumentTypes.GetAsync(id);

            var documentTypeFormVM = new DocumentTypeFormVM()
            {
                DocumentType = mapper.Map<DocumentTypeVM>(responseDto),
                ImageUpload = new ImageUploadVM(responseDto.IconFileResourceId, "DocumentTypes", User.GetDralaDexId().Value, ImageContainerSize.Small),
            };
            return PartialView("Edit", documentTypeFormVM);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditDocumentType)]
        public async Task<IActionResult> Edit(DocumentTypeFormVM model)
        {
            // This is the same invalid-form path as Create, rendering the Edit view instead.
            if (!ModelState.IsValid)
            {
                var viewHtml = await this.RenderViewAsync("Edit", model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            try
            {
                var documentTypeInput = new UpdateDocumentTypeCommand()
                {
                    DocumentType = mapper.Map<DocumentTypeForUpdateDto>(model.DocumentType),
                };

                // As in Create, the icon id is copied from the sibling ImageUpload model after
                // mapping.
                documentTypeInput.DocumentType.IconFileResourceId = model.ImageUpload.ImageId;

                // The id sent to the API comes from the posted DocumentType, not from the route.
                var response = await apiContext.DocumentTypes.UpdateAsync(documentTypeInput, model.DocumentType.Id);
                // Any status that IsSuccess accepts counts as success here, while Create requires
                // exactly 201.
                if (!response.IsSuccess)
                {
                    throw new Exception($"Document type could not be updated ({response.StatusCode}).");
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var viewHtml = await this.RenderViewAsync("Edit", model, true);
                return Json(new
                {
                    isValid = false,
                    html = viewHtml
                });
            }
            return Json(new
            {
                isValid = true
            });
        }

        /// <summary>
        /// Only 204 No Content counts as success; any other status, such as 404, becomes a 400 with
        /// no body.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveDocumentType)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.DocumentTypes.RemoveAsync(id);
            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        public async Task<IActionResult> GetDocumentTypeSystemCode(Guid id)
        {
            var code = await apiContext.DocumentTypes.GetDocumentTypeSystemCode(id);
            // The code is serialized as the API client returns it.
            return Json(code);
        }

    }
}
