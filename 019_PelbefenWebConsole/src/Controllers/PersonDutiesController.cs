/*
 * Serves the person-duty screens of the web console: a permission-checked grid page, a JSON data
 * feed for that grid, modal create and edit forms, and removal. Every data operation goes through
 * apiContext.PersonDuties, and the injected mapper converts between DTOs, commands and view
 * models. The Create and Edit posts answer with JSON, either success true or success false plus
 * the form re-rendered with its ModelState errors, so the client can redisplay the modal.
 */
using AutoMapper;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.PersonDuties;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;
using Pelbefen.Web.DTO.Core.PersonDuty;

using System.Net;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers {
	[Authorize]
	public class PersonDutiesController : BaseHorizonController
	{
		public PersonDutiesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
		{
		}

		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			// Returns 401 before any grid setup when the user lacks the preview permission.
			if (!User.HasPermission(PermissionCode.AccessToPreviewPersonDutyList))
				return Unauthorized();
			return await GridResult(new PersonDutyGridVM(), viewDefinitionId);
		}

		[MarkedAsSecured("Secured by data access levels")]
		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			var result = await apiContext.PersonDuties.WithPerson().GetAllAsync(Request);
			DataSourceResult grid = result.ToDataSourceResult<PersonDutyVM>();
			return Json(grid);
		}

		[AuthorizePolice(PermissionCode.PossibilityToAddPersonDuty)]
		public IActionResult Create()
		{
			// Defaults the form to a one-day duty for the current user, from today at midnight to
			// tomorrow at midnight; a user without a person id gets Guid.Empty.
			PersonDutyVM personDuty = new()
			{
				DutyStart	= DateTime.Now.Date,
				DutyEnd		= DateTime.Now.Date.AddDays(1),
				PersonId	= User.GetPersonId() ?? Guid.Empty
			};
			return PartialView("Create", personDuty);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToAddPersonDuty)]
		public async Task<ActionResult> Create(PersonDutyVM model)
		{
			if (!ModelState.IsValid)
			{
				// Renders the partial to a string so it can travel inside the JSON reply instead
				// of as a view result.
				var renderedView = await this.RenderViewAsync("Create", model, true);
				return Json(new { success = false, view = renderedView });
			}
			try
			{
				var createCommand		= mapper.Map<CreatePersonDutyCommand>(model);
				ApiResponse<PersonDutyDto> apiResult = await apiContext.PersonDuties.CreateAsync(createCommand);
				// Only a 409 Conflict keeps the form open; every other status code is reported to
				// the client as success.
				if (apiResult.StatusCode != HttpStatusCode.Conflict)
					return Json(new { success = true });
				// On conflict, the helper handles the API result and control falls through to
				// re-render the form below.
				await ApplyModelErrorsAndNotiffyUserAsync(apiResult);
			}
			catch (Exception e)
			{
				// Exceptions from mapping or the API call become a form-level error under the
				// empty key, so the client still receives the re-rendered form.
				ModelState.AddModelError(string.Empty, e.Message);
			}
			var renderedView2 = await this.RenderViewAsync("Create", model, true);
			return Json(new { success = false, view = renderedView2 });
		}

		[AuthorizePolice(PermissionCode.PossibilityToEditPersonDuty)]
		public async Task<ActionResult> Edit(Guid id)
		{
			var dto		= await apiContext.PersonDuties.GetAsync(id);
			var model	= mapper.Map<PersonDutyVM>(dto);
			return PartialView("Edit", model);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToEditPersonDuty)]
		public async Task<IActionResult> Edit(PersonDutyVM model)
		{
			if (!ModelState.IsValid)
			{
				var renderedView = await this.RenderViewAsync("Edit", model, true);
				return Json(new { success = false, view = renderedView });
			}
			try
			{
				var updateCommand = mapper.Map<UpdatePersonDutyCommand>(model);
				// The id is passed separately from the command as the target of the update.
				var apiResult = await apiContext.PersonDuties.UpdateAsync(updateCommand, model.Id);
				if (apiResult.StatusCode != HttpStatusCode.Conflict)
					return Json(new { success = true });
				await ApplyModelErrorsAndNotiffyUserAsync(apiResult);
			}
			catch (Exception e)
			{
				ModelState.AddModelError(string.Empty, e.Message);
			}
			var renderedView2 = await this.RenderViewAsync("Edit", model, true);
			return Json(new { success = false, view = renderedView2 });
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemovePersonDuty)]
		public async Task<IActionResult> Remove(Guid id)
		{
			var result = await apiContext.PersonDuties.RemoveAsync(id);
			// Only 204 No Content counts as a successful removal.
			if ((HttpStatusCode)result != HttpStatusCode.NoContent)
			{
				// Sends the first metadata message to the current user, so a failed result must
				// carry at least one message.
				await NotifyUser(User.GetId().ToString(), result.Metadata.Messages[0].Message, ResultMessageLevel.Error);
				return BadRequest();
			}
			return NoContent();
		}
	}
}
