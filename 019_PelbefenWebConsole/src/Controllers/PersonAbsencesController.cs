/*
 * Handles person absences: a grid page, a data feed, modal create and edit forms, and removal, all
 * through apiContext.PersonAbsences from the base class. Permissions are checked in two ways:
 * Index and both Create actions call User.HasPermission in code, while Edit and Remove use
 * AuthorizePolice attributes. The All action is marked as secured by data access levels. On save,
 * any status other than 409 Conflict counts as success; a conflict's messages go to ModelState and
 * a user notification through the base helper, and then the form is re-rendered just as it is
 * after an exception.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.PersonAbsences;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.PersonAbsence;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
	public class PersonAbsencesController : BaseHorizonController
    {
        public PersonAbsencesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
        }

        [MarkedAsSecured]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Without the permission the response is 401, whereas Create answers 403 through
            // Forbid.
            if (!User.HasPermission(PermissionCode.AccessToPreviewPersonAbsenceList) && !User.HasPermission(PermissionCode.AccessToPreviewPersonAbsenceList))
                return Unauthorized();

            var dataSourceResult = await GridResult(new PersonAbsenceGridVM(), viewDefinitionId);
            return dataSourceResult;

        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The raw HTTP Request is passed to GetAllAsync along with includes for person,
            // substitute and absence type, and the returned result is converted into a grid result
            // of PersonAbsenceVM.
            var result = await apiContext.PersonAbsences.WithPerson().WithSubstitute().WithAbsenceType().GetAllAsync(Request);
            var dataSourceResult = result.ToDataSourceResult<PersonAbsenceVM>();
            return Json(dataSourceResult);
        }

        public IActionResult Create()
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddPersonAbsence) && !User.HasPermission(PermissionCode.PossibilityToAddPersonAbsence))
                return Forbid();

            // Defaults run from local midnight today to midnight tomorrow; for example, opening on
            // the 5th gives 5th 00:00 to 6th 00:00. The person defaults to the current user's
            // person id, or Guid.Empty when the user has none.
            return PartialView("Create", new PersonAbsenceVM()
            {
                AbsenceStart = DateTime.Now.Date,
                AbsenceEnd = DateTime.Now.Date.AddDays(1),
                PersonId = User.GetPersonId() ?? default,
            });
        }

        [HttpPost]
        public async Task<ActionResult> Create(PersonAbsenceVM model)
        {
            // The check is repeated on the POST because the GET action's check does not cover
            // direct posts.
            if (!User.HasPermission(PermissionCode.PossibilityToAddPersonAbsence) && !User.HasPermission(PermissionCode.PossibilityToAddPersonAbsence))
                return Forbid();

            if (!ModelState.IsValid)
            {
                var body = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, data = body });
            }

            try
            {
                var result = await apiContext.PersonAbsences.CreateAsync(mapper.Map<CreatePersonAbsenceCommand>(model));
                // Any status other than 409 Conflict, not only 2xx, is reported to the client as
                // success.
                if (result.StatusCode != System.Net.HttpStatusCode.Conflict)
                {
                    return Json(new { success = true });
                }

                // For a conflict, the base helper copies the response's errors into ModelState and
                // notifies the user; null is passed through as given.
                await ApplyModelErrorsAndNotiffyUserAsync(result, null);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
            }

            
            // Both the conflict path and the exception path reach this point, so the client always
            // receives the form with its errors.
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new { success = false, data = html });

        }

        [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsence)]
        public async Task<ActionResult> Edit(Guid id)
        {
            var model = mapper.Map<PersonAbsenceVM>(await apiContext.PersonAbsences.GetAsync(id));
            return PartialView("Edit", model);
        }


        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsence)]
        public async Task<IActionResult> Edit(PersonAbsenceVM model)
        {
            if (!ModelState.IsValid)
            {
                var body = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, data = body });
            }

            try
            {
                // The id for the update is taken from the posted model, not from the route.
                var result = await apiContext.PersonAbsences.UpdateAsync(mapper.Map<UpdatePersonAbsenceCommand>(model), model.Id);
                if (result.StatusCode != System.Net.HttpStatusCode.Conflict)
                {
                    return Json(new { success = true });
                }

                await ApplyModelErrorsAndNotiffyUserAsync(result, null);

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
            }

            var html = await this.RenderViewAsync("Edit", model, true);
            return Json(new { success = false, data = html });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemovePersonAbsence)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.PersonAbsences.RemoveAsync(id);
            // As with organization types, anything but 204 raises an error notification built from
            // the first API message and returns 400.
            if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                await NotifyUser(this.User.GetId().ToString(), response.Metadata.Messages[0].Message, ApiClient.Client.ResultMessageLevel.Error);
                return BadRequest();
            }
			
			return NoContent();
        }
    }
}
