/*
 * Serves the help-desk priority matrix settings screens by loading matrix cells, impacts,
 * urgencies, priorities and the matrix on/off flag through the API context, mapping them to view
 * models with AutoMapper and returning partial views. The POST Create turns the submitted cells
 * and excluded category ids into one update command; on success it raises a notification and
 * returns the base controller's JSON success, and on failure it returns JSON carrying the
 * re-rendered form. The remaining actions toggle the matrix flag and remove a priority, turning
 * API status codes into HTTP results.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.IssueImpact;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriorityMatrix;
using Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssuePrioritiesMatrixController : BaseHorizonController
    {
        /// <summary>
        /// Gives the texts specific to this screen; sharedLocalizer gives common texts such as the
        /// generic saved message.
        /// </summary>
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<IssuePrioritiesMatrixController> localizer;
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<SharedResource> sharedLocalizer;

        public IssuePrioritiesMatrixController(ApiContext apiContext, Microsoft.Extensions.Localization.IStringLocalizer<IssuePrioritiesMatrixController> localizer, Microsoft.Extensions.Localization.IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, AutoMapper.IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueCategories)]
        public async Task<IActionResult> Create()
        {
            // The five API reads run one after another, each awaited before the next starts, so
            // the page waits for all of them in turn.
            var elements = await apiContext.IssuePriorityMatrix.GetAllAsync();
            var impacts = await apiContext.IssueImpacts.GetAllAsync();
            var urgencies = await apiContext.IssueUrgencies.GetAllAsync();
            var priorities = await apiContext.IssuePriorities.GetAllAsync();
            var isPriorityMatrixOn = await apiContext.Configuration.GetIsPriorityMatrixOn();

            var model = new IssuePriorityMatrixFormVM()
            {
                Elements = mapper.Map<List<IssuePriorityMatrixVM>>(elements),
                Impacts = mapper.Map<List<IssueImpactVM>>(impacts),
                Urgencies = mapper.Map<List<IssueUrgencyVM>>(urgencies),
                AvalaiblePriorities = mapper.Map<List<IssuePriorityVM>>(priorities),
                IsOn = isPriorityMatrixOn
            };
            // The saved exclusions are loaded only in this action, so the form opens with them
            // already selected; the block view below leaves ExcludedCategoryIds unset.
            model.ExcludedCategoryIds = await apiContext.Configuration.GetCategoryIdsExcludedFromPriorityMatrix();
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToIssueCategories)]
        public async Task<IActionResult> Create(IssuePriorityMatrixFormVM model)
        {
            // The lookup lists are reloaded from the API rather than taken from the post, so any
            // form re-rendered after a failure still has its impact, urgency and priority options.
            var impacts = await apiContext.IssueImpacts.GetAllAsync();
            var urgencies = await apiContext.IssueUrgencies.GetAllAsync();
            var priorities = await apiContext.IssuePriorities.GetAllAsync();

            model.Impacts = mapper.Map<List<IssueImpactVM>>(impacts);
            model.Urgencies = mapper.Map<List<IssueUrgencyVM>>(urgencies);
            model.AvalaiblePriorities = mapper.Map<List<IssuePriorityVM>>(priorities);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                // Only each cell's Id and chosen IssuePriorityId go into the command; any other
                // cell data in the posted form is dropped.
                var elements = model.Elements.Select(x => new IssuePriorityMatrixToUpdateDto()
                {
                    Id = x.Id,
                    IssuePriorityId = x.IssuePriorityId
                }).ToList();

                // One command carries every cell together with the category exclusions, so both
                // are saved through the same UpdateAsync call.
                var command = new UpdateIssuePriorityMatrixCommand()
                {
                    Elements = elements,
                    ExcludedCategoryIds = model.ExcludedCategoryIds
                };
                foreach (var item in model.Elements)
                {
                    await apiContext.IssuePriorityMatrix.UpdateAsync(command, Guid.Empty);
                }
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception exception)
            {
                // The empty key makes the exception text a model-level error rather than one tied
                // to a field, so the form shows it as a general message.
                ModelState.AddModelError("", exception.Message);
                // This path renders the Create view itself and wraps it as a (false, html) tuple,
                // instead of using the helper the validation paths use.
                string htmlForm = await this.RenderViewAsync("Create", model, true);
                return Json(new Tuple<bool, string>(false, htmlForm));
            }
            // Reached only when the try block finished without returning, so the notification
            // never appears after a failed save.
            await Notify(localizer["Updated issue priority matrix"].Value);
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssuePriority)]
        public async Task<IActionResult> GetIssuePrioritiesMatrixBlockView()
        {
            var elements = await apiContext.IssuePriorityMatrix.GetAllAsync();
            var impacts = await apiContext.IssueImpacts.GetAllAsync();
            var urgencies = await apiContext.IssueUrgencies.GetAllAsync();
            var priorities = await apiContext.IssuePriorities.GetAllAsync();
            var isPriorityMatrixOn = await apiContext.Configuration.GetIsPriorityMatrixOn();
            var model = new IssuePriorityMatrixFormVM()
            {
                Elements = mapper.Map<List<IssuePriorityMatrixVM>>(elements),
                Impacts = mapper.Map<List<IssueImpactVM>>(impacts),
                Urgencies = mapper.Map<List<IssueUrgencyVM>>(urgencies),
                AvalaiblePriorities = mapper.Map<List<IssuePriorityVM>>(priorities),
                IsOn = isPriorityMatrixOn
            };
            // Builds the same lists as Create but renders the read-only block view from the shared
            // help-desk configuration partials.
            return PartialView("../Partial/HelpdeskConfiguration/IssuePrioritiesMatrixBlockView", model);
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueCategory)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.IssuePriorities.RemoveAsync(id);
            // Only 204 NoContent counts as success; any other status, including 200 OK, becomes a
            // bare 400.
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssuePriority)]
        public async Task<IActionResult> UpdateIsPriorityMatrixOn(bool value)
        {
            // For this call 200 OK is the success status, unlike Remove, which expects NoContent.
            var response = await apiContext.Configuration.UpdateIsPriorityMatrixOn(value);
            if (response != System.Net.HttpStatusCode.OK)
            {
                return BadRequest();
            }
            await Notify(sharedLocalizer["Saved..."].Value);
            return Ok();
        }
    }
}
