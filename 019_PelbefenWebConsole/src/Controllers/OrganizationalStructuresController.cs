/*
 * Serves an organization's structure pages and the JSON feeds behind them: a grid view, several
 * tree and dropdown feeds, create, edit and remove forms, and a selection dialog. Data comes from
 * two injected typed API clients and the base class's apiContext. It is mapped through the base
 * class's mapper and mostly leaves as anonymous objects shaped for Kendo widgets. Most tree feeds
 * nest the same way: organization nodes on top, domain controller groups under them, then
 * structures nested by ParentId, each node carrying id, name and children. Create and Edit check
 * ModelState first, then call the API and copy API errors back with ApplyModelErrors before
 * choosing between the failure partial and a JSON success.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using KendoTreeDataSourceResult = Kendo.Mvc.UI.TreeDataSourceResult;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Web.ApiClient;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.Common;
using System.Net;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.DomainController.Queries;
using AutoMapper;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Handles organizational structure pages and tree data
    /// </summary>
    [Authorize]
    public class OrganizationalStructuresController : BaseHorizonController
    {
        #region Private Fields
        /// <summary>
        /// Typed client used for grid data, node listing, single fetch, create, update and remove;
        /// options are chained with its With... calls before the request method is invoked.
        /// </summary>
        private OrganizationalStructuresClient organizationalStructuresClient;
        /// <summary>
        /// Read only by Index, to load the organization shown with the grid.
        /// </summary>
        private OrganizationsClient organizationsClient;
        #endregion Private Fields

        #region Constructor
        public OrganizationalStructuresController(OrganizationalStructuresClient organizationalStructuresClient, OrganizationsClient organizationsClient,
                                      ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.organizationalStructuresClient = organizationalStructuresClient;
            this.organizationsClient = organizationsClient;
        }
        #endregion Constructor

        #region Public Methods            

        /// <summary>
        /// Fetches the organization by id and maps it to OrganizationVM. It then pairs it with the
        /// current User in the grid model that the view renders.
        /// </summary>
        public async Task<IActionResult> Index(Guid organizationId, Guid? viewDefinitionId = null)
        {
            var oDto = await organizationsClient.GetAsync(organizationId);
            var oVM = mapper.Map<OrganizationVM>(oDto);
            return View(new OrganizationalStructureGridVM(oVM, User));
        }
        /// <summary>
        /// Return all organizationalStructure
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? organizationId, bool? includeHasConfigurationOverrides = false)
        {
            // The chain is kept in c so that one more option can be added conditionally; the
            // override option is added only when the nullable flag is exactly true, so null and
            // false both leave it out.
            var c = organizationalStructuresClient
                   .WithOrganization().WithAgentConfigurationGroup().WithOrganizationType().WithManagedBy().WithManagedByUserGroup();
            if (includeHasConfigurationOverrides == true)
                c = c.WithHasConfigurationOverrides();
            // Both the raw HTTP Request and the Kendo request are passed with organizationId, and
            // a nested hierarchy comes back.
            var organizationalStructuresDto = await c
                .GetAllForGridAsync(Request, request, organizationId);

            List<OrganizationalStructureVM> osvm = new List<OrganizationalStructureVM>();
            // The nested result is flattened so that ToTreeDataSourceResult can rebuild the tree
            // from each item's Id and ParentId.
            GenerateFlatOrganizationalStructures(osvm, organizationalStructuresDto);
            // Keeps only simple FilterDescriptor entries whose Member does not start with
            // "HorizonFilter". Composite descriptors also drop out because the type pattern fails
            // for them. The remaining filters are applied to the flat list by
            // ToTreeDataSourceResult.
            request.Filters = request.Filters.Where(x => (x is FilterDescriptor fd && !fd.Member.StartsWith("HorizonFilter"))).ToList();
            return Json(osvm.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e));
        }

        /// <summary>
        /// Loads every structure, maps them to view models and casts each to
        /// IDropDownTreeItemModel. DropDownTreeItemModelConverter then builds the dropdown tree
        /// data.
        /// </summary>
        public async Task<JsonResult> GetAllForFilter()
        {
            var treeConvertor = new DropDownTreeItemModelConverter();
            var organizationalStructuresDto = await apiContext.OrganizationalStructures.GetAllAsync();
            var organizationalStructures = mapper.Map<List<OrganizationalStructureVM>>(organizationalStructuresDto);
            var ds = treeConvertor.Convert(organizationalStructures.Cast<IDropDownTreeItemModel>().ToList());
            return Json(ds);
        }
        /// <summary>
        /// Perform Organization Hierarchy Flatting
        /// </summary>
        /// <param name="result">Flat the organization hierarchy</param>
        /// <param name="source">Organization hierarchy</param>
        private void GenerateFlatOrganizationalStructures(List<OrganizationalStructureVM> result, IEnumerable<OrganizationalStructureDto> source)
        {
            // Depth-first walk that adds children before their parent: A with child B with child C
            // yields C, B, A.
            foreach (var item in source)
            {
                // A null Children collection marks a leaf, so recursion stops there.
                if (item.Children != null)
                {
                    GenerateFlatOrganizationalStructures(result, item.Children);
                }
                // The mapped item is appended once, after its whole subtree.
                result.Add(this.mapper.Map<OrganizationalStructureVM>(item));
            }
        }

        /// <summary>
        /// Return list for tree child
        /// </summary>
        /// <param name="id"></param>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        public async Task<JsonResult> GetNode(Guid? id, Guid? organizationId)
        {
            // Organizations are loaded only when no organizationId is given. With an
            // organizationId the list stays empty, so the first two branches below cannot match
            // and only the domain controller or structure branches remain.
            List<OrganizationListDto> organizations = new List<OrganizationListDto> { };
            if (organizationId == null)
            {
                organizations = await apiContext.Organizations.GetAllWithOrganizationalStructure();
            }
            organizations = organizations.OrderBy(x => x.Name).ToList();
            // Tries id as a domain controller id, sending Guid.Empty when id is null. A result
            // with a non-empty Id selects the domain controller branch below.
            var domainController = await apiContext.DomainControllers.GetAsync(id ?? Guid.Empty);
            // First level of the lazy tree: with neither id nor organizationId, every organization
            // comes back sorted by name as an expandable, selectable node.
            if (id == null && organizationId == null)
            {
                return Json(organizations.Select(c => new
                {
                    hasChildren = true,
                    id = c.Id,
                    name = c.Name,
                    select = true,
                }).ToList());
            }
            // The expanded node is an organization. Its structures are loaded with domain
            // controller data, and disabled ones are dropped before any child check.
            if (organizations.Any(x => x.Id == id))
            {
                var model = await organizationalStructuresClient
                    .WithDomainController().GetAllAsync(id);
                model = model.Where(x => !x.Disabled).ToList();
                // First come root structures with no domain controller. Each has hasChildren set
                // when any enabled structure names it as parent.
                var result = model
                       .OrderBy(x => x.Name).Where(x => !x.ParentId.HasValue && !x.DomainControllerId.HasValue)
                       .Select(c => new
                       {
                           id = c.Id,
                           name = c.Name,
                           pathName = c.FullPathName,
                           hasChildren = model.Any(x => x.ParentId == c.Id),
                           select = false,
                       }).ToList();
                // Then one node per domain controller, using the controller id as node id so that
                // expanding it leads into the domain controller branch. Both projections use the
                // same property names and order, so they share one anonymous type, which AddRange
                // needs. Distinct compares anonymous objects by value, so several structures under
                // one controller collapse to a single node.
                result.AddRange(model.OrderBy(x => x.Name).Where(x => x.DomainControllerId.HasValue)
                         .Select(d => new
                         {
                             id = d.DomainControllerId.Value,
                             name = d.DomainController?.Name,
                             pathName = "",
                             hasChildren = true,
                             select = true,
                         }).Distinct().ToList()
                );
                // Organization children come back as plain structures first, then controller
                // nodes, each part sorted by name.
                return Json(result);
            }
            else if (domainController != null && domainController.Id != Guid.Empty)
            {
                // The expanded node is a domain controller. Enabled root structures attached to
                // that controller are returned, sorted by name.
                var model = await organizationalStructuresClient
                    .WithDomainController().GetAllAsync();
                model = model.Where(x => !x.Disabled).ToList();
                return Json(model.OrderBy(x => x.Name)
                       .Where(x => x.ParentId == null && x.DomainControllerId == domainController.Id)
                       .Select(c => new
                       {
                           id = c.Id,
                           name = c.Name,
                           pathName = c.FullPathName,
                           hasChildren = model.Any(x => x.ParentId == c.Id),
                       })
                    .ToList());
            }
            else
            {
                // Otherwise id is treated as a structure id within organizationId, and its enabled
                // direct children are returned; a null id returns the roots.
                var model = await apiContext.OrganizationalStructures
                    .GetAllAsync(organizationId);
                model = model.Where(x => !x.Disabled).ToList();
                return Json(model.OrderBy(x => x.Name)
                       .Where(x => (x.ParentId == null && id == null) || x.ParentId == id)
                       .Select(c => new
                       {
                           id = c.Id,
                           name = c.Name,
                           pathName = c.FullPathName,
                           hasChildren = model.Any(x => x.ParentId == c.Id),
                       })
                    .ToList());
            }
        }

        /// <summary>
        /// Return list for grid tree child 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="id"></param>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        public async Task<JsonResult> GetNodeForTree([DataSourceRequest] DataSourceRequest request, Guid? id, Guid organizationId)
        {
            // The API receives the raw Request together with organizationId and the parent id; the
            // Kendo request object is not passed on.
            var model = await apiContext.OrganizationalStructures
                .GetAllByOrganizationIdParentId(Request, organizationId, id);

            // total is the count of the items returned, so the grid sees everything it received as
            // one complete set.
            return Json(new { data = model, total = model.Count });
        }

        public async Task<JsonResult> GetNodeForList(Guid? id, Guid? organizationId)
        {
            // Unlike GetNode, child detection here comes from the API's hasChildren value rather
            // than being computed locally.
            var model = await apiContext.OrganizationalStructures.GetAllForList(organizationId, id);

            // Projects to lower-case keys for the tree widget and exposes the domain controller id
            // as dcId.
            return Json(model.Select(x => new
            {
                id = x.Id,
                name = x.Name,
                pathName = x.FullPathName,
                hasChildren = x.hasChildren,
                parentId = x.ParentId,
                OrganizationId = x.OrganizationId,
                dcId = x.DomainControllerId,
            }).ToList());
        }

        /// <summary>
        /// Return list for grid tree child 
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<JsonResult> GetSelectedNodesPath(List<Guid> ids)
        {
            // The API returns one id path for each requested node. The last entry is used as that
            // node's id, so each path ends at the node. An empty path yields the element type's
            // default value as id.
            var model = await apiContext.OrganizationalStructures.GetPathToRoot(ids);
            return Json(model.Select(x => new { id = x.LastOrDefault(), path = x }).ToList());
        }

        /// <summary>
        /// POST variant of GetSelectedNodesPath that takes the ids from the request body and reads
        /// the payload from the response's Content.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> GetSelectedNodesPathPost([FromBody] List<Guid> ids)
        {

            var model = (await apiContext.OrganizationalStructures.GetPathToRootPost(ids)).Content;
            return Json(model.Select(x => new { id = x.LastOrDefault(), path = x }).ToList());
        }

        public async Task<JsonResult> GetTreeFiltered([DataSourceRequest] DataSourceRequest request, Guid? organizationId, bool includeDisabled = false, string? dataFilter = null)
        {
            // The model binder may leave the request null; an empty one is substituted so Filters
            // can be assigned.
            request ??= new DataSourceRequest();

            // A non-blank dataFilter string replaces any grid filters with those built by
            // KendoFilterFactory, and a null build result becomes an empty list.
            if (!string.IsNullOrWhiteSpace(dataFilter))
            {
                request.Filters = new Pelbefen.Utilities.Kendos.KendoFilterFactory(null)
                    .Build(dataFilter) ?? new List<IFilterDescriptor>();
            }
            // Only the first filter descriptor is converted with ToUrl and sent to the API; with
            // no filters, null is sent.
            var filter = request.Filters?.FirstOrDefault()?.ToUrl();
            var organizationalStructures = await apiContext.OrganizationalStructures.GetAllChildFilteredAsync(default, includeDisabled, filter);
            // Top-level organizations are derived from the returned structures, so an organization
            // with no matching structure gets no node.
            var organizationIds = organizationalStructures.Where(x => x.OrganizationId != null).Select(x => x.OrganizationId.Value).Distinct().ToList();
            var organizations = await apiContext.Organizations.GetOrganizationNamesByIds(organizationIds);
            // organizationId narrows only the top-level organizations; the structure list itself
            // is not narrowed.
            if (organizationId != null)
            {
                organizations = organizations.Where(x => x.Key == organizationId).ToDictionary(x => x.Key, x => x.Value);
            }
            var domaincontroller = organizationalStructures.Where(x => x.DomainControllerId != null).Select(x => x.DomainControllerId.Value).Distinct().ToList();
            List<DomainControllerDto> domainControllers = new();
            // One API call per distinct domain controller, made one after another, to get display
            // names.
            foreach (var dc in domaincontroller)
            {
                domainControllers.Add(await apiContext.DomainControllers.GetAsync(dc));
            }
            // Maps controller id to name for BuildOrganizationChildren; the ids are already
            // distinct.
            var dcDictionary = domainControllers.ToDictionary(x => x.Id, x => x.Name);
            var nodes = new List<object>();
            // Organizations are ordered by name. Each gets its own structures as children, and
            // hasChildSelect is true when it has at least one child node.
            foreach (var organization in organizations.OrderBy(x => x.Value))
            {
                var orgId = organization.Key;
                var children = organizationalStructures.Where(x => x.OrganizationId == orgId).ToList();
                var childNodes = BuildOrganizationChildren(orgId, children, dcDictionary);
                nodes.Add(new
                {
                    hasChildren = true,
                    id = orgId,
                    name = organization.Value,
                    hasChildSelect = childNodes.Any(),
                    children = childNodes
                });
            }

            return Json(nodes.ToList());
        }

        /// <summary>
        /// Builds the nested nodes for one organization's structures from the preloaded list and
        /// names, with no further API calls.
        /// </summary>
        private List<object> BuildOrganizationChildren(Guid orgId, List<OrganizationalStructureListDto> structures, Dictionary<Guid, string> dcDictionary)
        {
            var structureIds = structures.Select(x => x.Id).ToHashSet();
            // Maps each parent id to its direct children, counting only parents that are
            // themselves in the list.
            var childrenByParent = structures.Where(x => x.ParentId != null && structureIds.Contains(x.ParentId.Value))
                .GroupBy(x => x.ParentId!.Value)
                .ToDictionary(g => g.Key, g => g.ToList());

            // Local recursive builder. A structure with no entry in childrenByParent gets an empty
            // children list, which ends the recursion.
            List<object> BuildChildren(OrganizationalStructureListDto item)
            {
                var children = new List<object>();
                if (childrenByParent.TryGetValue(item.Id, out var childs))
                {
                    children = childs.Select(c => (object)new
                    {
                        id = c.Id,
                        name = c.Name,
                        pathName = c.FullPathName,
                        hasChildSelect = childrenByParent.ContainsKey(c.Id),
                        children = BuildChildren(c)
                    }).ToList();
                }
                return children;
            }

            var result = new List<object>();

            // Roots are those whose parent is not among the given structures
            var roots = structures.Where(x => x.ParentId == null || !structureIds.Contains(x.ParentId.Value)).ToList();

            // Root structures that have a domain controller are grouped under one node per
            // controller, using the controller id as node id. Example: roots R1 and R2 on
            // controller D and R3 without one give D{R1, R2} followed by R3.
            foreach (var group in roots.Where(x => x.DomainControllerId != null).GroupBy(x => x.DomainControllerId.Value))
            {
                var dcId = group.Key;
                // A controller missing from the dictionary is shown with the fixed label "Domain
                // Controller".
                var dcName = dcDictionary.TryGetValue(dcId, out var knownName) ? knownName : "Domain Controller";
                var dcChildren = group.Select(os => new
                {
                    id = os.Id,
                    name = os.Name,
                    pathName = os.FullPathName,
                    hasChildSelect = childrenByParent.ContainsKey(os.Id),
                    children = BuildChildren(os)
                }).ToList();
                result.Add(new
                {
                    hasChildren = true,
                    id = dcId,
                    name = dcName,
                    hasChildSelect = dcChildren.Any(),
                    children = dcChildren
                });
            }

            // Roots without a controller are appended after all controller groups.
            foreach (var os in roots.Where(x => x.DomainControllerId == null))
            {
                result.Add(new
                {
                    id = os.Id,
                    name = os.Name,
                    pathName = os.FullPathName,
                    hasChildSelect = childrenByParent.ContainsKey(os.Id),
                    children = BuildChildren(os)
                });
            }

            return result;
        }

        /// <summary>
        /// Builds the same three-level tree as GetTreeFiltered without a filter, but through the
        /// recursive async GetChildren, which fetches each domain controller when it meets it.
        /// </summary>
        public async Task<JsonResult> GetTree(Guid? organizationId, bool includeDiabled = false)
        {
            // Disabled structures are included only when includeDiabled is true.
            var organizationalStructures = await apiContext.OrganizationalStructures.GetAllChildAsync(default, includeDiabled, null);
            var organizationIds = organizationalStructures.Where(x => x.OrganizationId != null).Select(x => x.OrganizationId.Value).Distinct().ToList();
            var organizations = await apiContext.Organizations.GetOrganizationNamesByIds(organizationIds);
            if (organizationId != null)
            {
                organizations = organizations.Where(x => x.Key == organizationId).ToDictionary(x => x.Key, x => x.Value);
            }
            var nodes = new List<object>();
            foreach (var organization in organizations.OrderBy(x => x.Value))
            {
                // Children are built from the organization's id, which sends GetChildren into its
                // organization branch.
                var children = await GetChildren(organization.Key, organizationalStructures);
                nodes.Add(new
                {
                    hasChildren = true,
                    id = organization.Key,
                    name = organization.Value,
                    hasChildSelect = children.Any(),
                    children = children
                });
            }

            return Json(nodes.ToList());
        }
        /// <summary>
        /// parentId may be an organization, domain controller or structure id, and the branch is
        /// picked by which field matches first, in that order. organizationId is used only by the
        /// domain controller branch.
        /// </summary>
        private async Task<List<object>> GetChildren(Guid parentId, List<OrganizationalStructureListDto> organizationalStructures, Guid? organizationId = null)
        {
            // True when the structure's ParentId points to another structure in the list;
            // structures for which it is false are treated as roots.
            bool HasParentInList(OrganizationalStructureListDto ou) => ou.ParentId != null && organizationalStructures.Any(x => x.Id != ou.Id && x.Id == ou.ParentId);

            var children = new List<object>();
            // Organization branch: the organization has at least one root structure.
            if (organizationalStructures.Any(x => x.OrganizationId == parentId && !HasParentInList(x)))
            {
                // Distinct controllers among the organization's roots. GetValueOrDefault is safe
                // because nulls are filtered out just before.
                var dcIds = organizationalStructures.Where(x => x.OrganizationId == parentId && !HasParentInList(x) && x.DomainControllerId != null).Select(x => x.DomainControllerId.GetValueOrDefault()).Distinct().ToList();
                foreach (var dcId in dcIds)
                {
                    var dc = await apiContext.DomainControllers.GetAsync(dcId);
                    // The organization id is passed down so that the controller branch keeps only
                    // this organization's roots under that controller.
                    var dcchildren = await GetChildren(dcId, organizationalStructures, parentId);
                    children.Add(new
                    {
                        hasChildren = true,
                        id = dc.Id,
                        name = dc.Name,
                        hasChildSelect = dcchildren.Any(),
                        children = dcchildren
                    });
                }
                // Roots without a controller follow the controller nodes and recurse by their own
                // id.
                var items = organizationalStructures.Where(x => x.OrganizationId == parentId && !HasParentInList(x) && x.DomainControllerId == null).ToList();
                foreach (var os in items)
                {
                    var c = await GetChildren(os.Id, organizationalStructures);
                    children.Add(new
                    {
                        id = os.Id,
                        name = os.Name,
                        pathName = os.FullPathName,
                        hasChildSelect = c.Any(),
                        children = c
                    });
                }
            }
            else if (organizationalStructures.Any(x => x.DomainControllerId == parentId && !HasParentInList(x)))
            {
                // Roots on this controller that belong to organizationId. With a null
                // organizationId only structures with a null OrganizationId match.
                var items = organizationalStructures.Where(x => x.DomainControllerId == parentId && !HasParentInList(x) && x.OrganizationId == organizationId).ToList();
                foreach (var os in items)
                {
                    var c = await GetChildren(os.Id, organizationalStructures);
                    children.Add(new
                    {
                        id = os.Id,
                        name = os.Name,
                        pathName = os.FullPathName,
                        hasChildSelect = c.Any(),
                        children = c
                    });
                }
            }
            else
            {
                // Structure branch: direct children by ParentId. A leaf returns an empty list, so
                // its parent gets hasChildSelect false.
                var items = organizationalStructures.Where(x => x.ParentId == parentId).ToList();
                foreach (var os in items)
                {
                    var c = await GetChildren(os.Id, organizationalStructures);
                    children.Add(new
                    {
                        id = os.Id,
                        name = os.Name,
                        pathName = os.FullPathName,
                        hasChildSelect = c.Any(),
                        children = c
                    });
                }
            }

            return children;
        }
        /// <summary>
        /// Render create form.
        /// </summary>
        /// <returns>The <see cref="IActionResult"/> that renders form.</returns>
        [AuthorizePolice(PermissionCode.PossibilityToAddOrganizationalStructureItem)]
        public async Task<IActionResult> Create(Guid organizationId, Guid? parentId)
        {
            // Pre-fills organization and parent so that the create partial posts them back with
            // the form.
            OrganizationalStructureVM model = new OrganizationalStructureVM { OrganizationId = organizationId, ParentId = parentId };
            return PartialView("Create", model);
        }

        /// <summary>
        /// Process create form, handle exceptions and execute the logic.
        /// </summary>
        /// <param name="model">Form model</param>
        /// <returns>The <see cref="ActionResult"/></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddOrganizationalStructureItem)]
        public async Task<ActionResult> Create(OrganizationalStructureVM model)
        {
            // Invalid input goes back to the create partial without calling the API.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            // Stays null when the API answers Created without content; the success JSON then
            // carries a null id.
            Guid? osId = default;
            try
            {
                var result = await organizationalStructuresClient.CreateAsync(mapper.Map<CreateOrganizationalStructureCommand>(model));
                // Only 201 Created counts as success here. Any other status has its errors copied
                // into ModelState.
                if (result.StatusCode == HttpStatusCode.Created)
                {
                    osId = result.Content?.Id;
                }
                else
                {
                    ApplyModelErrors(result);
                    // If ApplyModelErrors added no error, execution falls through to the success
                    // response with a null id.
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is added as a model-level error and shown in the partial.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The new id is returned under the key uosCenterId.
            return Json(new { success = true, uosCenterId = osId });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditOrganizationalStructureItem)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // Loads the structure with its organization and user groups before mapping it to the
            // edit model.
            var oUnit = await organizationalStructuresClient.WithOrganization().WithUserGroups().GetAsync(id);
            var oUnitVM = mapper.Map<OrganizationalStructureVM>(oUnit);
            return PartialView("Edit", oUnitVM);
        }

        /// <summary>
        /// Process update form, handle exceptions and execute the logic.
        /// </summary>
        /// <param name="model">Form model</param>
        /// <returns>The <see cref="IActionResult "/></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditOrganizationalStructureItem)]
        public async Task<IActionResult> Edit(OrganizationalStructureVM model)
        {
            // Invalid input goes back to the edit partial without calling the API.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // A null model.Id makes .Value throw inside the try, so the problem is reported
                // through the catch as a model error.
                var result = await organizationalStructuresClient.UpdateAsync(mapper.Map<UpdateOrganizationalStructureCommand>(model), model.Id.Value);
                // A response other than Created passes through ApplyModelErrors, and success is
                // returned unless that added errors.
                if (result.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is added as a model-level error and shown in the partial.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Process remove operation.
        /// </summary>
        /// <param name="id">The <code>OrganizationalStructure</code> identifier.</param>
        /// <returns>The <see cref="IActionResult"/> that status code 204 on success. Otherwise 400.</returns>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganizationalStructureItem)]
        public async Task<IActionResult> Remove(Guid id, Guid organizationId)
        {
            // Only 204 No Content from the API counts as removed; any other status becomes 400.
            var result = await organizationalStructuresClient.RemoveAsync(id);
            if (result != HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();

        }

        #region Lookup Methods


        /// <summary>
        /// Opens the selection dialog with an empty model.
        /// </summary>
        public IActionResult SelectOrganizationalStructure()
        {
            return PartialView("SelectOrganizationalStructure", new SelectOrganizationalStructureVM());
        }

        [HttpPost]
        public IActionResult SelectOrganizationalStructure(Guid selectedId)
        {
            // Returns the chosen id as a JSON success so the calling page can pick it up.
            return Json(new { success = true, selectedId = selectedId });
        }
        #endregion Lookup Methods
        #endregion Public Methods


    }
}
