/*
 * Manages agent conditional groups behind per-action permission checks. It serves grid data and a
 * plain list from the API, plus partial forms for create and edit. Every form model gets an agent
 * filter, initialized first for agents and then for assets, and a preview grid of four asset
 * columns. When validation fails, the form model is rebuilt from scratch with only the
 * user-entered fields copied over. Create, update, remove and clone go straight to the API client,
 * and failures are reported back to the form or to the user's notifications.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Reports.Agent;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentConditionalGroupController : BaseHorizonController
    {
        /// <summary>
        /// These three localizers label agent fields, asset fields and shared texts in the filter
        /// and grid view models that Create and Edit build.
        /// </summary>
        private IStringLocalizer<AgentGridInlineVM> _agentLocalizer;
        private IStringLocalizer<AssetVM> _assetLocalizer;
        private IStringLocalizer<SharedResource> _sharedlocalizer;
        public AgentConditionalGroupController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper,
            IStringLocalizer<AgentGridInlineVM> agentlocalizer,
            IStringLocalizer<AssetVM> assetLocalizer,
            IStringLocalizer<SharedResource> sharedlocalizer
            )
            : base(apiContext, notifficationService, mapper)
        {
            _sharedlocalizer = sharedlocalizer;
            _agentLocalizer = agentlocalizer;
            _assetLocalizer = assetLocalizer;
        }

        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The permission check runs before any API call, so a user without preview rights gets
            // a 403 and no grid is built.
            if (!User.HasPermission(PermissionCode.AccessToPreviewAgentConditionalGroupsList))
                return Forbid();
            return await GridResult(new AgentConditionalGroupGridVM(User), viewDefinitionId);
        }

        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Every group is fetched on each call. Kendo's ToDataSourceResult then applies the
            // request's paging, sorting and filtering in memory.
            var resources = await apiContext.AgentConditionalGroup.GetAllAsync();
            var viewModels = mapper.Map<List<AgentConditionalGroupVM>>(resources);
            return Json(viewModels.ToDataSourceResult(request));
        }

        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            var resources = await apiContext.AgentConditionalGroup.GetAllAsync();
            var viewModels = mapper.Map<List<AgentConditionalGroupVM>>(resources);
            // The data source request is bound here but ignored, so the whole mapped list is
            // returned as a plain JSON array.
            return Json(viewModels);
        }

        #region CRUD
        [MarkedAsSecured]
        public async Task<IActionResult> Create()
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentConditionalGroup))
                return Forbid();
            var model = new AgentConditionalGroupVM();
            model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.CMDB);
            // TryAdd keeps any CategoryField value that is already present instead of throwing on
            // a duplicate key.
            model.Filter.DataSource.RouteData.TryAdd("CategoryField", "Vendor");
            await model.Filter.Initialize(apiContext, mapper);
            // The cast is needed because InitializeAssetFilter exists on AgentFilterVM, while
            // Filter is declared with a broader type. It runs after the base Initialize.
            await ((AgentFilterVM)model.Filter).InitializeAssetFilter(apiContext, _assetLocalizer, _sharedlocalizer, mapper);
            // The expression is taken from the model's Filters only after both initializations
            // have run.
            model.Filter.Expression = model.Filters;
            // The view reads the filter key from ViewBag to name the filter.
            ViewBag.FilterName = model.Filter.Key;
            model.PreviewGrid = new AgentGridVM(new List<string>() { "Asset.Name", "Asset.OrganizationalStructuresFormatted", "Asset.UsedBy.FullName", "Asset.InventoryNo" });
            await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
            await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Create(AgentConditionalGroupVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentConditionalGroup))
                return Forbid();

            // Only the name, the description and the filter expression survive into the rebuilt
            // form. Every other posted value is dropped, and the filter and preview grid are set
            // up again exactly as in the GET action.
            if (!ModelState.IsValid)
            {
                var inputModel = model;
                model = new AgentConditionalGroupVM();
                model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.CMDB);
                model.Filter.DataSource.RouteData.TryAdd("CategoryField", "Vendor");
                await model.Filter.Initialize(apiContext, mapper);
                await ((AgentFilterVM)model.Filter).InitializeAssetFilter(apiContext, _assetLocalizer, _sharedlocalizer, mapper);
                model.Name = inputModel.Name;
                model.Description = inputModel.Description;
                model.Filter.Expression = inputModel.Filters;
                ViewBag.FilterName = model.Filter.Key;
                model.PreviewGrid = new AgentGridVM(new List<string>() { "Asset.Name", "Asset.OrganizationalStructuresFormatted", "Asset.UsedBy.FullName", "Asset.InventoryNo" });
                await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
                await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
                return await JsonNotSucceedCreatePartial(model);
            }

            // Any exception, whether from mapping or from the API call, becomes an error on the
            // form. The posted model is then returned as bound, without the filter and grid being
            // rebuilt.
            try
            {
                var cmd = mapper.Map<CreateAgentConditionalGroupCommand>(model);
                var response = await apiContext.AgentConditionalGroup.CreateAsync(cmd);
                return JsonSucced();
            }
            catch (Exception ex)
            {
                // The empty key makes the message a form-wide error rather than one tied to a
                // field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        [MarkedAsSecured]
        public async Task<IActionResult> Edit(Guid id)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditAgentConditionalGroup))
                return Forbid();
            // The stored group is mapped first, so the filter expression set below shows the saved
            // conditions in the form.
            var result = await apiContext.AgentConditionalGroup.GetAsync(id);
            var model = mapper.Map<AgentConditionalGroupVM>(result);
            model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.CMDB);
            model.Filter.DataSource.RouteData.TryAdd("CategoryField", "Vendor");
            await model.Filter.Initialize(apiContext, mapper);
            await ((AgentFilterVM)model.Filter).InitializeAssetFilter(apiContext, _assetLocalizer, _sharedlocalizer, mapper);
            model.Filter.Expression = model.Filters;
            ViewBag.FilterName = model.Filter.Key;
            model.PreviewGrid = new AgentGridVM(new List<string>() { "Asset.Name", "Asset.OrganizationalStructuresFormatted", "Asset.UsedBy.FullName", "Asset.InventoryNo" });
            await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
            await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
            return PartialView(model);
        }

        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Edit(AgentConditionalGroupVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditAgentConditionalGroup))
                return Forbid();

            // Besides the fields copied in Create, the Id is also kept, so the resubmitted form
            // still targets the same group.
            if (!ModelState.IsValid)
            {
                var inputModel = model;
                model = new AgentConditionalGroupVM();
                model.Filter = new AgentFilterVM(_agentLocalizer, _sharedlocalizer, ChartReportModule.CMDB);
                model.Filter.DataSource.RouteData.TryAdd("CategoryField", "Vendor");
                await model.Filter.Initialize(apiContext, mapper);
                await ((AgentFilterVM)model.Filter).InitializeAssetFilter(apiContext, _assetLocalizer, _sharedlocalizer, mapper);
                model.Id = inputModel.Id;
                model.Name = inputModel.Name;
                model.Description = inputModel.Description;
                model.Filter.Expression = inputModel.Filters;
                ViewBag.FilterName = model.Filter.Key;
                model.PreviewGrid = new AgentGridVM(new List<string>() { "Asset.Name", "Asset.OrganizationalStructuresFormatted", "Asset.UsedBy.FullName", "Asset.InventoryNo" });
                await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
                await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var cmd = mapper.Map<UpdateAgentConditionalGroupCommand>(model);
                // The group id is passed alongside the command rather than read from it.
                await apiContext.AgentConditionalGroup.UpdateAsync(cmd, model.Id);
                return JsonSucced();
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

        [MarkedAsSecured]
        public async Task<IActionResult> Remove(Guid id)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToRemoveAgentConditionalGroup))
                return Forbid();
            var response = await apiContext.AgentConditionalGroup.RemoveAsync(id);
            // Only 204 No Content counts as success. For any other status, the first server
            // message is sent to the current user as an error notification, and an empty 400 is
            // returned.
            if ((HttpStatusCode)response != HttpStatusCode.NoContent)
            {
                await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message, ResultMessageLevel.Error);
                return BadRequest();
            }
            return NoContent();
        }

        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        {
            // Cloning is gated by the add permission, since it produces a new group. The base
            // helper receives the source id and the object type from the request.
            if (!User.HasPermission(PermissionCode.PossibilityToAddAgentConditionalGroup))
                return Forbid();
            return await ClonePostAction(new CloneBusinessObjectFormVM() { ClonedObjectId = id, ClonedObjectType = objectType }, apiContext.AgentConditionalGroup);
        }
        #endregion CRUD
    }
}
