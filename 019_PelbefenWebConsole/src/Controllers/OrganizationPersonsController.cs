/*
 * MVC controller for the screens that manage a person's assignments to organizations. Lists,
 * distinct-value lookups and the chart come from OrganizationPersonsClient, while create, get and
 * update go through apiContext.OrganizationPersons. Results come back as Kendo DataSourceResult
 * JSON or as partial views. Create and Edit follow one pattern: the GET builds a form model from
 * the default form attributes and the cached dictionary definitions, then translates it. The POST
 * checks attribute errors, calls the API, and turns a 422 response into ModelState errors. The
 * chart action cuts the flat organization list down to one person, their direct reports and their
 * chain of managers.
 */
using System.Net;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Every action needs an authenticated user; some actions also carry AuthorizePolice with a
/// specific permission code.
/// </summary>
[Authorize]
public class OrganizationPersonsController : BaseHorizonController
{
    /// <summary>
    /// Used for the list, distinct-value, chart and remove calls; create, get and update go through
    /// apiContext instead.
    /// </summary>
    private readonly OrganizationPersonsClient client;
    private readonly OrganizationsClient organizationsClient;
    private readonly TranslationService translationService;
    private readonly IHtmlLocalizer<SharedResource> _sharedLocalizer;
    private readonly OrganizationalStructuresClient organizationalStructuresClient;

    public OrganizationPersonsController(ApiContext apiContext, OrganizationPersonsClient client,
        OrganizationsClient organizationsClient, TranslationService translationService,
        IHtmlLocalizer<SharedResource> _sharedLocalizer,
        OrganizationalStructuresClient organizationalStructuresClient, NotificationService notificationService,
        IMapper mapper) : base(apiContext, notificationService, mapper)
    {
        this.client = client;
        this.organizationsClient = organizationsClient;
        this.translationService = translationService;
        this._sharedLocalizer = _sharedLocalizer;
        this.organizationalStructuresClient = organizationalStructuresClient;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
    public IActionResult Index()
    {
        return View();
    }

    [HttpPost]
    public async Task<JsonResult> All(Guid id, [DataSourceRequest] DataSourceRequest request)
    {
        // The id is a person id, so the grid shows every organization assignment of that person.
        // The With calls are chained on the client before the query is sent.
        var result = await client
            .WithOrganization()
            .WithOrganizationalStructure()
            .WithPerson()
            .GetAllForPersonAsync(id)!;
        var vm = mapper.Map<List<OrganizationPersonVM>>(result);
        // Paging, sorting and filtering from the grid request are applied in memory to the full
        // mapped list.
        return Json(vm.ToDataSourceResult(request));
    }

    public async Task<JsonResult> GetDistinctJobTitles()
    {
        var result = await client.GetDistinctJobTitlesAsync();
        return Json(result);
    }

    public async Task<JsonResult> GetDistinctDepartments(Guid? personId = null)
    {
        // The optional personId is passed through unchanged; GetIssueDistinctParams calls this
        // client method without it.
        var result = await client.GetDistinctDepartmentsAsync(personId);
        return Json(result);
    }

    public async Task<JsonResult> GetDistinctLocations()
    {
        var result = await client.GetDistinctLocationsAsync();
        return Json(result);
    }

    public async Task<JsonResult> GetDistinctCities()
    {
        var result = await client.GetDistinctCitiesAsync();
        return Json(result);
    }

    public async Task<JsonResult> GetDistinctCostCenters()
    {
        var result = await client.GetDistinctCostCentersAsync();
        return Json(result);
    }

    public async Task<JsonResult> GetDistinctCompanies()
    {
        var result = await client.GetDistinctCompaniesAsync();
        return Json(result);
    }

    /// <summary>
    /// Chooses which distinct-value list GetIssueDistinctParams fetches.
    /// </summary>
    public enum IssueDistinctParamType
    {
        Department,
        Location,
        City,
        Company,
        JobTitle
    }

    /// <summary>
    /// Shares GetIssueDistinctParams with GetIssueAuthorDistinctParams, so both endpoints return
    /// the same data for the same type.
    /// </summary>
    public async Task<JsonResult> GetIssueReporterDistinctParams([DataSourceRequest] DataSourceRequest request,
        IssueDistinctParamType type)
    {
        var result = await GetIssueDistinctParams(request, type);
        return result;
    }

    public async Task<JsonResult> GetIssueAuthorDistinctParams([DataSourceRequest] DataSourceRequest request,
        IssueDistinctParamType type)
    {
        var result = await GetIssueDistinctParams(request, type);
        return result;
    }

    private async Task<JsonResult> GetIssueDistinctParams(DataSourceRequest request, IssueDistinctParamType type)
    {
        // Only the matching branch's call is awaited. A value outside the enum, such as an integer
        // cast to 9, falls to null, and no request is made.
        var result = type switch
        {
            IssueDistinctParamType.Department => await client.GetDistinctDepartmentsAsync(),
            IssueDistinctParamType.Location => await client.GetDistinctLocationsAsync(),
            IssueDistinctParamType.City => await client.GetDistinctCitiesAsync(),
            IssueDistinctParamType.Company => await client.GetDistinctCompaniesAsync(),
            IssueDistinctParamType.JobTitle => await client.GetDistinctJobTitlesAsync(),
            _ => null
        };
        // For the null case the null-conditional passes null to Json, so the response body is JSON
        // null rather than an empty data source result.
        return Json(result?.ToDataSourceResult(request));
    }

    public async Task<IActionResult> GetOrganizationStructures(Guid organizationId)
    {
        var records = await organizationalStructuresClient.WithOrganization()
            .WithOrganizationType().GetAllAsync(organizationId);
        // The record's Id becomes each option's value and its Name the option text, so the result
        // can feed a dropdown directly.
        SelectList list = new SelectList(records, "Id", "Name");
        return Json(list);
    }

    [AuthorizePolice(PermissionCode.PossibilityToOrganizationCreatePerson)]
    public async Task<IActionResult> Create(Guid? personId)
    {
        // A form for an organization assignment needs a person, so a request without personId gets
        // 400.
        if (personId == null)
            return BadRequest();
        var opFormAttributes = await apiContext.FormAttributeClient
            .GetAllForDefaultFormAsync(FormDefinitionType.OrganizationPerson);
        var cachedDictionaryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
        var dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(cachedDictionaryDefinitions);
        var model = new OrganizationPersonFormVM(opFormAttributes, dictionaryDefinitions, mapper)
        {
            PersonId = personId != Guid.Empty ? personId.Value : Guid.Empty,
        };
        // Labels are translated before the partial renders, so the view sees the translated texts.
        await model.Translate(translationService);
        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToOrganizationCreatePerson)]
    public async Task<IActionResult> Create(OrganizationPersonFormVM model)
    {
        // Attribute errors must be added before IsValid is read, or an invalid dynamic attribute
        // would not block the save.
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            var command = model.GetCreateOrganizationPersonCommand();
            // The dynamic attribute values are attached after the command is built, because the
            // command factory does not set them.
            command.AttributeValues = model.MappAttributes(mapper);
            var res = await apiContext.OrganizationPersons.CreateAsync(command);
            // A 422 is treated as a uniqueness failure. The first message from the response
            // metadata is passed on, or an empty string when there is none, and the form is shown
            // again.
            if (res.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyUniqueAttributeErrors(this.ModelState, _sharedLocalizer,
                    res.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                return await JsonNotSucceedCreatePartial(model);
            }
            return Json(new { succeed = true, id = res.Content.Id });
        }
        catch (Exception ex)
        {
            // The empty key makes this a model-level error, so the exception text appears in the
            // validation summary of the re-rendered form.
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedCreatePartial(model);
        }
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAssignedOrganization)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var op = await apiContext.OrganizationPersons.GetAsync(id);

        var opFormAttributes = await apiContext.FormAttributeClient
            .GetAllForDefaultFormAsync(FormDefinitionType.OrganizationPerson);

        var cachedDictionaryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
        var dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(cachedDictionaryDefinitions);
        var model = new OrganizationPersonFormVM(opFormAttributes, op, dictionaryDefinitions, mapper);
        await model.Translate(translationService);
        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAssignedOrganization)]
    public async Task<IActionResult> Edit(OrganizationPersonFormVM model)
    {
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        try
        {
            var command = model.GetUpdateOrganizationPersonCommand();
            command.AttributeValues = model.MappAttributes(mapper);
            // The update is sent to the assignment id carried in the posted form.
            var res = await apiContext.OrganizationPersons.UpdateAsync(command, model.OrganizationPersonId);
            if (res.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyUniqueAttributeErrors(this.ModelState, _sharedLocalizer,
                    res.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        // Reached only when the update returned something other than 422 and threw no exception.
        return Json(new { succeed = true });
    }

    public async Task<IActionResult> GetOrganizationPersonMiniBlocksPanelView(Guid personId)
    {
        // Chains a different set of With calls from All (location structure, manager, manager
        // group) for the mini-block panel.
        var result = await client
            .WithOrganization()
            .WithLocationStructure()
            .WithManager()
            .WithManagerGroup()
            .WithOrganizationalStructure()
            .GetAllForPersonAsync(personId)!;
        var vm = mapper.Map<List<OrganizationPersonVM>>(result);
        return PartialView("../Partial/OrganizationPerson/OrganizationPersonMiniBlocksPanelView", vm);
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemovePersonAssignedOrganization)]
    public async Task<IActionResult> Remove(Guid id, string? returnUrl = null)
    {
        var response = await client.RemoveAsync(id);
        // Only 204 counts as success; any other status returned by the client becomes 400.
        if (response != HttpStatusCode.NoContent)
            return BadRequest();
        return NoContent();
    }

    public async Task<JsonResult> GetOrganizationPersonsChart([DataSourceRequest] DataSourceRequest request,
        Guid orgId, Guid? personId)
    {
        var result = await client.GetOrganizationPersons(orgId);
        // When personId has no value the predicate is false, so data is null and the full list is
        // returned below.
        var data = result.FirstOrDefault(x => personId.HasValue && x.Person.Id == personId.Value);
        HashSet<Guid> visited = [];
        if (personId != null || personId != Guid.Empty)
        {
            // Trimming happens only when the person is found and has a manager. A top-level
            // person, or one not in the list, gets the whole organization.
            if (data != null && data.ManagerId.HasValue)
            {
                // These are the person's direct reports, the entries whose ManagerId is the
                // selected person. For example, if A manages B, B manages C and B is selected,
                // this yields [C], GetAncestors yields [A], and the result is [C, A, B].
                List<OrganizationChartPersonDto> parrants = result.Where(x =>
                        x.ManagerId == personId)
                    .ToList();
                var ancestors = GetAncestors(data, visited, result);
                var combined = parrants
                    .Concat(ancestors)
                    .ToList();
                combined.Add(data);

                return Json(combined.ToDataSourceResult(request));
            }
        }

        return Json(result.ToDataSourceResult(request));
    }

    /// <summary>
    /// Walks up the ManagerId chain and returns the managers from nearest to topmost. The visited
    /// set stops the walk on a cycle such as A managing B while B manages A.
    /// </summary>
    List<OrganizationChartPersonDto> GetAncestors(OrganizationChartPersonDto curr, HashSet<Guid> visited,
        List<OrganizationChartPersonDto> result)
    {
        var list = new List<OrganizationChartPersonDto>();

        if (!curr.ManagerId.HasValue) return list;
        // A person already seen ends the walk, so a cyclic chain cannot recurse forever.
        if (visited.Contains(curr.Person.Id)) return list;
        visited.Add(curr.Person.Id);
        var parent = result.FirstOrDefault(x => x.Person.Id == curr.ManagerId);
        // The walk stops at a manager id that is not in the list, or at a person recorded as their
        // own manager.
        if (parent == null || parent.Person.Id == curr.Person.Id)
            return list;

        // The flag is set on the object inside the shared result list, so it also changes that
        // entry in the caller's data.
        parent.Expanded = true;
        list.Add(parent);

        // This lookup by the parent's own id returns the first entry with that id, which is
        // normally the parent, and the walk continues from it.
        curr = result.FirstOrDefault(x => x.Person.Id == parent.Person.Id);
        list.AddRange(GetAncestors(curr, visited, result));

        return list;
    }

    public IActionResult GetPersonOrganizationChartPartial(Guid orgId, Guid personId)
    {
        return PartialView("~/Views/Partial/OrganizationPerson/PersonOrganizationChart.cshtml",
            new OrganizationPersonChartVM() { OrgId = orgId, PersonId = personId });
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAssignedOrganization)]
    public IActionResult SelectOrganizationPerson(Guid? personId)
    {
        // A missing personId becomes Guid.Empty so the view model always has a value.
        return PartialView(new SelectOrganizationPersonForEditVM(personId ?? Guid.Empty));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAssignedOrganization)]
    public async Task<IActionResult> SelectOrganizationPerson(SelectOrganizationPersonForEditVM model)
    {
        // On invalid input the partial is rendered to a string and returned inside JSON, so the
        // client can replace the form in place.
        if (!ModelState.IsValid)
            return Json(new
            {
                succeed = false,
                partialView = await this.RenderViewAsync(nameof(SelectOrganizationPerson), model, true),
            });
        // No API call happens here; the chosen assignment id is returned for the client to open in
        // Edit.
        return Json(new { succeed = true, organizationPersonId = model.SelectedOrganizationPersonId });
    }
}
