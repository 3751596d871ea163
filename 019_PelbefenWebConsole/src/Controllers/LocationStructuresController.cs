/*
 * Serves location-structure data and forms to Kendo widgets, with every read and write going
 * through ApiContext. The read actions either flatten the API's nested DTOs into Id/ParentId rows
 * for tree grids, or build nested anonymous objects whose roots are organizations. GetNode serves
 * one level per call for lazy loading. Create and Edit validate the form view model, send a
 * command, and return either a success JSON or a re-rendered partial holding the errors. Remove
 * turns the API status code into an HTTP result.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.LocationStructure.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Kendo.Mvc;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Every action requires an authenticated user. Create, Edit and Remove also carry AuthorizePolice
/// with a permission code for that operation, while the read actions rely on this attribute alone.
/// </summary>
[Authorize]
public class LocationStructuresController(ApiContext apiContext, IHtmlLocalizer<SharedResource> sharedLocalizer, NotificationService notifficationService, TranslationService translationService, IMapper mapper)
    : BaseHorizonController(apiContext, notifficationService, mapper)
{
    /// <summary>
    /// The field has the same name as the primary-constructor parameter, and the actions read it
    /// through this.translationService.
    /// </summary>
    private TranslationService translationService = translationService;
    private IHtmlLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;

    /// <summary>
    /// Returns a Kendo tree data source. The API's nested result is flattened first, and the tree
    /// is then rebuilt from the Id and ParentId selectors.
    /// </summary>
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? organizationId,
        bool? includeHasConfigurationOverrides = false)
    {
        var service = apiContext
            .LocationStructures
            .WithOrganization()
            .WithOrganizationType()
            .WithManagedBy()
            .WithManagedByUserGroup()
            .WithAgentConfigurationGroup()
            .WithLocationStructureType();

        // The parameter is nullable, so a null value is treated the same as false and the
        // overrides flag is not requested.
        if (includeHasConfigurationOverrides == true)
        {
            // The return value is discarded, and the same service instance is used for the call
            // below.
            service.WithHasConfigurationOverrides();
        }
        var locationStructures = await service.GetAllAsync(organizationId);

        var result = new List<LocationStructureVM>();
        GenerateFlatOrganizationalStructures(result, locationStructures);

        // Keeps only plain FilterDescriptor entries whose Member does not start with
        // "HorizonFilter". Composite descriptors fail the type test and are dropped as well, so
        // ToTreeDataSourceResult applies only the remaining plain filters.
        request.Filters = request.Filters.Where(x => x is FilterDescriptor f && !f.Member.StartsWith("HorizonFilter")).ToList();
        var data = result.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e);
        return Json(data);
    }

    public async Task<JsonResult> GetAllForFilter()
    {
        var converter = new DropDownTreeItemModelConverter();
        var locationStructures = await apiContext.LocationStructures.GetAllAsync();
        var vmList = mapper.Map<List<LocationStructureVM>>(locationStructures);

        // Cast throws InvalidCastException if LocationStructureVM does not implement
        // IDropDownTreeItemModel.
        var result = converter.Convert(vmList.Cast<IDropDownTreeItemModel>().ToList());

        return Json(result);
    }

    public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? organizationId)
    {
        // The current HTTP request is passed to the API client together with the organization id.
        var data = await apiContext.LocationStructures.GetAllForGridAsync(this.Request, organizationId);

        var list = data.Select(x => new LocationStructureGridInlineVM(x)).ToList();
        // Applies the same filter pruning as All before the tree result is built.
        request.Filters = request.Filters.Where(x => x is FilterDescriptor f && !f.Member.StartsWith("HorizonFilter")).ToList();
        var data1 = list.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e);
        return Json(data1);
    }

    public async Task<JsonResult> GetLocationStructureTypes()
    {
        var locationStructures = await apiContext.LocationStructures.GetLocationStructureTypeAsync();

        return Json(locationStructures);
    }

    /// <summary>
    /// Walks the tree depth-first and adds children before their parent. For example, root A with
    /// child B yields [B, A]. Order does not matter to the caller because the hierarchy is rebuilt
    /// from Id and ParentId.
    /// </summary>
    private void GenerateFlatOrganizationalStructures(List<LocationStructureVM> result,
        IEnumerable<LocationStructureDto> source)
    {
        foreach (var user in source)
        {
            if (user.Children != null)
            {
                GenerateFlatOrganizationalStructures(result, user.Children);
            }

            result.Add(mapper.Map<LocationStructureVM>(user));
        }
    }

    /// <summary>
    /// Lazy loader with three levels. With no ids it returns the organizations. When id is an
    /// existing organization it returns that organization's top-level structures. Otherwise id is
    /// treated as a structure and its direct children are returned.
    /// </summary>
    public async Task<JsonResult> GetNode(Guid? id, Guid? organizationId, string filter)
    {
        if (!id.HasValue && !organizationId.HasValue)
        {
            // get organizations
            var organizations = await apiContext.Organizations.GetAllWithLocationStructureAsync();
            // Organization nodes always report hasChildren = true, so the widget offers to expand
            // each one. They are flagged isLocationStructure.
            var result = organizations
                .OrderBy(x => x.Name)
                .Select(c => new
                {
                    hasChildren = true,
                    id = c.Id,
                    name = c.Name,
                    isLocationStructure = true,
                })
                .ToList();
            return Json(result);
        }

        // This check decides whether id refers to an organization or to a location structure.
        var isOrganizationExistWithRootLocation = await apiContext.Organizations.ExistsOrganizationWithId(id.GetValueOrDefault());

        if (isOrganizationExistWithRootLocation)
        {
            var locationStructures =
                await apiContext.LocationStructures.GetParentRelatedWithOrganizationAsync(id.Value);

            var result = locationStructures
                .Select(c => new
                {
                    id = c.Id,
                    name = c.Name,
                    simpleName = c.FullPathName,
                    hasChildren = c.HasChildren,
                })
                .ToList();
            return Json(result);
        }

        var children = await apiContext.LocationStructures.GetAllChildAsync(id);
        var childResult = children
            .Select(c => new
            {
                id = c.Id,
                name = c.Name,
                simpleName = c.FullPathName,
                hasChildren = c.HasChildren,
            })
            .ToList();

        return Json(childResult);
    }

    /// <summary>
    /// Builds the full nested tree in one response. It loads all organizations and all structures
    /// once, then resolves children in memory through GetChildren.
    /// </summary>
    public async Task<JsonResult> GetTree(Guid? organizationId)
    {
        var organizations = await apiContext.Organizations.GetAllWithLocationStructureAsync();
        var locationStructures = await apiContext.LocationStructures.GetAllChildAsync(null);

        if (organizationId.HasValue)
        {
            // When an organization id is supplied, the output is restricted to that single
            // organization node.
            organizations = organizations.Where(x => x.Id == organizationId).ToList();
        }

        var result = new List<object>();
        foreach (var org in organizations.OrderBy(x => x.Name))
        {
            var children = GetChildren(org.Id, locationStructures);
            result.Add(new
            {
                isLocationStructure = true,
                id = org.Id,
                name = org.Name,
                hasChildren = children.Any(),
                items = children
            });
        }
        return Json(result);

    }

    /// <summary>
    /// When any structure has ParentId equal to parentId, those structures are the children.
    /// Otherwise parentId is treated as an organization id and the organization's parentless
    /// structures are returned. Example: for organization O with roots R1 and R2 (ParentId null)
    /// and C under R1, GetChildren(O) returns R1 and R2, and GetChildren(R1) returns C. Each call
    /// rescans the whole list.
    /// </summary>
    private List<object> GetChildren(Guid parentId, List<LocationStructureListDto> locationStructures)
    {
        var result = new List<object>();
        var children = locationStructures.Any(x => x.ParentId == parentId) ?
            locationStructures.Where(x => x.ParentId == parentId).ToList() :
            locationStructures.Where(x => x.OrganizationId == parentId && x.ParentId is null).ToList();

        foreach (var child in children)
        {
            // hasChildren is derived from the recursive result, so a leaf reports false and
            // carries an empty items list.
            var items = GetChildren(child.Id, locationStructures);
            result.Add(new
            {
                id = child.Id,
                name = child.Name,
                simpleName = child.FullPathName,
                hasChildren = items.Any(),
                items = items
            });
        }
        return result;
    }


    /// <summary>
    /// Builds a filtered tree. The structures come back already filtered from the API, organization
    /// names are looked up only for the organizations that appear in the result, and each
    /// organization node is emitted only if it ends up with at least one root.
    /// </summary>
    public async Task<JsonResult> GetTreeFiltered([DataSourceRequest] DataSourceRequest request, Guid? organizationId, string dataFilter = null!)
    {
        // Kendo may bind no request when the call carries no grid parameters, so a fresh request
        // is created in that case.
        request ??= new DataSourceRequest();
        if (!string.IsNullOrWhiteSpace(dataFilter))
        {
            var filterFactory = new Pelbefen.Utilities.Kendos.KendoFilterFactory(null);
            // A filter string in dataFilter replaces any filters bound from the request. A null
            // build result becomes an empty list.
            request.Filters = filterFactory.Build(dataFilter) ?? [];
        }

        // Only the first filter descriptor is serialized and sent to the API. With no filters,
        // null is passed.
        var filterString = request.Filters?.FirstOrDefault()?.ToUrl();
        var locationStructures =
            await apiContext.LocationStructures.GetAllChildFilteredAsync(null, filterString);

        var organizationIds = locationStructures
            .Where(x => x.OrganizationId.HasValue)
            .Select(x => x.OrganizationId!.Value)
            .Distinct()
            .ToList();

        var organizations = await apiContext.Organizations.GetOrganizationNamesByIds(organizationIds);

        if (organizationId.HasValue)
        {
            // Narrows the id-to-name dictionary to the requested organization. If that
            // organization had no matching structures, the result is empty.
            organizations = organizations.Where(x => x.Key == organizationId.Value).ToDictionary(x => x.Key, x => x.Value);
        }

        var result = new List<object>();

        // Organizations are ordered by name, because the dictionary value holds the name.
        foreach (var org in organizations.OrderBy(x => x.Value))
        {
            var children = BuildOrganizationChildren(org.Key, locationStructures);

            if (children.Count != 0)
            {
                result.Add(new
                {
                    isLocationStructure = true,
                    id = org.Key,
                    name = org.Value,
                    hasChildren = true,
                    items = children
                });
            }
        }

        return Json(result);
    }

    /// <summary>
    /// Rebuilds a hierarchy from a filtered, possibly incomplete set. A structure whose parent is
    /// not in the set becomes a root. Example: with set {B (parent A), C (parent B)} and A missing,
    /// B is a root and C is nested under B.
    /// </summary>
    private List<object> BuildOrganizationChildren(Guid organizationId, List<LocationStructureListDto> locationStructures)
    {
        var orgStructures = locationStructures
            .Where(x => x.OrganizationId == organizationId)
            .ToList();

        var structureIds = orgStructures.Select(x => x.Id).ToHashSet();

        // Indexes children only under parents that are present in the filtered set. This keeps the
        // lookup consistent with the root rule used below.
        var childrenByParent = orgStructures
            .Where(x => x.ParentId.HasValue && structureIds.Contains(x.ParentId.Value))
            .GroupBy(x => x.ParentId!.Value)
            .ToDictionary(g => g.Key, g => g.ToList());

        // Assigning null first lets the lambda capture the variable and call itself recursively.
        Func<LocationStructureListDto, List<object>> buildTree = null!;
        buildTree = (item) =>
        {
            if (!childrenByParent.TryGetValue(item.Id, out var children))
            {
                return [];
            }

            return children.Select(c => (object)new
            {
                id = c.Id,
                name = c.Name,
                simpleName = c.FullPathName,
                hasChildren = childrenByParent.ContainsKey(c.Id),
                items = buildTree(c)
            }).ToList();
        };

        // start roots - parent not exists in filtered structure
        return orgStructures
            .Where(x => !x.ParentId.HasValue || !structureIds.Contains(x.ParentId.Value))
            .Select(root => (object)new
            {
                id = root.Id,
                name = root.Name,
                simpleName = root.FullPathName,
                hasChildren = childrenByParent.ContainsKey(root.Id),
                items = buildTree(root)
            })
            .ToList();
    }

    #region Create

    /// <summary>
    /// Prepares an empty form built from the default form attributes for location structures and
    /// the cached dictionary definitions. The parent and organization of the new node are preset.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToAddLocationStructureItem)]
    public async Task<ActionResult> Create(Guid organizationId, Guid? parentId)
    {
        var lsFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LocationStructure);
        var vmAttributes = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
        var model = new LocationStructureFormVM(lsFormAttributes, vmAttributes, mapper)
        {
            ParentId = parentId,
            OrganizationId = organizationId,
        };
        await model.Translate(this.translationService);
        return PartialView("Create", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddLocationStructureItem)]
    public async Task<ActionResult> Create(LocationStructureFormVM model)
    {
        // Attribute-level validation runs before the API call, so an invalid form never reaches
        // the API.
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
        if (!ModelState.IsValid)
        {
            return await this.JsonNotSucceedCreatePartial(model);
        }

        // The id is replaced only by a 201 response. Any other path that reaches the success JSON
        // returns this initial value.
        Guid? lsId = Guid.Empty;

        try
        {
            var ls = new CreateLocationStructureCommand
            {
                ParentId = model.ParentId,
                OrganizationId = model.OrganizationId,
                AttributeValues = model.MappAttributes(mapper)
            };

            var resultApi = await apiContext.LocationStructures.CreateAsync(ls);

            if (resultApi.StatusCode == System.Net.HttpStatusCode.Created)
            {
                lsId = resultApi.Content.Id;
            }
            else if (resultApi.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
            {
                // On 422, the first API message is turned into unique-attribute errors, with an
                // empty string when the API returned no messages.
                model.ApplyUniqueAttributeErrors(ModelState, _sharedLocalizer, resultApi.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                return await this.JsonNotSucceedCreatePartial(model);
            }
            else
            {
                // For any other status, errors from the API result are copied into ModelState. If
                // nothing is added, execution falls through to the success response.
                ApplyModelErrors(resultApi);
                if (!ModelState.IsValid)
                {
                    var partailResult = await this.JsonNotSucceedCreatePartial(model);
                    return partailResult;
                }
            }

        }
        catch (Exception ex)
        {
            // An exception message becomes a model-level error under the empty key, and the create
            // partial is shown again.
            this.ModelState.AddModelError("", ex.Message);
            var result = await this.JsonNotSucceedCreatePartial(model);
            return result;
        }

        return Json(new
        {
            success = true,
            id = lsId
        });
    }

    #endregion

    #region Edit

    /// <summary>
    /// Loads the structure with its organization and attribute values. Organization must be
    /// populated because OrganizationId is read from it below.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToEditLocationStructureItem)]
    public async Task<ActionResult> Edit(Guid id)
    {
        var ls = await apiContext.LocationStructures.WithOrganization().WithAttributeValues().GetAsync(id);
        var lsFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.LocationStructure);
        var vmAttributes = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
        var model = new LocationStructureFormVM(lsFormAttributes, ls, vmAttributes, mapper);
        model.OrganizationId = ls.Organization.Id;
        await model.Translate(this.translationService);
        return PartialView("Edit", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditLocationStructureItem)]
    public async Task<IActionResult> Edit(LocationStructureFormVM model)
    {
        model.ApplyAttributeErrors(this.ModelState, _sharedLocalizer);
        if (!ModelState.IsValid)
        {
            return await this.JsonNotSucceedEditPartial(model);
        }

        try
        {
            // The update command carries only ParentId and the attribute values. The organization
            // is not sent.
            var usr = new UpdateLocationStructureCommand()
            {
                ParentId = model.ParentId,
                AttributeValues = model.MappAttributes(mapper)
            };

            // The null-forgiving Value throws InvalidOperationException when LocationStructureId
            // is null, and the catch below handles that case.
            var resultApi = await apiContext.LocationStructures.UpdateAsync(usr, model.LocationStructureId!.Value);

            if (resultApi.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyUniqueAttributeErrors(ModelState, _sharedLocalizer, resultApi.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                return await this.JsonNotSucceedEditPartial(model);
            }
            ApplyModelErrors(resultApi);
            if (!ModelState.IsValid)
            {
                var partailResult = await this.JsonNotSucceedCreatePartial(model);
                return partailResult;
            }
        }
        catch (Exception ex)
        {
            this.ModelState.AddModelError("", ex.Message);

            // The Edit view is rendered directly and wrapped in success = false, so the client can
            // replace the form content.
            var partial = await this.RenderViewAsync("Edit", model, true);
            return Json(new
            {
                success = false,
                content = partial
            });
        }

        return Json(new
        {
            success = true
        });
    }
    #endregion

    [AuthorizePolice(PermissionCode.PossibilityToRemoveLocationStructureItem)]
    public async Task<IActionResult> Remove(Guid id, Guid organizationId)
    {
        var resultApi = await apiContext.LocationStructures.RemoveAsync(id);
        // The result is cast to an HTTP status. Only 204 counts as success, and any other status
        // becomes a 400 with no body.
        if ((System.Net.HttpStatusCode)resultApi != System.Net.HttpStatusCode.NoContent)
        {
            return this.BadRequest();
        }

        return this.NoContent();
    }

    public IActionResult SelectLocationStructure()
    {
        // Returns the picker dialog with an empty view model.
        return PartialView("SelectLocationStructure", new SelectLocationStructureVM());
    }

    [HttpPost]
    public IActionResult SelectLocationStructure(Guid selectedId)
    {
        return Json(new
        {
            success = true,
            selectedId = selectedId
        });
    }
}
