/*
 * Handles configuration item diagrams: create and edit forms, removal, the list of diagram views
 * for a configuration item, and the calls the diagram page makes to load relations, store a node
 * position and save its serialized data. Form actions turn the view model into API commands
 * through its own Get...Command methods and call apiContext.ConfigurationItemDiagrams. They reply
 * with JSON carrying success and either the result or the form re-rendered by
 * JsonNotSucceedCreatePartial or JsonNotSucceedEditPartial. The class has no authorization
 * attribute of its own; only some actions carry AuthorizePolice or MarkedAsSecured.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.ApiClient.Client;
using System.Net;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;


namespace Pelbefen.Web.Console.Controllers
{
    public class ConfigurationItemDiagramsController : BaseHorizonController
    {
        public ConfigurationItemDiagramsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }

        /// <summary>
        /// A ciId binds the new diagram to that configuration item and makes the current user its
        /// owner; without one, both stay at their defaults.
        /// </summary>
        public IActionResult Create(Guid? ciId = default)
        {
            var viewModel = new ConfigurationItemDiagramVM();

            if (ciId != null)
            {
                viewModel.ConfigurationItemId = (Guid)ciId;
                viewModel.OwnerId = this.User.GetId();
            }

            return PartialView(viewModel);
        }

        [HttpPost]
        public async Task<IActionResult> Create(ConfigurationItemDiagramVM model)
        {
            if (!ModelState.IsValid)
            {
                var jsonResult = await JsonNotSucceedCreatePartial(model);
                return jsonResult;
            }

            try
            {
                var data = model.GetCreateConfigurationItemDiagramCommand();

                var apiResult = await apiContext.ConfigurationItemDiagrams.CreateAsync(data);
                // Errors are applied only when the API did not answer 201 Created; if ModelState
                // is still valid afterwards, execution goes on and reads the id from the response
                // content.
                if (apiResult.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(apiResult);
                    if (!ModelState.IsValid)
                    {
                        var jsonResult = await JsonNotSucceedCreatePartial(model);
                        return jsonResult;
                    }
                }
                model.Id = apiResult.Content.Id;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var jsonResult = await JsonNotSucceedCreatePartial(model);
                return jsonResult;
            }
            return Json(new
            {
                success = true,
                data = model.Id,
            });
        }


        public async Task<IActionResult> Edit(Guid id)
        {
            var target = await apiContext.ConfigurationItemDiagrams.GetAsync(id);
            // The view model is built from the API result through its own constructor, not through
            // AutoMapper.
            var viewModel = new ConfigurationItemDiagramVM(target);

            return PartialView(viewModel);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(ConfigurationItemDiagramVM model)
        {
            if (!ModelState.IsValid)
            {
                var jsonResult = await JsonNotSucceedEditPartial(model);
                return jsonResult;
            }

            try
            {
                var data = model.GetUpdateConfigurationItemDiagramCommand();

                var result = await apiContext.ConfigurationItemDiagrams.UpdateAsync(data, model.Id);

                // Validation errors from the API are copied into ModelState and cause the edit
                // form to be re-rendered.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    var jsonResult = await JsonNotSucceedEditPartial(model);
                    return jsonResult;
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var jsonResult = await JsonNotSucceedEditPartial(model);
                return jsonResult;
            }

            // On success the whole submitted model is echoed back, not just its id.
            return Json(new
            {
                success = true,
                data = model,
            });
        }

        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.ConfigurationItemDiagrams.RemoveAsync(id);

            // Only 204 No Content means the diagram was removed; any other status becomes 400.
            if (result != HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.FullAccessToConfigurationItems)]
        public async Task<IActionResult> GetChilds(Guid configurationItemId)
        {
            var model = new List<DiagramCIRelationVM>();
            var results = await apiContext.CIRelations.GetAllForDiagram(configurationItemId);
            // Each relation returned for the configuration item is wrapped in a
            // DiagramCIRelationVM before being serialized.
            results.ForEach(x => model.Add(new DiagramCIRelationVM(x)));

            return Json(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToConfigurationItems)]
        public async Task<IActionResult> SetPosiotionCI(Guid configurationItemId, bool positionFixed, decimal positionX, decimal positionY)
        {
            // Stores the item's position and whether it is fixed; the reply is the base class's
            // success or failure JSON, chosen by IsSuccess.
            var result = await apiContext.ConfigurationItemDiagrams.SetCIPosition(configurationItemId, positionFixed, positionX, positionY);


            return result.IsSuccess ? JsonSucced() : JsonNotSucced();
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllViewsForCIList([DataSourceRequest] DataSourceRequest request, Guid? ciId = default, Guid? ciDiagramId = default, bool loadData = false)
        {
            var userId = this.User.GetId();
            // The current request is passed along with a query scoped to the user; loadData is
            // forwarded as LoadDiagramData.
            var result = await apiContext.ConfigurationItemDiagrams.GetAllDiagramList(HttpContext.Request, new GetConfigurationItemDiagramListDataQuery { CIId = ciId, CIDiagramId = ciDiagramId, UserId = userId, LoadDiagramData = loadData });
            // Default diagrams come first, then the rest by name; e.g. a default "Network"
            // precedes a non-default "Apps".
            var model = result.Content.Select(x => new ConfigurationItemDiagramVM(x)).OrderByDescending(x => x.IsDefault).ThenBy(x => x.Name).ToList();

            // The result is built by hand rather than with ToDataSourceResult, so the request's
            // paging and sorting are not applied and Total is the full count.
            var dataSourceResult = new DataSourceResult
            {
                Data = model,
                Total = model.Count()
            };

            return Json(dataSourceResult);
        }

        [HttpPost]
        public async Task<IActionResult> SaveDiagramData(Guid diagramId)
        {
            // The diagram content arrives as the raw request body rather than a bound model, and
            // is forwarded to the API as an unparsed string.
            using (var reader = new StreamReader(Request.Body))
            {
                var body = await reader.ReadToEndAsync();

                var result = await apiContext.ConfigurationItemDiagrams.UpdateConfigurationItemDiagramData(diagramId, body);
                return Ok();
            }
        }
    }
}
