/*
 * Serves list, create, edit and remove actions for issue relation contexts, which can be filtered
 * by a byte relation type. All and GetAll fetch the same data; All wraps it in a Kendo
 * DataSourceResult as JSON for a grid, while GetAll returns the mapped list as it is. Create and
 * Edit pair a GET that returns a partial form with a POST that answers in JSON: invalid input,
 * errors taken from the API response or exceptions send the form back through the base controller
 * helpers, and success raises a localized notification. Remove shows the API's danger-level
 * messages before returning 400.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssueRelationContextsController : BaseHorizonController
    {
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<IssueRelationContextsController> localizer;

        public IssueRelationContextsController(ApiContext apiContext, Microsoft.Extensions.Localization.IStringLocalizer<IssueRelationContextsController> localizer, NotificationService notificationService, AutoMapper.IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// The API returns the whole list for the type, and ToDataSourceResult then applies the
        /// grid's paging, sorting and filtering in memory from request.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, byte? relationType)
        {
            // The empty list is only a starting value; both branches replace it, the first with
            // relationType.Value and the second with no filter at all.
            var elements = new List<DTO.HelpDesk.IssueRelationContext.IssueRelationContextDto>();
            if (relationType.HasValue)
            {
                elements = await apiContext.IssueRelationContexts.GetAllAsync(relationType.Value);
            }
            else
            {
                elements = await apiContext.IssueRelationContexts.GetAllAsync();
            }
            var list = mapper.Map<List<IssueRelationContextVM>>(elements);
            return Json(list.ToDataSourceResult(request));
        }

        /// <summary>
        /// Takes a DataSourceRequest but never uses it, so callers always get the full unshaped
        /// list.
        /// </summary>
        public async Task<List<IssueRelationContextVM>> GetAll([DataSourceRequest] DataSourceRequest request, byte? relationType)
        {
            var elements = new List<DTO.HelpDesk.IssueRelationContext.IssueRelationContextDto>();
            if (relationType.HasValue)
            {
                elements = await apiContext.IssueRelationContexts.GetAllAsync(relationType.Value);
            }
            else
            {
                elements = await apiContext.IssueRelationContexts.GetAllAsync();
            }
            return mapper.Map<List<IssueRelationContextVM>>(elements);
        }

        public IActionResult Create(int relationType)
        {
            // The new context starts bound to the relation type passed in, here an int although
            // the list actions filter by byte.
            var model = new IssueRelationContextVM() { RelationType = relationType };
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Create(IssueRelationContextVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                var command = mapper.Map<CreateIssueRelationContextCommand>(model);
                var response = await apiContext.IssueRelationContexts.CreateAsync(command);
                // The API response is passed to ApplyModelErrors, and the ModelState check that
                // follows decides the outcome, so any errors it records send the form back instead
                // of a success.
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception exception)
            {
                ModelState.AddModelError("", exception.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The %name% token is replaced with the submitted name; if the localized text has no
            // such token, the message is shown unchanged.
            await Notify(localizer["Added new issue relation context named %name%..."].Value.Replace("%name%", model.Name));
            return JsonSucced();
        }

        public async Task<IActionResult> Edit(Guid id)
        {
            // The fetched context is mapped straight into the form model; its Id is what the POST
            // Edit later sends back to the API.
            var element = await apiContext.IssueRelationContexts.GetAsync(id);

            var model = mapper.Map<IssueRelationContextVM>(element);
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(IssueRelationContextVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                var command = mapper.Map<UpdateIssueRelationContextCommand>(model);
                // model.Id.Value throws when the posted Id is empty; the catch below turns that
                // into a model error and the edit form is shown again.
                var response = await apiContext.IssueRelationContexts.UpdateAsync(command, model.Id.Value);
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception exception)
            {
                ModelState.AddModelError("", exception.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated issue relation context named %name%..."].Value.Replace("%name%", model.Name));
            return JsonSucced();
        }

        public IActionResult GetIssueRelationContextsListView(int? relationType)
        {
            // relationType is passed through unchanged as SelectedRelationType; this action makes
            // no API call.
            return PartialView("../Partial/HelpdeskConfiguration/IssueRelationContextWideBlocksListView", new IssueRelationContextConfigurationVM() { SelectedRelationType = relationType });
        }

        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.IssueRelationContexts.RemoveAsync(id);
            // Unlike the priority matrix Remove, this response has metadata, so on failure each
            // Danger-level message is shown as a notification and other levels are skipped before
            // the 400.
            if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                foreach (var message in response.Metadata.Messages)
                {
                    if (message.MessageLevel == ResultMessageLevel.Danger)
                    {
                        await Notify(message.Message, ResultMessageLevel.Danger);
                    }
                }
                return BadRequest();
            }
            return NoContent();
        }
    }
}
