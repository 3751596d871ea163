/*
 * Serves the console's pages and JSON endpoints for listing, creating, editing and removing agent
 * action definitions, and passes each operation to the API client held by the base controller.
 * Creating one takes three steps: the user picks an action type through Select, Create (GET)
 * builds the view model for that type's parameters, and Create (POST) validates it, stores any
 * editor text as a file resource and sends a create command whose Parameters is the model's JSON.
 * Edit (GET) rebuilds the matching view model from the stored Parameters JSON. Edit (POST) updates
 * the definition, then may upload editor content and send a second update that carries the new
 * file id. Most actions check a permission on the current user and return Forbid when it is
 * missing.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using System.Net;
using System.IO;
using System.Text;

namespace Pelbefen.Web.Console.Controllers
{
	public class AgentActionDefinitionController : FileUploadController
	{
        /// <summary>
        /// Supplies text for the grid and type-picker view models and the localized message for
        /// empty editor content.
        /// </summary>
        private readonly IStringLocalizer<AgentActionDefinitionController> _localizer;
        /// <summary>
        /// The API context, notification service and mapper go to the base controller, and null is
        /// passed as its fourth argument.
        /// </summary>
        public AgentActionDefinitionController(
            ApiContext apiContext,
            NotificationService notifficationService,
            AutoMapper.IMapper mapper,
            IStringLocalizer<AgentActionDefinitionController> localizer) : base(apiContext, notifficationService, mapper, null)
        {
            _localizer = localizer;
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The current HTTP request goes to the API client unchanged, and the response is
            // turned into a Kendo DataSourceResult of inline view models for the client widget.
            var response = await apiContext.AgentActionDefinition.GetAllAsync(Request);

            return Json(response.ToDataSourceResult<AgentActionDefinitionInlineVM>());
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request)
        {
            // Same shape as All, but it calls the API client's grid-specific query.
            var response = await apiContext.AgentActionDefinition.GetAllForGrid(Request);

            return Json(response.ToDataSourceResult<AgentActionDefinitionInlineVM>());
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewAgentActionDefinitionList))
                return Forbid();

            // viewDefinitionId, including null, is handed to the base GridResult helper unchanged
            // along with the grid model.
            var model = new AgentActionDefinitionGridVM(_localizer);
            var result = await GridResult<AgentActionDefinitionGridVM>(model, viewDefinitionId);

            return result;
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectAsync()
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition))
                return Forbid();

            // Returns the partial view in which the user chooses an action type before the
            // type-specific form is requested.
            return PartialView(new SelectAgentActionTypeVM(_localizer));
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(SelectAgentActionTypeVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition))
                return Forbid();

            // On invalid input a new picker model is rendered, so the posted selection is not
            // echoed back.
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(nameof(Select), new SelectAgentActionTypeVM(_localizer));

            // The client receives the chosen type id and uses it in the next step, which is the
            // GET Create action with that type.
            return Json(new
            {
                success = true,
                selectedActionTypeId = model.SelectedActionTypeId,
            });
        }
        
        /// <summary>
        /// Maps the chosen AgentActionType to its parameters view model and renders that model's
        /// form as a partial view.
        /// </summary>
        public async Task<IActionResult> Create(AgentActionType actionTypeId)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition))
                return Forbid();

            BaseAgentActionDefinitionParamsVM? model = null;

            // Each of the twelve listed action types gets its own view model class; a type with no
            // case here leaves model null.
            switch (actionTypeId)
            {
                case AgentActionType.DistributeAndInstallMsiPackage:
                    model = new AgentActionTypeDistributeAndInstallMsiPackageParamsVM();
                    break;
                case AgentActionType.DistributeAndInstallMspHotfix:
                    model = new AgentActionTypeDistributeAndInstallMspHotfixParamsVM();
                    break;
                case AgentActionType.DistributeAndExecuteExecutableFile:
                    model = new AgentActionTypeDistributeAndExecuteExecutableFileParamsVM();
                    break;
                case AgentActionType.DistributeAndExecuteBatchFile:
                    model = new AgentActionTypeDistributeAndExecuteBatchFileParamsVM();
                    break;
                case AgentActionType.DistributeAndExecutePowerShellScript:
                    model = new AgentActionTypeDistributeAndExecutePowerShellScriptParamsVM();
                    break;
                case AgentActionType.DistributeAndImportRegFile:
                    model = new AgentActionTypeDistributeAndImportRegFileParamsVM();
                    break;
                case AgentActionType.DistributeFiles:
                    model = new AgentActionTypeDistributeFilesParamsVM();
                    break;
                case AgentActionType.InvokeCMD:
                    model = new AgentActionTypeInvokeCMDParamsVM();
                    break;
                case AgentActionType.UpdateWindowsServiceState:
                    model = new AgentActionTypeUpdateWindowsServiceStateParamsVM();
                    break;
                case AgentActionType.CloseWindowsProcess:
                    model = new AgentActionTypeCloseWindowsProcessParamsVM();
                    break;
                case AgentActionType.SendNotification:
                    model = new AgentActionTypeSendNotificationParamsVM();
                    break;
                case AgentActionType.InvokePelbefenScan:
                    model = new AgentActionTypeInvokePelbefenScanParamsVM();
                    break;
            }

            // The model is initialized with the API context and the current user before rendering,
            // and the POST paths repeat this call before they re-render.
            await model.InitializeAsync(apiContext, HttpContext.User);

            // Marks the upload component as being in create mode. The null-conditional assignment
            // is skipped when FileUpload is null.
            if (model is IFileUploadVM attachmentModel)
                attachmentModel.FileUpload?.FromEdit = false;

            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Create(BaseAgentActionDefinitionParamsVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition))
                return Forbid();

            // ModelState is handed to the model before the first validity check, so both binding
            // errors and the model's own errors decide whether the form is re-shown.
            model.ApplyModelError(ModelState);

            if (!ModelState.IsValid)
            {
                await model.InitializeAsync(apiContext, User);
                return await JsonNotSucceedCreatePartial(model);
            }

            // Only models that are both a file upload and an editor model take this branch: the
            // editor's text is saved as a file resource, and its id ends up in the Parameters
            // JSON.
            if (model is IFileUploadVM fileModel && model is IHorizonEditorVM editorModel)
            {
                // A null editor value counts as empty, so null, empty or whitespace-only text all
                // lead to the error in the else branch.
                var content = editorModel.Editor.Value ?? "";

                if (!string.IsNullOrWhiteSpace(content))
                {
                    // When a file resource already exists, only the first id's content is
                    // overwritten with the UTF-8 bytes of the text. Any further ids are left as
                    // they are.
                    if (fileModel.FileUpload.FileResourceIds?.Count > 0)
                    {
                        await apiContext.FileResources.EditFileResourceContent(new EditFileResourceContentCommand
                        {
                            Id = fileModel.FileUpload.FileResourceIds?.FirstOrDefault() ?? Guid.Empty,
                            Content = Encoding.UTF8.GetBytes(content),
                        });
                    }
                    else
                    {
                        await model.InitializeAsync(apiContext, User);
                        byte[] byteArray = Encoding.UTF8.GetBytes(content);
                        // The file name is a new GUID followed by the first allowed extension; for
                        // example, an extension of ".bat" gives "<guid>.bat". With no extensions,
                        // FirstOrDefault yields null and the name is the bare GUID.
                        string name = Guid.NewGuid().ToString() + fileModel.FileUpload.FileExtensions.FirstOrDefault();
                        // The upload reads from this stream, so it must finish inside the using
                        // block before the stream is disposed.
                        using (var stream = new MemoryStream(byteArray))
                        {
                            // Headers must be assigned before ContentType, because the ContentType
                            // setter writes into Headers and FormFile has no header dictionary by
                            // default; the order inside the initializer matters.
                            var file = new FormFile(stream, 0, byteArray.Length, "file", name)
                            {
                                Headers = new HeaderDictionary(),
                                ContentType = "text/plain",
                            };

                            var uploadResponse = await apiContext.FileResources.UploadFile(file);
                            // Replaces any earlier ids and names with the single uploaded file.
                            // The model's JSON, built later, therefore references it.
                            fileModel.FileUpload.FileResourceIds = new List<Guid>(1)
                            {
                                uploadResponse.Content!.Id,
                            };
                            fileModel.FileUpload.FileResourceNames = new List<string>(1)
                            {
                                uploadResponse.Content!.Name,
                            };
                        }
                    }
                }
                else
                {
                    // The key "Editor.Value" matches the editor's bound field, so the message
                    // appears next to the editor in the re-rendered form.
                    ModelState.AddModelError($"{nameof(IHorizonEditorVM.Editor)}.{nameof(Views.Shared.Components.HorizonEditor.HorizonEditor.Value)}", _localizer["The field cannot be empty!"].Value);
                }

                // ModelState is passed to the model again, so errors from the editor step are
                // included before the final check.
                model.ApplyModelError(ModelState);
            }

            if (!ModelState.IsValid)
            {
                await model.InitializeAsync(apiContext, User);
                return await JsonNotSucceedCreatePartial(model);
            }
            else
            {
                Guid? itemId = null;
                // The mapper fills the shared fields. ActionCode is the enum's integer value, and
                // Parameters is the whole type-specific model serialized to JSON.
                var item = mapper.Map<CreateAgentActionDefinitionCommand>(model);
                item.ActionCode = (int)model.ActionType;
                item.Parameters = model.ToJson();

                var response = await apiContext.AgentActionDefinition.CreateAsync(item);

                // Only 201 Created is treated as success, and the new id is read from the response
                // content.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    itemId = response.Content?.Id;
                }
                else
                {
                    // ApplyModelErrors copies errors from the API response into ModelState. If it
                    // adds none, the action still reports success, with id left null.
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                    {
                        await model.InitializeAsync(apiContext, User);
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }

                return Json(new
                {
                    success = true,
                    id = itemId
                });
            }
        }

        /// <summary>
        /// Loads the stored definition and rebuilds the type-specific view model from its saved
        /// Parameters JSON.
        /// </summary>
        public async Task<IActionResult> Edit(Guid id)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditAgentActionDefinition))
                return Forbid();

            var item = await apiContext.AgentActionDefinition.GetAsync(id);
            BaseAgentActionDefinitionParamsVM? specificViewModel = null;

            // Chooses the concrete class from the stored action code, using the same twelve cases
            // as Create.
            switch (item.ActionCode)
            {
                case AgentActionType.DistributeAndInstallMsiPackage:
                    specificViewModel = new AgentActionTypeDistributeAndInstallMsiPackageParamsVM();
                    break;
                case AgentActionType.DistributeAndInstallMspHotfix:
                    specificViewModel = new AgentActionTypeDistributeAndInstallMspHotfixParamsVM();
                    break;
                case AgentActionType.DistributeAndExecuteExecutableFile:
                    specificViewModel = new AgentActionTypeDistributeAndExecuteExecutableFileParamsVM();
                    break;
                case AgentActionType.DistributeAndExecuteBatchFile:
                    specificViewModel = new AgentActionTypeDistributeAndExecuteBatchFileParamsVM();
                    break;
                case AgentActionType.DistributeAndExecutePowerShellScript:
                    specificViewModel = new AgentActionTypeDistributeAndExecutePowerShellScriptParamsVM();
                    break;
                case AgentActionType.DistributeAndImportRegFile:
                    specificViewModel = new AgentActionTypeDistributeAndImportRegFileParamsVM();
                    break;
                case AgentActionType.DistributeFiles:
                    specificViewModel = new AgentActionTypeDistributeFilesParamsVM();
                    break;
                case AgentActionType.InvokeCMD:
                    specificViewModel = new AgentActionTypeInvokeCMDParamsVM();
                    break;
                case AgentActionType.UpdateWindowsServiceState:
                    specificViewModel = new AgentActionTypeUpdateWindowsServiceStateParamsVM();
                    break;
                case AgentActionType.CloseWindowsProcess:
                    specificViewModel = new AgentActionTypeCloseWindowsProcessParamsVM();
                    break;
                case AgentActionType.SendNotification:
                    specificViewModel = new AgentActionTypeSendNotificationParamsVM();
                    break;
                case AgentActionType.InvokePelbefenScan:
                    specificViewModel = new AgentActionTypeInvokePelbefenScanParamsVM();
                    break;
            }

            // The empty instance only decides the concrete type; FromJson's result replaces it as
            // the model that is rendered.
            specificViewModel = specificViewModel!.FromJson(item.Parameters);

            await specificViewModel.InitializeAsync(apiContext, HttpContext.User);

            // Id, name and description come from the stored item's own fields. They are set after
            // FromJson, so they override anything the JSON carried.
            specificViewModel.Id = id;
            specificViewModel.Name = item.Name;
            specificViewModel.Description = item.Description;

            return PartialView(specificViewModel);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Edit(BaseAgentActionDefinitionParamsVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditAgentActionDefinition))
                return Forbid();

            model.ApplyModelError(ModelState);

            if (!ModelState.IsValid)
            {
                await model.InitializeAsync(apiContext, User);
                return await JsonNotSucceedCreatePartial(model);
            }
            else
            {
                // The update command is built like the create command. model.Id must hold a value,
                // which the GET Edit supplies to the form.
                var item = mapper.Map<UpdateAgentActionDefinitionCommand>(model);
                item.ActionCode = (int)model.ActionType;
                item.Parameters = model.ToJson();

                var response = await apiContext.AgentActionDefinition.UpdateAsync(item, model.Id!.Value);

                // Any status other than 200 OK has its errors applied. If none are added,
                // execution continues to the file handling.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                    {
                        await model.InitializeAsync(apiContext, User);
                        return await JsonNotSucceedEditPartial(model);
                    }
                }

                // File handling runs after the first update here, unlike Create. A newly uploaded
                // file therefore needs a second update to store its id in Parameters.
                if (model is IFileUploadVM fileModel && model is IHorizonEditorVM editorModel)
                {
                    var content = editorModel.Editor.Value ?? "";

                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        // Overwriting an existing file's content leaves its id unchanged, so
                        // Parameters needs no second update.
                        if (fileModel.FileUpload.FileResourceIds?.Count > 0)
                        {
                            await apiContext.FileResources.EditFileResourceContent(new EditFileResourceContentCommand
                            {
                                Id = fileModel.FileUpload.FileResourceIds?.FirstOrDefault() ?? Guid.Empty,
                                Content = Encoding.UTF8.GetBytes(content),
                            });
                        }
                        else
                        {
                            await model.InitializeAsync(apiContext, User);
                            byte[] byteArray = Encoding.UTF8.GetBytes(content);
                            string name = Guid.NewGuid().ToString() + fileModel.FileUpload.FileExtensions.FirstOrDefault();
                            using (var stream = new MemoryStream(byteArray))
                            {
                                var file = new FormFile(stream, 0, byteArray.Length, "file", name)
                                {
                                    Headers = new HeaderDictionary(),
                                    ContentType = "text/plain",
                                };

                                var uploadResponse = await apiContext.FileResources.UploadFile(file);
                                fileModel.FileUpload.FileResourceIds = new List<Guid>(1)
                                {
                                    uploadResponse.Content!.Id,
                                };
                                fileModel.FileUpload.FileResourceNames = new List<string>(1)
                                {
                                    uploadResponse.Content!.Name,
                                };
                            }
                            // After the upload the model lists the new file id, so Parameters is
                            // serialized again and sent in a second update of the same command.
                            // Errors from that update are only copied into ModelState.
                            model.ApplyModelError(ModelState);
                            item.Parameters = model.ToJson();
                            var reUpdateResponse = await apiContext.AgentActionDefinition.UpdateAsync(item, model.Id!.Value);
                            if (reUpdateResponse.StatusCode != HttpStatusCode.OK)
                                ApplyModelErrors(reUpdateResponse);
                        }
                    }
                    else
                    {
                        // Same empty-content error as in Create, under the same editor key.
                        ModelState.AddModelError($"{nameof(IHorizonEditorVM.Editor)}.{nameof(Views.Shared.Components.HorizonEditor.HorizonEditor.Value)}", _localizer["The field cannot be empty!"].Value);
                    }

                    model.ApplyModelError(ModelState);
                }

                // Errors from the editor step or the second update make the form re-render instead
                // of returning success.
                if (!ModelState.IsValid)
                {
                    await model.InitializeAsync(apiContext, User);
                    return await JsonNotSucceedCreatePartial(model);
                }
            }

            return Json(new
            {
                success = true,
            });
        }

        /// <summary>
        /// The API returns a bare status code. Only 204 No Content counts as removed, and any other
        /// code becomes a BadRequest with no detail.
        /// </summary>
        public async Task<IActionResult> Remove(Guid id)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToRemoveAgentActionDefinition))
                return Forbid();

            var response = await apiContext.AgentActionDefinition.RemoveAsync(id);

            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
	}
}
