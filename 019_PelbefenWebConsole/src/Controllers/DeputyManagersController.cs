/*
 * Serves the person-absence screens: a grid page, a JSON feed for that grid, modal create and edit
 * forms, and removal, each gated by its own permission code. All reads and writes go through
 * apiContext.PersonAbsences, and AutoMapper turns posted view models into create or update
 * commands. Form posts never redirect; they answer with JSON, either {success = true} or {success
 * = false, html} where html is the form partial re-rendered with its model errors, so the client
 * can swap it into the open dialog.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.PersonAbsences;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.PersonAbsence;
using Pelbefen.Web.DTO.Settings;
using System;
using static Pelbefen.Shared.PermissionCode;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class DeputyManagersController : BaseHorizonController
    {
        public DeputyManagersController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }


        [AuthorizePolice(AccessToPreviewPersonAbsenceList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var vm = new PersonAbsenceGridVM();
            return GridResult(vm, viewDefinitionId);
        }


        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The query is set up with person, substitute and absence-type options before
            // fetching, and GetAllAsync receives the current HTTP Request rather than the bound
            // DataSourceRequest.
            var apiBLL = apiContext.PersonAbsences.WithPerson().WithSubstitute().WithAbsenceType();
            var result = await apiBLL.GetAllAsync(Request);
            var dataSourceResult = result.ToDataSourceResult<PersonAbsenceVM>();
            return Json(dataSourceResult);
        }

        [AuthorizePolice(PossibilityToAddPersonAbsence)]
        public IActionResult Create()
        {
            var vm = new PersonAbsenceVM();
            // Defaults give a one-day span from DateTime.Now in local time: opened on day D at
            // 15:00, start is D 00:00 and end is D+1 00:00.
            vm.AbsenceStart = DateTime.Now.Date;
            vm.AbsenceEnd = DateTime.Now.Date.AddDays(1);

            return PartialView("Create", vm);
        }

        [HttpPost]
        [AuthorizePolice(PossibilityToAddPersonAbsence)]
        public async Task<ActionResult> Create(PersonAbsenceVM model)
        {
            // An invalid model never reaches the API; the partial is re-rendered with the binding
            // and validation errors already in ModelState.
            if (!ModelState.IsValid)
            {
                var rv = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, html = rv });
            }

            try
            {
                var bllCommand = mapper.Map<CreatePersonAbsenceCommand>(model);
                var response = await apiContext.PersonAbsences.CreateAsync(bllCommand);

                // Only 409 Conflict counts as failure here; every other status code is reported to
                // the client as success.
                if (response.StatusCode != System.Net.HttpStatusCode.Conflict)
                {
                    return Json(new { success = true });
                }

                // On Conflict the response's errors are copied into ModelState and the user is
                // notified, then control falls through to the shared failure render below.
                await ApplyModelErrorsAndNotiffyUserAsync(response);
            }
            catch (Exception ex)
            {
                // Mapping or API exceptions become a model-level error under the empty key, so the
                // message shows with the re-rendered form rather than as an error page.
                ModelState.AddModelError("", ex.Message);
            }

            var html = await this.RenderViewAsync("Create", model, true);

            return Json(new { success = false, html = html });
        }

        [AuthorizePolice(PossibilityToEditPersonAbsence)]
        public async Task<ActionResult> Edit(Guid id)
        {
            var dto = await apiContext.PersonAbsences.GetAsync(id);
            // Edit reuses the same PersonAbsenceVM and partial shape as Create, so both forms
            // share one mapping profile direction from DTO to view model.
            var vm = mapper.Map<PersonAbsenceVM>(dto);
            return PartialView("Edit", vm);
        }

        [HttpPost]
        [AuthorizePolice(PossibilityToEditPersonAbsence)]
        public async Task<IActionResult> Edit(PersonAbsenceVM model)
        {
            if (!ModelState.IsValid)
            {
                var rv = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, html = rv });
            }

            try
            {
                var bllCommand = mapper.Map<UpdatePersonAbsenceCommand>(model);
                // The id is sent separately from the command and comes from the posted model, so
                // the form must post Id back.
                var response = await apiContext.PersonAbsences.UpdateAsync(bllCommand, model.Id);
                
                if (response.StatusCode != System.Net.HttpStatusCode.Conflict)
                {
                    return Json(new { success = true });
                }

                await ApplyModelErrorsAndNotiffyUserAsync(response);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
            }

            var html = await this.RenderViewAsync("Edit", model, true);

            return Json(new { success = false, html = html });
        }

        [AuthorizePolice(PossibilityToRemovePersonAbsence)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.PersonAbsences.RemoveAsync(id);
            // Any result other than 204 NoContent sends the first message from the response
            // metadata to the current user as an error notification and answers 400.
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message, Web.ApiClient.Client.ResultMessageLevel.Error);
                return BadRequest();
            }

            return NoContent();
        }
    }
}
