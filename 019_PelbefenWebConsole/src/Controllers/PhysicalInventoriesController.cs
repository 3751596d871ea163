/*
 * Serves the physical-inventory pages of the web console. GET actions build grid view models and
 * render pages for inventories, their sheet headers and their sheet items, while the JSON actions
 * feed Kendo grids and send commands through apiContext.PhysicalInventoryClient. Data from the
 * client is wrapped in view models, some through the shared mapper, and returned as
 * DataSourceResult JSON shaped by the Kendo request. The create and edit actions come in
 * GET/HttpPost pairs: the GET returns a partial view with an empty or loaded model, and the POST
 * validates, sends a command, copies API errors into ModelState and answers with JsonSucced or a
 * re-rendered partial from JsonNotSucceedPartial. The class's own state is only the injected
 * translation service; apiContext and mapper come from the base controller.
 */
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.Console.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using AutoMapper;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;

namespace Pelbefen.Web.Console.Controllers
{
    public class PhysicalInventoriesController : BaseHorizonController
    {        
        /// <summary>
        /// Used only by AllItems, to get the user's available languages for item view models.
        /// </summary>
        private TranslationService translationService;

        #region //--CONSTRUCTOR-------------------------------------------------------------------------------------
        public PhysicalInventoriesController(ApiContext apiContext, NotificationService notificationService, TranslationService translationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.translationService = translationService;
        }
        #endregion //--CONSTRUCTOR----------------------------------------------------------------------------------

        #region //--GET ACTIONS----------------------------------------------------------------------------------
        /// <summary>
        /// The grid model is passed through InitializedGridReport before GridResult, which receives
        /// viewDefinitionId, picks the result.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var grid = new PhysicalInventoryGridVM();
            await InitializedGridReport(grid);
            var result = await GridResult(grid, viewDefinitionId);
            return result;
        }
        /// <summary>
        /// The grid is bound to inventoryId. The API is queried for the inventory name only when an
        /// id is given; otherwise the page gets an empty name.
        /// </summary>
        public async Task<IActionResult> InventoryHeaders(Guid? viewDefinitionId, Guid? inventoryId)
        {
            var grid = new PhysicalInventorySheetHeaderGridVM(inventoryId);
            await InitializedGridReport(grid);
            var inventoryName = string.Empty;
            if (inventoryId.HasValue)
            {
                var inventory = await apiContext.PhysicalInventoryClient.GetAsync(inventoryId.Value);
                inventoryName = inventory.Name;
            }
            var viewModel = new PhysicalInventorySheetHeaderListVM
            {
                Grid = grid,
                InventoryId = inventoryId,
                InventoryName = inventoryName
            };
            return View(viewModel);
        }
        /// <summary>
        /// The sheet header is loaded only when inventoryHeaderId is given. It supplies both the
        /// parent inventory id and the sheet number; without it these stay null and empty.
        /// </summary>
        public async Task<IActionResult> InventoryItems(Guid? viewDefinitionId, Guid? inventoryHeaderId)
        {
            var grid = new PhysicalInventorySheetItemGridVM(inventoryHeaderId);
            await InitializedGridReport(grid);

            Guid? inventoryId = null;
            string sheetNumber = string.Empty;

            if (inventoryHeaderId.HasValue)
            {
                var header = await apiContext.PhysicalInventoryClient.GetHeader(inventoryHeaderId.Value);
                inventoryId = header.PhysicalInventoryId;
                sheetNumber = header.SheetNumber;
            }

            var viewModel = new PhysicalInventorySheetItemListVM
            {
                InventoryId = inventoryId,
                InventoryHeaderId = inventoryHeaderId,
                SheetNumber = sheetNumber,
                Grid = grid
            };

            return View(viewModel);
        }
        #endregion //--GET ACTIONS-----------------------------------------------------------------------------
        #region //--POST ACTIONS----------------------------------------------------------------------------------

        /// <summary>
        /// Fetches the whole list and maps it with AutoMapper. Kendo then filters, sorts and pages
        /// it in memory through ToDataSourceResult.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var dtoList = await apiContext.PhysicalInventoryClient.GetAllAsync();
            var vmList = mapper.Map<List<PhysicalInventoryVM>>(dtoList);
            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request)
        {
            // The Kendo request is turned into query parameters and forwarded with the HTTP
            // request, so the API returns one page rather than the full list.
            var pagedResult = await apiContext.PhysicalInventoryClient.GetAllForGrid(Request, Request.GetDataSourceRequestAsQueryParams());
            var result = pagedResult.ToDataSourceResult(dto => new PhysicalInventoryVM(dto));
            // With no sort, or a sort on Id, the returned page is reordered newest InventoryStart
            // first. Example: rows starting on days 1, 3 and 2 come back as 3, 2, 1. This reorders
            // only the rows already in this page.
            if (request.Sorts == null || !request.Sorts.Any() || request.Sorts.Any(x => x.Member == "Id"))
            {
                result.Data = (result.Data as List<PhysicalInventoryVM>).OrderByDescending(x => x.InventoryStart);
            }
            return Json(result);
        }

        /// <summary>
        /// Each team DTO is wrapped in its view model, and Kendo shapes the full list in memory.
        /// </summary>
        public async Task<JsonResult> AllTeams([DataSourceRequest] DataSourceRequest request)
        {
            var dtoList = await apiContext.PhysicalInventoryClient.GetTeamList();
            var vmList = new List<PhysicalInventoryTeamVM>(dtoList.Select(x => new PhysicalInventoryTeamVM(x)));
            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> AllHeaders([DataSourceRequest] DataSourceRequest request, Guid? inventoryId)
        {
            // The HTTP request and inventoryId go to the API. The returned headers are then passed
            // through the Kendo request again in memory.
            var pagedResult = await apiContext.PhysicalInventoryClient.GetHeaderList(Request, inventoryId);

            var vmList = new List<PhysicalInventorySheetHeaderVM>(pagedResult.Select(x => new PhysicalInventorySheetHeaderVM(x)));
            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> AllItems([DataSourceRequest] DataSourceRequest request, Guid? inventoryHeaderId)
        {
            // Fetched before the item list because every item view model is built with the user's
            // available languages as well as the mapper.
            var localizationSettings = await translationService.GetLocalizationSettings();
            var pagedResult = await apiContext.PhysicalInventoryClient.GetItemList(Request, inventoryHeaderId);
            var vmList = new List<PhysicalInventorySheetItemVM>(pagedResult.Select(x => new PhysicalInventorySheetItemVM(x, mapper, localizationSettings.UserAvalaibleLanguages)));
            return Json(vmList.ToDataSourceResult(request));
        }

        public async Task<JsonResult> AllItemsForGrid([DataSourceRequest] DataSourceRequest request, Guid? inventoryHeaderId)
        {
            // Unlike AllItems, the inline-grid rows are built from the DTO alone, with no mapper
            // or language list.
            var pagedResult = await apiContext.PhysicalInventoryClient.GetItemListForGrid(Request, inventoryHeaderId);
            var vmList = new List<PhysicalInventorySheetItemGridInlineVM>(pagedResult.Select(x => new PhysicalInventorySheetItemGridInlineVM(x)));
            return Json(vmList.ToDataSourceResult(request));
        }



        public async Task<IActionResult> OpenNewInventory()
        {
            // Sends a command with no properties set. CreateInventory sends the same command type
            // with Name and LocationStructures filled in.
            var command = new OpenNewPhysicalInventoryCommand();
            var result = await apiContext.PhysicalInventoryClient.OpenInventory(command);
            if (result.IsSuccess)
            {
                return JsonSucced();
            }
            // Only Error-level messages are joined, one per line, for HTML display. If Metadata or
            // Messages is null, an empty list is joined instead.
            var messages = string.Join("<br/>", result.Metadata?.Messages?
                    .Where(x => x.MessageLevel == ResultMessageLevel.Error)
                    .Select(x => x.Message)
                    .ToList() ?? new List<string>());
            // Line breaks inside each message also become HTML breaks. The client gets
            // success=false and the combined text.
            return Json(new { success = false, message = messages.Replace("\r\n", "<br/>") });
        }



        public async Task<IActionResult> CloseInventory()
        {
            // Same flow as OpenNewInventory: an empty command, and on failure only Error-level
            // messages are returned.
            var command = new ClosePhysicalInventoryCommand();
            var result = await apiContext.PhysicalInventoryClient.Close(command);
            if (result.IsSuccess)
            {
                return JsonSucced();
            }
            var messages = string.Join("<br/>", result.Metadata?.Messages?
                    .Where(x => x.MessageLevel == ResultMessageLevel.Error)
                    .Select(x => x.Message)
                    .ToList() ?? new List<string>());
            return Json(new { success = false, message = messages.Replace("\r\n", "<br/>") });
        }


        public IActionResult CreateInventory()
        {
            // An empty model gives the create dialog blank fields.
            var viewModel = new PhysicalInventoryVM();
            return PartialView(viewModel);
        }
        [HttpPost]
        public async Task<IActionResult> CreateInventory(PhysicalInventoryVM model)
        {
            // Failed model binding or validation returns the partial with errors before any API
            // call is made.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(CreateInventory), model);
            }
            try
            {
                var commandDto = new OpenNewPhysicalInventoryCommand
                {
                    Name = model.Name,
                    LocationStructures = model.LocationStructures
                };

                var result = await apiContext.PhysicalInventoryClient.OpenInventory(commandDto);
                // Copies errors from the API result into ModelState. The second IsValid check
                // below is what catches rejections made by the API.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial(nameof(CreateInventory), model);
                }
                return JsonSucced();
            }
            catch (Exception ex)
            {
                // The exception text is added under an empty key, as a model-level error, and the
                // form is re-rendered with it.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial(nameof(CreateInventory), model);
            }
        }



        public async Task<IActionResult> EditInventory(Guid id)
        {
            // Loads the inventory by id so the edit dialog opens pre-filled.
            var inventoryDto = await apiContext.PhysicalInventoryClient.GetAsync(id);
            var viewModel = new PhysicalInventoryVM(inventoryDto); 
            return PartialView(viewModel);
        }

        [HttpPost]
        public async Task<IActionResult> EditInventory(PhysicalInventoryVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(EditInventory), model);
            }
            try
            {
                // Id.Value throws when no Id was posted. That exception is caught below and shown
                // as a model error. Only Name is sent, so other inventory fields are not changed
                // by this action.
                var commandDto = new UpdatePhysicalInventoryCommand
                {
                    Id = model.Id.Value,
                    Name = model.Name
                };

                var result = await apiContext.PhysicalInventoryClient.EditInventory(commandDto);
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial(nameof(EditInventory), model);
                }
                return JsonSucced();
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial(nameof(EditInventory), model);
            }
        }

        public IActionResult CreateTeam()
        {
            // An empty model gives the create-team dialog blank fields.
            var viewModel = new PhysicalInventoryTeamVM();
            return PartialView(viewModel);
        }
        [HttpPost]
        public async Task<IActionResult> CreateTeam(PhysicalInventoryTeamVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(CreateTeam), model);
            }
            try
            {
                // The posted worker ids are passed to the command's WokerIds property under that
                // name.
                var commandDto = new CreatePhysicalInventoryTeamCommand
                {
                    Name = model.Name,
                    WokerIds = model.WorkerIds
                };

                var result = await apiContext.PhysicalInventoryClient.CreateTeam(commandDto);
                // API validation errors go into ModelState, so the IsValid check right after
                // decides between success and re-rendering the form.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial(nameof(CreateTeam), model);
                }
                return JsonSucced();
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial(nameof(CreateTeam), model);
            }
        }



        public async Task<IActionResult> EditTeam(Guid id)
        {
            // Loads the team by id so the edit dialog opens with its name and workers.
            var teamDto = await apiContext.PhysicalInventoryClient.GetTeam(id);
            var viewModel = new PhysicalInventoryTeamVM(teamDto);
            return PartialView(viewModel);
        }

        [HttpPost]
        public async Task<IActionResult> EditTeam(PhysicalInventoryTeamVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(EditTeam), model);
            }
            try
            {
                // Id.Value throws when the posted model has no Id. The catch turns that into a
                // model-level error.
                var commandDto = new UpdatePhysicalInventoryTeamCommand
                {
                    Id = model.Id.Value,
                    Name = model.Name,
                    WokerIds = model.WorkerIds
                };

                var result = await apiContext.PhysicalInventoryClient.UpdateTeam(commandDto);
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial(nameof(EditTeam), model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial(nameof(EditTeam), model);
            }
            // Reached only when neither the validation branch nor the catch has already returned.
            return JsonSucced();
        }

        public async Task<IActionResult> RemoveTeam(Guid id)
        {
            // Any status other than 204 NoContent is reported as BadRequest. The API's own status
            // and body are not passed on to the caller.
            var result = await apiContext.PhysicalInventoryClient.RemoveTeam(id);
            if (result.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        #endregion //--POST ACTIONS------------------------------------------------------------------------------
    }
}
